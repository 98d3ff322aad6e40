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
    [MessageContractAttribute(WrapperName = "IsLicenseKeyValid", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class IsLicenseKeyValidRequest
    {

        [MessageHeader(Namespace="http://www.interactive-studios.net/qlmweb")]
        public Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=0)]
        public string eActivationKey;

        public IsLicenseKeyValidRequest()
        {
        }

        public IsLicenseKeyValidRequest(Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader, string eActivationKey)
        {
            this.QlmSoapHeader = QlmSoapHeader;
            this.eActivationKey = eActivationKey;
        }
    }
}
