/*
 * Pairs an algorithm identifier and a crypto object with a way to read content once a key is
 * given.
 */
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Crypto.Parameters;

namespace Lorbenia.Beldebex.BCCrypto.Cms
{
	internal interface CmsSecureReadable
	{
		AlgorithmIdentifier Algorithm { get; }

		object CryptoObject { get; }

		CmsReadable GetReadable(KeyParameter key);
	}
}
