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
    [MessageContractAttribute(WrapperName = "ActivateKeyForUser", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class ActivateKeyForUserRequest
    {

        [MessageHeader(Namespace="http://www.interactive-studios.net/qlmweb")]
        public Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=0)]
        public string eActivationKey;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=1)]
        public string email;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=2)]
        public string pcid;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=3)]
        public string computerName;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=4)]
        public int productID;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=5)]
        public int majorVersion;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=6)]
        public int minorVersion;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=7)]
        public string qlmVersion;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=8)]
        public string userData1;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=9)]
        public string affiliateID;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=10)]
        public int computerType;

        public ActivateKeyForUserRequest()
        {
        }

        public ActivateKeyForUserRequest(Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader, string eActivationKey, string email, string pcid, string computerName, int productID, int majorVersion, int minorVersion, string qlmVersion, string userData1, string affiliateID, int computerType)
        {
            this.QlmSoapHeader = QlmSoapHeader;
            this.eActivationKey = eActivationKey;
            this.email = email;
            this.pcid = pcid;
            this.computerName = computerName;
            this.productID = productID;
            this.majorVersion = majorVersion;
            this.minorVersion = minorVersion;
            this.qlmVersion = qlmVersion;
            this.userData1 = userData1;
            this.affiliateID = affiliateID;
            this.computerType = computerType;
        }
    }
}
