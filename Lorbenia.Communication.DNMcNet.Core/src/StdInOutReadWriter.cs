/*
 * Exchanges length-prefixed UTF-8 text messages over the Read and Write streams. Each frame is a
 * 4-byte length in BitConverter's machine byte order followed by that many bytes. Start runs a
 * background loop that decodes frames and raises OnMessageReceived on that loop's thread, and Stop
 * cancels it. Read must be set before Start, and Write before WriteMessage.
 */
using System;
using System.IO;
using System.Text;

using System.Threading;
using System.Threading.Tasks;



namespace Lorbenia.Communication.DNMcNet.Core {
    public class StdInOutReadWriter {
        /// <summary>
        /// Non-null only while a loop is running; Start and Stop use it to tell whether one is
        /// active.
        /// </summary>
        private CancellationTokenSource cts;
        private Task task;

        public delegate void OnMessageReceivedEventHandler(string message);
        public event OnMessageReceivedEventHandler OnMessageReceived;

        public BinaryWriter Write;
        public BinaryReader Read;

        public StdInOutReadWriter() {
        }

        public void Start() {
            if (cts == null) {
                cts = new CancellationTokenSource();
                var token = cts.Token;
                var previous = task;
                // A loop that is still blocked in a read after Stop is allowed to finish before
                // the new loop starts reading, so only one loop uses the stream at a time.
                task = previous == null
                    ? Task.Factory.StartNew(() => ReadInputInLoop(token), token)
                    : previous.ContinueWith(_ => ReadInputInLoop(token));
            }
        }

        private void ReadInputInLoop(CancellationToken token) {
            try {
                // Cancellation is only seen between frames, so a loop blocked in a read keeps
                // waiting until data arrives or the stream ends.
                while (!token.IsCancellationRequested) {
                    var message = readMessage();
                    if (message == null) {
                        break;
                    }
                    // Empty frames, including those with negative lengths, decode to empty strings
                    // and are dropped here without raising the event.
                    if (!string.IsNullOrWhiteSpace(message)) {
                        OnMessageReceived(message);
                    }
                    token.ThrowIfCancellationRequested();
                }
            }
            catch (OperationCanceledException) {

            }
        }

        public void WriteMessage(string message) {

            byte[] messageBytes = Encoding.UTF8.GetBytes(message);
            // An empty string produces no frame at all, so the reader never sees zero-length
            // messages from this writer.
            if (messageBytes == null || messageBytes.Length == 0) {
                return;
            }
            // For "hi", the payload is 2 bytes, giving a 4-byte prefix and a 6-byte frame written
            // in one call.
            byte[] messageLengthBytes = BitConverter.GetBytes(messageBytes.Length);
            byte[] bytes = new byte[messageLengthBytes.Length + messageBytes.Length];

            System.Buffer.BlockCopy(messageLengthBytes, 0, bytes, 0, messageLengthBytes.Length);
            System.Buffer.BlockCopy(messageBytes, 0, bytes, messageLengthBytes.Length, messageBytes.Length);
            Write.Write(bytes);
            Write.Flush();
        }

        public void Stop() {
            if (cts != null) {
                cts.Cancel();
                cts = null;
            }
        }

        private string readMessage() {
            int messageLengthLength = 4;
            byte[] messageLengthBytes = Read.ReadBytes(messageLengthLength);
            // A short read here means the stream has ended; null is returned, and the loop ends.
            if (messageLengthBytes.Length != messageLengthLength) {
                return null;
            }
            int messageLength = System.BitConverter.ToInt32(messageLengthBytes, 0);
            // A negative length cannot be read, so that frame yields an empty string and the loop
            // keeps running.
            if (messageLength < 0) {
                return string.Empty;
            }
            byte[] messageBytes = readBytesInChunks(messageLength);

            return System.Text.Encoding.UTF8.GetString(messageBytes);
        }

        private byte[] readBytesInChunks(int count) {
            const int chunkSize = 81920;
            using (var buffer = new MemoryStream()) {
                int remaining = count;
                // Reads at most 81920 bytes per call, so 200000 bytes take reads of 81920, 81920
                // and 36160.
                while (remaining > 0) {
                    byte[] chunk = Read.ReadBytes(Math.Min(remaining, chunkSize));
                    // If the stream ends mid-payload, fewer than count bytes are returned and
                    // decoded.
                    if (chunk.Length == 0) {
                        break;
                    }
                    buffer.Write(chunk, 0, chunk.Length);
                    remaining -= chunk.Length;
                }
                return buffer.ToArray();
            }
        }
    }
}
