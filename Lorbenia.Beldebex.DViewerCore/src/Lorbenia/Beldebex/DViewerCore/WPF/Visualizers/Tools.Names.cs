using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace Lorbenia.Beldebex.DViewerCore.WPF.Visualizers
{
    internal sealed partial class Tools
    {
        internal sealed partial class VisualizationResult
        {
            /// <summary>
            /// The output format a media type or extension names: TXT for "txt"/"text" (any case),
            /// HTML for anything else.
            /// </summary>
            public static OutputFormat ParseFormat(string format)
            {
                string f = (format ?? string.Empty).Trim().TrimStart('.').ToLower();
                return f == "txt" || f == "text" ? OutputFormat.TXT : OutputFormat.HTML;
            }
        }

        internal sealed partial class DigestInfo
        {
            /// <summary>
            /// Whether the stylesheet's digest (after the transform) equals the expected value;
            /// null when the transform or the digest method is not known, so it cannot be checked.
            /// </summary>
            public bool? VerifyXsltValue(string xslt)
            {
                if (string.IsNullOrWhiteSpace(digestValue) || string.IsNullOrWhiteSpace(digestAlgorithm))
                {
                    return null;
                }
                HashAlgorithm hash = CryptoConfig.CreateFromName(digestAlgorithm) as HashAlgorithm;
                if (hash == null)
                {
                    return null;
                }

                byte[] octets;
                if (string.IsNullOrWhiteSpace(transformAlgorithm))
                {
                    octets = Encoding.UTF8.GetBytes(xslt);
                }
                else
                {
                    Transform transform = CryptoConfig.CreateFromName(transformAlgorithm) as Transform;
                    if (transform == null)
                    {
                        return null;
                    }
                    XmlDocument document = new XmlDocument();
                    document.PreserveWhitespace = true;
                    document.XmlResolver = null;
                    document.LoadXml(xslt);
                    transform.LoadInput(document);
                    using (Stream output = (Stream)transform.GetOutput(typeof(Stream)))
                    using (MemoryStream copy = new MemoryStream())
                    {
                        output.CopyTo(copy);
                        octets = copy.ToArray();
                    }
                }
                using (hash)
                {
                    return Convert.ToBase64String(hash.ComputeHash(octets)) == digestValue.Trim();
                }
            }
        }
    }
}
