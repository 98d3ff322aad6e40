using System;
using System.IO;

namespace Lorbenia.Beldebex.BCCrypto.Cms
{
	internal interface CmsProcessable
	{
		/// <summary>
		/// Generic routine to copy out the data we want processed.
		/// </summary>
		/// <param name="outStream">Output stream for processing.</param>
		void Write(Stream outStream);

		/// <summary>
		/// Flagged Obsolete; new callers should copy the data out through Write.
		/// </summary>
		[Obsolete]
		object GetContent();
	}
}
