namespace Lorbenia.Beldebex.BCCrypto.Asn1
{
	/// <summary>
	/// Parses application-specific tagged content one object at a time.
	/// </summary>
	internal interface IAsn1ApplicationSpecificParser
		: IAsn1Convertible
	{
		/**
		 * Read the next object in.
		 *
		 * @exception IOException in cases of corrupted data, or an unexpected end of stream.
		 * @return the next object in the parsed stream.
		 */
		IAsn1Convertible ReadObject();
	}
}
