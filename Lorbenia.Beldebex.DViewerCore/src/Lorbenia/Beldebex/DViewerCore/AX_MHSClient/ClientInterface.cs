using System;
using System.ServiceModel;
using Lorbenia.Beldebex.DViewerCore.LorbeniaESService;

namespace Lorbenia.Beldebex.DViewerCore.AX_MHSClient
{
    /// <summary>
    /// Calls to the visualization-info service (LorbeniaESService) at the URL the host gives.
    /// </summary>
    internal static class ClientInterface
    {
        /// <summary>
        /// The visualizations the service knows for the XSLT URI, or null with the reason in
        /// errorMessage. A non-zero response code is an error; its description is the reason.
        /// </summary>
        public static VisualizationItem[] GetVisualizationMediaInfo(string serviceUrl, string xsltUri, out string errorMessage)
        {
            errorMessage = null;
            LorbeniaESServiceClient client = null;
            try
            {
                BasicHttpBinding binding = new BasicHttpBinding(serviceUrl.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
                binding.MaxReceivedMessageSize = int.MaxValue;
                client = new LorbeniaESServiceClient(binding, new EndpointAddress(serviceUrl));
                GetVisualizationInfoResponse response = client.GetVisualizationInfo(new GetVisualizationInfoRequest() { xsltUri = new Uri(xsltUri) });
                client.Close();
                if (response.Code != 0)
                {
                    errorMessage = response.Code + ": " + response.Description;
                    return null;
                }
                return response.VisualizationItemList;
            }
            catch (Exception ex)
            {
                if (client != null)
                {
                    client.Abort();
                }
                errorMessage = ex.Message;
                return null;
            }
        }
    }
}
