using Lorbenia.Beldebex.BCCrypto.Security;

namespace Lorbenia.Beldebex.BCCrypto.Crypto
{
	/// <summary>
	/// bitsRequired counts bits, so a request of 256 means 32 bytes per GetEntropy call.
	/// </summary>
	internal interface IEntropySourceProvider
	{
		/// <summary>Return an entropy source that will create bitsRequired bits of entropy on
		/// each invocation of GetEntropy().</summary>
		/// <param name="bitsRequired">Size in bits of entropy required from the source.</param>
		/// <returns>An IEntropySource that generates bitsRequired bits of entropy on each call to its getEntropy() method.</returns>
		IEntropySource Get(int bitsRequired);
	}
}
