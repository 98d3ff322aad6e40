using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol
{
    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.lorbenia.sk/ep/products/dsigner/configuration/tsapolicies/v1.0")]
    [XmlRootAttribute(Namespace = "http://www.lorbenia.sk/ep/products/dsigner/configuration/tsapolicies/v1.0", IsNullable = false)]
    public class TSAPolicies
    {

        private TSAPoliciesTSAPolicy[] tSAPolicyField;

        [XmlElementAttribute("TSAPolicy")]
        public TSAPoliciesTSAPolicy[] TSAPolicy
        {
            get
            {
                return this.tSAPolicyField;
            }
            set
            {
                this.tSAPolicyField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.lorbenia.sk/ep/products/dsigner/configuration/tsapolicies/v1.0")]
    public class TSAPoliciesTSAPolicy
    {

        private string tSAPolicyIDField;

        private string[] messageImprintAlgorithmConstraintsField;

        public string TSAPolicyID
        {
            get
            {
                return this.tSAPolicyIDField;
            }
            set
            {
                this.tSAPolicyIDField = value;
            }
        }

        [XmlArrayItemAttribute("Algorithm", IsNullable = false)]
        public string[] MessageImprintAlgorithmConstraints
        {
            get
            {
                return this.messageImprintAlgorithmConstraintsField;
            }
            set
            {
                this.messageImprintAlgorithmConstraintsField = value;
            }
        }
    }
}
