using Lorbenia.Beldebex.BCCrypto.Math;

namespace Lorbenia.Beldebex.BCCrypto.Crypto
{
	/// <summary>
	/// A signature is the pair r, s as BigIntegers, not one encoded byte string.
	/// </summary>
	internal interface IDsa
	{
		/**
		 * Return the type of algorithm we are.
		 */
		string AlgorithmName { get; }

		/// <summary>
		/// Pass forSigning true with a private key to sign, or false with a public key to verify.
		/// </summary>
		void Init(bool forSigning, ICipherParameters parameters);

		/**
		 * Generate a signature for the given message using the key we were
		 * initialised with. For conventional DSA the message should be a SHA-1
		 * hash of the message of interest.
		 *
		 * @param message the message to be signed.
		 */
		BigInteger[] GenerateSignature(byte[] message);

		/**
		 * return true if the value r and s represent a DSA signature for
		 * the passed in message for standard DSA the message should be a
		 * SHA-1 hash of the real message to be verified.
		 */
		bool VerifySignature(byte[] message, BigInteger r, BigInteger s);
	}
}
