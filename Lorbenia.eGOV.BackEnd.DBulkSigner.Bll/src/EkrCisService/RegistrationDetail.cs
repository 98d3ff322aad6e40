using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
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
    public class RegistrationDetail
    {

        private string registrationExternalCodeField;

        private string modulExternalCodeField;

        private string licenceNumberField;

        private string businessIdentifierField;

        private System.DateTime receivedDateTimeField;

        private string registrationStateField;

        private string registrationDataField;

        private string uriField;

        private string descriptionField;

        private string externalIdentifierField;

        public string RegistrationExternalCode
        {
            get
            {
                return this.registrationExternalCodeField;
            }
            set
            {
                this.registrationExternalCodeField = value;
            }
        }

        public string ModulExternalCode
        {
            get
            {
                return this.modulExternalCodeField;
            }
            set
            {
                this.modulExternalCodeField = value;
            }
        }

        public string LicenceNumber
        {
            get
            {
                return this.licenceNumberField;
            }
            set
            {
                this.licenceNumberField = value;
            }
        }


        public string BusinessIdentifier
        {
            get
            {
                return this.businessIdentifierField;
            }
            set
            {
                this.businessIdentifierField = value;
            }
        }

        public System.DateTime ReceivedDateTime
        {
            get
            {
                return this.receivedDateTimeField;
            }
            set
            {
                this.receivedDateTimeField = value;
            }
        }

        public string RegistrationState
        {
            get
            {
                return this.registrationStateField;
            }
            set
            {
                this.registrationStateField = value;
            }
        }

        public string RegistrationData
        {
            get
            {
                return this.registrationDataField;
            }
            set
            {
                this.registrationDataField = value;
            }
        }

        public string Uri
        {
            get
            {
                return this.uriField;
            }
            set
            {
                this.uriField = value;
            }
        }

        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        public string ExternalIdentifier
        {
            get
            {
                return this.externalIdentifierField;
            }
            set
            {
                this.externalIdentifierField = value;
            }
        }
    }
}
