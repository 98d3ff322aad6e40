/*
 * Exposes members of the bundled crypto library under other names and shapes. These are static
 * fields for CMS and time-stamp attribute identifiers, a parser from DER bytes to ContentInfo, a
 * digest lookup, two wrappers over CMS signed data and its signer store, and extension methods
 * that forward single members. Together they let a caller walk from a TimeStampResponse to its
 * token, its token info, its signed data and signers, and their signed and unsigned attributes.
 * The wrappers hold only the object they were built with, and nothing is cached between calls.
 */
using System.Collections.Generic;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Cms;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using ContentInfo = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.ContentInfo;
using SignerInfo = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.SignerInfo;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.Tsp;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    // BouncyCastle members under the renamed names TimestampService calls them by.

    /// <summary>
    /// The attribute and content-type identifiers of CMS and time stamps.
    /// </summary>
    internal static class AttributeOids
    {
        /// <summary>
        /// Each field is the library's own identifier object, so IsEqual matches it by identifier
        /// value against whatever instance a parsed attribute carries.
        /// </summary>
        public static readonly DerObjectIdentifier ContentType = PkcsObjectIdentifiers.Pkcs9AtContentType;
        public static readonly DerObjectIdentifier MessageDigest = PkcsObjectIdentifiers.Pkcs9AtMessageDigest;
        public static readonly DerObjectIdentifier TstInfo = PkcsObjectIdentifiers.IdCTTstInfo;
        public static readonly DerObjectIdentifier SigningCertificate = PkcsObjectIdentifiers.IdAASigningCertificate;
        public static readonly DerObjectIdentifier SigningCertificateV2 = PkcsObjectIdentifiers.IdAASigningCertificateV2;
        public static readonly DerObjectIdentifier TimeStampToken = PkcsObjectIdentifiers.IdAASignatureTimeStampToken;
    }

    internal static class AsnStreamFactory
    {
        /// <summary>
        /// The CMS ContentInfo of DER data.
        /// </summary>
        public static ContentInfo Parse(byte[] data)
        {
            // The bytes are parsed as a single ASN.1 object and then read as a ContentInfo, whose
            // content type and content a caller can inspect.
            return ContentInfo.GetInstance(Asn1Object.FromByteArray(data));
        }
    }

    internal static class DigestFactory
    {
        /// <summary>
        /// A digest by algorithm name or OID (DigestUtilities.GetDigest).
        /// </summary>
        public static IDigest GetDigest(string algorithm)
        {
            return DigestUtilities.GetDigest(algorithm);
        }
    }

    /// <summary>
    /// The signer infos of a time-stamp token's signed data, enumerated typed.
    /// </summary>
    internal sealed class TokenSignedData
    {
        /// <summary>
        /// The signed data is held by reference; the wrapper adds no copy or validation.
        /// </summary>
        private readonly CmsSignedData signedData;

        public TokenSignedData(CmsSignedData signedData)
        {
            this.signedData = signedData;
        }

        public TokenSigners GetSignerInfos()
        {
            return new TokenSigners(signedData.GetSignerInfos());
        }
    }

    internal sealed class TokenSigners
    {
        private readonly SignerInformationStore store;

        public TokenSigners(SignerInformationStore store)
        {
            this.store = store;
        }

        /// <summary>
        /// A list, whose enumerator can be reset (ValidateTimeStampToken resets it).
        /// </summary>
        public IEnumerable<SignerInformation> GetSigners()
        {
            // Every call walks the store again and returns a new list, so the caller can enumerate
            // the result more than once; an empty store gives an empty list.
            List<SignerInformation> signers = new List<SignerInformation>();
            foreach (SignerInformation signer in store.GetSigners())
            {
                signers.Add(signer);
            }
            return signers;
        }
    }

    /// <summary>
    /// Each extension forwards to one library property or method, or wraps the result in
    /// TokenSignedData. None adds checks, so a null from the library reaches the caller unchanged.
    /// </summary>
    internal static class TimestampServiceNames
    {
        public static TimeStampToken GetTimeStampToken(this TimeStampResponse response)
        {
            return response.TimeStampToken;
        }

        public static TokenSignedData ToSignedData(this TimeStampToken token)
        {
            return new TokenSignedData(token.ToCmsSignedData());
        }

        public static TimeStampTokenInfo GetTimeStampInfo(this TimeStampToken token)
        {
            return token.TimeStampInfo;
        }

        public static AlgorithmIdentifier GetMessageImprintAlgorithm(this TimeStampTokenInfo info)
        {
            return info.HashAlgorithm;
        }

        public static DerObjectIdentifier GetAlgorithm(this AlgorithmIdentifier algorithm)
        {
            return algorithm.Algorithm;
        }

        public static string GetId(this DerObjectIdentifier oid)
        {
            return oid.Id;
        }

        /// <summary>
        /// Equals compares the dotted identifier value, so two separately parsed objects for the
        /// same OID are equal.
        /// </summary>
        public static bool IsEqual(this DerObjectIdentifier oid, DerObjectIdentifier other)
        {
            return oid.Equals(other);
        }

        public static Lorbenia.Beldebex.BCCrypto.Asn1.Cms.AttributeTable GetSignedAttributes(this SignerInformation signer)
        {
            return signer.SignedAttributes;
        }

        public static DerObjectIdentifier GetContentType(this SignerInformation signer)
        {
            return signer.ContentType;
        }

        /// <summary>
        /// Converts the signer to its ASN.1 SignerInfo, which is the object GetUnsignedAttributes
        /// reads the unsigned attribute set from.
        /// </summary>
        public static SignerInfo GetSignerData(this SignerInformation signer)
        {
            return signer.ToSignerInfo();
        }

        public static Asn1Set GetUnsignedAttributes(this SignerInfo signer)
        {
            return signer.UnauthenticatedAttributes;
        }

        public static Asn1Set GetAttrValues(this Attribute attribute)
        {
            return attribute.AttrValues;
        }

        /// <summary>
        /// Both Count overloads only forward to the Count property, which gives method-call syntax
        /// for sets and signer stores.
        /// </summary>
        public static int Count(this Asn1Set set)
        {
            return set.Count;
        }

        public static int Count(this SignerInformationStore store)
        {
            return store.Count;
        }

        /// <summary>
        /// Returns the signed data's ContentInfo, for callers that need the ASN.1 structure rather
        /// than the parsed wrapper.
        /// </summary>
        public static ContentInfo ToAsn1Structure(this CmsSignedData signedData)
        {
            return signedData.ContentInfo;
        }
    }
}
