using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Lorbenia.eDesk.Bulk.Sender.Console.Tests
{
    /// <summary>An SMTP server on loopback that accepts every mail and keeps its session's transcript, before it answers the mail.</summary>
    internal sealed class SmtpListener : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, which Port then reads back.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly BlockingCollection<string> mails = new BlockingCollection<string>();

        public SmtpListener()
        {
            listener.Start();
            // A background thread cannot keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public int Count => mails.Count;

        public string NextMail(TimeSpan timeout) => mails.TryTake(out string mail, timeout) ? mail : null;

        /// <summary>
        /// Stopping the listener makes AcceptTcpClient throw, which ends Serve through the catch.
        /// </summary>
        public void Dispose() => listener.Stop();

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    using (var reader = new StreamReader(stream, Encoding.ASCII))
                    using (var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        var transcript = new StringBuilder();
                        writer.WriteLine("220 localhost");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            transcript.AppendLine(line);
                            // Only the first four characters are compared, ignoring case, so "ehlo
                            // x" becomes "EHLO". Shorter lines are compared whole.
                            string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line;
                            if (command == "DATA")
                            {
                                writer.WriteLine("354 go on");
                                // The mail ends at a line holding a single dot. All other lines
                                // are kept as received.
                                while ((line = reader.ReadLine()) != null && line != ".")
                                    transcript.AppendLine(line);
                                // The transcript is queued before 250 is answered. A client that
                                // waits for the reply therefore finds the mail already counted.
                                mails.Add(transcript.ToString());
                                writer.WriteLine("250 OK");
                            }
                            else if (command == "QUIT")
                            {
                                writer.WriteLine("221 bye");
                                break;
                            }
                            else
                            {
                                // Every other command is accepted without checking.
                                writer.WriteLine("250 OK");
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // stopped
            }
        }
    }
}
