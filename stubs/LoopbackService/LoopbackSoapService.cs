// Part of the loopback stand-in servers (stubs/): a SOAP 1.1 service over LoopbackHttpService. The stand-in answers the
// operation element of each request's body; an operation it doesn't offer gets a SOAP fault (HTTP 500).
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace LoopbackService
{
    public abstract class LoopbackSoapService : LoopbackHttpService
    {
        protected const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly string prefix;

        /// <param name="prefix">the envelope namespace's prefix in the replies</param>
        protected LoopbackSoapService(int port, string path, string prefix = "soap") : base(port, path)
        {
            this.prefix = prefix;
        }

        /// <summary>The response element for an operation, or null when the stand-in doesn't offer it.</summary>
        protected abstract XElement AnswerOperation(XElement operation);

        protected sealed override void Answer(HttpListenerContext context)
        {
            XElement operation;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                operation = XDocument.Parse(reader.ReadToEnd()).Root.Element(XName.Get("Body", Soap)).Elements().First();
            }

            XElement body = AnswerOperation(operation);
            if (body == null)
            {
                context.Response.StatusCode = 500;
                body = new XElement(XName.Get("Fault", Soap),
                    new XElement("faultcode", prefix + ":Client"),
                    new XElement("faultstring", "The stand-in does not offer " + operation.Name.LocalName));
            }
            var envelope = new XElement(XName.Get("Envelope", Soap), new XAttribute(XNamespace.Xmlns + prefix, Soap),
                new XElement(XName.Get("Body", Soap), body));
            byte[] reply = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }
}
