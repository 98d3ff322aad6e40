using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1;
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.Models;
using Lorbenia.Commons.Configuration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using static QRCoder.QRCodeGenerator;

namespace Lorbenia.Beldebex.DSigner.Common.Mobile
{
	/// <summary>
	/// Represents an SCA Client
	/// </summary>
	public class MobileSigner : IDisposable
	{
		public const string DefaultBridgeEndpoint = "https://qesportal.snca.gov.sk/BridgeApi/";

		// TLS 1.3 value is not available in the targeted framework
		private const SecurityProtocolType Tls13 = (SecurityProtocolType)12288;

		private bool disposed;
		private string endpoint;
		private string language;
		/// <summary>
		/// This starts true so that Dispose closes any session created. Only SetError clears it.
		/// </summary>
		private bool sessionOpen = true;
		private int millisecondsBetweenPulls = 1500;
		private int maxPullCount = 400;
		private HttpClient httpClient;
		private QesPortalBridgeApiClient bridgeApiClient;
		private QesPortalBridgeSCAClient bridgeScaClient;
		private QesPortalBridgeSseClient bridgeSseClient;
		private ServerSentEventStream serverSentEventStream;

		private readonly byte[] aesKey;
		private BridgeSessionModel initialSession;
		private CancellationToken cancellationToken;

		/// <summary>
		/// MobileSigner - connecting to the Public Service QES Portal Mobile Signing
		/// </summary>
		/// <param name="endpoint">endpoint address of the web service</param>
		/// <param name="millisecondsBetweenPulls">cycle duration between pulls in milliseconds</param>
		/// <param name="maxPullCount">maximum number of pulls, 0 = infinite = manual interrupt</param>
		/// <param name="token">a parameter for canceling the awaiting thread</param>
		public MobileSigner(string endpoint, string language, int millisecondsBetweenPulls, int maxPullCount, CancellationToken token)
		{
			try
			{
				// The |= keeps protocols that were already enabled and adds TLS 1.2 and 1.3. This
				// setting is process-wide, so it affects every connection in the AppDomain. If the
				// OS rejects the value, the previous setting stays as it was.
				ServicePointManager.SecurityProtocol |=
					SecurityProtocolType.Tls12 |
					Tls13;
			}
			catch (NotSupportedException)
			{
				// OS does not support the requested protocols
			}

			this.endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
			this.language = language ?? throw new ArgumentNullException(nameof(language));
			this.millisecondsBetweenPulls = millisecondsBetweenPulls;
			this.maxPullCount = maxPullCount;
			cancellationToken = token;

			// The token is checked after the fields are set and before the key is generated. The
			// same token governs every later call except SetError.
			cancellationToken.ThrowIfCancellationRequested();

			// AES key length is set to the macimum by default
			aesKey = new byte[32];

			// Random key generation
			using (var random = RandomNumberGenerator.Create())
			{
				// A new random 256-bit key is made for each instance. The QR code hands it to the
				// phone, and every encrypt, decrypt, pull and push below uses it. So the QR code
				// must come from the same instance that later pulls the certificate and signature.
				random.GetBytes(aesKey);
			}
		}

		/// <summary>
		/// The identifier assigned to the application;
		/// returns null if the CreateSession method hasn't been called yet
		/// </summary>
		public string SessionId
		{
			get
			{
				// This is null before CreateSession and after Dispose.
				return initialSession?.SessionId;
			}
		}

		/// <summary>
		/// Creates a session on the Bridge API
		/// </summary>
		/// <returns>task</returns>
		public async Task CreateSession()
		{
			// Proxy setup
			if (NetworkSettings.Proxy != null)
			{
				var clientHandler = new HttpClientHandler
				{
					Proxy = NetworkSettings.Proxy.GetWebProxyInstance(endpoint)
				};
				// Passing true makes the client dispose the handler together with itself.
				httpClient = new HttpClient(clientHandler, true);
			}
			else
			{
				httpClient = new HttpClient();
			}
			// Set API endpoint address
			bridgeApiClient = new QesPortalBridgeApiClient(httpClient, endpoint);
			// Set SCA client
			bridgeScaClient = new QesPortalBridgeSCAClient(bridgeApiClient);

			try
			{
				// Session creation request
				initialSession = await bridgeScaClient
					.CreateSession("SCA Client", cancellationToken)
					.ConfigureAwait(false);
			}
			catch (QesPortalBridgeApiException apiEx)
			{
				// Only the message of the API exception is kept.
				throw new CreateSessionException(apiEx.Message);
			}
		}

