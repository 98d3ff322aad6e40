using System.IO;

namespace Lorbenia.Beldebex.BCCrypto.Crypto
{
	internal interface IStreamCalculator
	{
		/// <summary>
		/// Close this stream before calling GetResult. A result read earlier is not valid.
		/// </summary>
		Stream Stream { get; }

		/// <summary>This result becomes valid after the stream returned from Stream is CLOSED.</summary>
		object GetResult();
	}
}
