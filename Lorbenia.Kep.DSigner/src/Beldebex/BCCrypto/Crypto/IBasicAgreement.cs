using Lorbenia.Beldebex.BCCrypto.Math;

namespace Lorbenia.Beldebex.BCCrypto.Crypto
{
	/// <remarks>interface for Diffie-Hellman basic key agreement</remarks>
	internal interface IBasicAgreement
	{
	    /// <summary>
	    /// Init takes the local side, while CalculateAgreement takes the peer's public key.
	    /// </summary>
	    void Init(ICipherParameters parameters);

	    int GetFieldSize();

	    /// <returns>A shared secret generated from the passed in public key.</returns>
	    BigInteger CalculateAgreement(ICipherParameters pubKey);
	}
}
