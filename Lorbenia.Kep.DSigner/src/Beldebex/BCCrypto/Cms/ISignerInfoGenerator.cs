/*
 * Builds a CMS SignerInfo from the content type, the digest algorithm and a digest the caller has
 * already computed, not from the content itself.
 */
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Cms;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;

namespace Lorbenia.Beldebex.BCCrypto.Cms
{
	internal interface ISignerInfoGenerator
	{
		SignerInfo Generate(DerObjectIdentifier contentType, AlgorithmIdentifier digestAlgorithm, byte[] calculatedDigest);
	}
}
