/*
 * Builds a CMS RecipientInfo for a content-encryption key, with a SecureRandom supplied for any
 * randomness it needs.
 */
using Lorbenia.Beldebex.BCCrypto.Asn1.Cms;
using Lorbenia.Beldebex.BCCrypto.Crypto.Parameters;
using Lorbenia.Beldebex.BCCrypto.Security;

namespace Lorbenia.Beldebex.BCCrypto.Cms
{
	internal interface RecipientInfoGenerator
	{
        RecipientInfo Generate(KeyParameter contentEncryptionKey, SecureRandom random);
	}
}
