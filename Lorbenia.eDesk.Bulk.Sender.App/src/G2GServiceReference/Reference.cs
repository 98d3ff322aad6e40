/*
 * Holds the SKTalk message types and the contract for handing a message to a
 * government-to-government service through one Receive operation. The enum lists the severity
 * levels (debug through warn) that a component processing-info entry in a message header can
 * carry.
 */
namespace Lorbenia.eDesk.Bulk.Sender.App.G2GServiceReference {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://gov.sk/SKTalkMessage")]
    public enum ArrayOfSKTalkMessageHeaderComponentComponentProcessingInfoType {
        
        /// <remarks/>
        debug,
        
        /// <remarks/>
        error,
        
        /// <remarks/>
        fatal,
        
        /// <remarks/>
        info,
        
        /// <remarks/>
        warn,
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://gov.sk/eGov/IService", ConfigurationName="G2GServiceReference.IService")]
    public interface IService {
        
        /// <summary>
        /// XmlSerializerFormat makes the message, and the faults as well because of SupportFaults,
        /// use XmlSerializer instead of the data contract serializer. As a result, the XmlType and
        /// other XML attributes on the message types control the wire format. The int reply is
        /// passed back unchanged.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://gov.sk/eGov/IService/Receive", ReplyAction="http://gov.sk/eGov/IService/ReceiveResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int Receive(SKTalkMessage message);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://gov.sk/eGov/IService/Receive", ReplyAction="http://gov.sk/eGov/IService/ReceiveResponse")]
        System.Threading.Tasks.Task<int> ReceiveAsync(SKTalkMessage message);
    }
}
