/*
 * Describes one named server entry: a primary and an alternative address, a digest choice, whether
 * invalid SSL is accepted, an authentication type, and credentials for each method.
 * CasovaPecatkaServerModel finds an entry by Nazov and reads FileName with Heslo as the
 * certificate file and its password, and Meno with HesloBasic as basic-auth credentials.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class CasovaPecatkaServerItem
    {
        public CasovaPecatkaServerItem()
        { }

        public string Nazov { get; set; }

        public string AdresaServera { get; set; }

        public string AlternativnaAdresaServera { get; set; }


        /// <summary>
        /// Použiť digitálny odtlačok <see cref="Svk.Security.Hashing.DigestAlgValues"/>
        /// </summary>
        public DigitalnyOdtlacok DigitalStamp { get; set; }

        public bool AkceptovatNeplatneSSL { get; set; }

        public AuthentifikacnyCertifikat TypeAuthentifikacnyCertifikat { get; set; }

        public string FileName { get; set; }

        public string Heslo { get; set; }
        public string IdentifikatorCertifikatu { get; set; }

        public string CertIssuer  { get; set; }

        public string CertSerialNumber { get; set; }

        public string Meno { get; set; }

        public string HesloBasic { get; set; }

        public string IdentifikatotTSAPolitiky { get; set; }

        /// <summary>
        /// Nullable, so an absent element leaves null rather than a default date.
        /// </summary>
        public DateTime? PlatnostOd { get; set; }

        public DateTime? PlatnostDo { get; set; }

        public string AlgorytmDigitalnehoOdtlkacku { get; set; }
    }
}
