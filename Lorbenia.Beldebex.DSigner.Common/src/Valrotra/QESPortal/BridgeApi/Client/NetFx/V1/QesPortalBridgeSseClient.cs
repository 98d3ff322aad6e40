using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
	/// <summary>
	/// Client pre HTTP SSE endpoint QES Portal bridge API.
	/// </summary>
	public class QesPortalBridgeSseClient
	{
		private readonly HttpClient _httpClient;
		private readonly string _baseUrl;

		/// <summary>
		/// Inicializuje novu instanciu triedy <see cref="QesPortalBridgeSseClient"/>.
		/// </summary>
		/// <param name="httpClient">
		/// Instancia <see cref="HttpClient"/>, ktora bude uzita pri volani endpointov bridge SSE API.
		/// </param>
		/// <param name="baseUrl">
		/// Bazova URL adresa Bridge API.
		/// Tato adresa je specificka pre konkretny QES Portal tenant a sluzi na zostavenie plnych URL endpointov, napriklad:
		/// <c>{baseUrl}/state-change-events/{sessionId}</c>.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// Vyhodena vtedy, ak <paramref name="httpClient"/> alebo <paramref name="baseUrl"/> je <c>null</c>.
		/// </exception>
		public QesPortalBridgeSseClient(HttpClient httpClient, string baseUrl)
		{
			this._httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
			this._baseUrl = baseUrl ?? throw new ArgumentNullException(nameof(baseUrl));
		}

		/// <summary>
		/// Otvori SSE stream pre sledovanie stavovych zmien signer session.
		/// </summary>
		/// <param name="session">Sluzbou vytvorena <see cref="BridgeSessionModel"/>.</param>
		/// <param name="cancellationToken">
		/// Token zrusenia pre otvorenie response streamu.
		/// </param>
		/// <returns>
		/// Instancia <see cref="ServerSentEventStream"/>, pomocou ktorej je mozne opakovane cakat na dalsie SSE prudy.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Vyhodena vtedy, ak <paramref name="session"/> je <c>null</c>.
		/// </exception>
		public async Task<ServerSentEventStream> GetStateChangeEventStream(
			BridgeSessionModel session,
			CancellationToken cancellationToken)
		{
			if (session == null)
			{
				throw new ArgumentNullException(nameof(session));
			}

			// The session id is escaped and inserted into the path, so a null SessionId makes
			// Uri.EscapeDataString throw ArgumentNullException here rather than at the
			// constructor.
			string url = this.BuildUrl(session.SessionId);
			// GetStreamAsync throws HttpRequestException on a non-success status, so no stream is
			// created for a failed request. The returned stream stays open until its new owner
			// disposes it.
			Stream stream = await this._httpClient
				.GetStreamAsync(url)
				.ConfigureAwait(false);

			return new ServerSentEventStream(stream);
		}

		private string BuildUrl(string sessionId)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(this._baseUrl?.TrimEnd('/') ?? string.Empty).Append(@"/state-change-events/{sessionId}");

			// Escaping keeps a slash or '?' in the id inside one path segment, e.g. "a/b" becomes
			// "a%2Fb".
			sb.Replace("{sessionId}", Uri.EscapeDataString(sessionId));
			return sb.ToString();
		}
	}
}
