namespace Lorbenia.Beldebex.BCCrypto.Crypto
{
	/// <remarks>General interface for a cipher calculation block.</remarks>
	internal interface IBlockResult
	{
		byte[] Collect();

		/// <summary>
		/// This overload fills a buffer owned by the caller, starting at offset, instead of
		/// allocating one.
		/// </summary>
		int Collect(byte[] destination, int offset);
	}
}
