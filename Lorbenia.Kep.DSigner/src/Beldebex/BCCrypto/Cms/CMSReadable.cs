using System.IO;

namespace Lorbenia.Beldebex.BCCrypto.Cms
{
	/// <summary>
	/// Read-side counterpart of CmsProcessable: content is pulled from a stream instead of pushed.
	/// </summary>
	internal interface CmsReadable
	{
		/**
		 * Return an input stream that will allow the caller to read the encapsulated data.
		 * If encapsulated content is null, the routine will return null.
		 * 
		 * @return the input stream.
		 */
		Stream GetInputStream();
	}
}
