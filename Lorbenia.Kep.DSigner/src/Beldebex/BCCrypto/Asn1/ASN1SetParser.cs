/*
 * Reads the elements of an ASN.1 set one at a time through ReadObject.
 */
namespace Lorbenia.Beldebex.BCCrypto.Asn1
{
	internal interface Asn1SetParser : IAsn1Convertible
	{
		IAsn1Convertible ReadObject();
	}
}
