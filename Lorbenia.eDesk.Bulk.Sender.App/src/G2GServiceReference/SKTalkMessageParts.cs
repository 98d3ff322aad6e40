// Copy of the console's (006) G2G message classes in the namespace this program's service reference uses.
using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Lorbenia.eDesk.Bulk.Sender.App.G2GServiceReference
{
    /// <summary>
    /// One channel of the message header's ChannelInfo / ChannelInfoReply lists.
    /// </summary>
    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://gov.sk/SKTalkMessage", AnonymousType = true)]
    public class ArrayOfChannelInfoTypeChannelChannel
    {
        [XmlElement(Order = 0)]
        public string ChannelInfoURI { get; set; }
    }

    /// <summary>
    /// One component of the header's RoutingInfo list (the sender fills none).
    /// </summary>
    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://gov.sk/SKTalkMessage", AnonymousType = true)]
    public class ArrayOfSKTalkMessageHeaderComponentComponent
    {
    }
}
