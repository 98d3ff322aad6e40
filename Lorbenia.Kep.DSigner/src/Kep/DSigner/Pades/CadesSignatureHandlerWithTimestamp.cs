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
using SignerInfo = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.SignerInfo;

namespace Lorbenia.Kep.DSigner.Pades
{
    /// <summary>
    /// Podporná trieda pre pridanie časovej pečiatky k podpisu.
    /// </summary>
    class CadesSignatureHandlerWithTimestamp : SignatureHandler
    {
        private byte[] signedData = null;
        private byte[] tsToken = null;
        private string errorMessage;
        private Int32 errorCode;

        /// <summary>
        /// Konštruktor triedy
        /// </summary>
        public CadesSignatureHandlerWithTimestamp(byte[] signedData, byte[] tsToken)
        : base()
        {
            this.signedData = signedData;
            this.tsToken = tsToken;
            errorMessage = String.Empty;
        }
        /// <summary>
        /// Metóda, ktorá pripojí prijaté dáta k už prijatým dátam.
        /// </summary>
        /// <param name="data">Prijaté dáta</param>
        public override void AppendData(byte[] data) { }

        /// <summary>
        /// Metóda, ktorá pridá časovú pečiatku ku CAdES podpisu.
        /// </summary>
        /// <returns>Návratová hodnota je CMS (Cryptographic Message Syntax) s časovou pečiatkou.</returns>
        public override byte[] CreateSignature()
        {
            // The input is the padded buffer from the first handler. Its leading CMS ContentInfo
            // is read, and the content type must be SignedData.
            if (CmsUtilities.ReadContentInfo(signedData).ContentType.Id == PkcsObjectIdentifiers.SignedData.Id)
            {
                errorCode = 0;

                CmsSignedData cms = new CmsSignedData(CmsUtilities.ReadContentInfo(this.signedData));
                IEnumerator enu = cms.GetSignerInfos().GetSigners().GetEnumerator();
                enu.Reset();
                enu.MoveNext();
                SignerInformation signInfo = ((SignerInformation)enu.Current);

                TimeStampToken tsp = new TimeStampToken(
                Lorbenia.Beldebex.BCCrypto.Asn1.Cms.ContentInfo.GetInstance(
                        Asn1Object.FromByteArray(tsToken)));

                // The signature value is hashed with the algorithm named inside the token, so the
                // comparison holds for whatever hash the timestamp service used.
                String fromSig = Convert.ToBase64String(DigestHelper.ComputeDigest(signInfo.GetSignature(), tsp.TimeStampInfo.HashAlgorithm.Algorithm.Id));
                String fromTS = Convert.ToBase64String(tsp.TimeStampInfo.GetMessageImprintDigest());

                // A token whose imprint does not match this signature's value is rejected before
                // anything is changed.
                if (!fromSig.Equals(fromTS))
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
                        "CadesSignatureHandlerWithTimestamp.CreateSignature 1: Invalid messageImprint value in TimeStampToken");

                // Existing unsigned attributes are kept, and the timestamp is added next to them.
                // When there are none, an empty set is started.
                Asn1Set unsignedAttributes = signInfo.ToSignerInfo().UnauthenticatedAttributes;

                if (unsignedAttributes == null)
                {
                    unsignedAttributes = new DerSet();
                }
                Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Attribute attr = new Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Attribute(
                    PkcsObjectIdentifiers.IdAASignatureTimeStampToken,
                    new DerSet(Lorbenia.Beldebex.BCCrypto.Asn1.Asn1Object.FromByteArray(tsToken)));
                unsignedAttributes.AddObject(attr);

                SignerInformation newSInfo = replaceUnsignedAttributes(cms, signInfo, new Asn1EncodableVector(unsignedAttributes.ToArray()));
                // Index 0 matches the first signer read above, so only that SignerInfo is replaced
                // and the other signers stay as they were.
                cms = replaceSignerInfoInSignedData(cms, 0, newSInfo);

                byte[] signedContentByte = cms.GetEncoded();

                // The output has the length of the input buffer, including its extra space, and
                // the re-encoded CMS is copied to its start. If the new encoding is longer than
                // the input buffer, BlockCopy throws.
                byte[] signedData = new byte[this.signedData.Length];
                Buffer.BlockCopy(signedContentByte, 0, signedData, 0, signedContentByte.Length);
                return signedData;
            }
            else
                throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
                     "CadesSignatureHandlerWithTimestamp.CreateSignature 2: Chybný formát časovej pečiatky. ContentType neobsahuje hodnotu SignedData.");
        }
        /// <summary>
        /// Metóda, ktorá vráti názov obsluhy podpisu.
        /// </summary>
        /// <returns>Návratová hodnota je názov obsluhy podpisu.</returns>
        public override string GetName() { return "Adobe.PPKLite"; }
        /// <summary>
        /// Metóda nastaví vnútorné dáta objektu do neinicializovaného stavu.
        /// </summary>
        /// <returns>Návratová hodnota je stav inicializácie objektu.</returns>
        public override bool Reset()
        {
            return true;
        }
        /// <summary>
        /// Metóda, ktorá vráti kód chyby vyvolanej ošetrovanou výnimkou vo vytvorení podpisu. 
        /// </summary>
        /// <returns>Návratová hodnota je kód chyby.</returns>
        public Int32 GetErrorCode()
        {
            return errorCode;
        }
        /// <summary>
        /// Metóda, ktorá vráti opis chyby vyvolanej ošetrovanou výnimkou vo vytvorení podpisu. 
        /// </summary>
        /// <returns>Návratová hodnota je opis chyby.</returns>
        public String GetErrorMessage()
        {
            return errorMessage;
        }
        /// <summary>
        /// Metóda, ktorá vytvorí novú inštanciu objektu pre podpísanie s novými atribútmi.
        /// </summary>
        /// <param name="cmsSignedData">Objekt, ktorý generalizuje podpisané údaje.</param>
        /// <param name="signerInformation">Objekt, ktorý obsahuje informácie o podpisovateľovi.</param>
        /// <param name="unsignedAttributes">Nepodpísané atribúty.</param>
        private SignerInformation replaceUnsignedAttributes(CmsSignedData cmsSignedData,
                                       SignerInformation           signerInformation,
                                       Asn1EncodableVector         unsignedAttributes)
        {
            SignerInfo      s = signerInformation.ToSignerInfo();
            Asn1Set         unsignedAttr = null;

            if (unsignedAttributes != null)
            {
                // The attributes are wrapped as a DER set without sorting, so they keep the order
                // in which they were gathered.
                unsignedAttr = new DerSet(unsignedAttributes, false);
            }

            // Every signed field is copied unchanged, and only the unsigned attributes differ, so
            // the existing signature value stays valid.
            return new SignerInformation(
                new SignerInfo(
                    s.SignerID,
                    s.DigestAlgorithm,
                    s.AuthenticatedAttributes,
                    s.DigestEncryptionAlgorithm,
                    s.EncryptedDigest,
                    unsignedAttr),
    signerInformation.ContentType,
    cmsSignedData.SignedContent,
    null);
        }
        /// <summary>
        /// Metóda, ktorá vymení informácie o podpisovateľovi.
        /// </summary>
        /// <param name="signedData">Objekt, ktorý generalizuje podpisané údaje.</param>
        /// <param name="n">Index informácii o podpisovateľovi.</param>
        /// <param name="newSignerInfo">Novo vygenerované informácie o podpisovateľovi.</param>
        private static CmsSignedData replaceSignerInfoInSignedData(
               CmsSignedData signedData,
               long n,
               SignerInformation newSignerInfo)
        {
            
            System.Collections.ArrayList vec = new System.Collections.ArrayList();

            IEnumerator enu = signedData.GetSignerInfos().GetSigners().GetEnumerator();
            enu.Reset();
            // The enumerator is moved once for every index, including the replaced one, so the
            // signers after n stay aligned with their positions.
            for (int i = 0; i < signedData.GetSignerInfos().Count; i++)
            {
                enu.MoveNext();
                if (i == n)
                {
                    vec.Add(newSignerInfo);
                }
                else
                {
                    vec.Add(((SignerInformation)enu.Current));
                }
            }
            
            // The result is a new CmsSignedData with the replaced signer set. The object passed in
            // is not modified here.
            return CmsSignedData.ReplaceSigners(signedData, new SignerInformationStore(vec));
        }

    }
}
