using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Xml.Linq;

namespace Lorbenia.Beldebex.AuthorizationInfo
{
    /// <summary>
    /// A signed document given in Base64 and the data objects its signatures cover: the files of
    /// an ASiC container (zip), the ds:Object contents of an XAdES document, the content of a
    /// CAdES (CMS) message. An object that is an XML data container (XDC) is kept as text, any
    /// other object as bytes.
    /// </summary>
    public class AuthorizationInfo
    {
        private static readonly XNamespace Ds = "http://www.w3.org/2000/09/xmldsig#";

        private readonly byte[] data;

        /// <param name="base64Data">the signed document</param>
        /// <param name="fileName">its file name, if known</param>
        /// <param name="mimeType">its MIME type, if known</param>
        public AuthorizationInfo(string base64Data, string fileName, string mimeType)
        {
            data = Convert.FromBase64String(base64Data);
            FileName = fileName;
            MimeType = mimeType;
        }

        public string FileName { get; }

        public string MimeType { get; }

        public List<AuthorizedObject> GetAuthorizedObjectInfo()
        {
            if (data.Length > 4 && data[0] == 'P' && data[1] == 'K' && data[2] == 3 && data[3] == 4)
                return ReadContainer();

            string text = AsXmlText(data);
            if (text != null)
                return ReadXml(XDocument.Parse(text));

            var cms = new SignedCms();
            cms.Decode(data);
            return new List<AuthorizedObject> { ToObject(cms.ContentInfo.Content) };
        }

        private List<AuthorizedObject> ReadContainer()
        {
            using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
            {
                return zip.Entries
                    .Where(e => e.FullName != "mimetype" && !e.FullName.StartsWith("META-INF/", StringComparison.OrdinalIgnoreCase) && e.Length > 0)
                    .Select(e =>
                    {
                        using (var stream = e.Open())
                        using (var bytes = new MemoryStream())
                        {
                            stream.CopyTo(bytes);
                            return ToObject(bytes.ToArray());
                        }
                    })
                    .ToList();
            }
        }

        private static List<AuthorizedObject> ReadXml(XDocument document)
        {
            if (IsXdc(document.Root))
                return new List<AuthorizedObject> { XdcObject(document.Root) };

            var objects = document.Descendants(Ds + "Object")
                .Where(o => !o.Descendants().Any(d => d.Name.LocalName == "QualifyingProperties"))
                .Select(o =>
                {
                    XElement content = o.Elements().FirstOrDefault();
                    if (content == null)
                        return ToObject(Convert.FromBase64String(o.Value));
                    XElement xdc = content.DescendantsAndSelf().FirstOrDefault(IsXdc);
                    return xdc != null ? XdcObject(xdc) : new AuthorizedObject { ByteData = Encoding.UTF8.GetBytes(content.ToString(SaveOptions.DisableFormatting)) };
                })
                .ToList();

            // a document without ds:Object is itself the data
            if (objects.Count == 0)
                objects.Add(new AuthorizedObject { ByteData = Encoding.UTF8.GetBytes(document.Root.ToString(SaveOptions.DisableFormatting)) });
            return objects;
        }

        private static AuthorizedObject ToObject(byte[] bytes)
        {
            string text = AsXmlText(bytes);
            if (text != null)
            {
                var root = XDocument.Parse(text).Root;
                if (IsXdc(root))
                    return XdcObject(root);
            }
            return new AuthorizedObject { ByteData = bytes };
        }

        private static AuthorizedObject XdcObject(XElement xdc)
        {
            string xml = xdc.ToString(SaveOptions.DisableFormatting);
            return new AuthorizedObject { XdcData = xml, StringData = xml };
        }

        private static bool IsXdc(XElement element)
        {
            return element.Name.LocalName == "XMLDataContainer";
        }

        /// <summary>
        /// The bytes as text when they hold XML (UTF-8, with or without a byte order mark).
        /// </summary>
        private static string AsXmlText(byte[] bytes)
        {
            string text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
            if (!text.StartsWith("<"))
                return null;
            try
            {
                XDocument.Parse(text);
                return text;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// One signed data object: an XML data container as text (XdcData, StringData), any other
    /// object as bytes (ByteData).
    /// </summary>
    public class AuthorizedObject
    {
        public string XdcData { get; set; }

        public string StringData { get; set; }

        public byte[] ByteData { get; set; }
    }
}
