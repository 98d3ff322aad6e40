using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.Beldebex.DSignerCorePkcs11.Utils
{
	static class NativeMethods
	{
		/// <summary>
		/// Splits an RSA public key as X509Certificate.GetPublicKey returns it (RSAPublicKey DER)
		/// into modulus and public exponent, big-endian without leading zero bytes, as a PKCS#11
		/// token stores CKA_MODULUS and CKA_PUBLIC_EXPONENT. Managed, so it runs without crypt32.
		/// </summary>
		public static void GetCertParams(byte[] certPublicKey, out byte[] modulus, out byte[] exponent)
		{
			PublicKey key = new PublicKey(new Oid("1.2.840.113549.1.1.1"), new AsnEncodedData(new byte[] { 0x05, 0x00 }), new AsnEncodedData(certPublicKey));
			RSAParameters p = ((RSA)key.Key).ExportParameters(false);
			modulus = p.Modulus;
			exponent = p.Exponent;
		}
	}
}
