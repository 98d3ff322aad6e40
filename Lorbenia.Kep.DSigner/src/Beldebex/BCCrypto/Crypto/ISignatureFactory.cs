/*
 * Describes a signature algorithm and creates stream calculators that produce the signature.
 */
namespace Lorbenia.Beldebex.BCCrypto.Crypto
{
	internal interface ISignatureFactory
	{
		object AlgorithmDetails { get; }

		IStreamCalculator CreateCalculator();
	}
}
