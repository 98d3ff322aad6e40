/*
 * Replaces the standard web HTTP error handling on each endpoint with JsonErrorHandler.
 */
namespace Lorbenia.Logging.Common.Wcf {
	using System.ServiceModel.Dispatcher;
	using System.ServiceModel.Description;

    public class ExtendedWebHttpBehavior : WebHttpBehavior
    {
       protected override void AddServerErrorHandlers(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // Clearing first makes JsonErrorHandler the channel's only error handler.
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Clear();
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(new JsonErrorHandler());
        }
    }
}
