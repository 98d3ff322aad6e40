// Stand-in for the licence server, the SOAP 1.1 web service (namespace
// http://www.interactive-studios.net/qlmweb) that the licensing client 014 asks to activate and
// confirm a licence. It listens on loopback and answers every ActivateAndValidateLicense with
// ReturnCode 0 (refused) and no licence file; any other operation gets a SOAP fault. It never
// issues a licence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace LicenseServer
{
    public sealed class RefusingLicenseServer : IDisposable
    {
        private const string Qlm = "http://www.interactive-studios.net/qlmweb";
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly int requestedPort;
        private readonly List<XElement> requests = new List<XElement>();
        private HttpListener listener;
        private Thread worker;

        public string Url { get; private set; }

        public RefusingLicenseServer(int port = 0)
        {
            requestedPort = port;
        }

        /// <summary>The operation elements of the SOAP bodies received so far.</summary>
        public IList<XElement> Requests
        {
            get { lock (requests) return requests.ToList(); }
        }

        /// <summary>Starts listening on loopback and returns the service URL.</summary>
        public string Start()
        {
            int port = requestedPort != 0 ? requestedPort : FreePort();
            Url = "http://127.0.0.1:" + port + "/QlmService.asmx";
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

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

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
            lock (requests)
                requests.Add(operation);

            XElement body;
            if (operation.Name == XName.Get("ActivateAndValidateLicense", Qlm))
            {
                body = new XElement(XName.Get("ActivateAndValidateLicenseResponse", Qlm),
                    new XElement(XName.Get("ActivateAndValidateLicenseResult", Qlm),
                        new XElement(XName.Get("ReturnCode", Qlm), 0)));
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
    }
}
