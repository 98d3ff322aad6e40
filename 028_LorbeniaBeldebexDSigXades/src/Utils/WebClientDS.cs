using System;
using System.Net;

namespace Lorbenia.Beldebex.DSigXades.Utils
{
	/// <summary>
	/// Records the final URI of the last response, which can differ from the requested one after a
	/// redirect.
	/// </summary>
	internal class WebClientDS : WebClient
	{
		public Uri ResponseUri;

		protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
		{
			// Only the asynchronous overload is overridden, so ResponseUri is set only by async
			// downloads.
			WebResponse ret = base.GetWebResponse(request, result);
			ResponseUri = ret.ResponseUri;
			return ret;
		}
	}
}
