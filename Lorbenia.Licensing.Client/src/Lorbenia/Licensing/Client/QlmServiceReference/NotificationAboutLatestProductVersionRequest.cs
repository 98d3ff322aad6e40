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
    [MessageContractAttribute(WrapperName = "NotificationAboutLatestProductVersion", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class NotificationAboutLatestProductVersionRequest
    {

        [MessageHeader(Namespace="http://www.interactive-studios.net/qlmweb")]
        public Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=0)]
        public int productId;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=1)]
        public int minorVersion;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=2)]
        public int majorVersion;

        public NotificationAboutLatestProductVersionRequest()
        {
        }

        public NotificationAboutLatestProductVersionRequest(Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader, int productId, int minorVersion, int majorVersion)
        {
            this.QlmSoapHeader = QlmSoapHeader;
            this.productId = productId;
            this.minorVersion = minorVersion;
            this.majorVersion = majorVersion;
        }
    }
}
