using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Ess;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using Lorbenia.Beldebex.BCCrypto.X509;
using Attribute = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Attribute;

namespace Lorbenia.Beldebex.DSigner.Xades
{
    /// <summary>
    /// RFC 3161 time stamps: the request over the signed data, the token's data and its check.
    /// Errors are handed back through errorMessage; nothing is thrown.
    /// </summary>
    public static class Tsp
    {
        /// <summary>
        /// XML namespace of the request extensions (Extensions/Extension: ExtnID, Critical, ExtnValue in base64).
        /// </summary>
        public const string Ext10Ns = "http://www.lorbenia.sk/ep/products/dsigner/parameters/extensions/v1.0";

        /// <summary>
        /// DER TimeStampReq over the digest of data; messageImprint is that digest. A nonce &lt;= 0 asks without a nonce.
        /// </summary>
        public static byte[] CreateTimeStampRequest(byte[] data, string reqPolicy, Core.DigestAlgs digestAlg, long nonce, bool certReq, string extensions, out byte[] messageImprint, out string errorMessage)
        {
            // messageImprint stays null on every failure. It is set only after the request has
            // been encoded.
            messageImprint = null;
            try
            {
                errorMessage = string.Empty;
                TimeStampRequestGenerator generator = new TimeStampRequestGenerator();
                generator.SetCertReq(certReq);
                if (!string.IsNullOrWhiteSpace(reqPolicy))
                {
                    generator.SetReqPolicy(reqPolicy);
                }
                if (!string.IsNullOrWhiteSpace(extensions))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external resources are not fetched while the extensions
                    // XML loads.
                    doc.XmlResolver = null;
                    doc.LoadXml(extensions);
                    XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
                    nsm.AddNamespace("ext", Ext10Ns);
                    // The root must be ext:Extensions in Ext10Ns. Any other root gives no
                    // extensions and no error. A missing ExtnID, Critical or ExtnValue child
                    // throws, and so does a Critical text that Convert.ToBoolean rejects. Either
                    // way the method returns null with errorMessage set.
                    foreach (XmlNode node in doc.SelectNodes("ext:Extensions/ext:Extension", nsm))
                    {
                        generator.AddExtension(new DerObjectIdentifier(node.SelectSingleNode("ext:ExtnID", nsm).InnerText),
                            Convert.ToBoolean(node.SelectSingleNode("ext:Critical", nsm).InnerText),
                            Convert.FromBase64String(node.SelectSingleNode("ext:ExtnValue", nsm).InnerText));
                    }
                }
                byte[] digest = Core.ComputeDigest(data, digestAlg);
                // A nonce of 0 or less sends no nonce. For example, -1 asks without one and 42
                // asks with 42.
                byte[] request = generator.Generate(Core.GetDigestAlgOid(digestAlg), digest, nonce > 0 ? BigInteger.ValueOf(nonce) : null).GetEncoded();
                messageImprint = digest;
                return request;
            }
            catch (Exception ex)
            {
                errorMessage = "Tsp.CreateTimeStampRequest: " + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Checks the token's required signed attributes: content type id-ct-TSTInfo, message digest, signing certificate (v1 or v2).
        /// </summary>
        public static bool ValidateTimeStampToken(byte[] tsToken, out string errorMessage)
        {
            try
            {
                errorMessage = string.Empty;
                // A token with no signer, or bytes that give no token, throw here and end as
                // false.
                SignerInformation signer = ParseTimeStampToken(tsToken).ToCmsSignedData().GetSignerInfos().GetSigners().First();
                Attribute contentType = Single(signer, PkcsObjectIdentifiers.Pkcs9AtContentType);
                // The attribute must have exactly one value. The signer's content type must be
                // id-ct-TSTInfo, and the attribute value must equal it.
                if (contentType == null || !signer.ContentType.Equals(PkcsObjectIdentifiers.IdCTTstInfo) || !contentType.AttrValues[0].Equals(signer.ContentType))
                {
                    throw new Exception("the token has no id-contentType attribute of id-ct-TSTInfo");
                }
                if (Single(signer, PkcsObjectIdentifiers.Pkcs9AtMessageDigest) == null)
                {
                    throw new Exception("the token has no id-messageDigest attribute");
                }
                Attribute v1 = Single(signer, PkcsObjectIdentifiers.IdAASigningCertificate);
                Attribute v2 = Single(signer, PkcsObjectIdentifiers.IdAASigningCertificateV2);
                // v1 wins when both are present. A v1 attribute with no certificates fails even if
                // v2 has some.
                int certs = v1 != null ? SigningCertificate.GetInstance(v1.AttrValues[0]).GetCerts().Length
                    : v2 != null ? SigningCertificateV2.GetInstance(v2.AttrValues[0]).GetCerts().Length : 0;
                if (certs < 1)
                {
                    throw new Exception("the token has no id-aa-signingCertificate or id-aa-signingCertificateV2 attribute");
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = "Tsp.ValidateTimeStampToken: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Verifies the token (a TimeStampResp or the token itself) with tsCert, or with the token's own
        /// certificates when tsCert is null, and returns its data; null on error.
        /// </summary>
        public static TimeStampTokenInfo GetTimeStampTokenInfo(byte[] ts, byte[] tsCert, out string errorMessage)
        {
            try
            {
                errorMessage = string.Empty;
                TimeStampToken token = ParseTimeStampToken(ts);
                if (token == null)
                {
                    throw new Exception("the response holds no time-stamp token");
                }
                // When tsCert is given, only it is tried and the certificates embedded in the
                // token are ignored.
                IEnumerable<X509Certificate> candidates = tsCert != null
                    ? new[] { new X509CertificateParser().ReadCertificate(tsCert) }
                    : token.GetCertificates().EnumerateMatches(null);
                // The certificate must match the signer's issuer DN and serial number. Otherwise
                // the token is refused before its signature is checked.
                X509Certificate cert = candidates.FirstOrDefault(c => c.IssuerDN.Equivalent(token.SignerID.Issuer) && c.SerialNumber.Equals(token.SignerID.SerialNumber));
                if (cert == null)
                {
                    throw new Exception("no certificate found to verify the time-stamp token");
                }
                // Throws when the signature or certificate does not verify. The catch turns that
                // into null.
                token.Validate(cert);
                // Sets the kind only. The time value is not converted.
                DateTime genTime = DateTime.SpecifyKind(token.TimeStampInfo.GenTime, DateTimeKind.Utc);
                Core.DigestAlgs imprintAlg;
                if (!Core.ParseDigestAlg(token.TimeStampInfo.MessageImprintAlgOid, out imprintAlg))
                {
                    throw new Exception("unsupported message imprint algorithm " + token.TimeStampInfo.MessageImprintAlgOid);
                }
                // TsaIdentification is the subject DN of the certificate that verified the token.
                // Nonce is -1 when the token carries none.
                return new TimeStampTokenInfo(token.GetEncoded(), cert.GetEncoded(), genTime, imprintAlg, token.TimeStampInfo.GetMessageImprintDigest(),
                    cert.SubjectDN.ToString(), token.TimeStampInfo.Policy, token.TimeStampInfo.Nonce != null ? token.TimeStampInfo.Nonce.LongValue : -1L);
            }
            catch (Exception ex)
            {
                errorMessage = "Tsp.GetTimeStampTokenInfo: " + ex.Message;
                return null;
            }
        }

        private static Attribute Single(SignerInformation signer, DerObjectIdentifier oid)
        {
            // Null when there are no signed attributes. An attribute with more than one value
            // counts as absent.
            Attribute attr = signer.SignedAttributes?[oid];
            return attr != null && attr.AttrValues.Count == 1 ? attr : null;
        }

        // a TimeStampResp, or the token alone as a CMS ContentInfo
        private static TimeStampToken ParseTimeStampToken(byte[] ts)
        {
            // Only a TspException falls back to reading a bare ContentInfo. Any other exception
            // goes to the caller. A response without a token gives null.
            try
            {
                return new TimeStampResponse(ts).TimeStampToken;
            }
            catch (TspException)
            {
                return new TimeStampToken(BCCrypto.Asn1.Cms.ContentInfo.GetInstance(Asn1Object.FromByteArray(ts)));
            }
        }
    }
}
