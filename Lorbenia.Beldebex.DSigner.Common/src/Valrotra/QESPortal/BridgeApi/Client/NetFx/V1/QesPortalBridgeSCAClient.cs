/*
 * Wraps an injected bridge API client so a caller can open a session for an id and then exchange a
 * certificate, a hash and a signature through it, along with properties, client errors and state.
 * Every method checks its arguments, forwards the session's SessionId to the client, and rethrows
 * QesPortalBridgeApiException<ErrorResponseModel> as whatever ExceptionMapper.Map returns.
 * Payloads on the Sca endpoints are encrypted or decrypted with a caller-supplied key through
 * SessionCipher, while the Common endpoints send plain models. The class keeps no state beyond the
 * client, so the caller holds the session object and key between calls. BuildQrCodeString packs
 * the endpoint, session id, language and key into one URI string.
 */
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    public class QesPortalBridgeSCAClient
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards; every network call goes through
        /// its Common or Sca groups.
        /// </summary>
        readonly IQesPortalBridgeApiClient client;

        public QesPortalBridgeSCAClient(IQesPortalBridgeApiClient client)
        {
            if (client == null) throw new ArgumentNullException("client");

            this.client = client;
        }


        /// <summary>
        /// The returned model's SessionId is what every other method sends to the server, so this
        /// call comes before the rest. Only the ErrorResponseModel exception type is mapped; other
        /// exceptions, such as cancellation, propagate unchanged.
        /// </summary>
        public async Task<BridgeSessionModel> CreateSession(string scaId, CancellationToken cancellationToken)
        {
            if (scaId == null) throw new ArgumentNullException("scaId");

            try
            {
                CreateSessionModel newSessionModel = new CreateSessionModel() { ScaId = scaId };
                // ConfigureAwait(false) keeps the continuation off the caller's synchronization
                // context, as in every awaited call here.
                return await client.Common.CreateSessionAsync(newSessionModel, cancellationToken).ConfigureAwait(false);
            }
            catch (QesPortalBridgeApiException<ErrorResponseModel> ex)
            {
                throw ExceptionMapper.Map(ex);
            }
        }

        /// <summary>
        /// Closing needs only the SessionId; the caller's session object is left as it was.
        /// </summary>
        public async Task CloseSession(BridgeSessionModel session, CancellationToken cancellationToken)
        {
            if (session == null) throw new ArgumentNullException("session");

            try
            {
                await client.Common.CloseSessionAsync(session.SessionId, cancellationToken).ConfigureAwait(false);
            }
            catch (QesPortalBridgeApiException<ErrorResponseModel> ex)
            {
                throw ExceptionMapper.Map(ex);
            }
        }

        public async Task<Models.CertificateModel> PullCertificate(BridgeSessionModel session, byte[] aesKey, CancellationToken cancellationToken)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (aesKey == null) throw new ArgumentNullException("aesKey");

            try
            {
                EncryptedValueModel result = await client.Sca.PullCertificateAsync(session.SessionId, cancellationToken).ConfigureAwait(false);
                // A null response is passed straight back as null without using the key, so
                // callers must handle null as well as a certificate.
                if (result == null) return null;

                // A new cipher is built from the key on each call; nothing is cached between
                // calls.
                SessionCipher aes = new SessionCipher(aesKey);
                // The session id goes to DecryptSession along with the ciphertext, so decryption
                // is tied to the session it was pulled for.
                return aes.DecryptSession<Models.CertificateModel>(result, session.SessionId);
            }
            catch (QesPortalBridgeApiException<ErrorResponseModel> ex)
            {
                throw ExceptionMapper.Map(ex);
            }

        }

        public async Task PushHash(BridgeSessionModel session, HashDataModel hash, byte[] aesKey, CancellationToken cancellationToken)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (hash == null) throw new ArgumentNullException("hash");
            if (aesKey == null) throw new ArgumentNullException("aesKey");

            try
            {
                SessionCipher aes = new SessionCipher(aesKey);
                // This overwrites SessionId on the caller's own hash object before encryption, so
                // the encrypted payload names the session it is pushed to, and the change stays
                // visible to the caller afterwards.
                hash.SessionId = session.SessionId;
                EncryptedValueModel encrypted = aes.EncryptSession(hash);
                // Only the encrypted model is sent; the plain hash never reaches the client.
                await client.Sca.PushHashAsync(session.SessionId, encrypted, cancellationToken).ConfigureAwait(false);
            }
            catch (QesPortalBridgeApiException<ErrorResponseModel> ex)
            {
                throw ExceptionMapper.Map(ex);
            }
        }

        public async Task<SignatureDataModel> PullSignature(BridgeSessionModel session, byte[] aesKey, CancellationToken cancellationToken)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (aesKey == null) throw new ArgumentNullException("aesKey");

            try
            {
                EncryptedValueModel result = await client.Sca.PullRawSignatureAsync(session.SessionId, cancellationToken).ConfigureAwait(false);
                // As with the certificate, a null response returns null and skips decryption.
                if (result == null) return null;

                SessionCipher aes = new SessionCipher(aesKey);
                return aes.DecryptSession<SignatureDataModel>(result, session.SessionId);
            }
            catch (QesPortalBridgeApiException<ErrorResponseModel> ex)
            {
                throw ExceptionMapper.Map(ex);
            }

        }


        public async Task<PropertiesModel> GetProperties(BridgeSessionModel session, CancellationToken cancellationToken)
        {
            if (session == null) throw new ArgumentNullException("session");

            try
            {
                return await client.Common.GetPropertiesAsync(session.SessionId, cancellationToken).ConfigureAwait(false);
            }
            catch (QesPortalBridgeApiException<ErrorResponseModel> ex)
            {
                throw ExceptionMapper.Map(ex);
            }
        }

        public async Task SetProperties(BridgeSessionModel session, PropertiesModel properties, CancellationToken cancellationToken)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (properties == null) throw new ArgumentNullException("properties");

            try
            {
                // The properties model is sent as is, without encryption, unlike the Sca payloads.
                await client.Common.SetPropertiesAsync(session.SessionId, properties, cancellationToken).ConfigureAwait(false);
            }
            catch (QesPortalBridgeApiException<ErrorResponseModel> ex)
            {
                throw ExceptionMapper.Map(ex);
            }
        }


        public async Task<ClientErrorModel> GetClientError(BridgeSessionModel session, CancellationToken cancellationToken)
        {
            if (session == null) throw new ArgumentNullException("session");

            try
            {
                return await client.Common.GetErrorAsync(session.SessionId, cancellationToken).ConfigureAwait(false);
            }
            catch (QesPortalBridgeApiException<ErrorResponseModel> ex)
            {
                throw ExceptionMapper.Map(ex);
            }

        }

        public async Task SetClientError(BridgeSessionModel session, ClientErrorModel clientError, CancellationToken cancellationToken)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (clientError == null) throw new ArgumentNullException("clientError");

            try
            {
                // The error model goes out unencrypted through the Common group.
                await client.Common.SetErrorAsync(session.SessionId, clientError, cancellationToken).ConfigureAwait(false);
            }
            catch (QesPortalBridgeApiException<ErrorResponseModel> ex)
            {
                throw ExceptionMapper.Map(ex);
            }

        }


        public async Task<BridgeSessionStateModel> GetState(BridgeSessionModel session, CancellationToken cancellationToken)
        {
            if (session == null) throw new ArgumentNullException("session");

            try
            {
                // The client returns a wrapper model, and only its State member is handed back to
                // the caller.
                return (await client.Common.GetStateAsync(session.SessionId, cancellationToken).ConfigureAwait(false)).State;
            }
            catch (QesPortalBridgeApiException<ErrorResponseModel> ex)
            {
                throw ExceptionMapper.Map(ex);
            }
        }


        /// <summary>
        /// Builds the string locally with no network call, so it can run as soon as a session
        /// exists.
        /// </summary>
        public string BuildQrCodeString(BridgeSessionModel session, string serviceEndpoint, string lang, byte[] aesKey)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (serviceEndpoint == null) throw new ArgumentNullException("serviceEndpoint");
            if (lang == null) throw new ArgumentNullException("lang");
            if (aesKey == null) throw new ArgumentNullException("aesKey");

            string url = "loselsigner://" + Base64Url.EncodeBase64Url(serviceEndpoint) + "/" + session.SessionId + "?v=" + "1.0" + "&lang=" + lang + "&key=" + Base64Url.EncodeBase64Url(aesKey);
            return url;
        }


    }

}
