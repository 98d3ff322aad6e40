using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService
{
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [XmlType(Namespace = "http://ekr.colnasprava.sk/")]
    public class RegistrationObjectDetailSimple
    {

        private string objectExternalCodeField;

        private string xmlDataField;

        private string xmlDataSignedObjectField;

        public string ObjectExternalCode
        {
            get
            {
                return this.objectExternalCodeField;
            }
            set
            {
                this.objectExternalCodeField = value;
            }
        }

        public string XmlData
        {
            get
            {
                return this.xmlDataField;
            }
            set
            {
                this.xmlDataField = value;
            }
        }

        public string XmlDataSignedObject
        {
            get
            {
                return this.xmlDataSignedObjectField;
            }
            set
            {
                this.xmlDataSignedObjectField = value;
            }
        }
    }
}
