/*
 * Returns the digest bytes that a calculator has computed.
 */
namespace Lorbenia.Beldebex.BCCrypto.Cms
{
	internal interface IDigestCalculator
	{
		byte[] GetDigest();
	}
}