		/// <summary>
		/// Creates the session on the Bridge API (the name the XAdES signer window calls it by)
		/// </summary>
		/// <returns>task</returns>
		public Task Start()
		{
			return CreateSession();
		}

		/// <summary>
		/// Creates the session on the Bridge API (the name the XAdES-BP signer window calls it by)
		/// </summary>
		/// <returns>task</returns>
		public Task InitializeSession()
		{
			return CreateSession();
		}

		/// <summary>
		/// Sets up pulling
		/// </summary>
		/// <returns>task</returns>
		public async Task SetupPulling()
		{
			// CreateSession must finish before this method, which in turn must run before the pull
			// methods for SSE to be used.
			if (bridgeScaClient == null || initialSession == null)
			{
				throw new InvalidOperationException(States.NO_CONNECTION_ON_GET);
			}

			// Enable communication using SSE if possible
			var pipName = States.PROPERTY_PULL_SETTINGS;
			var pipJson = string.Empty;
			PullSettingsModel pipModel;

			try
			{
				var pipProperties = await bridgeScaClient.GetProperties(initialSession, cancellationToken).ConfigureAwait(false);
				// A missing PullSettings property is not a ValidationException, so it propagates
				// as NotSupportedException.
				if (!pipProperties.Properties.ContainsKey(pipName))
				{
					throw new NotSupportedException("PullSettings param was not provided by the Bridge API");
				}
				pipJson = pipProperties.Properties[pipName];
			}
			catch (ValidationException)
			{
				// A ValidationException is turned into an exception by reading the error the
				// mobile app stored in the session. A user cancel becomes
				// SigningCancelledException; anything else becomes MobileAppErrorException. This
				// pattern repeats in every public call.
				var clientError = await bridgeScaClient
					.GetClientError(initialSession, cancellationToken)
					.ConfigureAwait(false);

				if (clientError.Type == ClientErrorModel.ClientErrorType.CancelledByUser)
				{
					throw new SigningCancelledException();
				}

				throw new MobileAppErrorException(clientError);
			}

			pipModel = JsonConvert.DeserializeObject<PullSettingsModel>(pipJson);
			// The server's settings replace the pull interval and limit passed to the constructor.
			// The constructor values apply only if this method is never called.
			millisecondsBetweenPulls = pipModel.MillisecondsBetweenPulls;
			maxPullCount = pipModel.MaxPullCount;

			if (pipModel.UseServerSentEvents)
			{
				// Set API SSE endpoint address
				bridgeSseClient = new QesPortalBridgeSseClient(httpClient, endpoint);
				serverSentEventStream = await bridgeSseClient
					.GetStateChangeEventStream(initialSession, cancellationToken)
					.ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Waits for the state change notification
		/// </summary>
		/// <returns></returns>
		private async Task WaitForStateChangeNotification()
		{
			// Without an SSE stream this returns at once, and the polling loop does all the
			// waiting. With a stream, the caller still polls afterwards to fetch the data itself.
			if (serverSentEventStream != null)
			{
				while (true)
				{
					await serverSentEventStream.WaitForNextEvent(cancellationToken).ConfigureAwait(false);

					// A null state ends the wait as well. The certificate, signature and error
					// states are the points where pulled data or a client error can be read.
					if (serverSentEventStream.LastState is null
						|| serverSentEventStream.LastState == BridgeSessionStateModel.CertificateSpecified
						|| serverSentEventStream.LastState == BridgeSessionStateModel.SignatureSpecified
						|| serverSentEventStream.LastState == BridgeSessionStateModel.ErrorSpecified)
					{
						break;
					}

					// These are intermediate states, so the wait goes on. Any other state is
					// rejected below.
					if (serverSentEventStream.LastState == BridgeSessionStateModel.SessionInitialized
						|| serverSentEventStream.LastState == BridgeSessionStateModel.HashSpecified)
					{
						continue;
					}

					throw new NotSupportedException($"State change notification with value {serverSentEventStream.LastState} is not handled");
				}
			}
		}

		/// <summary>
		/// Tells the Mobile App to sign a DS Container (scd) and set role preferences
		/// </summary>
		/// <param name="scaInfoModel">SCA information</param>
		/// <returns></returns>
		public async Task SetScaInfo(ScaInfoModel scaInfoModel)
		{
			if (scaInfoModel is null)
			{
				throw new ArgumentNullException(nameof(scaInfoModel));
			}
			if (bridgeScaClient == null || initialSession == null)
			{
				throw new InvalidOperationException(States.NO_CONNECTION_ON_GET);
			}

			// The SCA info is encrypted with the session key and bound to this session before it
			// is stored as a property.
			var cryptedScaInfoModel = new SessionCipher(aesKey).EncryptToJson(scaInfoModel, initialSession);

			var properties = new PropertiesModel()
			{
				Properties = new Dictionary<string, string>()
			};
			properties.Properties[States.PROPERTY_SCA_INFO] = cryptedScaInfoModel;

			try
			{
				cancellationToken.ThrowIfCancellationRequested();

				await bridgeScaClient.SetProperties(initialSession, properties, cancellationToken).ConfigureAwait(false);
			}
			catch (ValidationException)
			{
				var clientError = await bridgeScaClient
					.GetClientError(initialSession, cancellationToken)
					.ConfigureAwait(false);

				if (clientError.Type == ClientErrorModel.ClientErrorType.CancelledByUser)
				{
					throw new SigningCancelledException();
				}

				throw new MobileAppErrorException(clientError);
			}
		}

		/// <summary>
		/// Generates the QR code string and return the BMP file as array of bytes
		/// </summary>
		/// <returns></returns>
		public byte[] GenerateQrCode()
		{
			cancellationToken.ThrowIfCancellationRequested();

			if (bridgeScaClient == null || initialSession == null)
			{
				throw new InvalidOperationException(States.NO_CONNECTION_ON_GET);
			}

			// The QR payload carries the session, endpoint, language and AES key. It must be built
			// only after CreateSession.
			var qrCodeData = bridgeScaClient.BuildQrCodeString(initialSession, endpoint, language, aesKey);
			byte[] bitmapBytes = null;

			using (QRCoder.QRCodeGenerator qrGenerator = new QRCoder.QRCodeGenerator())
			using (QRCoder.QRCodeData qrCodeDataEx = qrGenerator.CreateQrCode(qrCodeData, ECCLevel.Q))
			using (QRCoder.QRCode qrCode = new QRCoder.QRCode(qrCodeDataEx))
			{
				// Each QR module is drawn 9 pixels wide.
				Bitmap qrCodeBitmap = qrCode.GetGraphic(9);
				using (MemoryStream bitmapStream = new MemoryStream())
				{
					qrCodeBitmap.Save(bitmapStream, ImageFormat.Bmp);
					bitmapBytes = bitmapStream.ToArray();
				}
			}

			return bitmapBytes;
		}

		/// <summary>
		/// Pulls for the certificate saved by the mobile application in Bridge Api
		/// </summary>
		/// <returns></returns>
		public async Task<CertificateModel> PullCertificate()
		{
			cancellationToken.ThrowIfCancellationRequested();

			if (bridgeScaClient == null || initialSession == null)
			{
				throw new InvalidOperationException(States.NO_CONNECTION_ON_GET);
			}

			CertificateModel certificateModel = null;
			int pullCount = 0;

			// Communication via SSE if possible
			await WaitForStateChangeNotification().ConfigureAwait(false);

			try
			{
				// The condition uses <= maxPullCount, so up to maxPullCount + 1 requests are made.
				// With 400 pulls and 1500 ms between them, that is 401 requests and about 600 s of
				// delay before the timeout. A value of 0 removes the limit, leaving only the
				// cancellation token to stop the loop.
				while (certificateModel is null && (maxPullCount == 0 || pullCount <= maxPullCount))
				{
					cancellationToken.ThrowIfCancellationRequested();

					pullCount++;

					certificateModel = await bridgeScaClient.PullCertificate(initialSession, aesKey, cancellationToken).ConfigureAwait(false);

					if (certificateModel != null)
					{
						// Once a certificate is set, the loop condition becomes false, so this
						// exits without the delay.
						continue;
					}

					// Waiting between the cycles according to the parameter
					await Task.Delay(millisecondsBetweenPulls);
				};

				if (certificateModel == null)
				{
					throw new SigningTimedOutException();
				}
			}
			catch (ValidationException)
			{
				var clientError = await bridgeScaClient
					.GetClientError(initialSession, cancellationToken)
					.ConfigureAwait(false);

				if (clientError.Type == ClientErrorModel.ClientErrorType.CancelledByUser)
				{
					throw new SigningCancelledException();
				}

				throw new MobileAppErrorException(clientError);
			}

			return certificateModel;
		}

		/// <summary>
		/// Tells the Mobile App to return an error message to the SCA Client
		/// </summary>
		/// <param name="clientErrorModel"></param>
		/// <returns></returns>
		public async Task SetError(ClientErrorModel clientErrorModel)
		{
			if (clientErrorModel is null)
			{
				throw new ArgumentNullException(nameof(clientErrorModel));
			}
			if (bridgeScaClient == null)
			{
				throw new InvalidOperationException(States.NO_CONNECTION_ON_GET);
			}

			// When no session exists there is nobody to notify, so this returns without doing
			// anything.
			if (initialSession is null)
			{
				return;
			}

			try
			{
				// CancellationToken.None lets the error still reach the phone after the caller's
				// token has been cancelled.
				await bridgeScaClient.SetClientError(initialSession, clientErrorModel, CancellationToken.None).ConfigureAwait(false);
				// Marking the session closed stops Dispose from sending CloseSession after an
				// error was reported.
				sessionOpen = false;
			}
			catch (ValidationException)
			{
				var clientError = await bridgeScaClient
					.GetClientError(initialSession, CancellationToken.None)
					.ConfigureAwait(false);

				if (clientError.Type == ClientErrorModel.ClientErrorType.CancelledByUser)
				{
					throw new SigningCancelledException();
				}

				throw new MobileAppErrorException(clientError);
			}
		}

		/// <summary>
		/// Gets the data to sign SCD received from the mobile application in Bridge Api;
		/// returns null if the data is not available yet
		/// </summary>
		/// <returns></returns>
		public async Task<ScdInfoModel> GetScdInfo()
		{
			if (bridgeScaClient == null || initialSession == null)
			{
				throw new InvalidOperationException(States.NO_CONNECTION_ON_GET);
			}

			PropertiesModel properties = null;
			string cryptedScdModel;

			try
			{
				cancellationToken.ThrowIfCancellationRequested();

				properties = await bridgeScaClient
					.GetProperties(initialSession, cancellationToken)
					.ConfigureAwait(false);

				// Null means the mobile app has not stored the SCD info yet, and the caller is
				// expected to ask again.
				if (!properties.Properties.ContainsKey(States.PROPERTY_SCD_INFO))
				{
					return null;
				}
			}
			catch (ValidationException)
			{
				var clientError = await bridgeScaClient
					.GetClientError(initialSession, cancellationToken)
					.ConfigureAwait(false);

				if (clientError.Type == ClientErrorModel.ClientErrorType.CancelledByUser)
				{
					throw new SigningCancelledException();
				}

				throw new MobileAppErrorException(clientError);
			}

			cryptedScdModel = properties.Properties[States.PROPERTY_SCD_INFO];

			var scdInfoModel = (new SessionCipher(aesKey))
				.DecryptFromJson<ScdInfoModel>(cryptedScdModel, initialSession);

			return scdInfoModel;
		}

		/// <summary>
		/// Tells the Mobile App to sign a hash for the selected certificate
		/// </summary>
		/// <param name="hashDataModel"></param>
		/// <returns></returns>
		public async Task PushHash(HashDataModel hashDataModel)
		{
			if (hashDataModel is null)
			{
				throw new ArgumentNullException(nameof(hashDataModel));
			}
			if (bridgeScaClient == null || initialSession == null)
			{
				throw new InvalidOperationException(States.NO_CONNECTION_ON_GET);
			}

			try
			{
				cancellationToken.ThrowIfCancellationRequested();

				await bridgeScaClient.PushHash(initialSession, hashDataModel, aesKey, cancellationToken).ConfigureAwait(false);
			}
			catch (ValidationException)
			{
				var clientError = await bridgeScaClient
					.GetClientError(initialSession, cancellationToken)
					.ConfigureAwait(false);

				if (clientError.Type == ClientErrorModel.ClientErrorType.CancelledByUser)
				{
					throw new SigningCancelledException();
				}

				throw new MobileAppErrorException(clientError);
			}

		}

		/// <summary>
		/// Pull for the signed hash over the selected certificate
		/// </summary>
		/// <returns></returns>
		public async Task<SignatureDataModel> PullSignature()
		{
			cancellationToken.ThrowIfCancellationRequested();

			if (bridgeScaClient == null || initialSession == null)
			{
				throw new InvalidOperationException(States.NO_CONNECTION_ON_GET);
			}

			SignatureDataModel signatureDataModel = null;
			int pullCounter = 0;

			// Communication via SSE if possible
			await WaitForStateChangeNotification().ConfigureAwait(false);

			try
			{
				while (signatureDataModel is null && (maxPullCount == 0 || pullCounter <= maxPullCount))
				{
					cancellationToken.ThrowIfCancellationRequested();

					pullCounter++;

					signatureDataModel = await bridgeScaClient.PullSignature(initialSession, aesKey, cancellationToken).ConfigureAwait(false);

					Thread.Sleep(millisecondsBetweenPulls);
				};

				if (signatureDataModel == null)
				{
					throw new SigningTimedOutException();
				}
			}
			catch (ValidationException)
			{
				var clientError = await bridgeScaClient
					.GetClientError(initialSession, cancellationToken)
					.ConfigureAwait(false);

				if (clientError.Type == ClientErrorModel.ClientErrorType.CancelledByUser)
				{
					throw new SigningCancelledException();
				}

				throw new MobileAppErrorException(clientError);
			}

			return signatureDataModel;
		}

		/// <summary>
		/// Decodes a language constant from current LanguageReader.SupportedLanguages field
		/// </summary>
		/// <param name="currentLanguage"></param>
		/// <returns></returns>
		public static string GetSupportedLanguage(LanguageReader.SupportedLanguages currentLanguage)
		{
			switch (currentLanguage)
			{
				case LanguageReader.SupportedLanguages.SK:
					return States.LANGUAGE_SK;
				case LanguageReader.SupportedLanguages.EN:
					return States.LANGUAGE_EN;
				// Any other value falls back to English (this SupportedLanguages has no ALL).
				default:
					return States.LANGUAGE_EN;
			}
		}

		/// <summary>
		/// <see cref="IDisposable.Dispose()"/>
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Performs the logic for <see cref="Dispose()"/>
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// Only a TransportException is swallowed here; other failures from
					// CloseSession escape from Dispose. The call blocks synchronously on the async
					// close.
					if (initialSession != null && sessionOpen)
					{
						try
						{
							// CancellationToken.None lets the close request still be sent after
							// the caller's token has been cancelled.
							bridgeScaClient.CloseSession(initialSession, CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult();
						}
						catch (TransportException)
						{
							// Ignoring - not mandatory to comply
						}
						initialSession = null;
					}

					if (serverSentEventStream != null)
					{
						serverSentEventStream.Dispose();
						serverSentEventStream = null;
					}

					if (httpClient != null)
					{
						httpClient.Dispose();
						httpClient = null;
					}
				}

				disposed = true;
			}
		}

		/// <summary>
		/// <see cref="object.Finalize()"/>
		/// </summary>
		~MobileSigner()
		{
			// Managed resources are not touched on the finalizer path; only the disposed flag is
			// set.
			Dispose(disposing: false);
		}
	}
}
