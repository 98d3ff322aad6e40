// Stand-in for the visualization-update SOAP service (binding UpdaterSoap, namespace http://www.lorbenia.sk/; the WPF
// DViewerW asks the same service under http://www.vendor.example/) that the DViewer asks for new form visualizations. It listens on loopback and publishes the files of one folder (the
// visualizations.xml mapping and the transformations it names) as one version: UpdateVisualizations(version) answers
// 1 when the caller already has that version, else 0 with the folder zipped (base64) and the version; 2 when the folder
// holds nothing. Any other operation gets a SOAP fault.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace VisualizationService
{
    public sealed class UpdaterService : IDisposable
    {
        private readonly string Service;
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly string folder;
        private readonly string version;
        private readonly int requestedPort;
        private HttpListener listener;
        private Thread worker;

        public string Url { get; private set; }

        public UpdaterService(string folder, string version, int port = 0, string serviceNamespace = "http://www.lorbenia.sk/")
        {
            Service = serviceNamespace;
            this.folder = folder;
            this.version = version;
            requestedPort = port;
        }

        /// <summary>Starts listening on loopback and returns the service URL.</summary>
        public string Start()
        {
            int port = requestedPort;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/Updater.asmx";
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            worker = new Thread(Serve) { IsBackground = true };
            worker.Start();
            return Url;
        }

        public void Stop()
        {
            if (listener == null)
                return;
            listener.Close();
            listener = null;
            worker.Join(5000);
        }

        public void Dispose() => Stop();

        private void Serve()
        {
            HttpListener current = listener;
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    context.Response.Abort();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XElement operation;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                operation = XDocument.Parse(reader.ReadToEnd()).Root.Element(XName.Get("Body", Soap)).Elements().First();
            }

            XElement body;
            if (operation.Name == XName.Get("UpdateVisualizations", Service))
            {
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
                body = new XElement(XName.Get("UpdateVisualizationsResponse", Service),
                    new XElement(result,
                        new XElement(XName.Get("ResultCode", Service), code),
                        new XElement(XName.Get("ResultMessage", Service), message),
                        new XElement(XName.Get("Version", Service), version),
                        zip == null ? null : new XElement(XName.Get("VisualizationsZipB64", Service), zip)));
            }
            else
            {
                context.Response.StatusCode = 500;
                body = new XElement(XName.Get("Fault", Soap),
                    new XElement("faultcode", "soap:Client"),
                    new XElement("faultstring", "The stand-in does not offer " + operation.Name.LocalName));
            }
            var envelope = new XElement(XName.Get("Envelope", Soap), new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(XName.Get("Body", Soap), body));
            byte[] reply = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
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
