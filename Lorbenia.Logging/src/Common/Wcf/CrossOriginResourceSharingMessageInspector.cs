/*
 * Adds CORS response headers to HTTP replies of a WCF web service just before they are sent, using
 * the settings of the behavior that installed it. AfterReceiveRequest hands the incoming message
 * back as the correlation state, so BeforeSendReply can later examine the original request. A
 * reply is touched only when it has a success status and an HTTP response property, and the
 * request's Origin header matches the configured origins. OPTIONS requests are answered as
 * preflights: the requested method is checked against operations whose URI templates match the
 * request, and the requested headers against the configured list. Other requests get the origin,
 * credentials, exposed-headers and Vary headers.
 */
namespace Lorbenia.Logging.Common.Wcf
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Dispatcher;
    using System.ServiceModel.Web;
    
    public class CrossOriginResourceSharingMessageInspector : IDispatchMessageInspector
    {
        public CrossOriginResourceSharingBehavior Behavior { get; set; }

        /// <summary>
        /// Returning the request makes it the correlationState passed to BeforeSendReply. The
        /// preflight path needs it to find the request URI and its template match.
        /// </summary>
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            return request;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            // Each handler returns without adding headers when a check fails, so a rejected CORS
            // request gets a reply that lacks the Access-Control headers.
            if (this.IsEligibleRequest(reply))
            {
                if (this.IsPreflightRequest())
                {
                    this.HandlePreflightRequests(ref reply, correlationState);
                }
                else
                {
                    this.HandleNormalRequests(ref reply);
                }
            }
        }

        /// <summary>
        /// Merges two comma- or semicolon-separated lists into one comma-space list. Parts are
        /// trimmed, blanks are dropped, and duplicates are removed ignoring case, keeping the first
        /// spelling and order. For example, "accept-encoding; origin" plus "Origin, Content-Type"
        /// gives "accept-encoding, origin, Content-Type". Null or blank inputs count as empty
        /// lists.
        /// </summary>
        private string AddEnumeratedValues(string original, string toBeAdded)
        {
            var originalValues = new string[0];
            var valuesToBeAdded = new string[0];

            if (!string.IsNullOrWhiteSpace(original))
            {
                originalValues = this.SplitByCommasAndTrimParts(original).Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();
            }

            if (!string.IsNullOrWhiteSpace(toBeAdded))
            {
                valuesToBeAdded = this.SplitByCommasAndTrimParts(toBeAdded).Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();
            }

            return string.Join(", ", originalValues.Concat(valuesToBeAdded).Distinct(StringComparer.OrdinalIgnoreCase).ToArray());
        }

        /// <summary>
        /// Splits on both commas and semicolons and trims each part. Empty parts are kept, so
        /// callers that need them gone filter them out. Null input yields null rather than an empty
        /// sequence.
        /// </summary>
        private IEnumerable<string> SplitByCommasAndTrimParts(string value)
        {
            if (value == null)
            {
                return null;
            }

            return value.Split(",;".ToCharArray()).Select(o => o.Trim());
        }
        
        private string GetNormalizedOrigin(string url)
        {
            Uri result;

            if (string.IsNullOrWhiteSpace(url))
            {
                return string.Empty;
            }

            if (!Uri.TryCreate(url, UriKind.Absolute, out result))
            {
                return null;
            }

            return result.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped);
        }

        /// <summary>
        /// Checks run in this order: the origin is allowed, an Access-Control-Request-Method is
        /// present, that method is both implemented at the request URI and configured, and every
        /// requested header is configured. Only when all pass are the preflight headers written
        /// onto the existing response property.
        /// </summary>
        private void HandlePreflightRequests(ref Message reply, object correlationState)
        {
            var requestHeaders = this.GetRequestHeaders();

            if (requestHeaders == null)
            {
                return;
            }

            var allowedOrigin = this.DetermineAllowedOrigin(requestHeaders);

            if (string.IsNullOrEmpty(allowedOrigin))
            {
                return;
            }

            var requestedMethod = this.DetermineRequestedMethod(requestHeaders);

            if (string.IsNullOrWhiteSpace(requestedMethod))
            {
                return;
            }

            var requestedHeaders = this.DetermineRequestedHeaders(requestHeaders);

            // correlationState is the request message returned by AfterReceiveRequest. The allowed
            // list is the implemented methods filtered by configuration, and this same list is
            // sent back in Access-Control-Allow-Methods.
            var implementedMethods = this.GetImplementedHttpMethods(correlationState as Message);
            var allowedMethods = this.GetReallyAllowedHttpMethods(implementedMethods);

            if (!this.IsRequestedMethodAllowed(requestedMethod, allowedMethods))
            {
                return;
            }

            if (!this.AreRequestedHeadersAllowed(requestedHeaders))
            {
                return;
            }

            var httpResponse = reply.Properties[Constants.WcfRelated.HttpResponseMessageProperty] as HttpResponseMessageProperty;

            if (httpResponse == null)
            {
                return;
            }

            httpResponse.Headers[Constants.HttpProtocol.Headers.AccessControlAllowOrigin] = allowedOrigin;

            // Credentials are allowed only for an explicit origin list. With "*", the request
            // origin is still echoed back, but no credentials header is sent.
            if (!this.AllowsAnyOrigin())
            {
                httpResponse.Headers[Constants.HttpProtocol.Headers.AccessControlAllowCredentials] = "true";
            }

            httpResponse.Headers[Constants.HttpProtocol.Headers.AccessControlMaxAge] = this.Behavior.MaxAge;
            // Add appends to any existing value, whereas the indexer assignments replace it.
            httpResponse.Headers.Add(Constants.HttpProtocol.Headers.AccessControlAllowMethods, string.Join(", ", allowedMethods));
            
            if (!string.IsNullOrWhiteSpace(this.Behavior.AllowedHeaders))
            {
                httpResponse.Headers[Constants.HttpProtocol.Headers.AccessControlAllowHeaders] = this.Behavior.AllowedHeaders;
            }

            // Vary is merged with whatever the operation already set instead of being overwritten.
            httpResponse.Headers[Constants.HttpProtocol.Headers.Vary] = this.AddEnumeratedValues(httpResponse.Headers[Constants.HttpProtocol.Headers.Vary], this.Behavior.Vary);
        }

        /// <summary>
        /// Runs the same origin checks as the preflight path, but no method or header checks. It
        /// also merges the configured exposed headers into any the operation already set.
        /// </summary>
        private void HandleNormalRequests(ref Message reply)
        {
            var requestHeaders = this.GetRequestHeaders();

            if (requestHeaders == null)
            {
                return;
            }

            var allowedOrigin = this.DetermineAllowedOrigin(requestHeaders);

            if (string.IsNullOrEmpty(allowedOrigin))
            {
                return;
            }

            var httpResponse = reply.Properties[Constants.WcfRelated.HttpResponseMessageProperty] as HttpResponseMessageProperty;

            if (httpResponse == null)
            {
                return;
            }

            httpResponse.Headers[Constants.HttpProtocol.Headers.AccessControlAllowOrigin] = allowedOrigin;

            if (!this.AllowsAnyOrigin())
            {
                httpResponse.Headers[Constants.HttpProtocol.Headers.AccessControlAllowCredentials] = "true";
            }

            if (!string.IsNullOrWhiteSpace(this.Behavior.ExposedHeaders))
            {
                httpResponse.Headers[Constants.HttpProtocol.Headers.AccessControlExposeHeaders] = this.AddEnumeratedValues(httpResponse.Headers[Constants.HttpProtocol.Headers.AccessControlExposeHeaders], this.Behavior.ExposedHeaders);
            }

            httpResponse.Headers[Constants.HttpProtocol.Headers.Vary] = this.AddEnumeratedValues(httpResponse.Headers[Constants.HttpProtocol.Headers.Vary], this.Behavior.Vary);
        }

        /// <summary>
        /// A reply qualifies only if it carries an HTTP response property and the current web
        /// context reports one of the listed statuses. Without a web operation context, the reply
        /// is left alone.
        /// </summary>
        private bool IsEligibleRequest(Message reply)
        {
            if (!reply.Properties.ContainsKey(Constants.WcfRelated.HttpResponseMessageProperty))
            {
                return false;
            }

            // Only responses with the following HTTP status codes get the CORS headers:
            // 200 (OK)
            // 201 (Created)
            // 202 (Accepted)
            // 203 (Non-Authoritative Information)
            // 204 (No Content)
            // 205 (Reset Content)
            // 206 (Partial Content)
            var outgoingResponse = WebOperationContext.Current?.OutgoingResponse;

            if (outgoingResponse != null)
            {
                switch (outgoingResponse.StatusCode)
                {
                    case HttpStatusCode.OK:
                    case HttpStatusCode.Created:
                    case HttpStatusCode.Accepted:
                    case HttpStatusCode.NonAuthoritativeInformation:
                    case HttpStatusCode.NoContent:
                    case HttpStatusCode.ResetContent:
                    case HttpStatusCode.PartialContent:
                        return true;
                }
            }

            return false;
        }

        private bool AllowsAnyOrigin()
        {
            // Only the exact value "*", with no spaces or other entries, counts as any origin.
            return this.Behavior.AllowedOrigins == "*";
        }

        /// <summary>
        /// An OPTIONS request is treated as a preflight whether or not it carries
        /// Access-Control-Request-Method; the preflight path checks for that header afterwards.
        /// </summary>
        private bool IsPreflightRequest()
        {
            return string.Equals(WebOperationContext.Current?.IncomingRequest.Method, Constants.HttpProtocol.Methods.Options, StringComparison.OrdinalIgnoreCase);
        }

        private string DetermineAllowedOrigin(WebHeaderCollection requestHeaders)
        {
            var requestOrigin = requestHeaders.Get(Constants.HttpProtocol.Headers.Origin);

            var origin = requestOrigin;

            if (!string.IsNullOrWhiteSpace(requestOrigin))
            {
                origin = this.GetNormalizedOrigin(requestOrigin);
            }
            
            if (this.Behavior.AllowedOrigins != "*" && !this.SplitByCommasAndTrimParts(this.Behavior.AllowedOrigins).Select(this.GetNormalizedOrigin).ToList().Any(o => o.Equals(origin, StringComparison.OrdinalIgnoreCase)))
            {
                return null;
            }

            return requestOrigin;
        }

        /// <summary>
        /// Returns null when there is no web context or no Origin header. That marks the request as
        /// not cross-origin and stops both handlers.
        /// </summary>
        private WebHeaderCollection GetRequestHeaders()
        {
            var headers = WebOperationContext.Current?.IncomingRequest.Headers;

            if (headers == null)
            {
                return null;
            }

            if (!headers.AllKeys.Any(o => string.Equals(o, Constants.HttpProtocol.Headers.Origin, StringComparison.OrdinalIgnoreCase)))
            {
                return null;
            }

            return headers;
        }

        /// <summary>
        /// Header names are looked up ignoring case. A missing Access-Control-Request-Method gives
        /// null, which ends the preflight.
        /// </summary>
        private string DetermineRequestedMethod(WebHeaderCollection requestHeaders)
        {
            var headerName = requestHeaders.AllKeys.FirstOrDefault(o => string.Equals(o, Constants.HttpProtocol.Headers.AccessControlRequestMethod, StringComparison.OrdinalIgnoreCase));

            if (headerName == null)
            {
                return null;
            }

            return requestHeaders[headerName];
        }

        /// <summary>
        /// A missing Access-Control-Request-Headers yields an empty array, which
        /// AreRequestedHeadersAllowed accepts because there is no header to check.
        /// </summary>
        private string[] DetermineRequestedHeaders(WebHeaderCollection requestHeaders)
        {
            var headerName = requestHeaders.AllKeys.FirstOrDefault(o => string.Equals(o, Constants.HttpProtocol.Headers.AccessControlRequestHeaders, StringComparison.OrdinalIgnoreCase));

            if (headerName == null)
            {
                return new string[0];
            }

            var requestedHeaders = this.SplitByCommasAndTrimParts(requestHeaders[headerName]);

            if (requestedHeaders == null)
            {
                return null;
            }

            return requestedHeaders.ToArray();
        }

        private bool IsRequestedMethodAllowed(string method, IEnumerable<string> allowedMethods)
        {
            return allowedMethods.Any(o => string.Equals(o, method, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Keeps the implemented methods that also appear in AllowedMethods, in implemented order.
        /// For example, implemented GET, PUT, OPTIONS with AllowedMethods "GET, OPTIONS" gives GET,
        /// OPTIONS, so a preflight asking for PUT is refused.
        /// </summary>
        private string[] GetReallyAllowedHttpMethods(IEnumerable<string> implementedMethods)
        {
            var allowedMethods = this.SplitByCommasAndTrimParts(this.Behavior.AllowedMethods);
            return implementedMethods.Where(im => allowedMethods.Contains(im, StringComparer.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>
        /// Every requested header must appear in AllowedHeaders, ignoring case. A null requested
        /// list or a null configuration refuses the preflight.
        /// </summary>
        private bool AreRequestedHeadersAllowed(string[] requestedHeaders)
        {
            var allowedHeaders = this.SplitByCommasAndTrimParts(this.Behavior.AllowedHeaders);

            if (requestedHeaders == null)
            {
                return false;
            }

            if (allowedHeaders == null)
            {
                return false;
            }

            return requestedHeaders.All(rh => allowedHeaders.Any(ah => string.Equals(ah, rh, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Finds by reflection the HTTP methods the service implements at the request's address.
        /// Public methods of the service type and of its ServiceContract interfaces that carry
        /// OperationContract become descriptors. Each descriptor whose UriTemplate matches the
        /// request URI against its base address contributes its method, and OPTIONS is then added
        /// if absent. Without an HTTP request property or a URI template match on the message, the
        /// result is empty.
        /// </summary>
        private string[] GetImplementedHttpMethods(Message request)
        {
            var property = request.Properties[Constants.WcfRelated.HttpRequestMessageProperty] as HttpRequestMessageProperty;

            if (property == null)
            {
                return new string[0];
            }

            var operations = new List<string>();

            var serviceType = OperationContext.Current.Host.Description.ServiceType;

            var uriMatch = request.Properties[Constants.WcfRelated.UriTemplateMatchResults] as UriTemplateMatch;

            var basAddress = uriMatch?.BaseUri;
            var requestUri = uriMatch?.RequestUri;

            if (basAddress == null || requestUri == null)
            {
                return new string[0];
            }

            var methods = serviceType.GetMethods()
                               .Select(m => MethodFilter(m, serviceType))
                               .Where(o => o != null)
                               .Concat(serviceType.GetInterfaces()
                               .Where(i => i.GetCustomAttributes(typeof(ServiceContractAttribute), true).Any())
                               .SelectMany(i => i.GetMethods())
                               .Select(m => MethodFilter(m, serviceType))
                               .Where(o => o != null))
                               .ToList();

            // Descriptors without a template, such as operations lacking WebGet and WebInvoke, get
            // no match and are dropped on the next line.
            methods.ForEach(o => o.UriTemplateMatch = o.UriTemplate == null ? null : new UriTemplate(o.UriTemplate).Match(basAddress, requestUri));
            operations.AddRange(methods.Where(m => m.UriTemplateMatch != null).Select(m => m.HttpMethod));

            if (!operations.Any(s => string.Equals(s, Constants.HttpProtocol.Methods.Options, StringComparison.OrdinalIgnoreCase)))
            {
                operations.Add(Constants.HttpProtocol.Methods.Options);
            }

            return operations.ToArray();
        }

        /// <summary>
        /// Returns null for methods without OperationContract. For an interface method, it also
        /// looks up the service type's public method with the same name and parameter types. The
        /// HTTP method and template come from the first of the two that carries WebInvoke or
        /// WebGet; if neither does, the descriptor stays empty.
        /// </summary>
        private OperationDescriptor MethodFilter(MethodInfo method, Type serviceType)
        {
            if (method?.GetCustomAttributes(typeof(OperationContractAttribute), true).FirstOrDefault() as OperationContractAttribute == null)
            {
                return null;
            }

            var methodVarieties = new List<MethodInfo> { method };

            if (method.ReflectedType != null && method.ReflectedType.IsInterface)
            {
                var methodImplementation = serviceType.GetMethod(method.Name, method.GetParameters().Select(p => p.ParameterType).ToArray());

                if (methodImplementation != null)
                {
                    methodVarieties.Add(methodImplementation);
                }
            }

            var descriptor = new OperationDescriptor();

            foreach (var m in methodVarieties)
            {
                if (this.FillHttpMethodAndUriTemplate(descriptor, m))
                {
                    break;
                }
            }

            return descriptor;
        }

        /// <summary>
        /// WebInvoke is checked before WebGet, and a WebGet operation always maps to GET. Returns
        /// true once one of them supplies the method and template.
        /// </summary>
        private bool FillHttpMethodAndUriTemplate(OperationDescriptor descriptor, MethodInfo method)
        {
            var invokeAttribute = method.GetCustomAttributes(typeof(WebInvokeAttribute), true).FirstOrDefault() as WebInvokeAttribute;

            if (invokeAttribute != null)
            {
                descriptor.HttpMethod = invokeAttribute.Method;
                descriptor.UriTemplate = invokeAttribute.UriTemplate;
                return true;
            }

            var getAttribute = method.GetCustomAttributes(typeof(WebGetAttribute), true).FirstOrDefault() as WebGetAttribute;

            if (getAttribute != null)
            {
                descriptor.HttpMethod = Constants.HttpProtocol.Methods.Get;
                descriptor.UriTemplate = getAttribute.UriTemplate;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Per-operation data gathered by MethodFilter. UriTemplateMatch is filled in later for the
        /// current request and stays null when the template does not match.
        /// </summary>
        private class OperationDescriptor
        {
            public string UriTemplate { get; set; }

            public string HttpMethod { get; set; }
            
            public UriTemplateMatch UriTemplateMatch { get; set; }
        }
        
        private static class Constants
        {
            public static class WcfRelated
            {
                public const string UriTemplateMatchResults = "UriTemplateMatchResults";

                public static readonly string HttpRequestMessageProperty = System.ServiceModel.Channels.HttpRequestMessageProperty.Name;

                public static readonly string HttpResponseMessageProperty = System.ServiceModel.Channels.HttpResponseMessageProperty.Name;
            }
        
            public static class HttpProtocol
            {
                public static class Headers
                {
                    public const string AccessControlAllowOrigin = "Access-Control-Allow-Origin";

                    public const string AccessControlAllowCredentials = "Access-Control-Allow-Credentials";

                    public const string AccessControlMaxAge = "Access-Control-Max-Age";

                    public const string AccessControlAllowMethods = "Access-Control-Allow-Methods";

                    public const string AccessControlAllowHeaders = "Access-Control-Allow-Headers";

                    public const string AccessControlExposeHeaders = "Access-Control-Expose-Headers";

                    public const string AccessControlRequestMethod = "Access-Control-Request-Method";

                    public  const string AccessControlRequestHeaders = "Access-Control-Request-Headers";

                    public const string Vary = "Vary";

                    public const string Origin = "Origin";
                }

                public static class Methods
                {
                    public const string Get = "GET";

                    public const string Options = "OPTIONS";
                }
            }
        }
    }
}
