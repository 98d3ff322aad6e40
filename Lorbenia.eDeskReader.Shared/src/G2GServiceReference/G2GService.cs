#pragma warning disable 1591

namespace Lorbenia.eDeskReader.Shared.G2GServiceReference {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://gov.sk/SKTalkMessage")]
    public enum ArrayOfSKTalkMessageHeaderComponentComponentProcessingInfoType {
        
        /// <remarks/>
        debug,
        
        /// <remarks/>
        error,
        
        /// <remarks/>
        @fatal,
        
        /// <remarks/>
        info,
        
        /// <remarks/>
        warn,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://gov.sk/eGov/IService", ConfigurationName="G2GServiceReference.IService")]
    public interface IService {

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://gov.sk/eGov/IService/Receive", ReplyAction="http://gov.sk/eGov/IService/ReceiveResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int Receive(Lorbenia.eDeskReader.Shared.G2GServiceReference.SKTalkMessage message);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://gov.sk/eGov/IService/Receive", ReplyAction="http://gov.sk/eGov/IService/ReceiveResponse")]
        System.Threading.Tasks.Task<int> ReceiveAsync(Lorbenia.eDeskReader.Shared.G2GServiceReference.SKTalkMessage message);
    }
}

#pragma warning restore 1591
