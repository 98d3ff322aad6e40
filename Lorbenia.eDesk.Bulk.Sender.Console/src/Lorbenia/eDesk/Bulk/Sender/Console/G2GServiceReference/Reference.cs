namespace Lorbenia.eDesk.Bulk.Sender.Console.G2GServiceReference {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://gov.sk/SKTalkMessage", AnonymousType=true)]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://gov.sk/eGov/IService", ConfigurationName="G2GServiceReference.IService")]
    public interface IService {
        
        // CODEGEN: Parameter 'SKTalkMessageResult' requires additional schema information that cannot be captured using the parameter mode. The specific attribute is 'System.Xml.Serialization.XmlElementAttribute'.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="http://gov.sk/eGov/IService/Receive", ReplyAction="http://gov.sk/eGov/IService/ReceiveResponse")]
        int Receive(SKTalkMessage message);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://gov.sk/eGov/IService/Receive", ReplyAction="http://gov.sk/eGov/IService/ReceiveResponse")]
        System.Threading.Tasks.Task<int> ReceiveAsync(SKTalkMessage message);
    }
}
