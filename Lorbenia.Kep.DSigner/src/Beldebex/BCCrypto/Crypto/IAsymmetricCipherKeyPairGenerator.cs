namespace Lorbenia.Beldebex.BCCrypto.Crypto
{
	/// <remarks>Interface for classes generating asymmetric cipher key pairs.</remarks>
	internal interface IAsymmetricCipherKeyPairGenerator
	{
		/// <summary>
		/// Call Init with the generation parameters before GenerateKeyPair.
		/// </summary>
		void Init(KeyGenerationParameters parameters);

		/// <returns>An <code>AsymmetricCipherKeyPair</code> containing the generated keys.</returns>
		AsymmetricCipherKeyPair GenerateKeyPair();
	}
}
