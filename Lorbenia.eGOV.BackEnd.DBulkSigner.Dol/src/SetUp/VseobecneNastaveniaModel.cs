/*
 * Serializable bag of general settings: string values, bool flags, a DateTime and an int, each
 * behind a plain get/set property. Most properties wrap an explicit private field;
 * AddTimestampToFileName and UseDefaultFileExtension are auto-properties. No setter validates or
 * normalizes, so every value is stored exactly as given.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class VseobecneNastaveniaModel
    {
        /// <summary>
        /// Backing fields for the properties below; within this class each is read and written only
        /// through its matching property.
        /// </summary>
        private string vstupnyAdresar;
        private string vstupnyAdresarEKR;
        private string vystupnyAdresarEKR;
        private string vystupnyAdresar;
        private string adresarLogovania;
        private string adresarFormularov;
        private string adresarFormularovEKR;
        /// <summary>
        /// Like the other flags, these bools are independent; nothing in this class stops more than
        /// one of the delete, move and keep flags being true.
        /// </summary>
        private bool vymazatSuborPoPodpisani;
        private bool ekrRezim;
        private bool presunutSuborPoPodpisani;
        private bool ponechatSuborVPriecinku;
        private string adresarSuborovPoPodpisani;
        private string adresarSuborovPoPodpisaniEKR;
        /// <summary>
        /// Left unset, this DateTime is DateTime.MinValue and the interval below is 0; neither is
        /// checked here.
        /// </summary>
        private DateTime ekrCisDatumPoslednejAktualizacie;
        private int ekrCisIntervalAktualizacie;

        public string VstupnyAdresar { get => vstupnyAdresar; set => vstupnyAdresar = value; }

        /// <summary>
        /// Each EKR-suffixed string sits beside a same-named string without the suffix; the class
        /// stores both and never chooses between them.
        /// </summary>
        public string VstupnyAdresarEKR { get => vstupnyAdresarEKR; set => vstupnyAdresarEKR = value; }

        public string VystupnyAdresarEKR { get => vystupnyAdresarEKR; set => vystupnyAdresarEKR = value; }

        public string VystupnyAdresar { get => vystupnyAdresar; set => vystupnyAdresar = value; }

        public string AdresarLogovania { get => adresarLogovania; set => adresarLogovania = value; }

        public string AdresarFormularov { get => adresarFormularov; set => adresarFormularov = value; }

        public string AdresarFormularovEKR { get => adresarFormularovEKR; set => adresarFormularovEKR = value; }

        public bool VymazatSuborPoPodpisani { get => vymazatSuborPoPodpisani; set => vymazatSuborPoPodpisani = value; }

        public bool EkrRezim { get => ekrRezim; set => ekrRezim = value; }

        public bool PresunutSuborPoPodpisani { get => presunutSuborPoPodpisani; set => presunutSuborPoPodpisani = value; }

        public bool PonechatSuborVPriecinku { get => ponechatSuborVPriecinku; set => ponechatSuborVPriecinku = value; }

        public string AdresarSuborovPoPodpisani { get => adresarSuborovPoPodpisani; set => adresarSuborovPoPodpisani = value; }

        public string AdresarSuborovPoPodpisaniEKR { get => adresarSuborovPoPodpisaniEKR; set => adresarSuborovPoPodpisaniEKR = value; }

        public bool AddTimestampToFileName { get; set; }

        public bool UseDefaultFileExtension { get; set; }

        public DateTime EkrCisDatumPoslednejAktualizacie { get => ekrCisDatumPoslednejAktualizacie; set => ekrCisDatumPoslednejAktualizacie = value; }
        public int EkrCisIntervalAktualizacie { get => ekrCisIntervalAktualizacie; set => ekrCisIntervalAktualizacie = value; }
    }
}
