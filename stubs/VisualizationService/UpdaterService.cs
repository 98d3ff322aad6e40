// Stand-in for the visualization-update SOAP service (binding UpdaterSoap, namespace http://www.lorbenia.sk/; the WPF
// DViewerW asks the same service under http://www.vendor.example/) that the DViewer asks for new form visualizations. It listens on loopback and publishes the files of one folder (the
// visualizations.xml mapping and the transformations it names) as one version: UpdateVisualizations(version) answers
// 1 when the caller already has that version, else 0 with the folder zipped (base64) and the version; 2 when the folder
// holds nothing. Any other operation gets a SOAP fault.
using System;
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;
using LoopbackService;

namespace VisualizationService
{
    public sealed class UpdaterService : LoopbackSoapService
    {
        private readonly string Service;

        private readonly string folder;
        private readonly string version;

        public UpdaterService(string folder, string version, int port = 0, string serviceNamespace = "http://www.lorbenia.sk/") : base(port, "Updater.asmx")
        {
            Service = serviceNamespace;
            this.folder = folder;
            this.version = version;
        }

        protected override XElement AnswerOperation(XElement operation)
        {
            if (operation.Name != XName.Get("UpdateVisualizations", Service))
                return null;
            string known = (string)operation.Element(XName.Get("version", Service)) ?? "";
            string[] files = Directory.GetFiles(folder);
            int code;
            string message, zip = null;
            if (files.Length == 0)
            {
                code = 2;
                message = "No visualizations are published.";
            }
            else if (known == version)
            {
                code = 1;
                message = "The visualizations are up to date (version " + version + ").";
            }
            else
            {
                code = 0;
                message = files.Length + " files of version " + version + ".";
                zip = Convert.ToBase64String(Zip(files));
            }
            XName result = XName.Get("UpdateVisualizationsResult", Service);
            return new XElement(XName.Get("UpdateVisualizationsResponse", Service),
                new XElement(result,
                    new XElement(XName.Get("ResultCode", Service), code),
                    new XElement(XName.Get("ResultMessage", Service), message),
                    new XElement(XName.Get("Version", Service), version),
                    zip == null ? null : new XElement(XName.Get("VisualizationsZipB64", Service), zip)));
        }

        private static byte[] Zip(string[] files)
        {
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                foreach (string file in files)
                    zip.CreateEntryFromFile(file, Path.GetFileName(file));
            }
            return ms.ToArray();
        }
    }
}
