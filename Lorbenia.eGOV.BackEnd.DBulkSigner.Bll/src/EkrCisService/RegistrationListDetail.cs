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
    public class RegistrationListDetail
    {

        private string registrationIdentifierField;

        private string registrationExternalCodeField;

        private string modulExternalCodeField;

        private string licenceNumberField;

        private string businessIdentifierField;

        private System.DateTime receivedDateTimeField;

        private string registrationStateField;

        private bool simpleField;

        private string registratedWithField;

        public string RegistrationIdentifier
        {
            get
            {
                return this.registrationIdentifierField;
            }
            set
            {
                this.registrationIdentifierField = value;
            }
        }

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

        public bool Simple
        {
            get
            {
                return this.simpleField;
            }
            set
            {
                this.simpleField = value;
            }
        }

        public string RegistratedWith
        {
            get
            {
                return this.registratedWithField;
            }
            set
            {
                this.registratedWithField = value;
            }
        }
    }
}
