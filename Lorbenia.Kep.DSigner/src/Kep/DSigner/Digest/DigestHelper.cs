/*
 * Maps between the digest algorithm enum, XML signature URIs and ASN.1 object identifiers, and
 * computes hashes with the BCCrypto digest classes. ParseDigestAlgName tries the URI table first.
 * If that fails, it resolves the name to an OID through DigestUtilities and matches that against
 * the OID table. The byte-array ComputeDigest builds a fresh digest per call; the Stream overload
 * wraps it in Base64, and the OID overload uses the library registry instead. PrepareDigest
 * prepends a fixed per-algorithm byte prefix to a hash that has already been computed. All methods
 * are static and share no state.
 */
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Nist;
using Lorbenia.Beldebex.BCCrypto.Asn1.Oiw;
using Lorbenia.Beldebex.BCCrypto.Crypto.Digests;
using Lorbenia.Beldebex.BCCrypto.Security;
using System;
using System.IO;
using SignatureException = Lorbenia.Kep.DSigner.Error.SignatureException;

namespace Lorbenia.Kep.DSigner.Digest
{
	/// <summary>
	/// Holds no fields, so every call is independent and can run concurrently.
	/// </summary>
	internal class DigestHelper
	{
		public static DigestAlgs ParseDigestAlgName(string digestAlgName)
		{
			DigestAlgs result;
			// Any exception from the URI lookup is discarded, including its unsupported-URI
			// SignatureException, so the same text can be retried as an algorithm name or OID
			// string.
			try
			{
				result = GetDigestAlgByUri(digestAlgName);
				return result;
			}
			catch
			{
			}
			// The library's resolved OID is matched by its dotted Id in GetDigestAlgByOid, so a
			// name the library knows but this class does not list still ends in a
			// SignatureException.
			result = GetDigestAlgByOid(DigestUtilities.GetObjectIdentifier(digestAlgName).Id);
			return result;
		}

		/// <summary>
		/// Builds a digest instance only to read its AlgorithmName, then asks DigestUtilities for
		/// the matching OID text; SignatureVerifier and TspHelper both depend on this to turn the
		/// enum into an OID.
		/// </summary>
		public static string GetOidByDigestAlg(DigestAlgs digestAlg)
		{
			Lorbenia.Beldebex.BCCrypto.Crypto.IDigest digest = null;
			switch (digestAlg)
			{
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
			case DigestAlgs.SHA_512_256:
				// The 256 here selects SHA-512 truncated to a 256-bit output, which is a different
				// algorithm from SHA-256 with the same output length.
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
			return DigestUtilities.GetObjectIdentifier(digest.AlgorithmName).Id;
		}

		/// <summary>
		/// Compares the dotted OID text against each library constant with exact string equality,
		/// and any OID not listed throws.
		/// </summary>
		public static DigestAlgs GetDigestAlgByOid(string oid)
		{
			if (oid == OiwObjectIdentifiers.IdSha1.Id)
			{
				return DigestAlgs.SHA1;
			}
			if (oid == NistObjectIdentifiers.IdSha256.Id)
			{
				return DigestAlgs.SHA256;
			}
			if (oid == NistObjectIdentifiers.IdSha384.Id)
			{
				return DigestAlgs.SHA384;
			}
			if (oid == NistObjectIdentifiers.IdSha512.Id)
			{
				return DigestAlgs.SHA512;
			}
			if (oid == NistObjectIdentifiers.IdSha512_256.Id)
			{
				return DigestAlgs.SHA_512_256;
			}
			if (oid == NistObjectIdentifiers.IdSha3_256.Id)
			{
				return DigestAlgs.SHA3_256;
			}
			if (oid == NistObjectIdentifiers.IdSha3_384.Id)
			{
				return DigestAlgs.SHA3_384;
			}
			if (oid == NistObjectIdentifiers.IdSha3_512.Id)
			{
				return DigestAlgs.SHA3_512;
			}
			// An unsupported OID is reported with the PARAM_DIGEST_EMPTY code; the OID itself
			// appears only in the detail text.
			throw new SignatureException(ErrorCode.PARAM_DIGEST_EMPTY, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_DIGEST_EMPTY), "not supproted digest algorithm OID '" + oid + "'");
		}

		public static DigestAlgs GetDigestAlgByUri(string uri)
		{
			// Lower-casing before the comparisons means differences in letter case anywhere in the
			// URI are accepted, while the original text is kept for the error message.
			string lowerUri = uri.ToLower();
			if (lowerUri == "http://www.w3.org/2000/09/xmldsig#sha1")
			{
				return DigestAlgs.SHA1;
			}
			if (lowerUri == "http://www.w3.org/2001/04/xmlenc#sha256")
			{
				return DigestAlgs.SHA256;
			}
			if (lowerUri == "http://www.w3.org/2001/04/xmldsig-more#sha384")
			{
				return DigestAlgs.SHA384;
			}
			if (lowerUri == "http://www.w3.org/2001/04/xmlenc#sha512")
			{
				return DigestAlgs.SHA512;
			}
			// SHA-512/256 is written in this table as a urn:oid form rather than an http URI, and
			// GetDigestAlgUri returns the same string.
			if (lowerUri == "urn:oid:2.16.840.1.101.3.4.2.6")
			{
				return DigestAlgs.SHA_512_256;
			}
			if (lowerUri == "http://www.w3.org/2007/05/xmldsig-more#sha3-256")
			{
				return DigestAlgs.SHA3_256;
			}
			if (lowerUri == "http://www.w3.org/2007/05/xmldsig-more#sha3-384")
			{
				return DigestAlgs.SHA3_384;
			}
			if (lowerUri == "http://www.w3.org/2007/05/xmldsig-more#sha3-512")
			{
				return DigestAlgs.SHA3_512;
			}
			throw new SignatureException(ErrorCode.PARAM_DIGEST_EMPTY, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_DIGEST_EMPTY), "not supported digest algorithm URI='" + uri + "'");
		}

