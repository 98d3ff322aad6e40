/*
 * Reads the elements of an ASN.1 sequence one at a time through ReadObject.
 */
namespace Lorbenia.Beldebex.BCCrypto.Asn1
{
	internal interface Asn1SequenceParser : IAsn1Convertible
	{
		IAsn1Convertible ReadObject();
	}
}
