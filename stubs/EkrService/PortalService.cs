// Stand-in for the EKR portal SOAP service (binding PortalServiceSoap, namespace http://ekr.colnasprava.sk/, path
// /ekrcrsrweb/PortalService.asmx) that the bulk signer's form-card settings (012 EFormSettingsForm, through 010's
// EkrCisService.PortalService) download the EKR code lists from. It listens on loopback and publishes the folder's
// zoznamCISForm.xml: DialsGet(digestValue) answers NOT_CHANGED when the digest is the Base64 SHA-256 of the file's
// UTF-8 text (what the client sends for its saved copy), else the file gzipped, Base64; an empty string when the
// folder holds no such file. DialsGet is the only PortalService call the code makes; any other operation gets a SOAP fault.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace EkrService
{
    public sealed class PortalService : IDisposable
    {
        private const string Service = "http://ekr.colnasprava.sk/";
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly string codeLists;
        private readonly int requestedPort;
        private HttpListener listener;
        private Thread worker;

        public string Url { get; private set; }

        public PortalService(string folder, int port = 0)
        {
            codeLists = Path.Combine(folder, "zoznamCISForm.xml");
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
            Url = "http://127.0.0.1:" + port + "/ekrcrsrweb/PortalService.asmx";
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
            if (operation.Name == XName.Get("DialsGet", Service))
            {
                string digest = (string)operation.Element(XName.Get("digestValue", Service)) ?? "";
                string result = "";
                if (File.Exists(codeLists))
                {
                    using (var sha = SHA256.Create())
                        result = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(File.ReadAllText(codeLists)))) == digest
                            ? "NOT_CHANGED" : Convert.ToBase64String(GZip(File.ReadAllBytes(codeLists)));
                }
                body = new XElement(XName.Get("DialsGetResponse", Service), new XElement(XName.Get("DialsGetResult", Service), result));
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

        private static byte[] GZip(byte[] data)
        {
            var ms = new MemoryStream();
            using (var gzip = new GZipStream(ms, CompressionMode.Compress, true))
                gzip.Write(data, 0, data.Length);
            return ms.ToArray();
        }
    }
}
