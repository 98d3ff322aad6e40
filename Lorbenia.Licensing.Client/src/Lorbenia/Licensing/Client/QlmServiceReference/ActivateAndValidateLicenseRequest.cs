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
    [MessageContractAttribute(WrapperName = "ActivateAndValidateLicense", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class ActivateAndValidateLicenseRequest
    {

        [MessageHeader(Namespace="http://www.interactive-studios.net/qlmweb")]
        public Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=0)]
        public string computerId;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=1)]
        public string activationKey;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=2)]
        public string email;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=3)]
        public string productName;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=4)]
        public int productId;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=5)]
        public int minor;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=6)]
        public int major;

        public ActivateAndValidateLicenseRequest()
        {
        }

        public ActivateAndValidateLicenseRequest(Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader, string computerId, string activationKey, string email, string productName, int productId, int minor, int major)
        {
            this.QlmSoapHeader = QlmSoapHeader;
            this.computerId = computerId;
            this.activationKey = activationKey;
            this.email = email;
            this.productName = productName;
            this.productId = productId;
            this.minor = minor;
            this.major = major;
        }
    }
}
