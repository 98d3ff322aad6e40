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
    [MessageContractAttribute(WrapperName = "GetPermanentActivationKey", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class GetPermanentActivationKeyRequest
    {

        [MessageHeader(Namespace="http://www.interactive-studios.net/qlmweb")]
        public Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=0)]
        public int productId;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=1)]
        public int minorVersion;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=2)]
        public int majorVersion;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=3)]
        public int quantity;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=4)]
        public string email;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=5)]
        public string givenname;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=6)]
        public string surname;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=7)]
        public string corporateBodyFullName;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=8)]
        public string address;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=9)]
        public string telephoneNumber;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=10)]
        public string ico;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=11)]
        public string customerId;

        [MessageBodyMember(Namespace="http://www.interactive-studios.net/qlmweb", Order=12)]
        public string features;

        public GetPermanentActivationKeyRequest()
        {
        }

        public GetPermanentActivationKeyRequest(Lorbenia.Licensing.Client.QlmServiceReference.QlmSoapHeader QlmSoapHeader, int productId, int minorVersion, int majorVersion, int quantity, string email, string givenname, string surname, string corporateBodyFullName, string address, string telephoneNumber, string ico, string customerId, string features)
        {
            this.QlmSoapHeader = QlmSoapHeader;
            this.productId = productId;
            this.minorVersion = minorVersion;
            this.majorVersion = majorVersion;
            this.quantity = quantity;
            this.email = email;
            this.givenname = givenname;
            this.surname = surname;
            this.corporateBodyFullName = corporateBodyFullName;
            this.address = address;
            this.telephoneNumber = telephoneNumber;
            this.ico = ico;
            this.customerId = customerId;
            this.features = features;
        }
    }
}
