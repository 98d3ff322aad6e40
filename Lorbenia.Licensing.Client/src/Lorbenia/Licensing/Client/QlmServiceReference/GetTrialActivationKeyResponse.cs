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
    [MessageContractAttribute(WrapperName = "GetTrialActivationKeyResponse", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class GetTrialActivationKeyResponse
    {

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=0)]
        public Lorbenia.Licensing.Client.QlmServiceReference.Response GetTrialActivationKeyResult;

        public GetTrialActivationKeyResponse()
        {
        }

        public GetTrialActivationKeyResponse(Lorbenia.Licensing.Client.QlmServiceReference.Response GetTrialActivationKeyResult)
        {
            this.GetTrialActivationKeyResult = GetTrialActivationKeyResult;
        }
    }
}
