namespace Lorbenia.Licensing.Client.QlmServiceReference {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.interactive-studios.net/qlmweb", ConfigurationName="QlmServiceReference.QlmServiceSoap")]
    internal interface QlmServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.interactive-studios.net/qlmweb/Ping", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PingResponse Ping(PingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.interactive-studios.net/qlmweb/ActivateKeyForUserEx", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ActivateKeyForUserExResponse ActivateKeyForUserEx(ActivateKeyForUserExRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.interactive-studios.net/qlmweb/IsLicenseKeyValid", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IsLicenseKeyValidResponse IsLicenseKeyValid(IsLicenseKeyValidRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.interactive-studios.net/qlmweb/ActivateKeyForUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ActivateKeyForUserResponse ActivateKeyForUser(ActivateKeyForUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.interactive-studios.net/qlmweb/ActivateAndValidateLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ActivateAndValidateLicenseResponse ActivateAndValidateLicense(ActivateAndValidateLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.interactive-studios.net/qlmweb/GetActivationKeyWithExpiryDate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetActivationKeyWithExpiryDateResponse GetActivationKeyWithExpiryDate(GetActivationKeyWithExpiryDateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.interactive-studios.net/qlmweb/GetGeneratedLicenseReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetGeneratedLicenseReportResponse GetGeneratedLicenseReport(GetGeneratedLicenseReportRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.interactive-studios.net/qlmweb/GetPermanentActivationKey", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetPermanentActivationKeyResponse GetPermanentActivationKey(GetPermanentActivationKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.interactive-studios.net/qlmweb/GetTrialActivationKey", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetTrialActivationKeyResponse GetTrialActivationKey(GetTrialActivationKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.interactive-studios.net/qlmweb/NotificationAboutLatestProductVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        NotificationAboutLatestProductVersionResponse NotificationAboutLatestProductVersion(NotificationAboutLatestProductVersionRequest request);
    }
    
    #pragma warning restore 1591
}
