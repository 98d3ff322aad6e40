/*
 * Describes one electronic form as read from a metadata XML file: transformation type, XSLT and
 * XSD sources and references, identifier, description, validity start, version, language, a mep
 * flag and a target environment. XmlElement gives each property an XML name that differs from its
 * C# name, so eFormularList maps elements such as validFrom onto these properties. A second set of
 * get-only members at the end returns the same backing fields under other names, and XmlSerializer
 * skips them because they have no setter.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using System;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class eFormMetada: IEFormMetada
    {
        private TransformType typTransformacie;
        private string xslt;
        private string xsd;
        private string uriXSL;
        private string uriXSD;
        private string identifier;
        private string popisFormulara;
        private DateTime? platnyOd;
        private string verzia;
        private Language jazyk;
        private bool _mep;
        private string _targetEnvironment;

        public eFormMetada()
        { }

        /// <summary>
        /// XmlSerializer matches element names case-sensitively and ignores unknown elements, so a
        /// differently spelled element leaves the enum at its default value.
        /// </summary>
        [XmlElement (ElementName = "transformType")]
        public TransformType TypTransformacie
        {
            get => typTransformacie;
            set { typTransformacie = value; }
        }

        [XmlElement(ElementName = "sourceXslt")]
        public string XSLT
        {
            get => xslt;
            set { xslt = value; }
        }

        [XmlElement(ElementName = "sourceXsd")]
        public string XSD
        {
            get => xsd;
            set { xsd = value; }
        }

        [XmlElement(ElementName = "XslReference")]
        public string UriXSL
        {
            get => uriXSL;
            set { uriXSL = value; }
        }

        [XmlElement(ElementName = "XsdReference")]
        public string UriXSD
        {
            get => uriXSD;
            set { uriXSD = value; }
        }

        [XmlElement(ElementName = "Identifier")]
        public string Identifier
        {
            get => identifier;
            set { identifier = value; }
        }

        [XmlElement(ElementName = "objectDescription")]
        public string PopisFormulara
        {
            get => popisFormulara;
            set { popisFormulara = value; }
        }

        /// <summary>
        /// Nullable, so a file without validFrom leaves null, and eFormularList then keeps null
        /// instead of taking the date part.
        /// </summary>
        [XmlElement(ElementName = "validFrom")]
        public DateTime? PlatnyOd
        {
            get => platnyOd;
            set { platnyOd = value; }
        }

        [XmlElement(ElementName = "version")]
        public string Verzia
        {
            get => verzia;
            set { verzia = value; }
        }

        [XmlElement(ElementName = "language")]
        public Language Jazyk
        {
            get => jazyk;
            set { jazyk = value; }
        }

        [XmlElement(ElementName = "mep")]
        public bool Mep
        {
            get => _mep;
            set { _mep = value; }
        }

        [XmlElement(ElementName = "targetEnvironment")]
        public string TargetEnvironment
        {
            get => _targetEnvironment;
            set { _targetEnvironment = value; }
        }

        public TransformType transformType => TypTransformacie;
        public string sourceXslt => xslt;
        public string sourceXsd => xsd;
        /// <summary>
        /// xsdReferencia returns the XsdReference value and xsltReferencia returns the XslReference
        /// value.
        /// </summary>
        public string xsdReferencia => uriXSD;
        public string xsltReferencia => uriXSL;
        public string objectDescription => popisFormulara;
        public DateTime? validFrom => platnyOd;
        public string version => verzia;
        public bool mep => _mep;
        public Language language => jazyk;
        public string targetEnvironment => _targetEnvironment;

        public string identifikator => identifier;
    }
}
