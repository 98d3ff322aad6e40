/*
 * Gives the tag number and a parser for the tagged content, read as explicit or implicit.
 */
namespace Lorbenia.Beldebex.BCCrypto.Asn1
{
	internal interface Asn1TaggedObjectParser
		: IAsn1Convertible
	{
		int TagNo { get; }
		IAsn1Convertible GetObjectParser(int tag, bool isExplicit);
	}
}
