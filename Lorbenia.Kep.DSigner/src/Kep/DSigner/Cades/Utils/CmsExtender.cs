/*
 * Adds an RFC 3161 signature timestamp token as an unsigned attribute to the first signer of a CMS
 * SignedData structure, and returns the re-encoded result. ExtendEPES2T parses the input and
 * checks that it is SignedData. It then takes the first signer and appends the token attribute to
 * that signer's unsigned attributes. replaceUnsignedAttributes rebuilds the signer with the new
 * attribute set, and replaceSignerInfoInSignedData puts the rebuilt signer back at position 0 of
 * the signer store. Callers see failures as a null result with errorMessage filled in, because no
 * exception escapes ExtendEPES2T.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorbenia.Beldebex.BCCrypto.Ocsp;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.BCCrypto.Asn1.Cms;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Kep.DSigner.Utils;
using Lorbenia.Beldebex.BCCrypto.Utilities;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using Lorbenia.Beldebex.BCCrypto.Utilities.Encoders;
using Lorbenia.Beldebex.BCCrypto.Asn1.Utilities;
using SignerInfo = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.SignerInfo;


namespace Lorbenia.Kep.DSigner.Cades.Utils
{
    class CmsExtender
    {
        /// <summary>
        /// Adds Signature Timestamp in form of RFC3161 TST Token to signer data in given CMS structure.
        /// </summary>
        /// <param name="signedData">CMS signature in which we want to add timestamp</param>
        /// <param name="tsToken">DER encoded TS token from TS server</param>
        /// <param name="errorMessage">Error message explaining what went wrong</param>
        #region ExtendEPES2T
        public static byte[] ExtendEPES2T(byte[] signedData, byte[] tsToken, out string errorMessage)
        {
            // On success errorMessage stays empty. Only the null-returning paths set it.
            errorMessage = string.Empty;
            try
            {

                // The input is parsed twice, once here and once below. Its outer content type OID
                // must equal PKCS#7 signedData, otherwise the method returns null with a message.
                if (CmsUtilities.ReadContentInfo(signedData).ContentType.Id == PkcsObjectIdentifiers.SignedData.Id)
                {
                    CmsSignedData cmsSignedData = new CmsSignedData(CmsUtilities.ReadContentInfo(signedData));

                    // we need just one signer info, so take first
                    System.Collections.IEnumerator enumerator = cmsSignedData.GetSignerInfos().GetSigners().GetEnumerator();
                    // Only the first signer in enumeration order is extended. Any other signers
                    // are copied unchanged by replaceSignerInfoInSignedData.
                    enumerator.Reset();
                    enumerator.MoveNext();                                        
                    SignerInformation signerInformation = (SignerInformation)enumerator.Current;
                    
                    //get unsigned attributes of the signature
                    Asn1Set unsignedAttrs = signerInformation.ToSignerInfo().UnauthenticatedAttributes;
                    
                    //get already present attributes if present else create them
                    if (unsignedAttrs == null)
                    {
                        // A signer with no unsigned attributes gets an empty set, so the timestamp
                        // can be appended the same way in both cases.
                        unsignedAttrs = new DerSet();                        
                    }
                    
                    // The attribute type is id-aa-signatureTimeStampToken and its single value is
                    // the token parsed as ASN.1. If tsToken is not valid DER, FromByteArray throws
                    // and the catch below reports it.
                    Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Attribute attribute = new Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Attribute(Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs.PkcsObjectIdentifiers.IdAASignatureTimeStampToken, new DerSet(Lorbenia.Beldebex.BCCrypto.Asn1.Asn1Object.FromByteArray(tsToken)));


                    unsignedAttrs.AddObject(attribute);

                    // The set, now holding every earlier unsigned attribute plus the new
                    // timestamp, is copied into a vector for rebuilding the signer.
                    SignerInformation newSignerInformation = replaceUnsignedAttributes(cmsSignedData, signerInformation, new Asn1EncodableVector(unsignedAttrs.ToArray()));
                    
                    // Index 0 matches the first signer taken above, so the rebuilt signer replaces
                    // exactly the one that was read.
                    CmsSignedData newCmsSignedData = replaceSignerInfoInSignedData(cmsSignedData, 0, newSignerInformation);
                    return newCmsSignedData.GetEncoded();
                }
                else
                {
                    errorMessage = "Chybný formát časovej pečiatky. ContentType neobsahuje hodnotu SignedData.";
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Every exception, including one from malformed CMS or token bytes, ends up here.
                // The full exception text goes into the message and the result is null.
                errorMessage = "Neočakávaná chyba pri pridávaní časovej pečiatky. Exception=" + ex.ToString();
                return null;
            }
        }
        #endregion

    

        /// <summary>
        /// Builds a new signer that keeps the original signer ID, digest algorithm, signed
        /// attributes, signature algorithm and signature bytes, and replaces only the unsigned
        /// attributes. Unsigned attributes are outside what CMS signs, so the signature value still
        /// fits. A null vector gives a signer with no unsigned attributes.
        /// </summary>
        private static SignerInformation replaceUnsignedAttributes(CmsSignedData cmsSignedData, SignerInformation signerInformation, Asn1EncodableVector unsignedAttributes)
        {
            SignerInfo signerInfo = signerInformation.ToSignerInfo();
            
            //create unsigned attributes table from vector of attributes
            Asn1Set unsignedAttrSet = null;
            if (unsignedAttributes != null)
            {
                // false tells the set not to sort its elements, so the attributes keep the order
                // in which they were collected.
                unsignedAttrSet = new DerSet(unsignedAttributes, false);
            }

            return new SignerInformation(new SignerInfo(signerInfo.SignerID, signerInfo.DigestAlgorithm, signerInfo.AuthenticatedAttributes, signerInfo.DigestEncryptionAlgorithm, signerInfo.EncryptedDigest, unsignedAttrSet), signerInformation.ContentType, cmsSignedData.SignedContent, null);            
        }

       
        /// <summary>
        /// Rebuilds the signer list in enumeration order, putting newSignerInfo at index n. For
        /// example, with three signers and n = 0 the result is [newSignerInfo, second, third].
        /// ReplaceSigners then returns a new CmsSignedData with that store.
        /// </summary>
        private static CmsSignedData replaceSignerInfoInSignedData(CmsSignedData signedData, long n, SignerInformation newSignerInfo)
        {
            ArrayList addSignerInformationList = new ArrayList();
           
            System.Collections.IEnumerator enumerator = signedData.GetSignerInfos().GetSigners().GetEnumerator();
            enumerator.Reset();
            for (int i = 0; i < signedData.GetSignerInfos().Count;i++)
            {
                // The enumerator advances on every pass, including the replaced one, so that
                // Current stays aligned with i for the signers that follow.
                enumerator.MoveNext();
                if (i == n)
                {
                    addSignerInformationList.Add(newSignerInfo);
                }
                else
                {
                    addSignerInformationList.Add((SignerInformation)enumerator.Current);
                }
            }  

            return CmsSignedData.ReplaceSigners(signedData, new SignerInformationStore(addSignerInformationList));
        }


    }
}
