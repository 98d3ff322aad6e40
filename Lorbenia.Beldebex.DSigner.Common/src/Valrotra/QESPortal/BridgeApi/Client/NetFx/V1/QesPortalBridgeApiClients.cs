using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    /// <summary>
    /// A Bridge API error response: the parsed body is in Result.
    /// </summary>
    public class QesPortalBridgeApiException<TResult> : QesPortalBridgeApiException
    {
        public QesPortalBridgeApiException(string message, int statusCode, string response, IReadOnlyDictionary<string, IEnumerable<string>> headers, TResult result, System.Exception innerException)
            : base(message, statusCode, response, headers, innerException)
        {
            Result = result;
        }

        public TResult Result { get; private set; }
    }

    /// <summary>Values of ErrorResponseModel.Exception that ExceptionMapper tells apart.</summary>
    public static class ErrorNames
    {
        public const string PortalTlsCertificateInvalidException = "PortalTlsCertificateInvalidException";
        public const string PortalClientCertificateInvalidException = "PortalClientCertificateInvalidException";
    }

    /// <summary>Answer of GET sessions/{sessionId}/state.</summary>
    public class GetStateResponse
    {
        /// <summary>
        /// Required.Always makes deserialization throw when state is absent or null; on a success
        /// status SendAsync does not wrap that JsonSerializationException.
        /// </summary>
        [JsonProperty("state", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public BridgeSessionStateModel State { get; set; }
    }

    /// <summary>
    /// Shared request code of the three Bridge API clients: JSON bodies, base URL + relative path;
    /// 204 (or an empty body) gives the default value, a non-success status an exception carrying
    /// the ErrorResponseModel of the body.
    /// </summary>
    public abstract class BridgeApiClientBase
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUrl;

        protected BridgeApiClientBase(HttpClient httpClient, string baseUrl)
        {
            _httpClient = httpClient ?? throw new System.ArgumentNullException(nameof(httpClient));
            _baseUrl = (baseUrl ?? throw new System.ArgumentNullException(nameof(baseUrl))).TrimEnd('/') + "/";
        }

        protected static string Id(string sessionId)
        {
            if (sessionId == null)
                throw new System.ArgumentNullException(nameof(sessionId));
            // EscapeDataString also escapes '/', '?' and '#', so an id stays one path segment and
            // cannot add segments, a query or a fragment.
            return System.Uri.EscapeDataString(sessionId);
        }

        protected async Task<T> SendAsync<T>(HttpMethod method, string path, object body, CancellationToken cancellationToken)
        {
            using (var request = new HttpRequestMessage(method, _baseUrl + path))
            {
                // With a null body no content is attached, so GET and DELETE requests carry no
                // Content-Type.
                if (body != null)
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                request.Headers.Accept.ParseAdd("application/json");

                // ResponseContentRead buffers the whole body before this returns, so it is already
                // in memory when the status is examined.
                using (var response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false))
                {
                    string text = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // Only response headers are copied. Content headers such as Content-Type are
                    // not in this dictionary.
                    var headers = response.Headers.ToDictionary(h => h.Key, h => h.Value);
                    int status = (int)response.StatusCode;
                    if (response.IsSuccessStatusCode)
                        return response.StatusCode == HttpStatusCode.NoContent || string.IsNullOrWhiteSpace(text) ? default(T) : JsonConvert.DeserializeObject<T>(text);

                    ErrorResponseModel error;
                    try
                    {
                        // Any parseable JSON gives a non-null model, even if it lacks the model's
                        // fields. Only a JSON null or an empty body gives null.
                        error = string.IsNullOrWhiteSpace(text) ? null : JsonConvert.DeserializeObject<ErrorResponseModel>(text);
                    }
                    catch (JsonException ex)
                    {
                        throw new QesPortalBridgeApiException("Could not deserialize the response body.", status, text, headers, ex);
                    }
                    // This covers an empty body or a JSON null. It throws the non-generic
                    // exception, which the catch clauses of QesPortalBridgeSCDClient do not
                    // translate.
                    if (error == null)
                        throw new QesPortalBridgeApiException("The HTTP status code of the response was not expected (" + status + ").", status, text, headers, null);
                    // Only this typed form is caught and passed to ExceptionMapper.Map by
                    // QesPortalBridgeSCDClient.
                    throw new QesPortalBridgeApiException<ErrorResponseModel>("A server side error occurred.", status, text, headers, error, null);
                }
            }
        }
    }

    public class CommonApiClient : BridgeApiClientBase, ICommonApiClient
    {
        public CommonApiClient(HttpClient httpClient, string baseUrl) : base(httpClient, baseUrl) { }

        public Task CloseSessionAsync(string sessionId) => CloseSessionAsync(sessionId, CancellationToken.None);
        /// <summary>
        /// The DELETE has no body. Any answer body is parsed as object and then dropped.
        /// </summary>
        public Task CloseSessionAsync(string sessionId, CancellationToken cancellationToken) => SendAsync<object>(HttpMethod.Delete, "sessions/" + Id(sessionId), null, cancellationToken);

        public Task<BridgeSessionModel> CreateSessionAsync(CreateSessionModel model) => CreateSessionAsync(model, CancellationToken.None);
        public Task<BridgeSessionModel> CreateSessionAsync(CreateSessionModel model, CancellationToken cancellationToken) => SendAsync<BridgeSessionModel>(HttpMethod.Post, "sessions", model, cancellationToken);

        public Task<GetStateResponse> GetStateAsync(string sessionId) => GetStateAsync(sessionId, CancellationToken.None);
        public Task<GetStateResponse> GetStateAsync(string sessionId, CancellationToken cancellationToken) => SendAsync<GetStateResponse>(HttpMethod.Get, "sessions/" + Id(sessionId) + "/state", null, cancellationToken);

        public Task SetPropertiesAsync(string sessionId, PropertiesModel model) => SetPropertiesAsync(sessionId, model, CancellationToken.None);
        public Task SetPropertiesAsync(string sessionId, PropertiesModel model, CancellationToken cancellationToken) => SendAsync<object>(HttpMethod.Put, "sessions/" + Id(sessionId) + "/properties", model, cancellationToken);

        public Task<PropertiesModel> GetPropertiesAsync(string sessionId) => GetPropertiesAsync(sessionId, CancellationToken.None);
        public Task<PropertiesModel> GetPropertiesAsync(string sessionId, CancellationToken cancellationToken) => SendAsync<PropertiesModel>(HttpMethod.Get, "sessions/" + Id(sessionId) + "/properties", null, cancellationToken);

        public Task SetErrorAsync(string sessionId, ClientErrorModel model) => SetErrorAsync(sessionId, model, CancellationToken.None);
        public Task SetErrorAsync(string sessionId, ClientErrorModel model, CancellationToken cancellationToken) => SendAsync<object>(HttpMethod.Put, "sessions/" + Id(sessionId) + "/error", model, cancellationToken);

        public Task<ClientErrorModel> GetErrorAsync(string sessionId) => GetErrorAsync(sessionId, CancellationToken.None);
        public Task<ClientErrorModel> GetErrorAsync(string sessionId, CancellationToken cancellationToken) => SendAsync<ClientErrorModel>(HttpMethod.Get, "sessions/" + Id(sessionId) + "/error", null, cancellationToken);
    }

    /// <summary>
    /// Each resource this client pulls is pushed by SCDApiClient, and each one it pushes is pulled
    /// there, under the "sca/" prefix instead of "scd/".
    /// </summary>
    public class SCAApiClient : BridgeApiClientBase, ISCAApiClient
    {
        public SCAApiClient(HttpClient httpClient, string baseUrl) : base(httpClient, baseUrl) { }

        public Task<EncryptedValueModel> PullCertificateAsync(string sessionId) => PullCertificateAsync(sessionId, CancellationToken.None);
        public Task<EncryptedValueModel> PullCertificateAsync(string sessionId, CancellationToken cancellationToken) => SendAsync<EncryptedValueModel>(HttpMethod.Get, "sca/" + Id(sessionId) + "/certificate", null, cancellationToken);

        public Task PushHashAsync(string sessionId, EncryptedValueModel model) => PushHashAsync(sessionId, model, CancellationToken.None);
        public Task PushHashAsync(string sessionId, EncryptedValueModel model, CancellationToken cancellationToken) => SendAsync<object>(HttpMethod.Put, "sca/" + Id(sessionId) + "/hash", model, cancellationToken);

        public Task<EncryptedValueModel> PullRawSignatureAsync(string sessionId) => PullRawSignatureAsync(sessionId, CancellationToken.None);
        public Task<EncryptedValueModel> PullRawSignatureAsync(string sessionId, CancellationToken cancellationToken) => SendAsync<EncryptedValueModel>(HttpMethod.Get, "sca/" + Id(sessionId) + "/signature", null, cancellationToken);
    }

    public class SCDApiClient : BridgeApiClientBase, ISCDApiClient
    {
        public SCDApiClient(HttpClient httpClient, string baseUrl) : base(httpClient, baseUrl) { }

        public Task PushCertificateAsync(string sessionId, EncryptedValueModel model) => PushCertificateAsync(sessionId, model, CancellationToken.None);
        public Task PushCertificateAsync(string sessionId, EncryptedValueModel model, CancellationToken cancellationToken) => SendAsync<object>(HttpMethod.Put, "scd/" + Id(sessionId) + "/certificate", model, cancellationToken);

        public Task<EncryptedValueModel> PullHashAsync(string sessionId) => PullHashAsync(sessionId, CancellationToken.None);
        public Task<EncryptedValueModel> PullHashAsync(string sessionId, CancellationToken cancellationToken) => SendAsync<EncryptedValueModel>(HttpMethod.Get, "scd/" + Id(sessionId) + "/hash", null, cancellationToken);

        public Task PushRawSignatureAsync(string sessionId, EncryptedValueModel model) => PushRawSignatureAsync(sessionId, model, CancellationToken.None);
        public Task PushRawSignatureAsync(string sessionId, EncryptedValueModel model, CancellationToken cancellationToken) => SendAsync<object>(HttpMethod.Put, "scd/" + Id(sessionId) + "/signature", model, cancellationToken);
    }
}
