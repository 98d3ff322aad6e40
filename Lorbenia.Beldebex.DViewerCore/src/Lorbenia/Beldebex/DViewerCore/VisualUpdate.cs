using System;

namespace Lorbenia.Beldebex.DViewerCore
{
    /// <summary>
    /// Informace o aktualizaci
    /// </summary>
    public class VisualUpdate
    {
        /// <summary>
        /// Url
        /// </summary>
        public string Url = string.Empty;

        /// <summary>
        /// Verze
        /// </summary>
        public string Version = string.Empty;

        /// <summary>
		/// Vrací Url.
		/// </summary>
		public override string ToString()
        {
            // Returns only Url. The version is not included in the string form.
            return Url;
        }
    }
}
