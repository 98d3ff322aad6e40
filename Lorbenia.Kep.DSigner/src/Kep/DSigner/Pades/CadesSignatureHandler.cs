using pdftron.SDF;
using System;
using System.Collections;
using System.Collections.Generic;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Utilities;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Kep.DSigner.Cades;
using Lorbenia.Kep.DSigner.Tsp;
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Signers;
using System.Security.Cryptography.X509Certificates;
using Lorbenia.Beldebex.BCCrypto.Asn1.Cms;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using System.Security.Cryptography;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using SignatureException = Lorbenia.Kep.DSigner.Error.SignatureException;

namespace Lorbenia.Kep.DSigner.Pades
{
    /// <summary>
    /// Podporná trieda pre vytvorenie CAdES podpisu.
    /// </summary>
    class CadesSignatureHandler : SignatureHandler
    {
        private CadesSignature cadesSignature = null;
        private string digestAlgName;
        private string signaturePolicyIdentifier;
        private List<byte[]> certificates;
        private List<byte[]> certPathRestrictions;
        private List<byte> unsignedData;
        private byte[] signedData = null;
        private int signatureExtraSpace;
        private Exception ex = null;
        private ISigner signer = null;

        /// <summary>
        /// Výnimka, ktorá nastala pri vytváraní dát.
        /// </summary>
        public Exception SigException
        {
            get { return ex; }
            set { ex = value; }
        }
           
        /// <summary>
        /// Konštruktor triedy
        /// </summary>
        public CadesSignatureHandler()
        : base()
        {
            unsignedData = new List<byte>();
        }
        /// <summary>
        /// Metóda nastaví aktívny signer
        /// </summary>
        /// <param name="signer"></param>
        public void SetSigner(ISigner signer)
        {
            this.signer = signer;
        }
       /// <summary>
        /// Metóda nastaví vstupné parametre pre vytvorenie CAdES podpisu.
        /// </summary>
        /// <param name="digestAlgName">Oid algoritmu odtlačku</param>
        /// <param name="signaturePolicyIdentifier">Oid politiky podpisu</param>
        /// <param name="certificates">Zoznam certifikátov</param>
        /// <param name="certPathRestrictions">Obmedzenia nadriadeného certifikátu</param>
        /// <param name="signatureExtraSpace">Nároky pre vytvorenie externých dát</param>
        public void InitInputParameters(String digestAlgName, String signaturePolicyIdentifier,
            List<byte[]> certificates, List<byte[]> certPathRestrictions, int signatureExtraSpace)
        {
            this.digestAlgName = digestAlgName;
            this.signaturePolicyIdentifier = signaturePolicyIdentifier;
            this.certificates = certificates;
            this.certPathRestrictions = certPathRestrictions;
            this.signatureExtraSpace = signatureExtraSpace;
            // Resetting the buffer here drops data appended before initialisation, so AppendData
            // must be called only after this method.
            unsignedData = new List<byte>();
        }
        /// <summary>
        /// Metóda, ktorá pripojí prijaté dáta k už prijatým dátam.
        /// </summary>
        /// <param name="data"></param>
        public override void AppendData(byte[] data)
        {
            // Chunks are concatenated in arrival order; the signature is computed over exactly
            // this sequence.
            unsignedData.AddRange(data);
        }
        /// <summary>
        /// Metóda, ktorá vykoná CAdES podpis zo zadaných vstupných dát.
        /// </summary>
        /// <returns>Návratová hodnota je CAdES podpis.</returns>
        public override byte[] CreateSignature()
        {
            try
            {
                cadesSignature = new CadesSignature();
                cadesSignature.SetSigner(this.signer);
                // The collected document bytes are passed as one array. The remaining flags, zero
                // and empty string are fixed here and do not come from InitInputParameters.
                cadesSignature.Sign(this.digestAlgName, this.signaturePolicyIdentifier, this.certificates, this.certPathRestrictions,
                    this.unsignedData.ToArray(), true, false, 0, "");
                byte[] signature = this.cadesSignature.GetCAdESSignature();
                // The returned buffer is longer than the CMS encoding by signatureExtraSpace zero
                // bytes. The with-timestamp handler returns an array the length of this buffer, so
                // the spare bytes are where the added unsigned attribute has to fit. Example: a
                // 6000-byte signature with signatureExtraSpace 8000 gives a 14000-byte buffer.
                byte[] data = new byte[signature.Length + this.signatureExtraSpace];
                Buffer.BlockCopy(signature, 0, data, 0, signature.Length);
                // The padded buffer is kept, not the bare signature.
                // GetSignatureTimestampOctetStream parses it later, so the zero padding follows
                // the CMS encoding.
                signedData = data;
                return data;

            }
            catch (DSignerException dSE)
            {
                // The DSignerException is stored for SigException and then rethrown unchanged.
                // Other exception types pass through and leave SigException as it was.
                ex = dSE;
                throw;
            }
        }
        /// <summary>
        /// Metóda, ktorá vráti názov obsluhy podpisu.
        /// </summary>
        /// <returns>Návratová hodnota je názov obsluhy podpisu.</returns>
        public override string GetName() 
        {
            return "Adobe.PPKLite";
        }
        /// <summary>
        /// Metóda nastaví vnútorné dáta objektu do neinicializovaného stavu.
        /// </summary>
        /// <returns>Návratová hodnota je stav inicializácie objektu.</returns>
        public override bool Reset()
        {
            // Only the collected bytes are cleared. The parameters, the signer and the last
            // produced signature stay until the next InitInputParameters or CreateSignature.
            this.unsignedData = new List<byte>();
            return true;
        }

