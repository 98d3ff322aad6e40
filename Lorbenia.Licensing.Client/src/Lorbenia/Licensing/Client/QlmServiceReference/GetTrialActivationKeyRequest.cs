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
    [MessageContractAttribute(WrapperName = "GetTrialActivationKey", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class GetTrialActivationKeyRequest
    {

        [MessageHeader(Namespace="http://www.interactive-studios.net/qlmweb")]
        public Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=0)]
        public string email;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=1)]
        public int productId;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=2)]
        public int minorVersion;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=3)]
        public int majorVersion;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=4)]
        public string features;

        public GetTrialActivationKeyRequest()
        {
        }

        public GetTrialActivationKeyRequest(Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader, string email, int productId, int minorVersion, int majorVersion, string features)
        {
            this.QlmSoapHeader = QlmSoapHeader;
            this.email = email;
            this.productId = productId;
            this.minorVersion = minorVersion;
            this.majorVersion = majorVersion;
            this.features = features;
        }
    }
}
