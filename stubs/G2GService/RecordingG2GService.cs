// Stand-in for the eDesk G2G SOAP service (contract http://gov.sk/eGov/IService) that takes the
// SKTalk messages of the bulk sender. It listens on loopback, keeps every message it receives and
// answers Receive with result 0 (accepted) when the message carries a class and a message id,
// else with 1; any other operation gets a SOAP fault. It needs no security token.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LoopbackService;

namespace G2GService
{
    public sealed class RecordingG2GService : LoopbackSoapService
    {
        private const string Service = "http://gov.sk/eGov/IService";

        private readonly List<XElement> messages = new List<XElement>();

        public RecordingG2GService(int port = 0) : base(port, "G2GService.svc", "s")
        {
        }

        /// <summary>The Receive operation elements received so far.</summary>
        public IList<XElement> Messages
        {
            get { lock (messages) return messages.ToList(); }
        }

        protected override XElement AnswerOperation(XElement operation)
        {
            if (operation.Name != XName.Get("Receive", Service))
                return null;
            lock (messages)
                messages.Add(operation);
            var info = operation.Descendants().FirstOrDefault(e => e.Name.LocalName == "MessageInfo");
            bool complete = info != null && !string.IsNullOrEmpty((string)info.Elements().FirstOrDefault(e => e.Name.LocalName == "Class"))
                && !string.IsNullOrEmpty((string)info.Elements().FirstOrDefault(e => e.Name.LocalName == "MessageID"));
            return new XElement(XName.Get("ReceiveResponse", Service),
                new XElement(XName.Get("ReceiveResult", Service), complete ? 0 : 1));
        }
    }
}