        /// <summary>
        /// Metóda vráti vyprodukovaný podpis.
        /// </summary>
        /// <returns>Návratová hodnota je vyprodukovaný podpis.</returns>
        public byte[] GetSignedData()
        {
            return this.signedData;
        }
        /// <summary>
        /// Metóda, ktorá vráti identifikačný text požiadavky na podpísanie.
        /// </summary>
        /// <returns>Návratová hodnota je identifikačný text požiadavky na podpísanie.</returns>
        public string GetSignerIdentification()
        {
            // This needs CreateSignature to have run first, because cadesSignature is created
            // there.
            return this.cadesSignature.GetSignerIdentification();
        }
        /// <summary>
        /// Metóda, ktorá vráti hodnotu podpisu, nad ktorou sa vytvára atribút signature-time-stamp v SignedData entite.
        /// </summary>
        /// <returns>Návratová hodnota je hodnota podpisu prvého podpisovateľa v SignedData entite.
        /// </returns>
        public byte[] GetSignatureTimestampOctetStream()
        {
            // Before any signature has been produced, this returns null instead of throwing.
            if(signedData == null) return null;
            if (CmsUtilities.ReadContentInfo(signedData).ContentType.Id == PkcsObjectIdentifiers.SignedData.Id)
            {
                CmsSignedData cms = new CmsSignedData(CmsUtilities.ReadContentInfo(signedData));
                IEnumerator enu = cms.GetSignerInfos().GetSigners().GetEnumerator();
                // Only the first signer is used, and the result of MoveNext is not checked, so the
                // CMS is expected to hold at least one SignerInfo.
                enu.Reset();
                enu.MoveNext();
                SignerInformation signInfo = ((SignerInformation)enu.Current);
                // The timestamp is requested over this raw signature value, the same value the
                // with-timestamp handler compares against the token's messageImprint.
                return signInfo.GetSignature();
            }
            throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
                "CadesSignatureHandler.GetSignatureTimestampOctetStream 1: Neplatný formát CMS podpisu.");
        }
        /// <summary>
        /// Metóda, ktorá vygeneruje DER kódovanú hodnotu žiadosti o časovú pečiatku.
        /// </summary>
        /// <param name="reqPolicy">Identifikátor politiky.</param>
        /// <param name="digestAlgUri">Oid algoritmu odtlačku.</param>
        /// <returns>Návratová hodnota je DER kódovaná hodnota žiadosti o časovú pečiatku.</returns>
        public byte[] GetSignatureTimeStampRequest(String reqPolicy, String digestAlgUri)
        {
            // This depends on state created by CreateSignature, so it must come after signing.
            return cadesSignature.GetSignatureTimeStampRequest(reqPolicy, digestAlgUri);
        }
        /// <summary>
        /// Metóda, ktorá vygeneruje DER kódovanú hodnotu žiadosti o časovú pečiatku.
        /// </summary>
        /// <param name="reqPolicy">Identifikátor politiky.</param>
        /// <param name="digestAlgUri">Oid algoritmu odtlačku.</param>
        /// <param name="nonce">Hodnota nonce pre časovú pečiatku.</param>
        /// <param name="certReq">Hodnota príznaku certReq pre časovú pečiatku.
        /// true predpokladá, že žiadosť  pečiatku obsahuje schvaľovací orgán. false predpokladá atestačná služba musela
        /// poskytnúť cestu certifikátu alebo aj certifikát časovej pečiatky. Ak je tento atribút vynechaný,
        /// ako predvoľba sa použije hodnota "false".
        /// </param>
        /// <param name="extensions">Hodnota Extensions pre časovú pečiatku.</param>
        /// <returns>Návratová hodnota je DER kódovaná hodnota žiadosti o časovú pečiatku.</returns>
        public byte[] GetSignatureTimeStampRequest(String reqPolicy, String digestAlgUri, Int64 nonce, bool certReq, String extensions)
        {
            return cadesSignature.GetSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
        }
        /// <summary>
        /// Metóda, ktorá vygeneruje DER kódovanú hodnotu žiadosti o časovú pečiatku.
        /// </summary>
        /// <param name="reqPolicy">Identifikátor politiky.</param>
        /// <param name="digestAlgUri">Oid algoritmu odtlačku.</param>
        /// <param name="nonce">Hodnota nonce pre časovú pečiatku.</param>
        /// <param name="certReq">Hodnota príznaku certReq pre časovú pečiatku.
        /// true predpokladá, že žiadosť  pečiatku obsahuje schvaľovací orgán. false predpokladá atestačná služba musela
        /// poskytnúť cestu certifikátu alebo aj certifikát časovej pečiatky. Ak je tento atribút vynechaný,
        /// ako predvoľba sa použije hodnota "false".
        /// </param>
        /// <param name="extensions">Hodnota Extensions pre časovú pečiatku.</param>
        /// <returns>Návratová hodnota je DER kódovaná hodnota žiadosti o časovú pečiatku.</returns>
        public byte[] GetSignatureTimeStampRequest(String reqPolicy, String digestAlgUri, Int64 nonce, bool certReq, Lorbenia.Kep.DSigner.Tsp.Extension[] extensions)
        {
            return cadesSignature.GetSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
        }
    }
}
