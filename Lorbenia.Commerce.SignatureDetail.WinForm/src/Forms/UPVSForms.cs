using Lorbenia.Commerce.SignatureDetail.Logging;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;

namespace Lorbenia.Commerce.SignatureDetail.Forms
{
    /// <summary>
    /// Form packages of the UPVS forms: a package is downloaded from the form's URI into a local
    /// store once; its XSLT turns the form's XML into HTML.
    /// </summary>
    public class UPVSForms
    {
        /// <summary>
        /// The path of the stored package of the form, whether or not it has been downloaded.
        /// </summary>
        public static string GetFormPackagePath(string formUri)
        {
            return Path.Combine(Path.GetTempPath(), "UPVSForms", Regex.Replace(formUri, @"[^\w.\-]+", "_") + ".zip");
        }

        /// <summary>
        /// Downloads the package of the form unless it is stored already. A failed download is
        /// logged and leaves no package behind.
        /// </summary>
        public void SaveUPVSForm(string formUri)
        {
            string path = GetFormPackagePath(formUri);
            if (File.Exists(path))
            {
                return;
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(formUri, path);
                }
            }
            catch (Exception e)
            {
                File.Delete(path);
                WriteToTraceLog.Exception(e);
            }
        }

        /// <summary>
        /// The XSLT of the form's package (one for HTML output first), or null when there is none.
        /// </summary>
        public string GetStyleSheet(string formUri)
        {
            if (string.IsNullOrWhiteSpace(formUri))
            {
                return null;
            }
            SaveUPVSForm(formUri);
            string path = GetFormPackagePath(formUri);
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(path))
                {
                    ZipArchiveEntry entry = zip.Entries.Where(e => e.Name.EndsWith(".xsl", StringComparison.OrdinalIgnoreCase) || e.Name.EndsWith(".xslt", StringComparison.OrdinalIgnoreCase))
                        .OrderByDescending(e => e.Name.IndexOf("html", StringComparison.OrdinalIgnoreCase) >= 0).FirstOrDefault();
                    if (entry == null)
                    {
                        return null;
                    }
                    using (StreamReader reader = new StreamReader(entry.Open()))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                WriteToTraceLog.Exception(e);
                return null;
            }
        }

        public string TransformXMLToHTML(string xml, string xslt)
        {
            XslCompiledTransform transform = new XslCompiledTransform();
            using (XmlReader reader = XmlReader.Create(new StringReader(xslt)))
            {
                transform.Load(reader);
            }
            using (StringWriter writer = new StringWriter())
            using (XmlReader input = XmlReader.Create(new StringReader(xml)))
            {
                transform.Transform(input, null, writer);
                return writer.ToString();
            }
        }
    }
}
