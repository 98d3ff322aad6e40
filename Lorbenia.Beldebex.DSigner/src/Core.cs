using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.IsisMtt;
using Lorbenia.Beldebex.BCCrypto.Asn1.IsisMtt.Ocsp;
using Lorbenia.Beldebex.BCCrypto.Asn1.Nist;
using Lorbenia.Beldebex.BCCrypto.Asn1.Ocsp;
using Lorbenia.Beldebex.BCCrypto.Asn1.Oiw;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509.Qualified;
using Lorbenia.Beldebex.BCCrypto.Asn1.X9;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Digests;
using Lorbenia.Beldebex.BCCrypto.Crypto.Engines;
using Lorbenia.Beldebex.BCCrypto.Crypto.Parameters;
using Lorbenia.Beldebex.BCCrypto.Crypto.Signers;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Ocsp;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.DSigner.Cache.Models;
using Lorbenia.Beldebex.DSigner.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using X509Certificate = Lorbenia.Beldebex.BCCrypto.X509.X509Certificate;
using X509Extension = System.Security.Cryptography.X509Certificates.X509Extension;

namespace Lorbenia.Beldebex.DSigner {
	/// <summary>
	/// Core poskytuje metódy pre podpisovanie a verifikáciu elektronických podpisov.
	/// </summary>
	public static class Core {
		/// <summary>
		/// Maximálna dĺžka objectId v znakoch.
		/// </summary>
		private const int OBJECTID_MAX_LENGTH = 0;

		/// <summary>
		/// Názov aplikácie pre Event Log.
		/// </summary>
		public const string APP_NAME = "D.Signer .NET";

		/// <summary>
		/// Názov aplikačného adresára.
		/// </summary>
		public const string APP_FOLDER = "DSigner .NET";

		private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(Core).FullName);

		/// <summary>
		/// XML Canonicalization URI pre výstup.
		/// </summary>
		public const string C14NAlgUri = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";

		/// <summary>
		/// Regulárny výraz použitý na kontrolu, či názov a cesta sú bezpečné.
		/// Názvy súborov a adresárov nesmú obsahovať znaky z tejto množiny.
		/// </summary>
		static Regex filenamePattern = new Regex(@"[<>:""|?\*]");

		/// <summary>
		/// Regulárny výraz použitý na kontrolu, či názov a cesta sú bezpečné.
		/// Názvy súborov a adresárov musia obsahovať niečo viac ako bodku alebo medzeru.
		/// </summary>
		static Regex filenamePattern2 = new Regex(@"[^\.\s]");

		private static SignatureAlgs GetMechanism(string oid) {
			DerObjectIdentifier keyAlg = new DerObjectIdentifier(oid);

			if (keyAlg.Equals(PkcsObjectIdentifiers.RsaEncryption) || keyAlg.Equals(X509ObjectIdentifiers.IdEARsa) || keyAlg.Equals(PkcsObjectIdentifiers.IdRsaesOaep)) {
				return SignatureAlgs.RSA;
			}
			if (keyAlg.Equals(PkcsObjectIdentifiers.IdRsassaPss)) {
				return SignatureAlgs.RSAandMGF1;
			}
			if (keyAlg.Equals(X9ObjectIdentifiers.IdDsa) || keyAlg.Equals(OiwObjectIdentifiers.DsaWithSha1))
				return SignatureAlgs.DSA;

			if (keyAlg.Equals(X9ObjectIdentifiers.IdECPublicKey))
				return SignatureAlgs.ECDSA;

			throw new Exception("Core.GetMechanism: unsupported signature algorithm: " + oid);
		}

