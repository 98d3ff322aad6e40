using System;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Trieda obsahujaca informacie o pololzkach v kontajnery
    /// Jednoznacna identifikacia,uri na objekt a popis
    /// </summary>
    public class Descriptor
    {
        /// <summary>
        /// Jedoznanca identifikacia Objektu
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Uri na objekt
        /// </summary>
        public string Uri { get; set; }

        /// <summary>
        /// Popis k objektu
        /// </summary>
        public string Description { get; set; }
    }
}
