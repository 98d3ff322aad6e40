/*
 * Sends notification mail through SmtpClient using SMTP settings copied from
 * ConfigurationItemModel at construction, and offers a connection test. TrySendEmail sends only
 * when CanSend is true. SendEmail starts an asynchronous send whose completion handler logs errors
 * and disposes the client and the message. TestSmtp speaks SMTP directly over TCP, first
 * unencrypted and then over TLS, and reports its result in WPF message boxes, so it expects a
 * desktop session.
 */
using log4net;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;

namespace Lorbenia.eDesk.Bulk.Sender.Core.Helpers {
    public class EmailSender {
        private readonly int __port;
        private readonly string __server;
        private readonly string __password;
        private readonly string __emailSender;
        private readonly string __emailReceiver;
        private readonly bool __enableSsl;

        /// <summary>
        /// Static and reassigned by every constructor; the static completion handler uses it, so at
        /// least one EmailSender must have been built before any send completes.
        /// </summary>
        private static ILog __logger = null;

        /// <summary>
        /// Set by the console (006): SendAsync keeps no process alive and the console's Main ends
        /// right after sending, so its error mail was lost; with this set SendEmail waits until the
        /// send has completed. The window (005) leaves it unset.
        /// </summary>
        public static bool WaitForSending { get; set; }

        public EmailSender(ConfigurationItemModel configuration) {
            // A null port becomes 25; a zero or negative port is kept and makes CanSend false.
            __port = configuration.SMTPPort ?? 25;
            __emailSender = configuration.SMTPEmailSender;
            __emailReceiver = configuration.SMTPEmailReceiver;
            __server = configuration.SMTPServerName;
            __password = configuration.SMTPPassword;
            __enableSsl = configuration.Tls;

            __logger = LogManager.GetLogger(typeof(EmailSender));
        }

        public bool CanSend {
            get {
                // No password is required here, because SendEmail attaches credentials only when
                // one is set.
                return !string.IsNullOrWhiteSpace(__server) && __port > 0 && !string.IsNullOrWhiteSpace(__emailSender) && !string.IsNullOrWhiteSpace(__emailReceiver);
            }
        }

        /// <summary>
        /// Asynchronous, with a wait for the end only when WaitForSending is set: errors are only
        /// logged by ClientOnSendCompleted, never thrown to the caller. The message is passed as the
        /// user state so the handler can dispose it.
        /// </summary>
        public void SendEmail(string subject, string body) {
            var message = new MailMessage(__emailSender, __emailReceiver) { Subject = subject, Body = body };

            var client = new SmtpClient {
                Port = __port, 
                Host = __server,
                DeliveryMethod = SmtpDeliveryMethod.Network,
                EnableSsl = __enableSsl,
                UseDefaultCredentials = false
            };

            if (!string.IsNullOrEmpty(__password)) {
                // The sender address doubles as the login name.
                client.Credentials = new NetworkCredential(__emailSender, __password);
            }

            // Handlers run in subscription order, so logging and disposal finish before the event
            // is set; a caller waiting through WaitForSending therefore returns only after the
            // error, if any, has been logged.
            client.SendCompleted += ClientOnSendCompleted;
            var sent = new ManualResetEventSlim();
            client.SendCompleted += (sender, e) => sent.Set();

            client.SendAsync(message, message);
            if (WaitForSending) {
                sent.Wait();
            }
        }

        /// <summary>
        /// It sends an email if there is enough configuration data.
        /// </summary>
        /// <param name="subject">Subject of the email</param>
        /// <param name="body">Body for the email</param>
        public void TrySendEmail(string subject, string body) {
            if (CanSend) {
                SendEmail(subject, body);
            }
        }

        /// <summary>
        /// Only test communication with SMTP server. Does not send an email.
        /// </summary>
        public void TestSmtp() {
            // Connecting in the first block sits only inside the outer try, so an unreachable host
            // goes straight to the error box and the TLS attempt never runs. Errors after
            // connecting are swallowed by the inner catch and lead to the TLS attempt.
            try {
                string ServerName = __server;
                int Port = __port;

                using (TcpClient oConnection = new TcpClient()) {
                    oConnection.Connect(ServerName, Port);
                    using (NetworkStream stream = oConnection.GetStream()) {
                        try {
                            using (StreamWriter oStreamWriter = new StreamWriter(stream))
                            using (StreamReader oStreamReader = new StreamReader(stream)) {
                                // The server greeting line is read and discarded, so the next line
                                // read is the reply to EHLO.
                                oStreamReader.ReadLine();
                                oStreamWriter.WriteLine("EHLO " + ServerName);
                                oStreamWriter.Flush();
                                // Only the first reply line is checked; a multi-line reply such as
                                // "250-host" also starts with 250 and counts as success.
                                if (oStreamReader.ReadLine().Trim().StartsWith("250")) {
                                    MessageBox.Show("Test successful!", "SMTP Info", MessageBoxButton.OK, MessageBoxImage.Information);
                                    return;
                                }
                            }
                        }
                        catch {
                        }
                    }
                }
                // Reached when the plain reply did not start with 250 or the plain exchange
                // failed. The TLS handshake starts right after connecting, the way implicit-TLS
                // ports such as 465 expect.
                using (TcpClient oConnection = new TcpClient()) {
                    oConnection.Connect(ServerName, Port);
                    using (NetworkStream nwStream = oConnection.GetStream())
                    using (SslStream sslStream = new SslStream(nwStream)) {
                        // Validates the server certificate against ServerName; a mismatch or an
                        // untrusted certificate throws into the outer catch.
                        sslStream.AuthenticateAsClient(ServerName);
                        using (StreamWriter streamWriter = new StreamWriter(sslStream))
                        using (StreamReader streamReader = new StreamReader(sslStream)) {
                            streamReader.ReadLine();
                            streamWriter.WriteLine("EHLO " + ServerName);
                            streamWriter.Flush();
                            if (streamReader.ReadLine().Trim().StartsWith("250")) {
                                MessageBox.Show("Test successful!", "SMTP Info", MessageBoxButton.OK, MessageBoxImage.Information);
                            } else {
                                MessageBox.Show("Secure connection error!", "SMTP Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                MessageBox.Show($"Error connecting to the server!\n{ex.Message}", "SMTP Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs once for each send, whether it succeeded or failed; only the error message is
        /// logged, and both the client and the message are disposed here because SendEmail does not
        /// keep them.
        /// </summary>
        private static void ClientOnSendCompleted(object sender, AsyncCompletedEventArgs asyncCompletedEventArgs) {
            if (asyncCompletedEventArgs.Error != null) {
                __logger.Error("Could not send email: " + asyncCompletedEventArgs.Error.Message + ".");
            }

            var client = sender as SmtpClient;
            var message = asyncCompletedEventArgs.UserState as MailMessage;
            client?.Dispose();
            message?.Dispose();
        }
    }
}
