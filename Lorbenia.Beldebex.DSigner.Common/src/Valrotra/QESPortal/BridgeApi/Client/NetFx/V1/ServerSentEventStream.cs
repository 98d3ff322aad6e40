using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    /// <summary>
    /// Reads the text/event-stream of state-change-events/{sessionId} one event at a time. The
    /// data of an event is the new session state, as a bare name or as a GetStateResponse JSON
    /// object; LastState is null when the stream has ended or the data names no known state.
    /// </summary>
    public sealed class ServerSentEventStream : IDisposable
    {
        private readonly Stream _stream;
        private readonly StreamReader _reader;

        public ServerSentEventStream(Stream stream)
        {
            _stream = stream ?? throw new ArgumentNullException(nameof(stream));
            _reader = new StreamReader(stream, Encoding.UTF8);
        }

        public BridgeSessionStateModel? LastState { get; private set; }

        /// <summary>
        /// Waits until the next event is complete (its blank line) and sets LastState from its
        /// data lines. Comments, ids and retry lines are skipped.
        /// </summary>
        public async Task WaitForNextEvent(CancellationToken cancellationToken)
        {
            var data = new StringBuilder();
            using (cancellationToken.Register(Dispose))
            {
                while (true)
                {
                    string line;
                    try
                    {
                        line = await _reader.ReadLineAsync().ConfigureAwait(false);
                    }
                    catch (Exception) when (cancellationToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException(cancellationToken);
                    }
                    if (line == null)
                    {
                        LastState = data.Length > 0 ? ParseState(data.ToString()) : null;
                        return;
                    }
                    if (line.Length == 0)
                    {
                        if (data.Length == 0)
                            continue;
                        LastState = ParseState(data.ToString());
                        return;
                    }
                    if (line.StartsWith("data:", StringComparison.Ordinal))
                    {
                        if (data.Length > 0)
                            data.Append('\n');
                        data.Append(line.Substring(5).TrimStart(' '));
                    }
                }
            }
        }

        private static BridgeSessionStateModel? ParseState(string data)
        {
            data = data.Trim();
            if (data.StartsWith("{", StringComparison.Ordinal))
                return JsonConvert.DeserializeObject<GetStateResponse>(data).State;
            return Enum.TryParse(data.Trim('"'), out BridgeSessionStateModel state) && Enum.IsDefined(typeof(BridgeSessionStateModel), state) ? state : (BridgeSessionStateModel?)null;
        }

        public void Dispose()
        {
            _reader.Dispose();
            _stream.Dispose();
        }
    }
}