		/// <summary>
		/// Sizes the buffer by source.Length, so the stream must support Length; a null stream
		/// yields null rather than throwing.
		/// </summary>
		public static string ComputeDigest(Stream source, DigestAlgs digestAlg)
		{
			if (source == null)
			{
				return null;
			}
			byte[] array = new byte[source.Length];
			source.Read(array, 0, array.Length);
			// Closing here means this method takes ownership of the stream, so callers must not
			// use it afterwards.
			source.Close();
			return Convert.ToBase64String(ComputeDigest(array, digestAlg));
		}

		/// <summary>
		/// SHA1, SHA-2 (including SHA-512/256) and SHA-3 are handled; other values leave
		/// digest null and throw at BlockUpdate.
		/// </summary>
		public static byte[] ComputeDigest(byte[] source, DigestAlgs digestAlg)
		{
			if (source == null)
			{
				return null;
			}
			// The output length follows GetDigestSize, e.g. 20 bytes for SHA1, 32 for SHA256 or
			// SHA3_256, and 64 for SHA512.
			Lorbenia.Beldebex.BCCrypto.Crypto.IDigest digest = null;
			switch (digestAlg)
			{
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
			case DigestAlgs.SHA_512_256:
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
			digest.BlockUpdate(source, 0, source.Length);
			byte[] array = new byte[digest.GetDigestSize()];
			digest.DoFinal(array, 0);
			return array;
		}

		/// <summary>
		/// Resolves the digest from a dotted OID string through the library registry, so it is not
		/// limited to the DigestAlgs values.
		/// </summary>
		public static byte[] ComputeDigest(byte[] source, string oid)
		{
			if (source == null)
			{
				return null;
			}
			Lorbenia.Beldebex.BCCrypto.Crypto.IDigest digest = DigestUtilities.GetDigest(new DerObjectIdentifier(oid));
			digest.BlockUpdate(source, 0, source.Length);
			byte[] array = new byte[digest.GetDigestSize()];
			digest.DoFinal(array, 0);
			return array;
		}

		/// <summary>
		/// Prepends a fixed byte prefix for SHA1 or one of three SHA-2 sizes and returns the
		/// concatenation. SHA-512/256 and the SHA-3 values fall to the default branch and throw
		/// NotImplementedException. hashData must be the raw hash made by the same algorithm.
		/// </summary>
		public static byte[] PrepareDigest(byte[] hashData, DigestAlgs digestAlg)
		{
			byte[] array;
			switch (digestAlg)
			{
			case DigestAlgs.SHA1:
				array = new byte[]
				{
					48,
					33,
					48,
					9,
					6,
					5,
					43,
					14,
					3,
					2,
					26,
					5,
					0,
					4,
					20
				};
				break;
			case DigestAlgs.SHA256:
				array = new byte[]
				{
					48,
					49,
					48,
					13,
					6,
					9,
					96,
					134,
					72,
					1,
					101,
					3,
					4,
					2,
					1,
					5,
					0,
					4,
					32
				};
				break;
			case DigestAlgs.SHA384:
				array = new byte[]
				{
					48,
					65,
					48,
					13,
					6,
					9,
					96,
					134,
					72,
					1,
					101,
					3,
					4,
					2,
					2,
					5,
					0,
					4,
					48
				};
				break;
			case DigestAlgs.SHA512:
				array = new byte[]
				{
					48,
					81,
					48,
					13,
					6,
					9,
					96,
					134,
					72,
					1,
					101,
					3,
					4,
					2,
					3,
					5,
					0,
					4,
					64
				};
				break;
			default:
				throw new NotImplementedException("Unknown digest algorithm.");
			}
			// The result length is the prefix length plus the hash length; e.g. the 15-byte SHA1
			// prefix plus a 20-byte SHA1 hash gives 35 bytes.
			byte[] array2 = new byte[array.Length + hashData.Length];
			Array.Copy(array, array2, array.Length);
			Array.Copy(hashData, 0, array2, array.Length, hashData.Length);
			return array2;
		}

		/// <summary>
		/// Returns the same lower-case strings that GetDigestAlgByUri matches, so a URI produced
		/// here round-trips through ParseDigestAlgName.
		/// </summary>
		public static string GetDigestAlgUri(DigestAlgs digestAlg)
		{
			string result = "";
			switch (digestAlg)
			{
			case DigestAlgs.SHA1:
				result = "http://www.w3.org/2000/09/xmldsig#sha1";
				break;
			case DigestAlgs.SHA256:
				result = "http://www.w3.org/2001/04/xmlenc#sha256";
				break;
			case DigestAlgs.SHA384:
				result = "http://www.w3.org/2001/04/xmldsig-more#sha384";
				break;
			case DigestAlgs.SHA512:
				result = "http://www.w3.org/2001/04/xmlenc#sha512";
				break;
			case DigestAlgs.SHA_512_256:
				result = "urn:oid:2.16.840.1.101.3.4.2.6";
				break;
			case DigestAlgs.SHA3_256:
				result = "http://www.w3.org/2007/05/xmldsig-more#sha3-256";
				break;
			case DigestAlgs.SHA3_384:
				result = "http://www.w3.org/2007/05/xmldsig-more#sha3-384";
				break;
			case DigestAlgs.SHA3_512:
				result = "http://www.w3.org/2007/05/xmldsig-more#sha3-512";
				break;
			}
			return result;
		}
	}
}
