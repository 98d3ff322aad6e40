using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Cms;
using Lorbenia.Beldebex.BCCrypto.Asn1.Ess;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using Lorbenia.Beldebex.BCCrypto.X509;
using Attribute = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Attribute;

namespace Lorbenia.Beldebex.DSignerSvrXades {
    /// <summary>
    /// Časové pečiatky podľa RFC 3161: request, kontrola a údaje tokenu. Chyby hlási cez errorMessage, nevyhadzuje výnimky.
    /// </summary>
    public static class Tsp {
        /// <summary>
        /// Menný priestor XML s rozšíreniami TimeStampRequest-u (Extensions/Extension: ExtnID, Critical, ExtnValue v base64).
        /// </summary>
        public const string Ext10Ns = "http://www.lorbenia.sk/ep/products/dsigner/parameters/extensions/v1.0";

        /// <summary>
        /// DER podoba TimeStampRequest-u nad hashom dát; nonce &lt;= 0 znamená request bez nonce. Pri chybe null.
        /// </summary>
        public static byte[] CreateTimeStampRequest(byte[] data, string reqPolicy, Core.DigestAlgs digestAlg, long nonce, bool certReq, string extensions, out string errorMessage) {
            try {
                // Set first so every exit path, including success, leaves a non-null message.
                errorMessage = "";
                TimeStampRequestGenerator generator = new TimeStampRequestGenerator();
                generator.SetCertReq(certReq);
                if (!string.IsNullOrWhiteSpace(reqPolicy)) {
                    generator.SetReqPolicy(reqPolicy);
                }
                if (!string.IsNullOrWhiteSpace(extensions)) {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external DTDs or entities referenced by the extensions XML
                    // are not fetched.
                    doc.XmlResolver = null;
                    doc.LoadXml(extensions);
                    XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
                    nsm.AddNamespace("ext", Ext10Ns);
                    // The path is relative to the document, so the root must be Extensions in
                    // Ext10Ns. Any other root adds no extensions and raises no error.
                    foreach (XmlNode node in doc.SelectNodes("ext:Extensions/ext:Extension", nsm)) {
                        // A missing child makes SelectSingleNode return null and the access throw,
                        // which ends in a null result. Critical must read "true" or "false", in
                        // any letter case.
                        generator.AddExtension(new DerObjectIdentifier(node.SelectSingleNode("ext:ExtnID", nsm).InnerText),
                            Convert.ToBoolean(node.SelectSingleNode("ext:Critical", nsm).InnerText),
                            Convert.FromBase64String(node.SelectSingleNode("ext:ExtnValue", nsm).InnerText));
                    }
                }
                byte[] digest = Core.ComputeDigest(data, digestAlg);
                // A nonce of 0 or below sends no nonce, matching the -1 that TimeStampTokenInfo
                // uses for tokens without one.
                return generator.Generate(Core.GetDigestAlgOid(digestAlg), digest, nonce > 0 ? BigInteger.ValueOf(nonce) : null).GetEncoded();
            } catch (Exception ex) {
                // Here ex.ToString keeps the stack trace; the other methods report only
                // ex.Message.
                errorMessage = "Tsp.CreateTimeStampRequest: " + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Skontroluje povinné podpísané atribúty tokenu (contentType id-ct-TSTInfo, messageDigest, signingCertificate alebo V2).
        /// </summary>
        public static bool ValidateTimeStampToken(byte[] tsToken, out string errorMessage) {
            try {
                errorMessage = "";
                // Only the first signer is checked. A token with no signers makes First throw,
                // which is reported as a failure.
                SignerInformation signer = parseTimeStampToken(tsToken).ToCmsSignedData().GetSignerInfos().GetSigners().First();
                // single accepts only an attribute with exactly one value, so a multi-valued
                // attribute counts as missing.
                Attribute contentType = single(signer, PkcsObjectIdentifiers.Pkcs9AtContentType);
                // The attribute must equal the signer's content type, and that content type must
                // be id-ct-TSTInfo.
                if (contentType == null || !contentType.AttrValues[0].Equals(signer.ContentType) || !signer.ContentType.Equals(PkcsObjectIdentifiers.IdCTTstInfo)) {
                    throw new Exception("validateTimeStampToken: signature does not contains required attribute 'id-contentType'.");
                }
                if (single(signer, PkcsObjectIdentifiers.Pkcs9AtMessageDigest) == null) {
                    throw new Exception("validateTimeStampToken: signature does not contains required attribute 'id-messageDigest'.");
                }
                Attribute v1 = single(signer, PkcsObjectIdentifiers.IdAASigningCertificate);
                Attribute v2 = single(signer, PkcsObjectIdentifiers.IdAASigningCertificateV2);
                // When both attributes are present, V1 decides and V2 is not examined. An
                // attribute that is present but lists no certificate also fails.
                int certs = v1 != null ? SigningCertificate.GetInstance(v1.AttrValues[0]).GetCerts().Length
                    : v2 != null ? SigningCertificateV2.GetInstance(v2.AttrValues[0]).GetCerts().Length : 0;
                if (certs < 1) {
                    throw new Exception("validateTimeStampToken: signature does not contains required attribute 'id-aa-signingCertificate' or 'id-aa-signingCertificateV2'.");
                }
                return true;
            } catch (Exception ex) {
                errorMessage = "Tsp.ValidateTimeStampToken: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Overí podpis tokenu certifikátom tsCert (alebo certifikátmi z tokenu, ak je tsCert null) a vráti jeho údaje; pri chybe null.
        /// </summary>
        public static TimeStampTokenInfo GetTimeStampTokenInfo(byte[] ts, byte[] tsCert, out string errorMessage) {
            try {
                errorMessage = "";
                TimeStampToken token = parseTimeStampToken(ts);
                // This is null when a parsed response carries no token.
                if (token == null) {
                    throw new Exception("timestamp does not contain TimeStampToken");
                }
                IEnumerable<X509Certificate> candidates = tsCert != null
                    ? new[] { new X509CertificateParser().ReadCertificate(tsCert) }
                    : token.GetCertificates().EnumerateMatches(null);
                // The certificate is matched by the issuer and serial number in the signer ID.
                // When tsCert is given, only it is tried, so a mismatch fails even if the token
                // holds the right certificate.
                X509Certificate cert = candidates.FirstOrDefault(c => c.IssuerDN.Equivalent(token.SignerID.Issuer) && c.SerialNumber.Equals(token.SignerID.SerialNumber));
                if (cert == null) {
                    throw new Exception("can't find certificate for time stamp token validation.");
                }
                try {
                    // Caught separately so a signature error gets its own prefix; the outer catch
                    // still adds the method name.
                    token.Validate(cert);
                } catch (Exception ex) {
                    throw new Exception("bad time stamp token signature - " + ex.Message);
                }
                BCCrypto.Tsp.TimeStampTokenInfo info = token.TimeStampInfo;
                // GenTime is treated as UTC for the validity check. An instant exactly equal to
                // NotBefore or NotAfter passes.
                DateTime genTime = DateTime.SpecifyKind(info.GenTime, DateTimeKind.Utc);
                if (cert.NotBefore > genTime || cert.NotAfter < genTime) {
                    throw new Exception("validateTimeStampToken: bad time stamp datetime - tsaCert.NotBefore = " + cert.NotBefore.ToString("u") +
                        ", tsaCert.NotAfter = " + cert.NotAfter.ToString("u") + ", token.TimeStampInfo.GenTime = " + genTime.ToString("u"));
                }
                // The imprint OID is resolved through GetDigestAlg, which also accepts URIs and
                // names. An OID outside DigestAlgs fails the whole call.
                if (!Core.GetDigestAlg(info.MessageImprintAlgOid, out Core.DigestAlgs imprintAlg)) {
                    throw new Exception("unsupported message imprint algorithm " + info.MessageImprintAlgOid);
                }
                return new TimeStampTokenInfo(token.GetEncoded(), cert.GetEncoded(), genTime, imprintAlg, info.GetMessageImprintDigest(),
                    cert.SubjectDN.ToString(), info.Policy, info.Nonce != null ? info.Nonce.LongValue : -1L);
            } catch (Exception ex) {
                errorMessage = "Tsp.GetTimeStampTokenInfo: " + ex.Message;
                return null;
            }
        }

        private static Attribute single(SignerInformation signer, DerObjectIdentifier oid) {
            // ?. yields null when the signer has no signed attributes, so every required attribute
            // is then reported missing.
            Attribute attr = signer.SignedAttributes?[oid];
            return attr != null && attr.AttrValues.Count == 1 ? attr : null;
        }

        // TimeStampResponse alebo samotný token v CMS ContentInfo
        private static TimeStampToken parseTimeStampToken(byte[] ts) {
            try {
                // The full response form is tried first; a TspException falls back to a bare
                // ContentInfo. Exceptions other than the two caught ones go to the caller's catch.
                return new TimeStampResponse(ts).TimeStampToken;
            } catch (TspException) {
                return new TimeStampToken(BCCrypto.Asn1.Cms.ContentInfo.GetInstance(Asn1Object.FromByteArray(ts)));
            } catch (CmsException) {
                throw new Exception("invalid TimeStamp format");
            }
        }
    }
}
