/*
 * Connects to a named pipe on the local machine by name, retrying until it connects. SetAddress
 * must run before Connect, because it creates the pipe stream that Connect reuses and returns.
 */
using Lorbenia.Beldebex.DBridge2Net.Impl.Utils;
using System;
using System.IO.Pipes;
using System.Security.Principal;
using System.IO;

namespace Lorbenia.Beldebex.DBridge2Net.Impl.IO
{
    class IoClient
    {
        private string address;
        private NamedPipeClientStream pipeClient;

        public IoClient()
        {

        }

        public void SetAddress(string address)
        {
            try
            {
                // Any constructor failure, such as a null or empty name, becomes
                // ArgumentException, and the stored address changes only when the stream is
                // created.
                pipeClient = new NamedPipeClientStream(".", address, PipeDirection.InOut,
    PipeOptions.Asynchronous, TokenImpersonationLevel.None);

                this.address = address;
            }
            catch
            {
                throw new ArgumentException("Invalid address");
            }
        }

        public string GetAddress()
        {
            return address;
        }

        public NamedPipeClientStream Connect()
        {


            // Each attempt waits up to one second; timeouts and I/O errors loop again with no
            // limit, so Connect blocks until a server appears.
            int TIMEOUT = 1000;
            while (true)
            {
                try
                {
                    pipeClient.Connect(TIMEOUT);
                    if (pipeClient.IsConnected)
                        return pipeClient;
                }
                catch (TimeoutException)
                {
                    // connection restart
                }
                catch (IOException)
                {
                    // connection restart
                }
                catch (InvalidOperationException)
                {
                    // The pipe throws InvalidOperationException when it is already connected, so
                    // the existing stream is returned.
                    return pipeClient;
                }
                catch (Exception)
                {
                    // Any other failure yields null, including calling Connect before SetAddress.
                    return null;
                }
            }
        }

    }
}
