using System;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.Models;

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    /// <summary>
    /// Client of QeSPortal Bridge API built on top of QesPortalBridgeApiClient
    /// </summary>
    public class QesPortalBridgeSCDClient
    {
        /// <summary>
        /// Every call goes through this client. It is never null, because the constructor rejects
        /// null.
        /// </summary>
        private readonly IQesPortalBridgeApiClient _client;

        /// <summary>
        /// Creates QesPortalBridgeSCDClient instance
        /// </summary>
        /// <param name="client">QESPortalBridge API client instance. It has to be initialized.</param>
        public QesPortalBridgeSCDClient(IQesPortalBridgeApiClient client)
        {
            // The client must already be initialized, because this class does not configure it.
            if(client==null)
                throw new ArgumentNullException(nameof(client));

            _client = client;
        }

        /// <summary>
        /// Closes the session
        /// </summary>
        /// <param name="session">Session info</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="QesPortalBridgeApiClientException">QESP Bridge API client error</exception>
        /// <exception cref="QesPortalBridgeServerException">Invalid response / error returned from QESP Bridge API</exception>
        /// <returns></returns>
        public async Task CloseSession(BridgeSessionModel session, CancellationToken cancellationToken)
        {
            // Every public method checks its arguments before any network call, so a null argument
            // never produces a request.
            if(session==null)
                throw new ArgumentNullException(nameof(session));
            try
            {
                await _client.Common.CloseSessionAsync(session.SessionId, cancellationToken).ConfigureAwait(false);
            } catch(QesPortalBridgeApiException<ErrorResponseModel> e)
            {
                // Only API exceptions that carry an ErrorResponseModel are translated here. Any
                // other exception, including cancellation, propagates unchanged.
                throw ExceptionMapper.Map(e);
            }
        }

        /// <summary>
        /// Pushes signing certificate to QESP Portal
        /// </summary>
        /// <param name="session">Session info</param>
        /// <param name="certificate">Signing certificate</param>
        /// <param name="aesKey">AES encryption key</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="QesPortalBridgeApiClientException">QESP Bridge API client error</exception>
        /// <exception cref="QesPortalBridgeServerException">Invalid response / error returned from QESP Bridge API</exception>
        /// <returns></returns>
        public async Task PushCertificate(BridgeSessionModel session, CertificateModel certificate, byte[] aesKey, CancellationToken cancellationToken)
        {
            if(session==null)
                throw new ArgumentNullException(nameof(session));
            if(certificate==null)
                throw new ArgumentNullException(nameof(certificate));
            // An empty key array is not rejected here. Whether it is accepted depends on the
            // SessionCipher constructor.
            if(aesKey==null)
                throw new ArgumentNullException(nameof(aesKey));
            try
            {
                // A new cipher is built from the key on every call, so this client never stores
                // the session key.
                SessionCipher encryptor = new SessionCipher(aesKey);
                // This writes the session id into the caller's certificate model, so the caller's
                // object is changed. The id is set before encryption so that it travels inside the
                // ciphertext as well as in the request path.
                certificate.SessionId = session.SessionId;
                var encCertModel = encryptor.EncryptSession(certificate);
                await _client.Scd.PushCertificateAsync(session.SessionId, encCertModel, cancellationToken).ConfigureAwait(false);
            } catch(QesPortalBridgeApiException<ErrorResponseModel> e)
            {
                throw ExceptionMapper.Map(e);
            }
        }

        /// <summary>
        /// Pulls hashed data from QESP portal
        /// </summary>
        /// <param name="session">Session info</param>
        /// <param name="aesKey">AES encryption key</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="QesPortalBridgeApiClientException">QESP Bridge API client error</exception>
        /// <exception cref="QesPortalBridgeServerException">Invalid response / error returned from QESP Bridge API</exception>
        /// <returns></returns>
        public async Task<HashDataModel> PullHash(BridgeSessionModel session, byte[] aesKey, CancellationToken cancellationToken)
        {
            if(session==null)
                throw new ArgumentNullException(nameof(session));
            if(aesKey==null)
                throw new ArgumentNullException(nameof(aesKey));
            try
            {
                EncryptedValueModel encHashModel = await _client.Scd.PullHashAsync(session.SessionId, cancellationToken).ConfigureAwait(false);
                // A null response from the API is returned as null rather than thrown. Callers
                // must treat null as no hash being available.
                if(encHashModel==null)
                    return null;
                SessionCipher encryptor = new SessionCipher(aesKey);
                // Decryption is given the session id as well as the key, so the decrypted hash is
                // tied to this session.
                return encryptor.DecryptSession<HashDataModel>(encHashModel, session.SessionId);
            } catch(QesPortalBridgeApiException<ErrorResponseModel> e)
            {
                throw ExceptionMapper.Map(e);
            }
        }

        /// <summary>
        /// Pushes raw signature to QESP Portal
        /// </summary>
        /// <param name="session">Session info</param>
        /// <param name="signature">Signature data</param>
        /// <param name="aesKey">AES encryption key</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="QesPortalBridgeApiClientException">QESP Bridge API client error</exception>
        /// <exception cref="QesPortalBridgeServerException">Invalid response / error returned from QESP Bridge API</exception>
        /// <returns></returns>
        public async Task PushSignature(BridgeSessionModel session, SignatureDataModel signature, byte[] aesKey, CancellationToken cancellationToken)
        {
            if(session==null)
                throw new ArgumentNullException(nameof(session));
            if(signature==null)
                throw new ArgumentNullException(nameof(signature));
            if(aesKey==null)
                throw new ArgumentNullException(nameof(aesKey));
            try
            {
                SessionCipher encryptor = new SessionCipher(aesKey);
                // This writes the session id into the caller's signature model before encryption,
                // as in PushCertificate. The caller's object keeps the new value after the call.
                signature.SessionId = session.SessionId;
                var encSignatureModel = encryptor.EncryptSession(signature);
                await _client.Scd.PushRawSignatureAsync(session.SessionId, encSignatureModel, cancellationToken).ConfigureAwait(false);
            } catch(QesPortalBridgeApiException<ErrorResponseModel> e)
            {
                throw ExceptionMapper.Map(e);
            }
        }

        /// <summary>
        /// Sets session properties to properties defined in pushed data from Server
        /// </summary>
        /// <param name="session">Session info</param>
        /// <param name="properties">Properties reported from the client to QESP Portal</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="QesPortalBridgeApiClientException">QESP Bridge API client error</exception>
        /// <exception cref="QesPortalBridgeServerException">Invalid response / error returned from QESP Bridge API</exception>
        /// <returns></returns>
        public async Task SetProperties(BridgeSessionModel session, PropertiesModel properties, CancellationToken cancellationToken)
        {
            if(session==null)
                throw new ArgumentNullException(nameof(session));
            if(properties==null)
                throw new ArgumentNullException(nameof(properties));
            try
            {
                // The properties are sent as given, without encryption, unlike the certificate and
                // the signature.
                await _client.Common.SetPropertiesAsync(session.SessionId, properties, cancellationToken).ConfigureAwait(false);
            } catch(QesPortalBridgeApiException<ErrorResponseModel> e)
            {
                throw ExceptionMapper.Map(e);
            }
        }

        /// <summary>
        /// Gets session properties to properties defined in pushed data from Server
        /// </summary>
        /// <param name="session">Session info</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="QesPortalBridgeApiClientException">QESP Bridge API client error</exception>
        /// <exception cref="QesPortalBridgeServerException">Invalid response / error returned from QESP Bridge API</exception>
        /// <returns></returns>
        public async Task<PropertiesModel> GetProperties(BridgeSessionModel session, CancellationToken cancellationToken)
        {
            if(session==null)
                throw new ArgumentNullException(nameof(session));
            try
            {
                return await _client.Common.GetPropertiesAsync(session.SessionId, cancellationToken).ConfigureAwait(false);
            } catch(QesPortalBridgeApiException<ErrorResponseModel> e)
            {
                throw ExceptionMapper.Map(e);
            }
        }

        /// <summary>
        /// Returns client error model present at the session
        /// </summary>
        /// <param name="session">Session info</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="QesPortalBridgeApiClientException">QESP Bridge API client error</exception>
        /// <exception cref="QesPortalBridgeServerException">Invalid response / error returned from QESP Bridge API</exception>
        /// <returns></returns>
        public async Task<ClientErrorModel> GetClientError(BridgeSessionModel session, CancellationToken cancellationToken)
        {
            if(session==null)
                throw new ArgumentNullException(nameof(session));
            try
            {
                return await _client.Common.GetErrorAsync(session.SessionId, cancellationToken).ConfigureAwait(false);
            } catch(QesPortalBridgeApiException<ErrorResponseModel> e)
            {
                throw ExceptionMapper.Map(e);
            }
        }

        /// <summary>
        /// Sets client error model
        /// </summary>
        /// <param name="session">Session info</param>
        /// <param name="clientError">Client error model</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="QesPortalBridgeApiClientException">QESP Bridge API client error</exception>
        /// <exception cref="QesPortalBridgeServerException">Invalid response / error returned from QESP Bridge API</exception>
        /// <returns></returns>
        public async Task SetClientError(BridgeSessionModel session, ClientErrorModel clientError, CancellationToken cancellationToken)
        {
            if(session==null)
                throw new ArgumentNullException(nameof(session));
            if(clientError==null)
                throw new ArgumentNullException(nameof(clientError));
            try
            {
                // The client error is sent without encryption, as with the properties.
                await _client.Common.SetErrorAsync(session.SessionId, clientError, cancellationToken).ConfigureAwait(false);
            } catch(QesPortalBridgeApiException<ErrorResponseModel> e)
            {
                throw ExceptionMapper.Map(e);
            }
        }

        /// <summary>
        /// Return state of the session
        /// </summary>
        /// <param name="session">Session info</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="QesPortalBridgeApiClientException">QESP Bridge API client error</exception>
        /// <exception cref="QesPortalBridgeServerException">Invalid response / error returned from QESP Bridge API</exception>
        public async Task<BridgeSessionStateModel> GetState(BridgeSessionModel session, CancellationToken cancellationToken)
        {
            if(session==null)
                throw new ArgumentNullException(nameof(session));
            try
            {
                // Only the State of the wrapper response is returned. The wrapper itself is
                // dereferenced without a null check.
                return (await _client.Common.GetStateAsync(session.SessionId,cancellationToken).ConfigureAwait(false)).State;
            }catch(QesPortalBridgeApiException<ErrorResponseModel> e)
            {
                throw ExceptionMapper.Map(e);
            }
        }

        /// <summary>
        /// Throws ArgumentException when the product value or any of the server address, client
        /// address, session id or language parameters is missing from the query. A null or relative
        /// link fails earlier, in the Uri constructor, with that constructor's own exception type.
        /// </summary>
        internal static BridgeRequestInfo ParseSessionLink(string signServerResponseUrl)
        {
            Uri uri = new Uri(signServerResponseUrl);
            // ParseQueryString URL-decodes the values and returns null for a missing key, which is
            // what the checks below test for. A key that is present but empty comes back as an
            // empty string and passes.
            NameValueCollection qs = HttpUtility.ParseQueryString(uri.Query);
            // The product check runs before any other lookup, so a link of another kind is
            // rejected first. A missing product key yields null, which fails this comparison.
            if(qs[BridgeUrlQueryConst.ProductKey]!=BridgeUrlQueryConst.ProductValue)
                throw new ArgumentException("Response URL is invalid. Unexpected or missing product value.",nameof(signServerResponseUrl));

            // This value is base64url-encoded text and is decoded only when the result is built
            // below.
            string serverDNS = qs[BridgeUrlQueryConst.RedirectURI];
            if(serverDNS==null)
                throw new ArgumentException("Response URL is invalid. Missing Server DNS.",nameof(signServerResponseUrl));

            string clientDNS = qs[BridgeUrlQueryConst.ClientDNSAdress];
            if(clientDNS==null)
                throw new ArgumentException("Response URL is invalid. Missing API DNS.",nameof(signServerResponseUrl));

            string sessionId = qs[BridgeUrlQueryConst.SessionId];
            if(sessionId==null)
                throw new ArgumentException("Response URL is invalid. Missing session_id.",nameof(signServerResponseUrl));

            string language = qs[BridgeUrlQueryConst.QespLanguage];
            if(language==null)
                throw new ArgumentException("Response URL is invalid. Missing language.",nameof(signServerResponseUrl));

            //frag must be present if query has expected format
            byte[] aesKey = Base64Url.DecodeBase64Url(uri.Fragment.TrimStart('#'));

            // The key comes from the URI fragment, which HTTP clients do not send in requests, so
            // it is never part of the query string. The query values are assigned to these
            // properties exactly as written here.
            return new BridgeRequestInfo()
            {
                Payload = aesKey,
                Endpoint = Base64Url.DecodeBase64UrlText(serverDNS),
                ClientEndpoint = clientDNS,
                Context = default(MessageKind),
                Language = language,
                SessionId = sessionId
            };
        }
    }
}
