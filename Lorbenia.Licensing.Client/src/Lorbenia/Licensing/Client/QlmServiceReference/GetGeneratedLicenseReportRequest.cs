using System.Diagnostics;
using System.Xml.Serialization;
using System.ServiceModel;
using System.ComponentModel;
using System.CodeDom.Compiler;

namespace Lorbenia.Licensing.Client.QlmServiceReference
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetGeneratedLicenseReport", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class GetGeneratedLicenseReportRequest
    {

        [MessageHeader(Namespace="http://www.interactive-studios.net/qlmweb")]
        public Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=0)]
        public bool onlyActivated;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=1)]
        public string customerId;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=2)]
        public string activationKey;

        public GetGeneratedLicenseReportRequest()
        {
        }

        public GetGeneratedLicenseReportRequest(Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader, bool onlyActivated, string customerId, string activationKey)
        {
            this.QlmSoapHeader = QlmSoapHeader;
            this.onlyActivated = onlyActivated;
            this.customerId = customerId;
            this.activationKey = activationKey;
        }
    }
}
