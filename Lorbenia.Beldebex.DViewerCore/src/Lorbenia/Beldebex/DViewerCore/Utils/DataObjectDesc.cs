using System.Text;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Trieda pre stianny Objekt
    /// </summary>
    public class DataObjectDesc:Descriptor
    {
        /// <summary>
        /// Mime type Objektu
        /// </summary>
        public string MimeType { get; set; }

        /// <summary>
        /// Inormacie o kodovani objektu
        /// </summary>
        public string Encoding { get; set; }

        /// <summary>
        /// Infoamcei o velkosti Objektu
        /// </summary>
        public string ObjectSize
        {
            // Falls back to the string length when there are no bytes, so ObjectString must be set
            // in that case or this getter throws.
            get
            {
                if (ObjectData != null && ObjectData.Length > 0)
                {
                    // For 1536 bytes this gives "1536 B"; no unit rounding is applied here.
                    return string.Format("{0} B", ObjectData.Length);
                }
                else
                {
                    return string.Format("{0} B", ObjectString.Length);
                }
            }
        }


        /// <summary>
        /// Data Objektu
        /// </summary>
        public byte[] ObjectData { get; set; }

        /// <summary>
        /// Polia, kam je mozne ulozit informacie o Stringovom objekte
        /// </summary>
        public string ObjectString { get; set; }
    }
}
