/*
 * Hands out one connected server-side named pipe per Accept call by waiting on a shared event,
 * which is set by either the connection callback or Close. SetAddress must run first: it stores
 * the pipe name and marks the server as running. Close marks the server stopped and wakes a
 * waiting Accept, which then throws a closed-connection error.
 */
using System;
using System.IO.Pipes;
using System.Threading;

namespace Lorbenia.Beldebex.DBridge2Net.Impl.IO
{
    class IoServer
    {
        private string address;
        private bool isRunning = false;
        private static readonly int BUFFER_SIZE = 65536;
        private static readonly int DEFAULT_TIMEOUT = 1000;
        ManualResetEvent signal = new ManualResetEvent(false);
        protected readonly object acceptLock = new object();

        public IoServer()
        {

        }

        public void SetAddress(string address)
        {
            this.address = address;
            isRunning = true;
        }

        public string GetAddress()
        {
            return address;
        }

        public void Listen()
        {
        }

        public NamedPipeServerStream Accept()
        {
            if (!isRunning)
            {
                throw new DBridgeException(DBridgeException.DB_CONNECTION_CLOSED);
            }

            // The lock keeps concurrent Accept calls from sharing the signal; each call creates a
            // fresh pipe instance with 64 KiB buffers.
            lock (acceptLock)
            {
                var pipeServer = new NamedPipeServerStream(address, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                    PipeTransmissionMode.Byte, PipeOptions.Asynchronous,
                    BUFFER_SIZE, BUFFER_SIZE);

                IAsyncResult result = pipeServer.BeginWaitForConnection(
                    (x) =>
                    {
                        // Connection received and established
                        signal.Set();
                    },
                    null);

                // Either a connecting client or Close wakes this wait; Reset readies the event for
                // the next Accept.
                signal.WaitOne();
                signal.Reset();

                // An incomplete wait means Close set the signal before any client arrived.
                if (result.IsCompleted)
                {
                    pipeServer.EndWaitForConnection(result);
                    return pipeServer;
                }
                else
                {
                    throw new DBridgeException(DBridgeException.DB_CONNECTION_CLOSED);
                }
            }
        }

        public void Close()
        {
            isRunning = false;
            signal.Set();
        }
    }
}
