// Stand-in for the licence server, the SOAP 1.1 web service (namespace
// http://www.interactive-studios.net/qlmweb) that the licensing client 014 asks to activate and
// confirm a licence. It listens on loopback and answers every ActivateAndValidateLicense with
// ReturnCode 0 (refused) and no licence file; any other operation gets a SOAP fault. It never
// issues a licence.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LoopbackService;

namespace LicenseServer
{
    public sealed class RefusingLicenseServer : LoopbackSoapService
    {
        private const string Qlm = "http://www.interactive-studios.net/qlmweb";

        private readonly List<XElement> requests = new List<XElement>();

        public RefusingLicenseServer(int port = 0) : base(port, "QlmService.asmx")
        {
        }

        /// <summary>The operation elements of the SOAP bodies received so far.</summary>
        public IList<XElement> Requests
        {
            get { lock (requests) return requests.ToList(); }
        }

        protected override XElement AnswerOperation(XElement operation)
        {
            lock (requests)
                requests.Add(operation);
            if (operation.Name != XName.Get("ActivateAndValidateLicense", Qlm))
                return null;
            return new XElement(XName.Get("ActivateAndValidateLicenseResponse", Qlm),
                new XElement(XName.Get("ActivateAndValidateLicenseResult", Qlm),
                    new XElement(XName.Get("ReturnCode", Qlm), 0)));
        }
    }
}
