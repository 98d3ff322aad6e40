/*
 * Builds RFC 3161 time-stamp requests and inspects time-stamp tokens returned by a TSA, using the
 * BCCrypto TSP and CMS classes. The public methods catch their exceptions and report failure
 * through an out errorMessage together with a null or false result. ValidateTimeStampToken and
 * GetTimeStampTokenInfo both parse input through parseTimeStampToken, which accepts a full
 * response or a bare token. Request hashing and mapping a token's imprint OID back to an enum both
 * go through DigestHelper.
 */
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Ess;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Asn1.Tsp;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using Lorbenia.Beldebex.BCCrypto.X509;
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace Lorbenia.Kep.DSigner.Tsp
{
	internal class TspHelper
	{
		/// <summary>
		/// data is hashed inside this method, so pass the content, not its digest. A nonce of zero
		/// or less leaves the nonce out of the request.
		/// </summary>
		public static byte[] CreateTimeStampRequest(byte[] data, string reqPolicy, DigestAlgs digestAlg, long nonce, bool certReq, string extensions, out string errorMessage)
		{
			byte[] array;
			try
			{
				errorMessage = "";
				TimeStampRequestGenerator timeStampRequestGenerator = new TimeStampRequestGenerator();
				timeStampRequestGenerator.SetCertReq(certReq);
				if (!string.IsNullOrWhiteSpace(reqPolicy))
				{
					timeStampRequestGenerator.SetReqPolicy(reqPolicy);
				}
				if (!string.IsNullOrWhiteSpace(extensions))
				{
					try
					{
						XmlDocument xmlDocument = new XmlDocument();
						// A null XmlResolver stops LoadXml from resolving external DTDs or
						// entities while parsing the extensions text.
						xmlDocument.XmlResolver = null;
						xmlDocument.LoadXml(extensions);
						XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
						xmlNamespaceManager.AddNamespace("ext", Extension.Ext10Ns);
						// Each ext:Extension needs ExtnID as dotted OID text, Criticality as text
						// that Convert.ToBoolean accepts, and ExtnValue as Base64.
						foreach (XmlNode xmlNode in xmlDocument.SelectNodes("ext:Extensions/ext:Extension", xmlNamespaceManager))
						{
							timeStampRequestGenerator.AddExtension(new DerObjectIdentifier(xmlNode.SelectSingleNode("ext:ExtnID", xmlNamespaceManager).InnerText), Convert.ToBoolean(xmlNode.SelectSingleNode("ext:Criticality", xmlNamespaceManager).InnerText), Convert.FromBase64String(xmlNode.SelectSingleNode("ext:ExtnValue", xmlNamespaceManager).InnerText));
						}
					}
					catch
					{
					}
				}
				byte[] array2 = DigestHelper.ComputeDigest(data, digestAlg);
				// The imprint OID comes from the same DigestAlgs value used for hashing, so the
				// algorithm and hash always agree.
				array = timeStampRequestGenerator.Generate(DigestHelper.GetOidByDigestAlg(digestAlg), array2, (nonce > 0L) ? BigInteger.ValueOf(nonce) : null).GetEncoded();
			}
			catch (Exception ex)
			{
				errorMessage = "Tsp.CreateTimeStampRequest: " + ex.ToString();
				array = null;
			}
			return array;
		}

		/// <summary>
		/// Checks required signed attributes on the token's first signer and returns true or false.
		/// The signature is not checked cryptographically here; GetTimeStampTokenInfo does that.
		/// </summary>
		public static bool ValidateTimeStampToken(byte[] tsToken, out string errorMessage)
		{
			bool result;
			try
			{
				errorMessage = "";
				TimeStampToken timeStampToken = parseTimeStampToken(tsToken);
				IEnumerator enumerator = timeStampToken.ToCmsSignedData().GetSignerInfos().GetSigners().GetEnumerator();
				enumerator.Reset();
				enumerator.MoveNext();
				SignerInformation signerInformation = (SignerInformation)enumerator.Current;
				// Passes only if the content-type attribute has exactly one value, that value
				// equals the signer's content type, and that content type is the TSTInfo OID.
				if (signerInformation.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtContentType] == null || signerInformation.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtContentType].AttrValues.Count != 1 || !((DerObjectIdentifier)signerInformation.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtContentType].AttrValues[0]).Equals(signerInformation.ContentType) || (PkcsObjectIdentifiers.IdCTTstInfo != null && !signerInformation.ContentType.Equals(PkcsObjectIdentifiers.IdCTTstInfo)))
				{
					throw new Exception("validateTimeStampToken: signature does not contains required attribute 'id-contentType'.");
				}
				// Only the presence of message-digest with a single value is required; its value
				// is not compared with anything here.
				if (signerInformation.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtMessageDigest] == null || signerInformation.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtMessageDigest].AttrValues.Count != 1)
				{
					throw new Exception("validateTimeStampToken: signature does not contains required attribute 'id-messageDigest'.");
				}
				Asn1Encodable asn1Encodable = null;
				// The first signing-certificate version wins. V2 is used only when the first is
				// missing or has other than one value.
				if (signerInformation.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate] != null && signerInformation.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate].AttrValues.Count == 1)
				{
					asn1Encodable = SigningCertificate.GetInstance(signerInformation.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate].AttrValues[0].ToAsn1Object());
				}
				if (signerInformation.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2] != null && signerInformation.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2].AttrValues.Count == 1 && asn1Encodable == null)
				{
					asn1Encodable = SigningCertificateV2.GetInstance(signerInformation.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2].AttrValues[0].ToAsn1Object());
				}
				if (asn1Encodable == null)
				{
					throw new Exception("validateTimeStampToken: signature does not contains required attribute 'id-aa-signingCertificate' or 'id-aa-signingCertificateV2'.");
				}
				// Whichever attribute was chosen must list at least one certificate.
				if ((asn1Encodable is SigningCertificate && ((SigningCertificate)asn1Encodable).GetCerts().Length < 1) || (asn1Encodable is SigningCertificateV2 && ((SigningCertificateV2)asn1Encodable).GetCerts().Length < 1))
				{
					throw new Exception("validateTimeStampToken: signature does not contains required attribute 'id-aa-signingCertificate' or 'id-aa-signingCertificateV2'.");
				}
				result = true;
			}
			catch (Exception ex)
			{
				errorMessage = "Tsp.ValidateTimeStampToken: " + ex.Message;
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Finds the TSA certificate and verifies the token signature with it. The certificate is
		/// the supplied tsCert, or else the certificates embedded in the token. It then checks that
		/// GenTime falls within the certificate's validity and packages the results.
		/// </summary>
		public static TimeStampTokenInfo GetTimeStampTokenInfo(byte[] ts, byte[] tsCert, out string errorMessage)
		{
			TimeStampTokenInfo result;
			try
			{
				errorMessage = "";
				TimeStampToken timeStampToken = parseTimeStampToken(ts);
				if (timeStampToken == null)
				{
					throw new Exception("timestamp does not contain TimeStampToken");
				}
				X509Certificate x509Certificate = null;
				ArrayList arrayList;
				if (tsCert != null)
				{
					arrayList = new ArrayList();
					arrayList.Add(new X509CertificateParser().ReadCertificate(tsCert));
				}
				else
				{
					// With no certificate supplied, every certificate carried in the token becomes
					// a candidate.
					arrayList = new ArrayList(timeStampToken.GetCertificates("Collection").GetMatches(null));
				}
				if (arrayList.Count > 0)
				{
					try
					{
						foreach (X509Certificate x509Certificate2 in arrayList)
						{
							// A candidate is used only if both issuer and serial number match the
							// token's SignerID; the first match is validated and the loop stops.
							if (x509Certificate2.IssuerDN.Equivalent(timeStampToken.SignerID.Issuer) && x509Certificate2.SerialNumber.Equals(timeStampToken.SignerID.SerialNumber))
							{
								// Validate throws if the signature or certificate does not check
								// out, and the catch turns that into a 'bad time stamp token
								// signature' message.
								timeStampToken.Validate(x509Certificate2);
								x509Certificate = x509Certificate2;
								break;
							}
						}
					}
					catch (Exception ex)
					{
						throw new Exception("bad time stamp token signature - " + ex.Message);
					}
				}
				// Reached when no candidate matched, including when tsCert was supplied but
				// belongs to a different signer.
				if (x509Certificate == null)
				{
					throw new Exception("can't find certificate for time stamp token validation.");
				}
				// The bounds are inclusive: a GenTime equal to NotBefore or NotAfter passes.
				if (x509Certificate.NotBefore > timeStampToken.TimeStampInfo.GenTime || x509Certificate.NotAfter < timeStampToken.TimeStampInfo.GenTime)
				{
					throw new Exception(string.Concat(new string[]
					{
						"validateTimeStampToken: bad time stamp datetime - \n tsaCert.NotBefore = ",
						x509Certificate.NotBefore.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
						"\n tsaCert.NotAfter = ",
						x509Certificate.NotAfter.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
						"\n token.TimeStampInfo.GenTime = ",
						timeStampToken.TimeStampInfo.GenTime.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture)
					}));
				}
				// An imprint algorithm outside DigestHelper's list throws SignatureException here,
				// and the outer catch reports it as a failure.
				DigestAlgs digestAlgByOid = DigestHelper.GetDigestAlgByOid(timeStampToken.TimeStampInfo.MessageImprintAlgOid);
				// GenTime is marked as UTC before ToUniversalTime, so no local offset is applied.
				// A token without a nonce reports -1.
				result = new TimeStampTokenInfo(timeStampToken.GetEncoded(), x509Certificate.GetEncoded(), DateTime.SpecifyKind(timeStampToken.TimeStampInfo.GenTime, DateTimeKind.Utc).ToUniversalTime(), digestAlgByOid, timeStampToken.TimeStampInfo.GetMessageImprintDigest(), x509Certificate.SubjectDN.ToString(), timeStampToken.TimeStampInfo.Policy, (timeStampToken.TimeStampInfo.Nonce != null) ? timeStampToken.TimeStampInfo.Nonce.LongValue : -1L);
			}
			catch (Exception ex2)
			{
				errorMessage = "Tsp.GetTimeStampTokenInfo: " + ex2.Message;
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Tries a full TimeStampResponse first. A TspException means the bytes are not a response,
		/// so they are reread as a CMS ContentInfo carrying the token directly.
		/// </summary>
		private static TimeStampToken parseTimeStampToken(byte[] ts)
		{
			TimeStampToken result;
			try
			{
				TimeStampResponse timeStampResponse = new TimeStampResponse(ts);
				result = timeStampResponse.TimeStampToken;
			}
			catch (TspException)
			{
				// An exception from this fallback parse escapes unchanged, because sibling catch
				// clauses do not cover code running inside a catch. Only errors from the
				// TimeStampResponse constructor reach the two handlers below.
				result = new TimeStampToken(CmsUtilities.ReadContentInfo(ts));
			}
			catch (CmsException)
			{
				throw new Exception("invalid TimeStamp format");
			}
			catch (Exception ex)
			{
				throw new Exception(ex.ToString());
			}
			return result;
		}
	}
}
