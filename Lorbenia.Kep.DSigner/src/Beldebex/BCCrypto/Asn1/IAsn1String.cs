/*
 * Gives ASN.1 string types one way to return their text.
 */
namespace Lorbenia.Beldebex.BCCrypto.Asn1
{
	internal interface IAsn1String
	{
		string GetString();
	}
}
