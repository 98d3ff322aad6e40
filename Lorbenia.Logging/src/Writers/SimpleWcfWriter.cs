/*
 * Sends log entries to a WCF endpoint, creating a new Client for every Write or WriteAsync call
 * from the endpoint name in the configured section. Each client's Opening event is re-raised
 * through the writer's own Opening event, and a channel is aborted as soon as it faults. After the
 * call, whether it succeeds or fails, an opened client is closed and a faulted one aborted.
 */
namespace Lorbenia.Logging.Writers
{
    using System;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Threading.Tasks;

    using Lorbenia.Logging.Configuration;

    public class SimpleWcfWriter : IWcfLogWriter, ILogWriter, IAsyncLogWriter
    {
        private readonly SimpleWcfWriterLoggingSection _config;

        public SimpleWcfWriter(LoggingSection section)
        {
            // Throws InvalidCastException unless the section is a SimpleWcfWriterLoggingSection.
            _config = (SimpleWcfWriterLoggingSection)section;
        }

        [DebuggerStepThrough]
        public class Client : ClientBase<IWcfLogWriter>, IWcfLogWriter, ILogWriter, IAsyncLogWriter
        {
            public Client() : base()
            {
            }

            public Client(string endpointConfigurationName) : base(endpointConfigurationName)
            {
            }

            public void Write(LogEntry logEntry)
            {
                Channel.Write(logEntry);
            }

            public Task WriteAsync(LogEntry logEntry)
            {
                return Channel.WriteAsync(logEntry);
            }
        }

        private void OnOpening(object sender, EventArgs eventArgs)
        {
            var handler = Opening;
            // The sender passed on to subscribers is the client, not this writer.
            handler?.Invoke(sender, eventArgs);
        }

        /// <summary>
        /// Registered on Faulted, so a channel that faults is aborted right away rather than left
        /// until the finally block.
        /// </summary>
        private void OnFaulted(object sender, EventArgs eventArgs)
        {
            (sender as ICommunicationObject)?.Abort();
        }

        public event EventHandler Opening;

        public void Write(LogEntry logEntry)
        {
            Client client = null;

            try
            {
                client = new Client(_config.Endpoint);
                ((ICommunicationObject)client).Opening += OnOpening;
                ((ICommunicationObject)client).Faulted += OnFaulted;
                client.Write(logEntry);
            }
            finally
            {
                if (client != null)
                {
                    // States other than Opened and Faulted, such as Created or Closed, are left
                    // untouched.
                    if (client.State == CommunicationState.Opened)
                        client.Close();
                    else if (client.State == CommunicationState.Faulted)
                        client.Abort();
                }
            }
        }

        public async Task WriteAsync(LogEntry logEntry)
        {
            Client client = null;

            try
            {
                client = new Client(_config.Endpoint);
                ((ICommunicationObject)client).Opening += OnOpening;
                ((ICommunicationObject)client).Faulted += OnFaulted;
                // ConfigureAwait(false) lets the cleanup in finally run without returning to the
                // caller's synchronization context.
                await client.WriteAsync(logEntry).ConfigureAwait(false);
            }
            finally
            {
                if (client != null)
                {
                    if (client.State == CommunicationState.Opened)
                        client.Close();
                    else if (client.State == CommunicationState.Faulted)
                        client.Abort();
                }
            }
        }
    }
}
