/*
 * Converts between MIME type strings, file extensions and ObjectMimeType values. The string
 * constants serve both directions: GetEnumObjectMimeType lower-cases its input and matches it
 * against them by prefix, and GetStringObjectMimeType returns them unchanged. No constant is a
 * prefix of another, so converting any listed member to a string and back returns the same member.
 * Unknown becomes "" and comes back as Unknown.
 */
using System;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Rozne Konverty Enumov je mozne vyuzit pomocou tejto triedy
    /// </summary>
    class DataEnumConvert
    {
        /// <summary>
        /// Every constant must stay lower-case, because the input is lower-cased before the prefix
        /// test; a constant containing an upper-case letter could never match.
        /// </summary>
        const string xmlDef = "application/xml";
        const string pdfDef = "application/pdf";
        const string formDef = "application/vnd.software602.filler.form+xml";
        const string rtfDef = "text/rtf";
        const string tiffDef = "image/tiff";
        const string pngDef = "image/png";
        const string txtDef = "text/plain";
        const string htmlDef = "text/html";
        const string xdcDef = "application/vnd.gov.sk.xmldatacontainer+xml";
        const string eFormDef = "application/x-eform-xml";

        /// <summary>
        /// Konvertuje mime typ objektu z textu do Enum
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ObjectMimeType GetEnumObjectMimeType(string value)
        {
            // Null, empty or whitespace-only input is reported as Unknown rather than throwing.
            if (String.IsNullOrWhiteSpace(value))
            {
                return ObjectMimeType.Unknown;
            }
            else if (value.ToLower().StartsWith(xmlDef))
            {
                return ObjectMimeType.Xml;
            }
            else if (value.ToLower().StartsWith(pdfDef))
            {
                return ObjectMimeType.Pdf;
            }
            else if (value.ToLower().StartsWith(formDef))
            {
                return ObjectMimeType.Form;
            }
            else if (value.ToLower().StartsWith(rtfDef))
            {
                return ObjectMimeType.Rtf;
            }
            else if (value.ToLower().StartsWith(tiffDef))
            {
                return ObjectMimeType.Tiff;
            }
            else if (value.ToLower().StartsWith(pngDef))
            {
                return ObjectMimeType.Png;
            }
            else if (value.ToLower().StartsWith(txtDef))
            {
                return ObjectMimeType.Txt;
            }
            else if (value.ToLower().StartsWith(htmlDef))
            {
                return ObjectMimeType.Html;
            }
            else if (value.ToLower().StartsWith(xdcDef))
            {
                return ObjectMimeType.Xdc;
            }
            else if (value.ToLower().StartsWith(eFormDef))
            {
                return ObjectMimeType.EForm;
            }

            else
            {
                return ObjectMimeType.Unknown;
            }
        }

        /// <summary>
        /// Konvertuje mime typ objektu z Objekt Mime typu z Enum do text
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetStringObjectMimeType(ObjectMimeType value)
        {
            switch (value)
            {
                case ObjectMimeType.Xml: return xmlDef;
                case ObjectMimeType.Pdf: return pdfDef;
                case ObjectMimeType.Form: return formDef;
                case ObjectMimeType.Rtf: return rtfDef;
                case ObjectMimeType.Tiff: return tiffDef;
                case ObjectMimeType.Png: return pngDef;
                case ObjectMimeType.Txt: return txtDef;
                case ObjectMimeType.Html: return htmlDef;
                case ObjectMimeType.Xdc: return xdcDef;
                case ObjectMimeType.EForm: return eFormDef;

                // Unknown and any value without a case give an empty string, which
                // GetEnumObjectMimeType turns back into Unknown.
                default: return "";
            }
        }

        /// <summary>
        /// konvertuje Typ mimeobjektu z stringu na Enum pomocou
        /// priponi suborov
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        public static ObjectMimeType GetEnumObjectMimeTypeByFileExtension(string extension)
        {
            // The extension must include the leading dot, so "pdf" gives Unknown while ".PDF"
            // gives Pdf. A null argument throws, because ToLower is called on it. Xdc and EForm
            // have no extension here, so they come back only as Unknown.
            switch (extension.ToLower())
            {
                case ".xml": return ObjectMimeType.Xml;
                case ".pdf": return ObjectMimeType.Pdf;
                // ".fo" is the only extension that maps to Form.
                case ".fo": return ObjectMimeType.Form;
                case ".rtf": return ObjectMimeType.Rtf;
                case ".tif": return ObjectMimeType.Tiff;
                case ".tiff": return ObjectMimeType.Tiff;
                case ".png": return ObjectMimeType.Png;
                case ".txt": return ObjectMimeType.Txt;
                case ".htm": return ObjectMimeType.Html;
                case ".html": return ObjectMimeType.Html;
                default: return ObjectMimeType.Unknown;
            }
        }
    }
}
