/*
 * Holds the CORS settings for a WCF endpoint as strings and, when the service side is built, adds
 * a CrossOriginResourceSharingMessageInspector to the endpoint's dispatch runtime that points back
 * at this instance. The inspector reads these properties on every reply, so it always sees their
 * current values. Validation, binding parameters and client behavior are left empty, so only the
 * service side is affected.
 */
namespace Lorbenia.Logging.Common.Wcf
{
    using System.Linq;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    
    public class CrossOriginResourceSharingBehavior : IEndpointBehavior
    {
        public const string DefaultAllowedMethods = "GET, HEAD, POST, PUT, DELETE, OPTIONS";

        public const string DefaultAllowedHeaders = "Accept, Content-Type";

        public const string DefaultExposedHeaders = "";

        public const string DefaultMaxAge = "86400";

        public const string DefaultVary = "Origin, Content-Type";
        
        public virtual string AllowedOrigins { get; set; }

        public virtual string AllowedMethods { get; set; } = DefaultAllowedMethods;

        public virtual string AllowedHeaders { get; set; } = DefaultAllowedHeaders;

        public virtual string ExposedHeaders { get; set; } = DefaultExposedHeaders;

        public virtual string MaxAge { get; set; } = DefaultMaxAge;

        public virtual string Vary { get; set; } = DefaultVary;

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // Skips adding when an inspector of this type is already present, so an endpoint keeps
            // a single inspector even if the behavior is applied more than once.
            if (!endpointDispatcher.DispatchRuntime.MessageInspectors.OfType<CrossOriginResourceSharingMessageInspector>().Any())
            {
                endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new CrossOriginResourceSharingMessageInspector { Behavior = this });
            }
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }
    }
}
