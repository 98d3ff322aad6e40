// Stand-in for the eDesk G2G SOAP service (contract http://gov.sk/eGov/IService) that takes the
// SKTalk messages of the bulk sender. It listens on loopback, keeps every message it receives and
// answers Receive with result 0 (accepted) when the message carries a class and a message id,
// else with 1; any other operation gets a SOAP fault. It needs no security token.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace G2GService
{
    public sealed class RecordingG2GService : IDisposable
    {
        private const string Service = "http://gov.sk/eGov/IService";
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly int requestedPort;
        private readonly List<XElement> messages = new List<XElement>();
        private HttpListener listener;
        private Thread worker;

        public string Url { get; private set; }

        public RecordingG2GService(int port = 0)
        {
            requestedPort = port;
        }

        /// <summary>The Receive operation elements received so far.</summary>
        public IList<XElement> Messages
        {
            get { lock (messages) return messages.ToList(); }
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
            Url = "http://127.0.0.1:" + port + "/G2GService.svc";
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
            if (operation.Name == XName.Get("Receive", Service))
            {
                lock (messages)
                    messages.Add(operation);
                var info = operation.Descendants().FirstOrDefault(e => e.Name.LocalName == "MessageInfo");
                bool complete = info != null && !string.IsNullOrEmpty((string)info.Elements().FirstOrDefault(e => e.Name.LocalName == "Class"))
                    && !string.IsNullOrEmpty((string)info.Elements().FirstOrDefault(e => e.Name.LocalName == "MessageID"));
                body = new XElement(XName.Get("ReceiveResponse", Service),
                    new XElement(XName.Get("ReceiveResult", Service), complete ? 0 : 1));
            }
            else
            {
                context.Response.StatusCode = 500;
                body = new XElement(XName.Get("Fault", Soap),
                    new XElement("faultcode", "s:Client"),
                    new XElement("faultstring", "The stand-in does not offer " + operation.Name.LocalName));
            }
            var envelope = new XElement(XName.Get("Envelope", Soap), new XAttribute(XNamespace.Xmlns + "s", Soap),
                new XElement(XName.Get("Body", Soap), body));
            byte[] reply = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }
}
