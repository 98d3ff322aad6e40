/*
 * Lets any ASN.1 value turn itself into an Asn1Object.
 */
namespace Lorbenia.Beldebex.BCCrypto.Asn1
{
	internal interface IAsn1Convertible
	{
		Asn1Object ToAsn1Object();
	}
}
