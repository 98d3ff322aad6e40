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
    [MessageContractAttribute(WrapperName = "GetGeneratedLicenseReportResponse", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class GetGeneratedLicenseReportResponse
    {

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=0)]
        public Lorbenia.Licensing.Client.QlmServiceReference.Response GetGeneratedLicenseReportResult;

        public GetGeneratedLicenseReportResponse()
        {
        }

        public GetGeneratedLicenseReportResponse(Lorbenia.Licensing.Client.QlmServiceReference.Response GetGeneratedLicenseReportResult)
        {
            this.GetGeneratedLicenseReportResult = GetGeneratedLicenseReportResult;
        }
    }
}
