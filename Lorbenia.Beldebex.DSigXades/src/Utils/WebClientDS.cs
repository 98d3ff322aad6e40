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

		protected override WebResponse GetWebResponse(WebRequest request)
		{
			WebResponse ret = base.GetWebResponse(request);
			ResponseUri = ret.ResponseUri;
			return ret;
		}

		protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
		{
			// Both the synchronous and asynchronous overloads are overridden, so ResponseUri is set
			// by either kind of download.
			WebResponse ret = base.GetWebResponse(request, result);
			ResponseUri = ret.ResponseUri;
			return ret;
		}
	}
}
