using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    /// <summary>
    /// Signing options implementing ISignatureProperties; per-type parameters and the format list
    /// live here.
    /// </summary>
    [Serializable]
    public class ParameterePodpisuModel: ISignatureProperties
    {
        private bool isDataSignature;
        private bool timeStamp;
        private DigitalnyOdtlacok digitalnyOdtlacok;
        private string popisObalky;
        private string uriIdentifikator;
        private string idObalky;
        private string uriZlozenyPodpis;
        private string idZlozenyPodpis;
        private string popisZlozenyPodpis;

        /// <summary>
        /// DocxParameters is not created here and stays null unless it is deserialized. The other
        /// four are pre-created so the interface accessors do not return null.
        /// </summary>
        public ParameterePodpisuModel()
        {
            this.XmlParameters = new ParametersByType
            {
                TypeOfParamameter = TypeOfFile.XML
            };
            this.TxtParameters = new ParametersByType
            {
                TypeOfParamameter = TypeOfFile.TXT
            };
            this.PngParameters = new ParametersByType
            {
                TypeOfParamameter = TypeOfFile.PNG
            };
            this.PdfParameters = new ParametersByTypePDF
            {
                TypeOfParamameter = TypeOfFile.PDF
            };
        }

        /// <summary>
        /// Podpis celého súboru()
        /// atributy že ide o podpis obalky, URI , Id a popis obalky
        /// </summary>
        public bool IsDataSignature
        {
            get => isDataSignature;
            set { isDataSignature = value; }
        }
        /// <summary>
        /// Podpis stromu
        /// atribut pridanie času podpisu
        /// </summary>
        public bool TimeStamp
        {
            get => timeStamp;
            set { timeStamp = value; }
        }

        public DigitalnyOdtlacok DigitalnyOdtlacok
        {
            get => digitalnyOdtlacok;
            set
            {
                digitalnyOdtlacok = value;
            }
        }

        public string PopisObalky
        {
            get => popisObalky;
            set { popisObalky = value; }
        }

        public string UriIdentifikator
        {
            get => uriIdentifikator;
            set { uriIdentifikator = value; }
        }

        public string IdObalky
        {
            get => idObalky;
            set { idObalky = value; }
        }

        public string UriZlozenyPodpis
        {
            get => uriZlozenyPodpis;
            set { uriZlozenyPodpis = value; }
        }

        public string IdZlozenyPodpis
        {
            get => idZlozenyPodpis;
            set { idZlozenyPodpis = value; }
        }

        public string PopisZlozenyPodpis
        {
            get => popisZlozenyPodpis;
            set { popisZlozenyPodpis = value; }
        }

        public ParametersByType XmlParameters { get; set; }
        public ParametersByTypePDF PdfParameters { get; set; }
        public ParametersByType TxtParameters { get; set; }
        public ParametersByType PngParameters { get; set; }
        /// <summary>
        /// This type has no ObjectXXXProperties accessor below.
        /// </summary>
        public ParametersByType DocxParameters { get; set; }
        /// <summary>
        /// Not initialized, so SignatureProfile and SigPolicy throw ArgumentNullException while it
        /// is null.
        /// </summary>
        public List<FormatPodpisu> FormatyPodpisu { get; set; }

        public IObjectPDFProperties ObjectPDFProperties => PdfParameters;
        public IObjectCommonProperties ObjectPNGProperties => PngParameters;
        public IObjectCommonProperties ObjectXMLProperties => XmlParameters;
        public IObjectCommonProperties ObjectTXTProperties => TxtParameters;

        /// <summary>
        /// 1.implementovaný rezim podpisu FormatPodpisu SignatureProfile
        /// </summary>
        public FormatPodpisu SignatureProfile => FormatyPodpisu.FirstOrDefault(x => x.Selected);

        /// <summary>
        /// Použiť digitálny odtlačok <see cref="Svk.Security.Hashing.DigestAlgValues"/>
        /// </summary>
        public DigitalnyOdtlacok DigestAlg => digitalnyOdtlacok;

        /// <summary>
        /// OID podpisovej politiky zadefinovaný v FormatPodpisu SignatureProfile da sa použiť namiesto OID definovaného v SigPolicy
        /// </summary>
        public string SigPolicy => FormatyPodpisu.FirstOrDefault(x => x.Selected)?.PodpisovaPolitika;

        /// <summary>
        /// Identifikátor podpisu obalky použiť identifikátor, pokiaľ je null alebo empty, nepoužije sa atribút Id, ale bude vygenerovaný
        /// </summary>
        public string DataEnvelopeID => idObalky;

        /// <summary>
        /// URI Reference on Signed Document (URL to eForm form)
        /// Informácia k Referencia na host dokument
        /// </summary>
        public string DataEnvelopeUri => UriIdentifikator;

        /// <summary>
        /// DataEnvelopeDescription
        /// </summary>
        public string DataEnvelopeDescription => popisObalky;

        /// <summary>
        /// These values are passed through unchanged, with no null-to-empty mapping, unlike
        /// ParametersByType.
        /// </summary>
        public string DataSignaturesID => idZlozenyPodpis;

        public string DataSignaturesUri => uriZlozenyPodpis;

        public string DataSignaturesDescription => popisZlozenyPodpis;

    }
}
