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
    [MessageContractAttribute(WrapperName = "GetPermanentActivationKeyResponse", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class GetPermanentActivationKeyResponse
    {

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=0)]
        public Lorbenia.Licensing.Client.QlmServiceReference.ResponseActivationKey GetPermanentActivationKeyResult;

        public GetPermanentActivationKeyResponse()
        {
        }

        public GetPermanentActivationKeyResponse(Lorbenia.Licensing.Client.QlmServiceReference.ResponseActivationKey GetPermanentActivationKeyResult)
        {
            this.GetPermanentActivationKeyResult = GetPermanentActivationKeyResult;
        }
    }
}
