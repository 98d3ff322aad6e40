namespace Lorbenia.Beldebex.BCCrypto.Bcpg.OpenPgp
{
	/// <summary>
	/// Implementers finish the generated stream in Close; there is no separate flush.
	/// </summary>
	internal interface IStreamGenerator
	{
		/// <summary>Close the stream generated.</summary>
		void Close();
	}
}
