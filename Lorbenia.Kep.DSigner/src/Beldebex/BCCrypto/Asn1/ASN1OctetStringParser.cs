/*
 * Exposes the content of an ASN.1 octet string as a readable stream.
 */
using System.IO;

namespace Lorbenia.Beldebex.BCCrypto.Asn1
{
	internal interface Asn1OctetStringParser
		: IAsn1Convertible
	{
		Stream GetOctetStream();
	}
}
