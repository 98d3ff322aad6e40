using System;
using System.Text;

namespace Lorbenia.Beldebex.DSigXades.Plugins.Utils
{
    /// <summary>
    /// Preparation of the XML texts the host hands in.
    /// </summary>
    internal static class XmlNormalizer
    {
        /// <summary>
        /// Drops whatever precedes the first '&lt;' (byte order mark, white space).
        /// </summary>
        internal static string Normalize(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return xml;

            int pos = xml.IndexOf('<');
            return pos > 0 ? xml.Substring(pos) : xml;
        }

        /// <summary>
        /// An XML text may come Base64 encoded (UTF-8). A text that decodes to XML is returned
        /// decoded; any other text is returned as it is.
        /// </summary>
        internal static string Base64DecodeIfEncoded(string text)
        {
            if (string.IsNullOrWhiteSpace(text) || text.TrimStart().StartsWith("<"))
                return text;

            try
            {
                string decoded = Normalize(Encoding.UTF8.GetString(Convert.FromBase64String(text.Trim())));
                return decoded.StartsWith("<") ? decoded : text;
            }
            catch (FormatException)
            {
                return text;
            }
        }
    }
}
