/*
 * Checks a signature over raw data against the public key inside a DER-encoded X.509 certificate,
 * using RsaDigestSigner. The hash is chosen by turning the DigestAlgs value into an OID with
 * DigestHelper. Every failure, including a signature that does not verify, reaches the caller as a
 * SignatureException.
 */
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Signers;
using Lorbenia.Beldebex.BCCrypto.Security;
using System;
using SignatureException = Lorbenia.Kep.DSigner.Error.SignatureException;

namespace Lorbenia.Kep.DSigner.Signers
{
	internal class SignatureVerifier
	{
		public static void VerifySign(byte[] certificateData, byte[] signature, byte[] data, DigestAlgs digestAlg)
		{
			try
			{
				AsymmetricKeyParameter key = PublicKeyFactory.CreateKey(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(certificateData)).SubjectPublicKeyInfo);
				// The enum goes to an OID and then to a library algorithm name, and the signer
				// hashes the data itself, so data must be the unhashed content.
				RsaDigestSigner rsaDigestSigner = new RsaDigestSigner(DigestUtilities.GetDigest(DigestUtilities.GetAlgorithmName(new DerObjectIdentifier(DigestHelper.GetOidByDigestAlg(digestAlg)))));
				rsaDigestSigner.Init(false, key);
				rsaDigestSigner.BlockUpdate(data, 0, data.Length);
				if (!rsaDigestSigner.VerifySignature(signature))
				{
					// This exception is caught by the handler below and rewrapped with code 118,
					// so callers see 118 with this text embedded in the message.
					throw new SignatureException(119, "CadesSignature.createSignerInfo 10: Verification failed");
				}
			}
			catch (Exception ex)
			{
				throw new SignatureException(118, "Core.VerifySign 10: " + ex.ToString());
			}
		}
	}
}
