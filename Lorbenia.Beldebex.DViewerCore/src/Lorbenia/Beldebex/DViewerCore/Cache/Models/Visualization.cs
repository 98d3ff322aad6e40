/*
 * One cached visualization row, searched by XsltUri, holding the base64 XSLT data and the media
 * destination, language and target environment. The internal constructor builds a row from a
 * remote VisualizationItem, and the public parameterless one lets the services create empty
 * instances.
 */
extern alias DSigner;
using Lorbenia.Beldebex.DViewerCore.Cache.Utility;
using DSigner::Lorbenia.Beldebex.DSigner.Cache.Utility;
using Lorbenia.Beldebex.DViewerCore.LorbeniaESService;
using System;

namespace Lorbenia.Beldebex.DViewerCore.Cache.Models
{
    internal class Visualization
    {
        public Visualization() { }
        /// <summary>
        /// Copies each field from the remote item and adds the XSLT URI the lookup used;
        /// VisualizationId stays 0 until the row is stored.
        /// </summary>
        internal Visualization(string xsltUri, VisualizationItem item)
        {
            this.XsltUri = xsltUri;
            this.XsltDataB64 = item.XsltDataB64;
            this.MediaDestination = item.VisualizationMediaDestination;
            this.MediaDestinationType = item.VisualizationMediaDestinationType;
            this.MediaDestinationTypeDescription = item.VisualizationMediaDestinationTypeDescription;
            this.MediaLanguage = item.VisualizationMediaLanguage;
            this.TargetEnvironment = item.VisualizationTargetEnvironment;
        }
        [DbColumn(IsUnique = true, IsPrimary = true, IsIdentity = true, IsNotNull = true)]
        public Int64 VisualizationId { get; set; }
        [DbColumn]
        public string XsltUri { get; set; }
        [DbColumn]
        public string XsltDataB64 { get; set; }
        [DbColumn]
        public string MediaDestination { get; set; }
        [DbColumn]
        public string MediaDestinationType { get; set; }
        [DbColumn]
        public string MediaDestinationTypeDescription { get; set; }
        [DbColumn]
        public string MediaLanguage { get; set; }
        [DbColumn]
        public string TargetEnvironment { get; set; }

        /// <summary>
        /// Includes the full base64 XSLT data, so log lines built from this string carry the whole
        /// payload.
        /// </summary>
        public override string ToString()
        {
            return base.ToString()
                + string.Format("id={0}, xslt={1}, mediaDest={2}\r\n", this.VisualizationId, this.XsltUri, this.MediaDestination)
                + "type=" + this.MediaDestinationType
                + ", typeDescription=" + this.MediaDestinationTypeDescription
                + "\r\nlanguage=" + this.MediaLanguage
                + "\r\nenv=" + this.TargetEnvironment
                + "\r\ndata=" + this.XsltDataB64
                + " ... ";
        }
    }
}
