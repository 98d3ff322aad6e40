/*
 * Holds a list of server entries and the name of the active entry, and exposes that entry's
 * settings through get-only properties. Each property runs its own SingleOrDefault scan of Servers
 * for the entry whose Nazov equals ActiveTimeServer, so changing ActiveTimeServer switches all of
 * them at once. XmlSerializer writes only ActiveTimeServer and the Servers array, because the
 * computed properties have no setter.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class CasovaPecatkaServerModel: ITsaServer
    {
        private const string DefaultServerName = "DEFAULT_SERVER_NAME";

        public CasovaPecatkaServerModel()
        { }

        public string ActiveTimeServer { get; set; }

        [XmlArray("Servers")]
        [XmlArrayItem("Server", typeof(CasovaPecatkaServerItem))]
        public CasovaPecatkaServerItem[] Servers { get; set; }

        public string Name => ActiveTimeServer;

        /// <summary>
        /// Uses ordinal, case-sensitive string equality, so only this exact text counts as the
        /// default.
        /// </summary>
        public bool Default => ActiveTimeServer == DefaultServerName;


        /// <summary>
        /// Returns the alternative address only when the active entry uses BasicAuthentification
        /// and AlternativnaAdresaServera is non-empty. For example, a basic-auth entry with both
        /// addresses yields the alternative, while a certificate entry or an empty alternative
        /// yields AdresaServera. If no entry matches, SingleOrDefault returns null and the member
        /// access throws NullReferenceException. Two entries with the same Nazov make it throw
        /// InvalidOperationException, and a null Nazov or a null ActiveTimeServer throws
        /// NullReferenceException.
        /// </summary>
        public string Uri => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).TypeAuthentifikacnyCertifikat ==  AuthentifikacnyCertifikat.BasicAuthentification
            && !string.IsNullOrEmpty(Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).AlternativnaAdresaServera) ? 
            Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).AlternativnaAdresaServera
            :Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).AdresaServera;      

        /// <summary>
        /// Like every property below, this needs exactly one entry named ActiveTimeServer and
        /// rescans the array on each read.
        /// </summary>
        public bool AccetpInvalidSSL => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).AkceptovatNeplatneSSL;

        public DigitalnyOdtlacok DigestAlg => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).DigitalStamp;

        public AuthentifikacnyCertifikat TsaCertLocation => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).TypeAuthentifikacnyCertifikat;

        public string TsaPfxPath => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).FileName; 


        public string TsaPfxPassword => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).Heslo;

        public string TsaAuthCertIssuer => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).CertIssuer;

        public string TsaAuthCertSerialNumber => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).CertSerialNumber;

        public string TsaAuthCertSubject => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).IdentifikatorCertifikatu;

        public string TsaPolicyId => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).IdentifikatotTSAPolitiky;

        public string TsaBasicAuthUserName => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).Meno;

        public string TsaBasicAuthPassword => Servers.SingleOrDefault(x => x.Nazov.Equals(ActiveTimeServer.ToString())).HesloBasic;
    }
}