		/// <summary>
		/// Určí typ podpisového algoritmu (Core.SignatureAlgs) podľa certifikátu kľúča.
		/// </summary>
		/// <param name="certificateData">DER encoded certificate data.</param>
		/// <returns>Returns SignatureAlgs enum.</returns>
		public static SignatureAlgs GetSignatureAlg(byte[] certificateData) {
			X509CertificateStructure certStruct = X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(certificateData));
			return GetMechanism(certStruct.SubjectPublicKeyInfo.Algorithm.Algorithm.Id);
		}

		/// <summary>
		/// Určí URI algoritmu pre danú kombináciu digestAlg a encAlg.
		/// </summary>
		/// <param name="digestAlg">Digest algorithm. See Core.DigestAlgs.</param>
		/// <param name="encAlg">Signature algorithm. See Core.SignatureAlgs.</param>
		/// <param name="errorMessage">If method returns null, then contains error message.</param>
		/// <returns>Method returns algorithm URI. If method cannot obtain URI, it returns null.</returns>
		public static string GetSignatureAlgUri(DigestAlgs digestAlg, SignatureAlgs encAlg, out string errorMessage) {
			string alg = "";
			errorMessage = "";

			try {
				if (encAlg == SignatureAlgs.DSA) {
					switch (digestAlg) {
						case DigestAlgs.SHA1: alg = "http://www.w3.org/2000/09/xmldsig#dsa-sha1"; break;
						case DigestAlgs.SHA256: alg = "http://www.w3.org/2009/xmldsig11#dsa-sha256"; break;
						case DigestAlgs.SHA384: alg = "urn:oid:2.16.840.1.101.3.4.3.3"; break;
						case DigestAlgs.SHA512: alg = "urn:oid:2.16.840.1.101.3.4.3.4"; break;
						case DigestAlgs.SHA3_256: alg = "urn:oid:2.16.840.1.101.3.4.3.6"; break;
						case DigestAlgs.SHA3_384: alg = "urn:oid:2.16.840.1.101.3.4.3.7"; break;
						case DigestAlgs.SHA3_512: alg = "urn:oid:2.16.840.1.101.3.4.3.8"; break;
					}
				} else if (encAlg == SignatureAlgs.ECDSA) {
					switch (digestAlg) {
						case DigestAlgs.SHA1: alg = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha1"; break;
						case DigestAlgs.SHA256: alg = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256"; break;
						case DigestAlgs.SHA384: alg = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha384"; break;
						case DigestAlgs.SHA512: alg = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha512"; break;
						case DigestAlgs.SHA3_256: alg = "http://www.w3.org/2021/04/xmldsig-more#ecdsa-sha3-256"; break;
						case DigestAlgs.SHA3_384: alg = "http://www.w3.org/2021/04/xmldsig-more#ecdsa-sha3-384"; break;
						case DigestAlgs.SHA3_512: alg = "http://www.w3.org/2021/04/xmldsig-more#ecdsa-sha3-512"; break;
					}
				} else if (encAlg == SignatureAlgs.RSA) {
					switch (digestAlg) {
						case DigestAlgs.SHA1: alg = "http://www.w3.org/2000/09/xmldsig#rsa-sha1"; break;
						case DigestAlgs.SHA256: alg = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256"; break;
						case DigestAlgs.SHA384: alg = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384"; break;
						case DigestAlgs.SHA512: alg = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512"; break;
						case DigestAlgs.SHA3_256: alg = "urn:oid:2.16.840.1.101.3.4.3.14"; break;
						case DigestAlgs.SHA3_384: alg = "urn:oid:2.16.840.1.101.3.4.3.15"; break;
						case DigestAlgs.SHA3_512: alg = "urn:oid:2.16.840.1.101.3.4.3.16"; break;
					}
				} else if (encAlg == SignatureAlgs.RSAandMGF1) {
					switch (digestAlg) {
						case DigestAlgs.SHA1: alg = "http://www.w3.org/2007/05/xmldsig-more#sha1-rsa-MGF1"; break;
						case DigestAlgs.SHA256: alg = "http://www.w3.org/2007/05/xmldsig-more#sha256-rsa-MGF1"; break;
						case DigestAlgs.SHA384: alg = "http://www.w3.org/2007/05/xmldsig-more#sha384-rsa-MGF1"; break;
						case DigestAlgs.SHA512: alg = "http://www.w3.org/2007/05/xmldsig-more#sha512-rsa-MGF1"; break;
						case DigestAlgs.SHA3_256: alg = "http://www.w3.org/2007/05/xmldsig-more#sha3-256-rsa-MGF1"; break;
						case DigestAlgs.SHA3_384: alg = "http://www.w3.org/2007/05/xmldsig-more#sha3-384-rsa-MGF1"; break;
						case DigestAlgs.SHA3_512: alg = "http://www.w3.org/2007/05/xmldsig-more#sha3-512-rsa-MGF1"; break;
					}
				} else {
					errorMessage = "Core.GetSignatureAlgUri 1: Unable to find signature algorithm URI.";
					return null;
				}

				return alg;
			} catch (Exception ex) {
				errorMessage = "Core.GetSignatureAlgUri 10: " + ex.Message;
				return null;
			}
		}

		/// <summary>
		/// Určí OID algoritmu pre danú kombináciu digestAlg a encAlg.
		/// </summary>
		/// <param name="digestAlg">Digest algorithm. See Core.DigestAlgs.</param>
		/// <param name="encAlg">Signature algorithm. See Core.SignatureAlgs.</param>
		/// <param name="errorMessage">If method returns null, then contains error message.</param>
		/// <returns>Method returns algorithm OID. If method cannot obtain OID, it returns null.</returns>
		public static string GetSignatureAlgOid(DigestAlgs digestAlg, SignatureAlgs encAlg, out string errorMessage) {
			string alg = "";
			errorMessage = "";

			try {
				if (encAlg == SignatureAlgs.DSA) {
					switch (digestAlg) {
						case DigestAlgs.SHA1: alg = "1.2.840.10040.4.3"; break;
						case DigestAlgs.SHA256: alg = "2.16.840.1.101.3.4.3.2"; break;
						case DigestAlgs.SHA384: alg = "2.16.840.1.101.3.4.3.3"; break;
						case DigestAlgs.SHA512: alg = "2.16.840.1.101.3.4.3.4"; break;
						case DigestAlgs.SHA3_256: alg = "2.16.840.1.101.3.4.3.6"; break;
						case DigestAlgs.SHA3_384: alg = "2.16.840.1.101.3.4.3.7"; break;
						case DigestAlgs.SHA3_512: alg = "2.16.840.1.101.3.4.3.8"; break;
					}
				} else if (encAlg == SignatureAlgs.ECDSA) {
					switch (digestAlg) {
						case DigestAlgs.SHA1: alg = "1.2.840.10045.4.1"; break;
						case DigestAlgs.SHA256: alg = "1.2.840.10045.4.3.2"; break;
						case DigestAlgs.SHA384: alg = "1.2.840.10045.4.3.3"; break;
						case DigestAlgs.SHA512: alg = "1.2.840.10045.4.3.4"; break;
						case DigestAlgs.SHA3_256: alg = "2.16.840.1.101.3.4.3.10"; break;
						case DigestAlgs.SHA3_384: alg = "2.16.840.1.101.3.4.3.11"; break;
						case DigestAlgs.SHA3_512: alg = "2.16.840.1.101.3.4.3.12"; break;
					}
				} else if (encAlg == SignatureAlgs.RSA) {
					switch (digestAlg) {
						case DigestAlgs.SHA1: alg = "1.2.840.113549.1.1.5"; break;
						case DigestAlgs.SHA256: alg = "1.2.840.113549.1.1.11"; break;
						case DigestAlgs.SHA384: alg = "1.2.840.113549.1.1.12"; break;
						case DigestAlgs.SHA512: alg = "1.2.840.113549.1.1.13"; break;
						case DigestAlgs.SHA3_256: alg = "2.16.840.1.101.3.4.3.14"; break;
						case DigestAlgs.SHA3_384: alg = "2.16.840.1.101.3.4.3.15"; break;
						case DigestAlgs.SHA3_512: alg = "2.16.840.1.101.3.4.3.16"; break;
					}
				} else if (encAlg == SignatureAlgs.RSAandMGF1) {
					switch (digestAlg) {
						case DigestAlgs.SHA1: alg = "1.2.840.113549.1.1.10"; break;
						case DigestAlgs.SHA256: alg = "1.2.840.113549.1.1.10"; break;
						case DigestAlgs.SHA384: alg = "1.2.840.113549.1.1.10"; break;
						case DigestAlgs.SHA512: alg = "1.2.840.113549.1.1.10"; break;
						case DigestAlgs.SHA3_256: alg = "1.2.840.113549.1.1.10"; break;
						case DigestAlgs.SHA3_384: alg = "1.2.840.113549.1.1.10"; break;
						case DigestAlgs.SHA3_512: alg = "1.2.840.113549.1.1.10"; break;
					}
				} else {
					errorMessage = String.Format("Core.GetSignatureAlgOid 1: Unable to find signature algorithm OID for digestAlg={0} and encAlg={1}.", digestAlg, encAlg);
					return null;
				}

				return alg;
			} catch (Exception ex) {
				errorMessage = "Core.GetSignatureAlgOid 10: " + ex.Message;
				return null;
			}
		}

		/// <summary>
		/// Vráti dĺžku kľúča používaného pri danom algoritme podpisu.
		/// </summary>
		/// <param name="cert">DER encoded certificate data.</param>
		/// <returns>Returns key length in bits. If DSA key has no parameters, it returns -1.</returns>
		public static int GetSignatureAlgKeyLength(byte[] cert) {
			X509Certificate bcCert = new X509CertificateParser().ReadCertificate(cert);
			AsymmetricKeyParameter publicKey = bcCert.GetPublicKey();

			RsaKeyParameters rsaPubKeyInfo = publicKey as RsaKeyParameters;
			if (rsaPubKeyInfo != null) {
				return (rsaPubKeyInfo.Modulus.BitLength);
			}

			DsaKeyParameters dsaPubKeyInfo = publicKey as DsaKeyParameters;
			if (dsaPubKeyInfo != null) {
				if (dsaPubKeyInfo.Parameters != null)
					return (dsaPubKeyInfo.Parameters.P.BitLength);
				else
					return -1;
			}
			ECPublicKeyParameters ecPubKeyInfo = publicKey as ECPublicKeyParameters;
			if (ecPubKeyInfo != null) {
				return (ecPubKeyInfo.Parameters.N.BitLength);
			}

			throw new Exception("Core.Sign: NotSupportedAlgorithm KeyAlgorithm: " + bcCert.SigAlgOid);
		}

		/// <summary>
		/// Vráti URI algoritmu RSA-PSS
		/// </summary>
		/// <returns></returns>
		public static string GetRsaPssSignatureAlgUri() {
			return "http://www.w3.org/2007/05/xmldsig-more#rsa-pss";
		}

		/// <summary>
		/// Vráti OID algoritmu RSA-PSS
		/// </summary>
		/// <returns></returns>
		public static string GetRsaPssSignatureAlgOid() {
			return "1.2.840.113549.1.1.10";
		}

		/// <summary>
		/// Vráti informácie z certifikátu potrebné pre použitie algoritmu RSA-PSS.
		/// </summary>
		/// <param name="cert"></param>
		/// <param name="contentDigest"></param>
		/// <param name="mgfDigest">Ak certifikát neobsahuje parameter, bude použité SHA256.</param>
		/// <param name="saltLength">-1 ak certifikát neobsahuje parametre.</param>
		/// <returns></returns>
		public static bool GetPssParametersFromCert(byte[] cert, out DigestAlgs contentDigest, out DigestAlgs mgfDigest, out int saltLength) {
			X509Certificate certificate = new X509Certificate(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(cert)));

			if (!certificate.CertificateStructure.SubjectPublicKeyInfo.Algorithm.Algorithm.Equals(PkcsObjectIdentifiers.IdRsassaPss)) {
				contentDigest = DigestAlgs.SHA256;
				mgfDigest = DigestAlgs.SHA256;
				saltLength = -1;
				return false;
			}

			Asn1Encodable certParameters = certificate.CertificateStructure.SubjectPublicKeyInfo.Algorithm.Parameters;
			if (certParameters == null) {
				contentDigest = DigestAlgs.SHA256;
				mgfDigest = DigestAlgs.SHA256;
				saltLength = -1;
				return false;
			}

			RsassaPssParameters parameters = RsassaPssParameters.GetInstance(certParameters.ToAsn1Object());

			IDigest digest = DigestUtilities.GetDigest(parameters.HashAlgorithm.Algorithm);
			if (!ParseDigestAlg(digest.AlgorithmName, out contentDigest)) {
				throw new Exception("Unknown contentDigest: " + digest.AlgorithmName);
			}

			mgfDigest = DigestAlgs.SHA256;
			if (parameters.MaskGenAlgorithm.Parameters != null) {
				digest = DigestUtilities.GetDigest(AlgorithmIdentifier.GetInstance(parameters.MaskGenAlgorithm.Parameters.ToAsn1Object()).Algorithm);
				if (!ParseDigestAlg(digest.AlgorithmName, out mgfDigest)) {
					throw new Exception("Unknown mgfDigest: " + digest.AlgorithmName);
				}
			}

			saltLength = parameters.SaltLength.Value.IntValue;

			return true;
		}

		/// <summary>
		/// Určí URI algoritmu použitého na podpis príslušného certifikátu a tiež dĺžku kľúča.
		/// </summary>
		/// <param name="certificateData"></param>
		/// <param name="eeCertAlgUri"></param>
		/// <param name="keyLength"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public static bool GetEeCertAlgorithmUriAndKeyLength(byte[] certificateData, out string eeCertAlgUri, out int keyLength, out string errorMessage) {
			X509Certificate2 cert = new X509Certificate2(certificateData);

			eeCertAlgUri = "";
			keyLength = -1;
			errorMessage = "";

			switch (cert.SignatureAlgorithm.Value) {
				case "2.16.840.1.101.3.4.3.2":
					eeCertAlgUri = "http://www.w3.org/2009/xmldsig11#dsa-sha256"; break;
				case "2.16.840.1.101.3.4.3.3":
					eeCertAlgUri = "urn:oid:2.16.840.1.101.3.4.3.3"; break;
				case "2.16.840.1.101.3.4.3.4":
					eeCertAlgUri = "urn:oid:2.16.840.1.101.3.4.3.4"; break;
				case "2.16.840.1.101.3.4.3.6":
					eeCertAlgUri = "urn:oid:2.16.840.1.101.3.4.3.6"; break;
				case "2.16.840.1.101.3.4.3.7":
					eeCertAlgUri = "urn:oid:2.16.840.1.101.3.4.3.7"; break;
				case "2.16.840.1.101.3.4.3.8":
					eeCertAlgUri = "urn:oid:2.16.840.1.101.3.4.3.8"; break;

				case "1.2.840.10045.4.3.2":
					eeCertAlgUri = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256"; break;
				case "1.2.840.10045.4.3.3":
					eeCertAlgUri = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha384"; break;
				case "1.2.840.10045.4.3.4":
					eeCertAlgUri = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha512"; break;
				case "2.16.840.1.101.3.4.3.10":
					eeCertAlgUri = "http://www.w3.org/2021/04/xmldsig-more#ecdsa-sha3-256"; break;
				case "2.16.840.1.101.3.4.3.11":
					eeCertAlgUri = "http://www.w3.org/2021/04/xmldsig-more#ecdsa-sha3-384"; break;
				case "2.16.840.1.101.3.4.3.12":
					eeCertAlgUri = "http://www.w3.org/2021/04/xmldsig-more#ecdsa-sha3-512"; break;

				case "1.2.840.113549.1.1.10":
					eeCertAlgUri = "http://www.w3.org/2007/05/xmldsig-more#rsa-pss"; break;
				case "1.2.840.113549.1.1.11":
					eeCertAlgUri = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256"; break;
				case "1.2.840.113549.1.1.12":
					eeCertAlgUri = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384"; break;
				case "1.2.840.113549.1.1.13":
					eeCertAlgUri = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512"; break;
				case "2.16.840.1.101.3.4.3.14":
					eeCertAlgUri = "urn:oid:2.16.840.1.101.3.4.3.14"; break;
				case "2.16.840.1.101.3.4.3.15":
					eeCertAlgUri = "urn:oid:2.16.840.1.101.3.4.3.15"; break;
				case "2.16.840.1.101.3.4.3.16":
					eeCertAlgUri = "urn:oid:2.16.840.1.101.3.4.3.16"; break;
				default:
					errorMessage = "Core.GetEeCertAlgorithmUriAndKeyLength 1: Unable to find end-entity certificate signature algorithm URI.";
					return false;
			}

			int signatureLengthInBytes = new X509Certificate(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(certificateData))).GetSignature().Length;

			switch (cert.SignatureAlgorithm.Value) {
				case "2.16.840.1.101.3.4.3.2":    //DSA, SHA-256
				case "2.16.840.1.101.3.4.3.3":    //DSA, SHA-384
				case "2.16.840.1.101.3.4.3.4":    //DSA, SHA-512
				case "2.16.840.1.101.3.4.3.6":    //DSA, SHA3-256
				case "2.16.840.1.101.3.4.3.7":    //DSA, SHA3-384
				case "2.16.840.1.101.3.4.3.8":   //DSA, SHA3-512
					if (41 < signatureLengthInBytes && signatureLengthInBytes < 49) {
						keyLength = 1024;
					} else if (55 < signatureLengthInBytes && signatureLengthInBytes < 71) {
						keyLength = 2048;
					}
					break;

				case "1.2.840.10045.4.3.2":       //ECDSA, SHA-256
				case "1.2.840.10045.4.3.3":       //ECDSA, SHA-384
				case "1.2.840.10045.4.3.4":       //ECDSA, SHA-512
				case "2.16.840.1.101.3.4.3.10":   //ECDSA, SHA3-256
				case "2.16.840.1.101.3.4.3.11":   //ECDSA, SHA3-384
				case "2.16.840.1.101.3.4.3.12":   //ECDSA, SHA3-512
					if (66 < signatureLengthInBytes && signatureLengthInBytes < 74) {
						keyLength = 256;
					} else if (96 < signatureLengthInBytes && signatureLengthInBytes < 104) {
						keyLength = 384;
					} else if (131 < signatureLengthInBytes && signatureLengthInBytes < 139) {
						keyLength = 521;
					}
					break;

				case "2.16.840.1.101.3.4.3.14":    //RSA, SHA3-256
				case "2.16.840.1.101.3.4.3.15":    //RSA, SHA3-384
				case "2.16.840.1.101.3.4.3.16":    //RSA, SHA3-512
				case "1.2.840.113549.1.1.10":  //RSA-PSS
				case "1.2.840.113549.1.1.11":  //RSA, SHA-256
				case "1.2.840.113549.1.1.12":  //RSA, SHA-384
				case "1.2.840.113549.1.1.13":  //RSA, SHA-512
					if (124 < signatureLengthInBytes && signatureLengthInBytes < 132) {
						keyLength = 1024;
					} else if (252 < signatureLengthInBytes && signatureLengthInBytes < 260) {
						keyLength = 2048;
					} else if (380 < signatureLengthInBytes && signatureLengthInBytes < 388) {
						keyLength = 3072;
					} else if (508 < signatureLengthInBytes && signatureLengthInBytes < 516) {
						keyLength = 4096;
					} else if (1020 < signatureLengthInBytes && signatureLengthInBytes < 1028) {
						keyLength = 8192;
					}
					break;

				default:
					errorMessage = "Core.GetEeCertAlgorithmUriAndKeyLength 2: Unable to calculate end-entity certificate signature algorithm key length for unknown algorithm '" + cert.SignatureAlgorithm.Value + "'.";
					return false;
			}

			if (keyLength == -1) {
				errorMessage = "Core.GetEeCertAlgorithmUriAndKeyLength 3: Unable to calculate end-entity certificate signature algorithm key length for algorithm '" + cert.SignatureAlgorithm.Value + "' with signature length '" + signatureLengthInBytes.ToString() + "'.";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Určí OID algoritmu použitého na podpis príslušného certifikátu a tiež dĺžku kľúča.
		/// </summary>
		/// <param name="certificateData"></param>
		/// <param name="eeCertAlgOid"></param>
		/// <param name="keyLength"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public static bool GetEeCertAlgorithmOidAndKeyLength(byte[] certificateData, out string eeCertAlgOid, out int keyLength, out string errorMessage) {
			keyLength = -1;
			errorMessage = "";

			X509Certificate bcCert = new X509Certificate(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(certificateData)));

			eeCertAlgOid = bcCert.SignatureAlgorithm.Algorithm.Id;
			int signatureLengthInBytes = bcCert.GetSignature().Length;

			switch (eeCertAlgOid) {
				case "2.16.840.1.101.3.4.3.2":    //DSA, SHA-256
				case "2.16.840.1.101.3.4.3.3":    //DSA, SHA-384
				case "2.16.840.1.101.3.4.3.4":    //DSA, SHA-512
				case "2.16.840.1.101.3.4.3.6":    //DSA, SHA3-256
				case "2.16.840.1.101.3.4.3.7":    //DSA, SHA3-384
				case "2.16.840.1.101.3.4.3.8":    //DSA, SHA3-512
					if (41 < signatureLengthInBytes && signatureLengthInBytes < 49) {
						keyLength = 1024;
					} else if (55 < signatureLengthInBytes && signatureLengthInBytes < 71) {
						keyLength = 2048;
					}
					break;

				case "1.2.840.10045.4.3.2":       //ECDSA, SHA-256
				case "1.2.840.10045.4.3.3":       //ECDSA, SHA-384
				case "1.2.840.10045.4.3.4":       //ECDSA, SHA-512
				case "2.16.840.1.101.3.4.3.10":   //ECDSA, SHA3-256
				case "2.16.840.1.101.3.4.3.11":   //ECDSA, SHA3-384
				case "2.16.840.1.101.3.4.3.12":   //ECDSA, SHA3-512
					if (66 < signatureLengthInBytes && signatureLengthInBytes < 74) {
						keyLength = 256;
					} else if (96 < signatureLengthInBytes && signatureLengthInBytes < 104) {
						keyLength = 384;
					} else if (131 < signatureLengthInBytes && signatureLengthInBytes < 139) {
						keyLength = 521;
					}
					break;

				case "2.16.840.1.101.3.4.3.14":    //RSA, SHA3-256
				case "2.16.840.1.101.3.4.3.15":    //RSA, SHA3-384
				case "2.16.840.1.101.3.4.3.16":    //RSA, SHA3-512
				case "1.2.840.113549.1.1.10":  //RSA-PSS
				case "1.2.840.113549.1.1.11":  //RSA, SHA-256
				case "1.2.840.113549.1.1.12":  //RSA, SHA-384
				case "1.2.840.113549.1.1.13":  //RSA, SHA-512
					if (124 < signatureLengthInBytes && signatureLengthInBytes < 132) {
						keyLength = 1024;
					} else if (252 < signatureLengthInBytes && signatureLengthInBytes < 260) {
						keyLength = 2048;
					} else if (380 < signatureLengthInBytes && signatureLengthInBytes < 388) {
						keyLength = 3072;
					} else if (508 < signatureLengthInBytes && signatureLengthInBytes < 516) {
						keyLength = 4096;
					} else if (1020 < signatureLengthInBytes && signatureLengthInBytes < 1028) {
						keyLength = 8192;
					}
					break;

				default:
					errorMessage = "Core.GetEeCertAlgorithmOidAndKeyLength 2: Unable to calculate end-entity certificate signature algorithm key length for unknown algorithm '" + eeCertAlgOid + "'.";
					return false;
			}

			if (keyLength == -1) {
				errorMessage = "Core.GetEeCertAlgorithmOidAndKeyLength 3: Unable to calculate end-entity certificate signature algorithm key length algorithm '" + eeCertAlgOid + "' with signature length '" + signatureLengthInBytes.ToString() + "'.";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Konvertuje meno algoritmu digest na Enum <see cref="DigestAlgs"/>
		/// </summary>
		/// <param name="digestAlgName"></param>
		/// <returns></returns>
		public static bool ParseDigestAlg(string digestAlgName, out DigestAlgs digestAlg) {
			if (digestAlgName == null) {
				digestAlg = DigestAlgs.SHA256;
				return false;
			}
			switch (digestAlgName.ToLower()) {
				case "sha1":
				case "sha-1":
				case "sha":
				case "http://www.w3.org/2000/09/xmldsig#sha1":
				case "1.3.14.3.2.26":
				case "urn:oid:1.3.14.3.2.26":
					digestAlg = DigestAlgs.SHA1;
					break;
				case "sha256":
				case "sha-256":
				case "http://www.w3.org/2001/04/xmlenc#sha256":
				case "2.16.840.1.101.3.4.2.1":
				case "urn:oid:2.16.840.1.101.3.4.2.1":
					digestAlg = DigestAlgs.SHA256;
					break;
				case "sha384":
				case "sha-384":
				case "2.16.840.1.101.3.4.2.2":
				case "urn:oid:2.16.840.1.101.3.4.2.2":
				case "http://www.w3.org/2001/04/xmldsig-more#sha384":
					digestAlg = DigestAlgs.SHA384;
					break;
				case "sha512":
				case "sha-512":
				case "http://www.w3.org/2001/04/xmlenc#sha512":
				case "2.16.840.1.101.3.4.2.3":
				case "urn:oid:2.16.840.1.101.3.4.2.3":
					digestAlg = DigestAlgs.SHA512;
					break;
				case "2.16.840.1.101.3.4.2.6":
				case "urn:oid:2.16.840.1.101.3.4.2.6":
				case "sha512/256":
				case "sha512-256":
				case "sha512_256":
					digestAlg = DigestAlgs.SHA512_256;
					break;
				case "2.16.840.1.101.3.4.2.8":
				case "urn:oid:2.16.840.1.101.3.4.2.8":
				case "sha3-256":
				case "sha3_256":
				case "http://www.w3.org/2007/05/xmldsig-more#sha3-256":
					digestAlg = DigestAlgs.SHA3_256;
					break;
				case "2.16.840.1.101.3.4.2.9":
				case "urn:oid:2.16.840.1.101.3.4.2.9":
				case "sha3-384":
				case "sha3_384":
				case "http://www.w3.org/2007/05/xmldsig-more#sha3-384":
					digestAlg = DigestAlgs.SHA3_384;
					break;
				case "sha3-512":
				case "sha3_512":
				case "http://www.w3.org/2007/05/xmldsig-more#sha3-512":
				case "urn:oid:2.16.840.1.101.3.4.2.10":
				case "2.16.840.1.101.3.4.2.10":
					digestAlg = DigestAlgs.SHA3_512;
					break;
				default:
					digestAlg = DigestAlgs.SHA256;
					return false;
			}
			return true;
		}

		/// <summary>
		/// Určí URI algoritmu digest.
		/// </summary>
		/// <param name="digestAlg">Digest algorithm.</param>
		/// <returns></returns>
		public static string GetDigestAlgUri(DigestAlgs digestAlg) {
			string digestAlgUri = "";
			switch (digestAlg) {
				case DigestAlgs.SHA1:
					digestAlgUri = "http://www.w3.org/2000/09/xmldsig#sha1";
					break;
				case DigestAlgs.SHA256:
					digestAlgUri = "http://www.w3.org/2001/04/xmlenc#sha256";
					break;
				case DigestAlgs.SHA384:
					digestAlgUri = "http://www.w3.org/2001/04/xmldsig-more#sha384";
					break;
				case DigestAlgs.SHA512:
					digestAlgUri = "http://www.w3.org/2001/04/xmlenc#sha512";
					break;
				case DigestAlgs.SHA512_256:
					digestAlgUri = "urn:oid:2.16.840.1.101.3.4.2.6";
					break;
				case DigestAlgs.SHA3_256:
					digestAlgUri = "http://www.w3.org/2007/05/xmldsig-more#sha3-256";
					break;
				case DigestAlgs.SHA3_384:
					digestAlgUri = "http://www.w3.org/2007/05/xmldsig-more#sha3-384";
					break;
				case DigestAlgs.SHA3_512:
					digestAlgUri = "http://www.w3.org/2007/05/xmldsig-more#sha3-512";
					break;
			}
			return digestAlgUri;
		}

		/// <summary>
		/// Určí OID algoritmu digest.
		/// </summary>
		/// <param name="digestAlg">Digest algorithm.</param>
		/// <returns></returns>
		public static string GetDigestAlgOid(DigestAlgs digestAlg) {
			string digestAlgOid = "";
			switch (digestAlg) {
				case DigestAlgs.SHA1:
					digestAlgOid = OiwObjectIdentifiers.IdSha1.Id;
					break;
				case DigestAlgs.SHA256:
					digestAlgOid = NistObjectIdentifiers.IdSha256.Id;
					break;
				case DigestAlgs.SHA384:
					digestAlgOid = NistObjectIdentifiers.IdSha384.Id;
					break;
				case DigestAlgs.SHA512:
					digestAlgOid = NistObjectIdentifiers.IdSha512.Id;
					break;
				case DigestAlgs.SHA512_256:
					digestAlgOid = NistObjectIdentifiers.IdSha512_256.Id;
					break;
				case DigestAlgs.SHA3_256:
					digestAlgOid = NistObjectIdentifiers.IdSha3_256.Id;
					break;
				case DigestAlgs.SHA3_384:
					digestAlgOid = NistObjectIdentifiers.IdSha3_384.Id;
					break;
				case DigestAlgs.SHA3_512:
					digestAlgOid = NistObjectIdentifiers.IdSha3_512.Id;
					break;
			}
			return digestAlgOid;
		}

		internal static HashAlgorithmName GetHashAlgorithmName(DigestAlgs digestAlg) {
			HashAlgorithmName hashAlgName = HashAlgorithmName.SHA256;
			switch (digestAlg) {
				case DigestAlgs.SHA1:
					hashAlgName = HashAlgorithmName.SHA1;
					break;
				case DigestAlgs.SHA256:
					hashAlgName = HashAlgorithmName.SHA256;
					break;
				case DigestAlgs.SHA384:
					hashAlgName = HashAlgorithmName.SHA384;
					break;
				case DigestAlgs.SHA512:
					hashAlgName = HashAlgorithmName.SHA512;
					break;
				case DigestAlgs.SHA3_256:
					hashAlgName = new HashAlgorithmName("SHA3-256");
					break;
				case DigestAlgs.SHA3_384:
					hashAlgName = new HashAlgorithmName("SHA3-384");
					break;
				case DigestAlgs.SHA3_512:
					hashAlgName = new HashAlgorithmName("SHA3-512");
					break;
			}
			return hashAlgName;
		}

		/// <summary>
		/// Vytvori kanonicku representaciu XML v UTF-8 kodovani vo formate <see cref="Stream"/>.
		/// </summary>
		/// <param name="xml">XML input.</param>
		/// <returns>Returns <see cref="Stream"/>.</returns>
		public static Stream Canonicalize(string xml) {
			string xmlNs = @"xmlns:xml=""http://www.w3.org/XML/1998/namespace""";

			xml = xml.Replace(xmlNs, "");

			XmlDsigC14NTransform transform = new XmlDsigC14NTransform(false);

			XmlTextReader sr = new XmlTextReader(xml, XmlNodeType.Element, null);
			sr.Normalization = true;
			XmlDocument payloadContentXmlDoc = new XmlDocument();
			payloadContentXmlDoc.PreserveWhitespace = true;
			payloadContentXmlDoc.Load(sr);

			transform.LoadInput(payloadContentXmlDoc);
			Stream result = (Stream)transform.GetOutput();
			return result;
		}

		/// <summary>
		/// Vytvori kanonicku representaciu XML v UTF-8 kodovani vo formate <see cref="Stream"/>.
		/// </summary>
		/// <param name="xmlDoc">XML input.</param>
		/// <returns>Returns <see cref="Stream"/>.</returns>
		public static Stream Canonicalize(XmlDocument xmlDoc) {
			string xmlNs = @"xmlns:xml=""http://www.w3.org/XML/1998/namespace""";

			if (xmlDoc.OuterXml.Contains(xmlNs)) {
				// remove XMLNS:XML only when exists
				XmlTextReader sr = new XmlTextReader(xmlDoc.OuterXml.Replace(xmlNs, ""), XmlNodeType.Element, null);
				sr.Normalization = true;
				xmlDoc = new XmlDocument();
				xmlDoc.PreserveWhitespace = true;
				xmlDoc.Load(sr);
			}

			XmlDsigC14NTransform transform = new XmlDsigC14NTransform(false);

			transform.LoadInput(xmlDoc);
			Stream result = (Stream)transform.GetOutput();
			return result;
		}

		/// <summary>
		/// Vráti objekt digest pre zvolenú hash funkciu.
		/// </summary>
		/// <param name="digestAlg"></param>
		/// <returns></returns>
		internal static IDigest GetDigest(DigestAlgs digestAlg) {
			IDigest digest = null;
			switch (digestAlg) {
				case DigestAlgs.SHA1:
					digest = new Sha1Digest();
					break;
				case DigestAlgs.SHA256:
					digest = new Sha256Digest();
					break;
				case DigestAlgs.SHA384:
					digest = new Sha384Digest();
					break;
				case DigestAlgs.SHA512:
					digest = new Sha512Digest();
					break;
				case DigestAlgs.SHA512_256:
					digest = new Sha512tDigest(256);
					break;
				case DigestAlgs.SHA3_256:
					digest = new Sha3Digest(256);
					break;
				case DigestAlgs.SHA3_384:
					digest = new Sha3Digest(384);
					break;
				case DigestAlgs.SHA3_512:
					digest = new Sha3Digest(512);
					break;
			}
			return digest;
		}

		/// <summary>
		/// Určí veľkosť hash pre zvolenú hash funkciu digestAlg.
		/// </summary>
		/// <param name="digestAlg">Hash funkcia.</param>
		/// <returns></returns>
		public static int GetDigestSize(DigestAlgs digestAlg) {
			return DigestUtilities.GetDigest(GetDigestAlgOid(digestAlg)).GetDigestSize();
		}

		/// <summary>
		/// Vytvorí digest zo zadaného streamu s použitím zvolenej hash funkcie digestAlg.
		/// </summary>
		/// <param name="source"><see cref="Stream"/> data.</param>
		/// <param name="digestAlg">Hash funkcia.</param>
		/// <returns>Base64 formát digestu.</returns>
		public static string ComputeDigest(Stream source, DigestAlgs digestAlg) {
			if (source == null)
				return null;

			byte[] buf = new byte[source.Length];

			// Read stream to byte array
			source.Read(buf, 0, buf.Length);
			source.Close();

			return FormatBase64(ComputeDigest(buf, digestAlg));
		}

		/// <summary>
		/// Vytvorí digest zo zadaného byte poľa source s použitím zvolenej hash funkcie digestAlg.
		/// </summary>
		/// <param name="source">Byte array.</param>
		/// <param name="digestAlg">Hash funkcia.</param>
		/// <returns>Byte array.</returns>
		public static byte[] ComputeDigest(byte[] source, DigestAlgs digestAlg) {
			if (source == null)
				return null;

			IDigest digest = GetDigest(digestAlg);

			digest.BlockUpdate(source, 0, source.Length);

			byte[] digestBytes = new byte[digest.GetDigestSize()];
			digest.DoFinal(digestBytes, 0);

			return digestBytes;
		}

		/// <summary>
		/// Vytvorí PSS digest pre data v poli bytov source a certifikát v poli bytov cert.
		/// </summary>
		/// <param name="source">Digest input.</param>
		/// <param name="cert">Certificate to use.</param>
		/// <param name="contentDigest">Content digest algorithm.</param>
		/// <returns></returns>
		public static byte[] ComputePssDigest(byte[] source, byte[] cert, DigestAlgs contentDigest) {
			PssDigestGenerator pdg = new PssDigestGenerator(DigestUtilities.GetDigest(GetDigestAlgOid(contentDigest)));

			pdg.Init(Core.GetSignatureAlgKeyLength(cert) - 1);
			pdg.BlockUpdate(source, 0, source.Length);

			return pdg.GenerateDigest();
		}

		/// <summary>
		/// Vytvorí PSS digest pre data v poli bytov source a certifikát v poli bytov cert. Digest je formatovaný podľa
		/// parametrov contentDigest, mgfDigest a saltLength.
		/// </summary>
		/// <param name="source">Digest input.</param>
		/// <param name="cert">Certificate to use.</param>
		/// <param name="contentDigest">Content digest algorithm.</param>
		/// <param name="mgfDigest">Mask Generation Function Digest algorithm.</param>
		/// <param name="saltLength">Salt Length (in bytes).</param>
		/// <returns></returns>
		public static byte[] ComputePssDigest(byte[] source, byte[] cert, DigestAlgs contentDigest, DigestAlgs mgfDigest, int saltLength) {

			IDigest contentDigestAlg = DigestUtilities.GetDigest(GetDigestAlgOid(contentDigest));
			IDigest mgfDigestAlg = DigestUtilities.GetDigest(GetDigestAlgOid(mgfDigest));

			PssDigestGenerator pdg = new PssDigestGenerator(contentDigestAlg, mgfDigestAlg, saltLength);

			pdg.Init(Core.GetSignatureAlgKeyLength(cert) - 1);

			pdg.BlockUpdate(source, 0, source.Length);

			return pdg.GenerateDigest();
		}

		/// <summary>
		/// Naformatuje base64 string tak, že pre riadok používa maximálne 76 znakov.
		/// </summary>
		/// <param name="base64Data"></param>
		/// <returns></returns>
		public static string FormatBase64(string base64Data) {
			if (String.IsNullOrWhiteSpace(base64Data))
				return "";

			try {
				return Convert.ToBase64String(Convert.FromBase64String(base64Data), Base64FormattingOptions.InsertLineBreaks);
			} catch {
				return "";
			}
		}

		/// <summary>
		/// Naformatuje base64 string tak, že pre riadok používa maximálne 76 znakov.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static string FormatBase64(byte[] data) {
			if (data == null || data.Length == 0)
				return "";

			try {
				return Convert.ToBase64String(data, Base64FormattingOptions.InsertLineBreaks);
			} catch {
				return "";
			}
		}

		/// <summary>
		/// Spracuje base64 string odstranením utility znakov (CR, LF, ...). Vráti base64 string zbavený týchto znakov.
		/// </summary>
		/// <param name="base64Data"></param>
		/// <returns></returns>
		public static string ParseBase64(string base64Data) {
			if (String.IsNullOrWhiteSpace(base64Data))
				return "";

			try {
				return Convert.ToBase64String(Convert.FromBase64String(base64Data));
			} catch {
				return "";
			}
		}

		/// <summary>
		/// Pole bajtov (r || s) konvertuje na DER Encoded SEQUENCE dvoch číselných objektov ASN.
		/// </summary>
		/// <param name="msSignature">Input byte array with even number of elements.</param>
		/// <returns>DER Encoded SEQUENCE of ASN objects.</returns>
		public static byte[] DsaDerEncode(byte[] msSignature) {
			int len = msSignature.Length / 2;

			byte[] r = new byte[len];
			byte[] s = new byte[len];
			Array.Copy(msSignature, r, len);
			Array.Copy(msSignature, len, s, 0, len);

			DerSequence seq = new DerSequence(new DerInteger(new BigInteger(1, r)), new DerInteger(new BigInteger(1, s)));

			return seq.GetDerEncoded();
		}

		/// <summary>
		/// DER Encoded SEQUENCE dvoch číselných objektov ASN konvertuje na zreťazené pole bajtov (r || s).
		/// </summary>
		/// <param name="signature">Input byte array DER Encoded SEQUENCE of ASN objects.</param>
		/// <returns>Byte array r || s.</returns>
		internal static byte[] DsaDerDecode(byte[] signature) {
			Asn1Sequence asn = (Asn1Sequence)Asn1Object.FromByteArray(signature);

			BigInteger[] bi = new BigInteger[] { ((DerInteger)asn[0]).Value, ((DerInteger)asn[1]).Value };

			byte[] rBytes = bi[0].ToByteArrayUnsigned();
			byte[] sBytes = bi[1].ToByteArrayUnsigned();
			int len = Math.Max(rBytes.Length, sBytes.Length);
			byte[] result = new byte[2 * len];

			Array.Copy(rBytes, 0, result, len - rBytes.Length, rBytes.Length);
			Array.Copy(sBytes, 0, result, 2 * len - sBytes.Length, sBytes.Length);

			return result;
		}

		/// <summary>
		/// Podpíše dáta formou hash alebo plných dát.
		/// </summary>
		/// <param name="certificateData">DER encoded certificate data.</param>
		/// <param name="mechanism">Podpisový algoritmus. See <see cref="SignatureAlgs"/>.</param>
		/// <param name="digest">Pri formáte pre podpis dát je NULL.</param>
		/// <param name="data">Pri formáte pre podpis hashu dát je NULL.</param>
		/// <param name="digestAlg">Hash funkcia pre podpis. See <see cref="DigestAlgs"/>. </param>
		/// <returns>Returns <see cref="SignResult"/>.</returns>
		public static async Task<SignResult> Sign(byte[] certificateData, SignatureAlgs mechanism, byte[] digest, byte[] data, DigestAlgs digestAlg) {
			// Do not remove, used in RSACng CryptoAPI call
			X509Store certStore = null;

			string errorMessage = "";
			byte[] signature = null;

			X509Certificate2Collection certColl = await Task.Run(() => {
				X509Certificate2 certificate = new X509Certificate2(certificateData);

				// find certificate in current user cert store
				certStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
				certStore.Open(OpenFlags.ReadOnly);

				return certStore.Certificates.Find(X509FindType.FindByThumbprint, certificate.Thumbprint, false);
			});

			if (certColl.Count != 1) {
				errorMessage = "Core.Sign 0: Find certificate by thumbprint - found " + certColl.Count.ToString() + " items." + Environment.NewLine + NativeMethods.FormatMessage();
				return new SignResult(null, errorMessage);
			}

			AsymmetricAlgorithm csp = null;
			try {
				switch (mechanism) {
					case SignatureAlgs.RSA:
						csp = await Task.Run(() => certColl[0].GetRSAPrivateKey());
						if (csp is RSACryptoServiceProvider) {
							//RSA CAPI
							signature = await Task.Run(() => ((RSACryptoServiceProvider)csp).SignHash(digest, GetHashAlgorithmName(digestAlg), RSASignaturePadding.Pkcs1));
						} else if (csp is RSACng) {
							//RSA CNG
							signature = await Task.Run(() => ((RSACng)csp).SignHash(digest, GetHashAlgorithmName(digestAlg), RSASignaturePadding.Pkcs1));
						} else {
							errorMessage = "Core.Sign 1.1: Nie je možné získať prístup k súkromnému kľúču.";
						}
						break;
					case SignatureAlgs.RSAandMGF1:
						csp = await Task.Run(() => certColl[0].GetRSAPrivateKey());
						if (csp is RSACng) {
							// RSA-PSS CNG
							signature = await Task.Run(() => ((RSACng)csp).SignData(data, GetHashAlgorithmName(digestAlg), RSASignaturePadding.Pss));
						} else {
							errorMessage = "Core.Sign 1.2: Nie je možné získať prístup k súkromnému kľúču.";
						}
						break;
					case SignatureAlgs.DSA:
						DSA dsa = await Task.Run(() => certColl[0].GetDSAPrivateKey());
						csp = dsa;
						if (csp is DSACryptoServiceProvider) {
							// DSA CAPI
							signature = await Task.Run(() => ((DSACryptoServiceProvider)csp).SignHash(digest, GetDigestAlgOid(digestAlg)));
						} else if (csp is DSACng) {
							// DSA CNG
							signature = await Task.Run(() => ((DSACng)csp).CreateSignature(digest));
						} else {
							errorMessage = "Core.Sign 1.3: Nie je možné získať prístup k súkromnému kľúču.";
						}
						break;
					case SignatureAlgs.ECDSA:
						ECDsa ecdsa = await Task.Run(() => certColl[0].GetECDsaPrivateKey());
						csp = ecdsa;
						if (csp is ECDsaCng) {
							// ECDsa CNG
							signature = await Task.Run(() => ((ECDsa)csp).SignHash(digest));
						} else {
							errorMessage = "Core.Sign 1.4: Nie je možné získať prístup k súkromnému kľúču.";
						}
						break;
					default:
						errorMessage = "Core.Sign 2: NotSupportedAlgorithm KeyAlgorithm: " + certColl[0].GetKeyAlgorithm();
						break;
				}
			} catch (Exception ex) {
				errorMessage = "Core.Sign 3: Unexpected error: " + ex.Message;
			} finally {
				if (csp != null) {
					csp.Clear();
				}
			}

			return new SignResult(signature, errorMessage);
		}

		/// <summary>
		/// Overí platnosť podpisu.
		/// </summary>
		/// <param name="certificateData">DER encoded certificate data.</param>
		/// <param name="mechanism">Podpisový algoritmus. See <see cref="SignatureAlgs"/>.</param>
		/// <param name="signature">Byte array podpis.</param>
		/// <param name="data">Kontrolovaný obsah.</param>
		/// <param name="digestAlg">Hash funkcia. See <see cref="DigestAlgs"/>. </param>
		/// <returns>Výsledok overenia, IsValid = platný podpis.</returns>
		public static async Task<VerifyResult> VerifySign(byte[] certificateData, SignatureAlgs mechanism, byte[] signature, byte[] data, DigestAlgs digestAlg) {
			return await Task.Run(() => {
				string errorMessage = "";
				try {
					X509Certificate bcCert = new X509Certificate(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(certificateData)));

					IDigest digest = GetDigest(digestAlg);

					ISigner sig = null;
					switch (mechanism) {
						case SignatureAlgs.RSA: {
							sig = new RsaDigestSigner(digest, DigestUtilities.GetObjectIdentifier(digest.AlgorithmName));
							break;
						}
						case SignatureAlgs.RSAandMGF1: {
							if (Core.GetPssParametersFromCert(certificateData, out DigestAlgs contentDigest, out DigestAlgs mgfDigest, out int saltLength)) {
								IDigest contentDigsetAlg = DigestUtilities.GetDigest(GetDigestAlgOid(contentDigest));
								IDigest mgfDigestAlg = DigestUtilities.GetDigest(GetDigestAlgOid(mgfDigest));

								sig = new PssSigner(new RsaBlindedEngine(), contentDigsetAlg, mgfDigestAlg, contentDigsetAlg.GetDigestSize());
							} else {
								sig = new PssSigner(new RsaBlindedEngine(), digest);
							}
							break;
						}
						case SignatureAlgs.DSA: {
							sig = new DsaDigestSigner(new DsaSigner(), digest);
							// ASN.1 encode
							signature = Core.DsaDerEncode(signature);
							break;
						}
						case SignatureAlgs.ECDSA: {
							sig = new DsaDigestSigner(new ECDsaSigner(), digest);
							// ASN.1 encode
							signature = Core.DsaDerEncode(signature);
							break;
						}
						default: {
							errorMessage = "Core.VerifySign 5: Unknown mechanism= " + mechanism.ToString();
							return new VerifyResult(false, errorMessage);
						}
					}

					sig.Init(false, bcCert.GetPublicKey());
					sig.BlockUpdate(data, 0, data.Length);
					bool result = sig.VerifySignature(signature);
				
					if (!result) {
						errorMessage = "Core.VerifySign 9: VerifySignature=false: " +
							"dataB64=" + Convert.ToBase64String(data) + Environment.NewLine +
							"signatureB64=" + Convert.ToBase64String(signature) + Environment.NewLine +
							"certificateDataB64=" + Convert.ToBase64String(certificateData);
					}
					return new VerifyResult(result, errorMessage);
				} catch (Exception ex) {
					errorMessage = "Core.VerifySign 10: " + ex.ToString();
					return new VerifyResult(false, errorMessage);
				}
			});
		}

		/// <summary>
		/// Získa hodnotu CN zo Subject DN.
		/// </summary>
		/// <param name="subjectRawData">DER Encoded SubjectDN asn1 data.</param>
		/// <returns></returns>
		public static string GetSubjectCN(byte[] subjectRawData) {
			IList<string> subjectCN = X509Name.GetInstance(Asn1Object.FromByteArray(subjectRawData)).GetValueList(X509Name.CN);
			if (subjectCN != null && subjectCN.Count > 0)
				return subjectCN[0];
			return "";
		}

		/// <summary>
		/// Overuje Subject DN certifikátu cert. Ak je subjectAttrValue v tvare ATRIBÚT=HODNOTA, overí, či niektorá
		/// hodnota atribútu vyhovuje regulárnemu výrazu HODNOTA. Ak je subjectAttrValue v tvare !ATRIBÚT, overí,
		/// že Subject DN daný atribút neobsahuje.
		/// </summary>
		/// <param name="cert">X.509 certifikát k overeniu.</param>
		/// <param name="subjectAttrValue">OIDorSHORTNAME=VALUE alebo !OIDorSHORTNAME</param>
		/// <returns></returns>
		public static bool CheckSubject(X509Certificate2 cert, string subjectAttrValue) {
			Asn1Sequence asn1Cert = (Asn1Sequence)Asn1Object.FromByteArray(cert.RawData);
			if (asn1Cert.Count != 3) {
				return false;
			}

			TbsCertificateStructure tbsCert = TbsCertificateStructure.GetInstance(asn1Cert[0]);

			string attrOid = null;
			if (subjectAttrValue.IndexOf('=') > 0) {
				attrOid = subjectAttrValue.Substring(0, subjectAttrValue.IndexOf('=')).ToLower().Trim();
				string val = subjectAttrValue.Substring(subjectAttrValue.IndexOf('=') + 1).Trim();
				if (X509Name.DefaultLookup.ContainsKey(attrOid)) {
					attrOid = X509Name.DefaultLookup[attrOid].Id;
				}

				foreach (string subjectElement in tbsCert.Subject.GetValueList(new DerObjectIdentifier(attrOid))) {
					Regex rvres = new Regex(val);
					if (rvres.IsMatch(subjectElement)) {
						return true;
					}
				}
			} else if (subjectAttrValue.IndexOf('!') == 0) {
				attrOid = subjectAttrValue.Substring(1).ToLower().Trim();
				if (X509Name.DefaultLookup.ContainsKey(attrOid)) {
					attrOid = X509Name.DefaultLookup[attrOid].Id;
				}
				if (tbsCert.Subject.GetValueList(new DerObjectIdentifier(attrOid)).Count == 0) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Overuje Issuer DN certifikátu cert. Ak je issuerAttrValue v tvare ATRIBÚT=HODNOTA, overí, či niektorá
		/// hodnota atribútu vyhovuje regulárnemu výrazu HODNOTA. Ak je issuerAttrValue v tvare !ATRIBÚT, overí,
		/// že Issuer DN daný atribút neobsahuje.
		/// </summary>
		/// <param name="cert">X.509 certifikát k overeniu.</param>
		/// <param name="issuerAttrValue">OIDorSHORTNAME=VALUE alebo !OIDorSHORTNAME</param>
		/// <returns></returns>
		public static bool CheckIssuer(X509Certificate2 cert, string issuerAttrValue) {
			Asn1Sequence asn1Cert = (Asn1Sequence)Asn1Object.FromByteArray(cert.RawData);
			if (asn1Cert.Count != 3) {
				return false;
			}

			TbsCertificateStructure tbsCert = TbsCertificateStructure.GetInstance(asn1Cert[0]);

			string attrOid = null;
			if (issuerAttrValue.IndexOf('=') > 0) {
				attrOid = issuerAttrValue.Substring(0, issuerAttrValue.IndexOf('=')).ToLower().Trim();
				string val = issuerAttrValue.Substring(issuerAttrValue.IndexOf('=') + 1).Trim();
				if (X509Name.DefaultLookup.ContainsKey(attrOid)) {
					attrOid = X509Name.DefaultLookup[attrOid].Id;
				}

				foreach (string issuerElement in tbsCert.Issuer.GetValueList(new DerObjectIdentifier(attrOid))) {
					Regex rvres = new Regex(val);
					if (rvres.IsMatch(issuerElement)) {
						return true;
					}
				}
			} else if (issuerAttrValue.IndexOf('!') == 0) {
				attrOid = issuerAttrValue.Substring(1).ToLower().Trim();
				if (X509Name.DefaultLookup.ContainsKey(attrOid)) {
					attrOid = X509Name.DefaultLookup[attrOid].Id;
				}
				if (tbsCert.Issuer.GetValueList(new DerObjectIdentifier(attrOid)).Count == 0) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Získa zoznam certificatePolicies z rozšírenia 2.5.29.32.
		/// </summary>
		/// <param name="cert">X.509 certifikát.</param>
		/// <returns></returns>
		public static List<string> GetCertificatePolicies(X509Certificate2 cert) {
			List<string> result = new List<string>();
			X509Extension extension = cert.Extensions["2.5.29.32"];
			if (extension == null)
				return result;

			DerSequence policies = (DerSequence)Asn1Object.FromByteArray(extension.RawData);
			for (int i = 0; i < policies.Count; ++i) {
				PolicyInformation p = PolicyInformation.GetInstance(policies[i]);
				result.Add(p.PolicyIdentifier.Id);
			}
			return result;
		}

		/// <summary>
		/// Získa zoznam QCStatements z rozšírenia 1.3.6.1.5.5.7.1.3.
		/// </summary>
		/// <param name="cert">X.509 certifikát.</param>
		/// <returns></returns>
		public static List<string> GetCertificateQCStatements(X509Certificate2 cert) {
			List<string> result = new List<string>();
			X509Extension extension = cert.Extensions["1.3.6.1.5.5.7.1.3"];

			if (extension == null)
				return result;

			DerSequence statements = (DerSequence)Asn1Object.FromByteArray(extension.RawData);
			for (int i = 0; i != statements.Count; i++) {
				QCStatement statement = QCStatement.GetInstance(statements[i]);

				result.Add(statement.StatementId.Id);
			}

			return result;
		}

		/// <summary>
		/// Certificate serial number.
		/// </summary>
		/// <param name="cert">X.509 certifikát.</param>
		/// <returns></returns>
		public static string GetSerialNumberDec(X509Certificate2 cert) {
			return new X509CertificateParser().ReadCertificate(cert.GetRawCertData()).SerialNumber.ToString(10);
		}

		/// <summary>
		/// Získa zoznam OCSP Responder URL pre certifikát certificate. Implementuje robustný spôsob použitia 
		/// BouncyCastle AccessDescriptions.
		/// </summary>
		/// <param name="cert">X.509 certifikát.</param>
		/// <returns>Vráti zoznam URL.</returns>
		public static List<string> GetOcspResponderUrls(X509Certificate2 cert) {
			List<string> result = new List<string>();

			X509Certificate bcCert = new X509CertificateParser().ReadCertificate(cert.GetRawCertData());

			Asn1OctetString aiaExt = (Asn1OctetString)bcCert.GetExtensionValue(X509Extensions.AuthorityInfoAccess);
			if (aiaExt == null) {
				return null;
			}

			AuthorityInformationAccess aia = AuthorityInformationAccess.GetInstance(Asn1Object.FromByteArray(aiaExt.GetOctets()));
			if (aia == null) {
				return null;
			}

			foreach (AccessDescription ad in aia.GetAccessDescriptions()) {
				if (ad.AccessMethod.Equals(AccessDescription.IdADOcsp)) {
					result.Add(ad.AccessLocation.Name.ToString());
				}
			}

			return result;
		}

		/// <summary>
		/// Získa zoznam Issuer Certificate URL pre certifikát certificate.
		/// </summary>
		/// <param name="cert">X.509 certifikát.</param>
		/// <returns>Vráti zoznam URL.</returns>
		public static List<string> GetIssuerCertificateUrls(X509Certificate2 cert) {
			List<string> result = new List<string>();

			X509Certificate bcCert = new X509CertificateParser().ReadCertificate(cert.GetRawCertData());

			Asn1OctetString aiaExt = (Asn1OctetString)bcCert.GetExtensionValue(X509Extensions.AuthorityInfoAccess);
			if (aiaExt == null) {
				return null;
			}

			AuthorityInformationAccess aia = AuthorityInformationAccess.GetInstance(Asn1Object.FromByteArray(aiaExt.GetOctets()));
			if (aia == null) {
				return null;
			}

			foreach (AccessDescription ad in aia.GetAccessDescriptions()) {
				if (ad.AccessMethod.Equals(AccessDescription.IdADCAIssuers)) {
					result.Add(ad.AccessLocation.Name.ToString());
				}
			}

			return result;
		}

		/// <summary>
		/// Získa <see cref="X509Certificate2"/> objekt certifikátu vydavateľa z binárnych PKCS7 dát p7c.
		/// </summary>
		/// <param name="p7c">DER Encoded PKCS7 data</param>
		/// <param name="cert">Certifikát, ktorého vydavateľa hľadám a to podľa IssuerDN a ExtID AKI, SKI</param>
		/// <returns></returns>
		public static X509Certificate2 GetIssuerCertificateFromP7C(byte[] p7c, X509Certificate2 cert) {
			try {
				CmsSignedData sp = new CmsSignedData(CmsUtilities.ReadContentInfo(p7c));

				Asn1Set bcCerts = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.SignedData.GetInstance(sp.ContentInfo.Content).Certificates;
				if (bcCerts == null || bcCerts.Count == 0) {
					return null;
				}

				X509Certificate bcCert = new X509CertificateParser().ReadCertificate(cert.GetRawCertData());

				foreach (Asn1Encodable certASN1 in bcCerts) {
					X509Certificate subjBcCert = new X509Certificate(X509CertificateStructure.GetInstance(certASN1));
					if (bcCert.IssuerDN.Equivalent(subjBcCert.SubjectDN) &&
						getAuthorityKeyID(bcCert) == getSubjectKeyID(subjBcCert)) {
						X509Certificate2Collection certs = new X509Certificate2Collection();
						certs.Import(certASN1.GetEncoded());
						return certs[0];
					}
				}

				return null;
			} catch {
				return null;
			}
		}

		/// <summary>
		/// Získa zoznam CRL Distribution Point pre certifikát certificate. Implementuje robustný spôsob použitia BouncyCastle CRL Distribution Point.
		/// </summary>
		/// <param name="cert">X.509 certifikát.</param>
		/// <param name="indirectCrlIssuerDN">DN vydavateľa CRL, ak je uvedený v CRL Distribution Point.</param>
		/// <returns>Zoznam CRL URL</returns>
		public static List<string> GetCrlDistPointLocationUrls(X509Certificate2 cert, out string indirectCrlIssuerDN) {
			indirectCrlIssuerDN = null;
			List<string> result = new List<string>();

			X509Certificate bcCert = new X509CertificateParser().ReadCertificate(cert.GetRawCertData());

			Asn1OctetString crldpExt = (Asn1OctetString)bcCert.GetExtensionValue(X509Extensions.CrlDistributionPoints);
			if (crldpExt == null) {
				return null;
			}

			CrlDistPoint crldp = CrlDistPoint.GetInstance(Asn1Object.FromByteArray(crldpExt.GetOctets()));
			if (crldp == null) {
				return null;
			}

			foreach (DistributionPoint dp in crldp.GetDistributionPoints()) {
				if (indirectCrlIssuerDN == null && dp.CrlIssuer != null) {
					if (dp.CrlIssuer.GetNames().Length > 0) {
						foreach (GeneralName name in dp.CrlIssuer.GetNames()) {
							if (name.TagNo == GeneralName.DirectoryName) {
								indirectCrlIssuerDN = X509Name.GetInstance(name.Name).ToString();
								break;
							}
						}
					}
				}

				if (dp.DistributionPointName != null && dp.DistributionPointName.Type == DistributionPointName.FullName) {
					foreach (GeneralName name in GeneralNames.GetInstance(dp.DistributionPointName.Name).GetNames()) {
						if (name.TagNo == GeneralName.UniformResourceIdentifier) {
							result.Add(name.Name.ToString());
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Získa Authority Key Identifier certifikátu v tvare Base64.
		/// </summary>
		/// <param name="cert">X.509 certifikát.</param>
		/// <returns></returns>
		public static string GetAuthorityKeyID(X509Certificate2 cert) {
			return getAuthorityKeyID(new X509CertificateParser().ReadCertificate(cert.GetRawCertData()));
		}

		private static string getAuthorityKeyID(X509Certificate cert) {
			Asn1OctetString akiExt = (Asn1OctetString)cert.GetExtensionValue(X509Extensions.AuthorityKeyIdentifier);
			if (akiExt == null) {
				return null;
			}

			AuthorityKeyIdentifier aki = AuthorityKeyIdentifier.GetInstance(Asn1Object.FromByteArray(akiExt.GetOctets()));
			if (aki == null) {
				return null;
			}

			return Convert.ToBase64String(aki.GetKeyIdentifier());
		}

		/// <summary>
		/// Získa Subject Key Identifier certifikátu v tvare Base64.
		/// </summary>
		/// <param name="cert">X.509 certifikát.</param>
		/// <returns></returns>
		public static string GetSubjectKeyID(X509Certificate2 cert) {
			return getSubjectKeyID(new X509CertificateParser().ReadCertificate(cert.GetRawCertData()));
		}

		private static string getSubjectKeyID(X509Certificate cert) {
			Asn1OctetString skiExt = (Asn1OctetString)cert.GetExtensionValue(X509Extensions.SubjectKeyIdentifier);
			if (skiExt == null) {
				return null;
			}

			SubjectKeyIdentifier ski = SubjectKeyIdentifier.GetInstance(Asn1Object.FromByteArray(skiExt.GetOctets()));
			if (ski == null) {
				return null;
			}

			return Convert.ToBase64String(ski.GetKeyIdentifier());
		}

		/// <summary>
		/// Získa atribúty SubjectDN z certifikátu.
		/// </summary>
		/// <param name="cert">X.509 certifikát.</param>
		/// <returns>Slovník názov atribútu alebo OID -> zoznam hodnôt.</returns>
		public static Dictionary<string, List<string>> GetSubjectDNValues(X509Certificate2 cert) {
			Dictionary<string, List<string>> ret = new Dictionary<string, List<string>>();

			Asn1Sequence certASN1 = (Asn1Sequence)Asn1Object.FromByteArray(cert.RawData);
			if (certASN1.Count != 3) {
				return ret;
			}

			TbsCertificateStructure tbsStructure = TbsCertificateStructure.GetInstance(certASN1[0]);

			foreach (string oidShortName in X509Name.DefaultLookup.Keys) {
				List<string> valueList = tbsStructure.Subject.GetValueList(X509Name.DefaultLookup[oidShortName]).Cast<string>().ToList<string>();

				if (valueList != null && valueList.Count > 0) {
					ret.Add(oidShortName.ToString().ToUpper(), valueList);
				}
			}

			List<string> nonStandardOids = new List<string>();
			nonStandardOids.Add("2.5.4.13");
			//OrgId
			nonStandardOids.Add("2.5.4.97");

			foreach (string oid in nonStandardOids) {
				List<string> valueList = tbsStructure.Subject.GetValueList(new DerObjectIdentifier(oid)).Cast<string>().ToList<string>();

				if (valueList != null && valueList.Count > 0) {
					ret.Add(oid, valueList);
				}
			}

			return ret;
		}

		/// <summary>
		/// Overuje integritu certifkátu <paramref name="cert"/> podpísaného vydavateľom 
		/// <paramref name="issuerCert"/>.
		/// </summary>
		/// <param name="cert"></param>
		/// <param name="issuerCert"></param>
		/// <returns></returns>
		public static bool VerifyCertificateIntegrity(X509Certificate2 cert, X509Certificate2 issuerCert) {
			try {
				byte[] rawData = cert.GetRawCertData();

				X509Certificate bcCert = new X509CertificateParser().ReadCertificate(rawData);
				X509Certificate bcIssuerCert = new X509CertificateParser().ReadCertificate(issuerCert.GetRawCertData());

				bcCert.Verify(bcIssuerCert.GetPublicKey());

				return true;
			} catch {
				return false;
			}
		}

		/// <summary>
		/// Vygeneruje žiadosť OCSP pre certifikát <paramref name="cert"/> s použitím hash funkcie <paramref name="digestAlg"/>.
		/// </summary>
		/// <param name="digestAlg">Algoritmus hash funkcie pre žiadosť</param>
		/// <param name="cert">V žiadosti uvedený certifikát.</param>
		/// <param name="issuerCert">Certifikát vydavateľa certifikátu pre žiadosť.</param>
		/// <returns>Vráti vygenerovanú žiadosť OCSP vo formáte DER Encoded <see cref="OcspRequest"/> alebo NULL pri neúspechu.</returns>
		public static byte[] GetOcspRequest(DigestAlgs digestAlg, X509Certificate2 cert, X509Certificate2 issuerCert) {
			X509Certificate bcCert = new X509CertificateParser().ReadCertificate(cert.GetRawCertData());
			X509Certificate bcIssuerCert = new X509CertificateParser().ReadCertificate(issuerCert.GetRawCertData());

			return getOcspRequest(getCertId(digestAlg, bcCert, bcIssuerCert));
		}

		private static CertificateID getCertId(DigestAlgs digestAlg, X509Certificate cert, X509Certificate issuerCert) {
			return new CertificateID(new AlgorithmIdentifier(new DerObjectIdentifier(GetDigestAlgOid(digestAlg)), DerNull.Instance),
				issuerCert, cert.SerialNumber);
		}

		private static byte[] getOcspRequest(CertificateID certId) {
			if (certId == null) {
				return null;
			}

			OcspReqGenerator gen = new OcspReqGenerator();
			gen.AddRequest(certId);

			return gen.Generate().GetEncoded();
		}

		/// <summary>
		/// Overí dáta DER Encoded <paramref name="ocsprData"/> pre <paramref name="cert"/> 
		/// vydaný <paramref name="issuerCert"/>. Testuje platnosť k 
		/// zadanému času T.
		/// </summary>
		/// <param name="T">Čas overovania.</param>
		/// <param name="cert">Certifikát podpisu.</param>
		/// <param name="issuerCert">Certifikát vydavateľa.</param>
		/// <param name="ocsprData">DER Encoded OCSP Response 2560.</param>
		/// <param name="thisUpdateStillAcceptablePeriod">V sekundách.</param>
		/// <param name="sc"></param>
		/// <returns></returns>
		public static bool ValidateAgainstOcsp(DateTime T, X509Certificate2 cert, X509Certificate2 issuerCert, byte[] ocsprData, int thisUpdateStillAcceptablePeriod, ref SigningCertificate sc) {
			try {
				LOG.Info("Starting validation against OCSP...");
				T = T.ToUniversalTime();

				X509Certificate bcCert = new X509CertificateParser().ReadCertificate(cert.GetRawCertData());
				X509Certificate bcIssuerCert = new X509CertificateParser().ReadCertificate(issuerCert.GetRawCertData());

				BasicOcspResp ocspResp = parseAndVerifyOcspResponse(ocsprData, bcCert, bcIssuerCert);
				if (ocspResp == null) {
					sc.CertStatus = 3;
					return false;
				}

				SingleResp response = null;

				// Attempt to find a single response corresponding to our given cert over all responses.
				foreach (SingleResp resp in ocspResp.Responses) {
					if (resp.GetCertID().MatchesIssuer(bcIssuerCert) && resp.GetCertID().SerialNumber.Equals(bcCert.SerialNumber)) {
						response = resp;
						break;
					}
				}

				return validateSingleResponse(T, bcCert, ocspResp.ProducedAt, response, thisUpdateStillAcceptablePeriod, ref sc);

			} finally {
				LOG.Info("Validation against OCSP result: " + (Cache.Models.CertStatus)sc.CertStatus);
			}
		}

		private static BasicOcspResp parseAndVerifyOcspResponse(byte[] ocsprData, X509Certificate reqCert, X509Certificate issuerCert) {
			if (ocsprData == null || ocsprData.Length == 0) {
				return null;
			}

			OcspResponse resp = OcspResponse.GetInstance((Asn1Sequence)Asn1Object.FromByteArray(ocsprData));

			int respStatus = resp.ResponseStatus.Value.IntValue;
			if (!respStatus.Equals((int)OcspResponseStatus.Successful) ||
				resp.ResponseBytes == null ||
				!resp.ResponseBytes.ResponseType.Equals(OcspObjectIdentifiers.PkixOcspBasic)) {
				return null;
			}

			BasicOcspResp basicResp = new BasicOcspResp(BasicOcspResponse.GetInstance((Asn1Sequence)Asn1Object.FromByteArray(resp.ResponseBytes.Response.GetOctets())));

			if (basicResp == null) {
				return null;
			}

			X509Certificate respCert = null;
			foreach (X509Certificate cert in basicResp.GetCerts()) {
				if (basicResp.ResponderId.ToAsn1Object().Name != null) {
					if (new ResponderID(cert.SubjectDN).Equals(basicResp.ResponderId.ToAsn1Object())) {
						respCert = cert;
					}
				} else {
					ResponderID rid =
						new ResponderID(
							//PublicKeyHash
							new DerOctetString(DigestUtilities.CalculateDigest("SHA1", cert.CertificateStructure.SubjectPublicKeyInfo.PublicKey.GetBytes())));

					if (rid.Equals(basicResp.ResponderId.ToAsn1Object()))
						respCert = cert;
				}
			}

			if (respCert == null) {
				return null;
			}

			if (!reqCert.IssuerDN.Equivalent(respCert.SubjectDN) && !reqCert.IssuerDN.Equivalent(respCert.IssuerDN)) {
				return null;
			}

			// Responder must be the issuer itself or a responder certificate issued by it and authorised for OCSP signing.
			if (!respCert.GetPublicKey().Equals(issuerCert.GetPublicKey())) {
				try {
					respCert.Verify(issuerCert.GetPublicKey());
				} catch {
					return null;
				}
				Asn1OctetString ekuExt = (Asn1OctetString)respCert.GetExtensionValue(X509Extensions.ExtendedKeyUsage);
				if (ekuExt == null || !ExtendedKeyUsage.GetInstance(Asn1Object.FromByteArray(ekuExt.GetOctets())).HasKeyPurposeId(KeyPurposeID.IdKPOcspSigning)) {
					return null;
				}
			}

			if (!basicResp.Verify(respCert.GetPublicKey())) {
				return null;
			}
			return basicResp;
		}

		private static bool validateSingleResponse(DateTime T, X509Certificate cert, DateTime ocsprProducedAt, SingleResp response, int thisUpdateStillAcceptablePeriod, ref SigningCertificate sc) {
			if (response == null) {
				sc.CertStatus = 3;
				sc.RevocationDate = DateTime.MinValue;
				sc.ThisUpdate = DateTime.MinValue;
				sc.NextUpdate = DateTime.MinValue;
				return false;
			}

			// Check if extension with OID 1.3.36.8.3.13 exists
			Asn1OctetString hashES = response.GetExtensionValue(IsisMttObjectIdentifiers.IdIsisMttATCertHash);
			if (hashES == null) {
				// For certificates with subject country SK the extension ought to exist.
				if (cert.SubjectDN.GetValueList(X509Name.C).Contains("SK")) {
					sc.CertStatus = 3;
					sc.RevocationDate = DateTime.MinValue;
					sc.ThisUpdate = DateTime.MinValue;
					sc.NextUpdate = DateTime.MinValue;
					return false;
				}
			} else {
				CertHash certHash = CertHash.GetInstance(Asn1Object.FromByteArray(hashES.GetOctets()));

				/* Hash Value is the hash value of the signer certificate. The hash is calculated
				 * over the entire encoded Certificate structure. */
				byte[] h = DigestUtilities.CalculateDigest(certHash.HashAlgorithm.Algorithm.Id, cert.GetEncoded());
				if (Convert.ToBase64String(certHash.CertificateHash) != Convert.ToBase64String(h)) {
					sc.CertStatus = 3;
					sc.RevocationDate = DateTime.MinValue;
					sc.ThisUpdate = DateTime.MinValue;
					sc.NextUpdate = DateTime.MinValue;
					return false;
				}

			}

			Object certStatus = response.GetCertStatus();
			if (certStatus is UnknownStatus) {
				sc.CertStatus = 3;
				sc.RevocationDate = DateTime.MinValue;
				sc.ThisUpdate = DateTime.MinValue;
				sc.NextUpdate = DateTime.MinValue;
				return false;
			}

			if ((response.NextUpdate == null && response.ThisUpdate.AddSeconds(thisUpdateStillAcceptablePeriod) <= T)
				|| (response.NextUpdate != null && response.NextUpdate.Value <= T)) {
				if (certStatus is RevokedStatus) {
					sc.CertStatus = 2;
					sc.RevocationDate = ((RevokedStatus)certStatus).RevocationTime;
					sc.ThisUpdate = response.ThisUpdate;
					sc.NextUpdate = minNextUpdOrDT(response.NextUpdate, response.ThisUpdate.AddSeconds(thisUpdateStillAcceptablePeriod));
					return false;
				}
				sc.CertStatus = 3;
				sc.RevocationDate = DateTime.MinValue;
				sc.ThisUpdate = DateTime.MinValue;
				sc.NextUpdate = DateTime.MinValue;
				return false;
			} else if (response.NextUpdate == null && response.ThisUpdate <= T && T < response.ThisUpdate.AddSeconds(thisUpdateStillAcceptablePeriod)
				|| response.NextUpdate != null && response.ThisUpdate <= T && T < response.NextUpdate.Value) {
				if (certStatus is RevokedStatus) {
					if (((RevokedStatus)certStatus).RevocationTime > T) {
						sc.CertStatus = 1;
						sc.RevocationDate = DateTime.MinValue;
						sc.ThisUpdate = response.ThisUpdate;
						sc.NextUpdate = minNextUpdOrDT(response.NextUpdate, response.ThisUpdate.AddSeconds(thisUpdateStillAcceptablePeriod));
						return true;
					} else {
						sc.CertStatus = 2;
						sc.RevocationDate = ((RevokedStatus)certStatus).RevocationTime;
						sc.ThisUpdate = response.ThisUpdate;
						sc.NextUpdate = minNextUpdOrDT(response.NextUpdate, response.ThisUpdate.AddSeconds(thisUpdateStillAcceptablePeriod));
						return false;
					}
				} else {
					sc.CertStatus = 1;
					sc.RevocationDate = DateTime.MinValue;
					sc.ThisUpdate = response.ThisUpdate;
					sc.NextUpdate = minNextUpdOrDT(response.NextUpdate, response.ThisUpdate.AddSeconds(thisUpdateStillAcceptablePeriod));
					return true;
				}
			}
			if (certStatus is RevokedStatus) {
				if (((RevokedStatus)certStatus).RevocationTime > T) {
					sc.CertStatus = 1;
					sc.RevocationDate = DateTime.MinValue;
					sc.ThisUpdate = response.ThisUpdate;
					sc.NextUpdate = minNextUpdOrDT(response.NextUpdate, response.ThisUpdate.AddSeconds(thisUpdateStillAcceptablePeriod));
					return true;
				}
				sc.CertStatus = 2;
				sc.RevocationDate = ((RevokedStatus)certStatus).RevocationTime;
				sc.ThisUpdate = response.ThisUpdate;
				sc.NextUpdate = minNextUpdOrDT(response.NextUpdate, response.ThisUpdate.AddSeconds(thisUpdateStillAcceptablePeriod));
				return false;
			}
			sc.CertStatus = 1;
			sc.RevocationDate = DateTime.MinValue;
			sc.ThisUpdate = response.ThisUpdate;
			sc.NextUpdate = minNextUpdOrDT(response.NextUpdate, response.ThisUpdate.AddSeconds(thisUpdateStillAcceptablePeriod));
			return true;
		}

		//returns min of nextUpdate and dt
		private static DateTime minNextUpdOrDT(DateTime? nextUpdate, DateTime dt) {
			if (nextUpdate == null)
				return DateTime.MinValue;

			if (nextUpdate.Value < dt)
				return nextUpdate.Value;

			return dt;
		}

		private static bool certIdEquals(CertificateID a, CertificateID b) {
			return a.HashAlgOid.Equals(b.HashAlgOid) && a.GetIssuerKeyHash().SequenceEqual<byte>(b.GetIssuerKeyHash()) && a.GetIssuerNameHash().SequenceEqual<byte>(b.GetIssuerNameHash()) && a.SerialNumber.Equals(b.SerialNumber);
		}

		/// <summary>
		/// Overí dáta DER Encoded <paramref name="crlData"/> pre <paramref name="cert"/> 
		/// vydaný <paramref name="issuerCert"/>. Testuje platnosť k 
		/// zadanému času T.
		/// </summary>
		/// <param name="T">Čas overovania.</param>
		/// <param name="cert">Certifikát podpisu.</param>
		/// <param name="issuerCert">Certifikát vydavateľa certifikátu.</param>
		/// <param name="crlData">DER Encoded CRL</param>
		/// <param name="cacheCrl"></param>
		/// <param name="sc"></param>
		/// <returns></returns>
		public static bool ValidateAgainstCrl(DateTime T, X509Certificate2 cert, X509Certificate2 issuerCert, byte[] crlData, out CRL cacheCrl, ref SigningCertificate sc) {
			try {
				LOG.Info("Starting validation against CRL... ");
				T = T.ToUniversalTime();

				X509CrlParser parser = new X509CrlParser();
				X509Crl bcCrl = parser.ReadCrl(crlData);

				X509Certificate bcCert = new X509CertificateParser().ReadCertificate(cert.GetRawCertData());
				X509Certificate bcIssuerCert = new X509CertificateParser().ReadCertificate(issuerCert.GetRawCertData());

				string authorityKeyID = null;
				Asn1OctetString akiExt = (Asn1OctetString)bcCrl.GetExtensionValue(X509Extensions.AuthorityKeyIdentifier);
				if (akiExt != null) {
					AuthorityKeyIdentifier aki = AuthorityKeyIdentifier.GetInstance(Asn1Object.FromByteArray(akiExt.GetOctets()));
					if (aki != null) {
						if ( aki.GetKeyIdentifier()!=null )
							authorityKeyID = Convert.ToBase64String(aki.GetKeyIdentifier());
					}
				}

				// nekorektne vstupy
				if (!bcCert.IssuerDN.Equivalent(bcCrl.IssuerDN)) {
					sc.CertStatus = 3;
					cacheCrl = null;
					return false;
				}
				if (authorityKeyID != null && getAuthorityKeyID(bcCert) != authorityKeyID) {
					sc.CertStatus = 3;
					cacheCrl = null;
					return false;
				}

				try {
					bcCrl.Verify(bcIssuerCert.GetPublicKey());
				} catch {
					sc.CertStatus = 3;
					cacheCrl = null;
					return false;
				}

				cacheCrl = new CRL() {
					httpc_content = Convert.ToBase64String(crlData),
					Issuer = Convert.ToBase64String(bcCrl.IssuerDN.GetEncoded()),
					AuthorityKeyID = authorityKeyID,
					ThisUpdate = bcCrl.ThisUpdate,
					NextUpdate = bcCrl.NextUpdate.Value
				};

				X509CrlEntry entry = bcCrl.GetRevokedCertificate(bcCert.SerialNumber);

				if (bcCrl.NextUpdate.Value <= T) {
					//expirovany crl
					if (entry != null) {
						sc.CertStatus = 2;
						sc.RevocationDate = entry.RevocationDate;
						sc.ThisUpdate = bcCrl.ThisUpdate;
						sc.NextUpdate = DateTime.MinValue;
						return false;
					}
					//v expirovanom CRL nenajdem informaciu o tomto certifikate
					sc.CertStatus = 3;
					sc.RevocationDate = DateTime.MinValue;
					sc.ThisUpdate = DateTime.MinValue;
					sc.NextUpdate = DateTime.MinValue;
					return false;
				} else if (bcCrl.ThisUpdate <= T && T < bcCrl.NextUpdate.Value) {
					if (entry != null) {
						if (entry.RevocationDate > T) {
							sc.CertStatus = 1;
							sc.RevocationDate = DateTime.MinValue;
							sc.ThisUpdate = bcCrl.ThisUpdate;
							sc.NextUpdate = DateTime.MinValue;
							return true;
						} else {
							sc.CertStatus = 2;
							sc.RevocationDate = entry.RevocationDate;
							sc.ThisUpdate = bcCrl.ThisUpdate;
							sc.NextUpdate = DateTime.MinValue;
							return false;
						}
					} else {
						sc.CertStatus = 1;
						sc.RevocationDate = DateTime.MinValue;
						sc.ThisUpdate = bcCrl.ThisUpdate;
						sc.NextUpdate = DateTime.MinValue;
						return true;
					}
				}
				if (entry != null) {
					if (entry.RevocationDate > T) {
						sc.CertStatus = 1;
						sc.RevocationDate = DateTime.MinValue;
						sc.ThisUpdate = bcCrl.ThisUpdate;
						sc.NextUpdate = DateTime.MinValue;
						return true;
					} else {
						sc.CertStatus = 2;
						sc.RevocationDate = entry.RevocationDate;
						sc.ThisUpdate = bcCrl.ThisUpdate;
						sc.NextUpdate = DateTime.MinValue;
						return false;
					}
				}
				sc.CertStatus = 1;
				sc.RevocationDate = DateTime.MinValue;
				sc.ThisUpdate = bcCrl.ThisUpdate;
				sc.NextUpdate = DateTime.MinValue;
				return true;
			} finally {
				LOG.Info("Validation against CRL result: " + (Cache.Models.CertStatus)sc.CertStatus);
			}
		}

		/// <summary>
		/// Kóduje znaky specifických URL a volá funkciu System.Uri.EscapeUriString.
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static String UriEncode(String str) {
			return Regex.Replace(Uri.EscapeUriString(str), "([#?\\[\\]])",
				new MatchEvaluator(escapeReservedCharacters));
		}

		/// <summary>
		/// Dekóduje percent-encoded string volaním funkcie System.Uri.UnescapeDataString.
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static String UriDecode(String str) {
			return Uri.UnescapeDataString(str);
		}

		private static String escapeReservedCharacters(Match m) {
			return "%" + Convert.ToUInt16(m.Value[0]).ToString("x2", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Normalizuje a validuje dané cesty ku ASiC kontajneru.
		/// Prevedie vstupný reťazec na bezpečnú cestu.
		/// Odstráni úvodné - / -.
		/// Nahradí - \ - za /.
		/// Povolí len bezpečné retazce podľa filenamePattern2
		/// </summary>
		/// <param name="objectId"></param>
		/// <returns></returns>
		public static string NormalizeAndValidatePath(string objectId) {
			if (String.IsNullOrWhiteSpace(objectId))
				throw new ArgumentException("objectId is null or empty.");

			if (objectId.IndexOf('\\') >= 0) {
				//backslash v ceste nahradime lomitkom
				objectId = objectId.Replace('\\', '/');
			}
			if (objectId.StartsWith("/")) {
				//ObjectId nemusi byt odkazom na root priecinok
				objectId = objectId.Substring(1);
			}
			if (filenamePattern.IsMatch(objectId)) {
				//ObjectId neobsahuje určené znaky pre súborový systém
				throw new ArgumentException("objectId=" + objectId + " path is invalid.");
			}
			if (objectId.ToUpper() == "META-INF") {
				//ObjectId nemusi ukazovat na koreň priecinka META-INF
				throw new ArgumentException("objectId=" + objectId + " path is invalid.");
			}

			try {
				string dirName = GetDirectoryNameLongSafe(objectId);
				if (System.IO.Path.GetFileName(objectId).IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) > -1 ||
					dirName != null && (dirName.IndexOfAny(System.IO.Path.GetInvalidPathChars()) > -1 ||
										dirName.ToUpper().StartsWith("META-INF"))) {
					//ObjectId neobsahuje spravnu cestu s povolenymi znakmi pre subor
					throw new ArgumentException("objectId=" + objectId + " has some invalid characters not allowed for filename or path.");
				}
			} catch (ArgumentException) {
				throw new ArgumentException("objectId=" + objectId + " has some invalid characters not allowed for filename or path.");
			}

			foreach (string element in (objectId.StartsWith("/") ? objectId.Substring(1) : objectId).Split(new Char[] { '/' })) {
				if (element == String.Empty) {
					throw new ArgumentException("objectId=" + objectId + " path is invalid.");
				}
				if (!filenamePattern2.IsMatch(element)) {
					throw new ArgumentException("objectId=" + objectId + " path is invalid.");
				}
			}

			return objectId;
		}

		/// <summary>
		/// Length safe GetDirectoryName, full POSIX type path support.
		/// </summary>
		/// <param name="path"></param>
		/// <returns>Full path, or null when path is root or one-directory only.</returns>
		private static string GetDirectoryNameLongSafe(string path) {
			if (String.IsNullOrEmpty(path))
				return null;

			if (path.Length > 3 && path.EndsWith("/"))
				path = path.TrimEnd(new char[] { '/' });

			int lastSlashIndex = path.LastIndexOf('/');
			if (lastSlashIndex <= 0)
					return null;

			return path.Substring(0, lastSlashIndex);
		}

		/// <summary>
		/// Podpisové algoritmy.
		/// </summary>
		public enum SignatureAlgs {
			RSA = 0,
			RSAandMGF1 = 1,
			DSA = 2,
			ECDSA = 3,
		}

		/// <summary>
		/// Výsledok <see cref="Sign(byte[], SignatureAlgs, byte[], byte[], DigestAlgs)"/> operácie.
		/// </summary>
		public class SignResult {
			private byte[] signature;
			private string errorMessage;

			/// <summary>
			/// Default constructor.
			/// </summary>
			public SignResult() {
			}

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="signature">Vypočítaný podpis.</param>
			/// <param name="errorMessage">Chyba, ak nastala.</param>
			public SignResult(byte[] signature, string errorMessage) {
				this.signature = signature;
				this.errorMessage = errorMessage;
			}

			/// <summary>
			/// Gets Signature result data.
			/// </summary>
			public byte[] Signature {
				get {
					return signature;
				}
			}

			/// <summary>
			/// Gets error message (if any).
			/// </summary>
			public string ErrorMessage {
				get {
					return errorMessage;
				}
			}
		}

		/// <summary>
		/// Výsledok <see cref="VerifySign(byte[], SignatureAlgs, byte[], byte[], DigestAlgs)"/> operácie.
		/// </summary>
		public class VerifyResult {
			private bool isValid;
			private string errorMessage;

			/// <summary>
			/// Default constructor.
			/// </summary>
			public VerifyResult() {
			}

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="isValid">Flag pravdivosti verifikácie.</param>
			/// <param name="errorMessage">Chybová hláška.</param>
			public VerifyResult(bool isValid, string errorMessage) {
				this.isValid = isValid;
				this.errorMessage = errorMessage;
			}

			/// <summary>
			/// Príznak platnosti podpisu.
			/// </summary>
			public bool IsValid {
				get {
					return isValid;
				}
			}

			/// <summary>
			/// Chybová hláška <see cref="VerifySign(byte[], SignatureAlgs, byte[], byte[], DigestAlgs)"/>
			/// </summary>
			public string ErrorMessage {
				get {
					return errorMessage;
				}
			}
		}

		/// <summary>
		/// Hash funkcia pre podpis a verifikáciu.
		/// </summary>
		public enum DigestAlgs {
			SHA1 = 0,
			SHA256 = 1,
			SHA384 = 2,
			SHA512 = 3,
			SHA512_256 = 4,
			SHA3_256 = 5,
			SHA3_384 = 6,
			SHA3_512 = 7,
		}
	}
}
