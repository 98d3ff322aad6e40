/*
 * Sends an RFC 3161 time-stamp request to a time-stamping authority over HTTP and returns the raw
 * reply bytes. One of the InitializeChannel overloads must be called first: it resets all
 * connection state and picks no authentication, a client certificate or Basic credentials.
 * SetProxy may then add a proxy. GetTimeStampResponse builds a fresh POST from these fields on
 * each call. Failures surface as false or null, with details in ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.Beldebex.DSigXades.TsaConnector
{

    public class TSAConnector
    {
        private const String TS_QUERY_MIME_TYPE = "application/timestamp-query";
        private const String TS_REPLY_MIME_TYPE = "application/timestamp-reply";

        /// <summary>
        /// Set only by InitializeChannel. SetProxy and GetTimeStampResponse refuse to work while it
        /// is false.
        /// </summary>
        private bool isInitialized = false;

        private Uri tsaUrl = null;
        private AuthType authType = AuthType.None;
        private bool acceptInvalidSSL = false;
        private String tsaUsername = "";
        private String tsaPwd = "";
        private X509Certificate clientCert = null;
        private Uri proxyUrl = null;
        private String proxyUsername = "";
        private String proxyPwd = "";
        private String proxyDomain = "";
        /// <summary>
        /// Cleared only by InitializeChannel, so after a successful request it may still hold the
        /// text of an earlier failure.
        /// </summary>
        private String errorMessage = "";
        

        public String ErrorMessage { get { return errorMessage; } }


        public TSAConnector()
        {
        }

        enum AuthType : int
        {
            None = 0,
            UserPwd = 1,
            Certificate = 2,
        }

        public bool InitializeChannel(String tsaUrl)
        {
            // Any exception, such as a malformed URL from the Uri constructor, yields false.
            // Fields assigned before the throw keep their new values.
            try
            {
                this.authType = AuthType.None;
                this.tsaUrl = new Uri(tsaUrl);
                this.acceptInvalidSSL = false;
                this.clientCert = null;
                this.tsaUsername = "";
                this.tsaPwd = "";
                this.proxyUrl = null;
                this.proxyUsername = "";
                this.proxyPwd = "";
                this.proxyDomain = "";
                this.errorMessage = "";

                isInitialized = true;
            }
            catch
            {
                isInitialized = false;
            }

            return isInitialized;
        }

        public bool InitializeChannel(String tsaUrl, String clientCertB64)
        {
            try
            {
                this.authType = AuthType.Certificate;
                this.tsaUrl = new Uri(tsaUrl);
                this.acceptInvalidSSL = false;
                // A blank value skips the assignment, so clientCert keeps whatever an earlier call
                // stored. GetTimeStampResponse attaches no certificate if it is null.
                if (!String.IsNullOrWhiteSpace(clientCertB64))
                {
                    this.clientCert = new X509Certificate(Convert.FromBase64String(clientCertB64));
                }
                this.tsaUsername = "";
                this.tsaPwd = "";
                this.proxyUrl = null;
                this.proxyUsername = "";
                this.proxyPwd = "";
                this.proxyDomain = "";
                this.errorMessage = "";

                isInitialized = true;
            }
            catch
            {
                isInitialized = false;
            }

            return isInitialized;
        }

        /// <summary>
        /// The username and password are stored as given. Nothing is checked until they are encoded
        /// into the Authorization header at request time.
        /// </summary>
        public bool InitializeChannel(String tsaUrl, String username, String pwd)
        {
            try
            {
                this.authType = AuthType.UserPwd;
                this.tsaUrl = new Uri(tsaUrl);
                this.acceptInvalidSSL = false;
                this.clientCert = null;
                this.tsaUsername = username;
                this.tsaPwd = pwd;
                this.proxyUrl = null;
                this.proxyUsername = "";
                this.proxyPwd = "";
                this.proxyDomain = "";
                this.errorMessage = "";

                isInitialized = true;
            }
            catch
            {
                isInitialized = false;
            }

            return isInitialized;
        }

        /// <summary>
        /// A failure leaves the earlier proxy fields untouched, because the parse or port
        /// conversion throws before any assignment.
        /// </summary>
        public bool SetProxy(String proxyUrl, String proxyPort, String username, String pwd, String domain)
        {
            try
            {
                if (!isInitialized)
                {
                    throw new Exception("TSAConnector is not initialized.");
                }

                if (String.IsNullOrWhiteSpace(proxyPort))
                {
                    this.proxyUrl = new Uri(proxyUrl);
                }
                else
                {
                    UriBuilder builder = new UriBuilder(proxyUrl);
                    builder.Port = Convert.ToInt32(proxyPort.Trim());
                    this.proxyUrl = builder.Uri;
                }
                
                this.proxyUsername = username;
                this.proxyPwd = pwd;
                this.proxyDomain = domain;

                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Returns the DER-encoded time-stamp response body, or null on any failure after storing
        /// the exception in ErrorMessage.
        /// </summary>
        public Byte[] GetTimeStampResponse(Byte[] tsRequest)
        {
            try
            {
                if (!isInitialized)
                {
                    throw new Exception("TSAConnector is not initialized.");
                }

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(tsaUrl);

                // In certificate mode without a stored certificate, the request goes out with no
                // client authentication.
                if (authType == AuthType.Certificate && clientCert != null)
                {
                    httpWebRequest.ClientCertificates.Add(clientCert);
                }
                else if (authType == AuthType.UserPwd)
                {
                    // Basic authentication encodes "user:pwd" as ASCII then Base64. For example,
                    // user "a" and password "b" give "YTpi", and the header sent is "Basic YTpi".
                    String usernamePassword = String.Format("{0}:{1}", tsaUsername, tsaPwd);
                    var usernamePasswordBytes = System.Text.Encoding.ASCII.GetBytes(usernamePassword);
                    String enc = Convert.ToBase64String(usernamePasswordBytes);
                    var authorization = "Basic " + enc;
                    httpWebRequest.Headers.Add("Authorization", authorization);
                }

                if (acceptInvalidSSL)
                {
                    // ServicePointManager's callback is process-wide, so while attached it affects
                    // every HTTPS connection in the process, not just this request. The finally
                    // block detaches it.
                    ServicePointManager.ServerCertificateValidationCallback += ignoreCertCallback;
                }

                if (proxyUrl != null)
                {
                    // The true argument bypasses the proxy for local addresses. Without a proxy
                    // username, the current process credentials are offered instead.
                    WebProxy proxy = new WebProxy(proxyUrl, true);
                    if (!String.IsNullOrWhiteSpace(proxyUsername))
                    {
                        proxy.Credentials = new NetworkCredential(proxyUsername, proxyPwd, proxyDomain);
                    }
                    else
                    {
                        proxy.Credentials = CredentialCache.DefaultCredentials;
                    }

                    httpWebRequest.Proxy = proxy;
                }



                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = TS_QUERY_MIME_TYPE;
                // ContentLength must match the bytes written, or the framework rejects the request
                // when the stream closes.
                httpWebRequest.ContentLength = tsRequest.Length;
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(tsRequest, 0, tsRequest.Length);
                requestStream.Close();



                HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse();

                // The comparison is case-insensitive but otherwise exact. A content type with
                // parameters such as a charset suffix fails and is reported as an error.
                if (response.ContentType.ToLower() != TS_REPLY_MIME_TYPE.ToLower())
                {
                    string replyContentType = response.ContentType;
                    response.Close();
                    throw new Exception("incorrect response mimetype. " + replyContentType);
                }

                Stream s = new BufferedStream(response.GetResponseStream());

                s.Flush();

                // The body is copied fully into memory so the caller gets a standalone array after
                // the response stream closes.
                MemoryStream resStream = new MemoryStream();
                s.CopyTo(resStream);
                s.Close();

                return resStream.ToArray();
            }
            catch (Exception ex)
            {
                errorMessage = "TSAConnector.GetTimeStampResponse: " + ex.ToString();
                return null;
            }
            finally
            {
                // Runs on success and failure alike, so the callback added above is always removed
                // and does not pile up across calls.
                if (acceptInvalidSSL)
                {
                    ServicePointManager.ServerCertificateValidationCallback -= ignoreCertCallback;
                }
            }
        }

        /// <summary>
        /// Reports a certificate as acceptable only when SslPolicyErrors is None.
        /// </summary>
        private System.Net.Security.RemoteCertificateValidationCallback ignoreCertCallback =
            (sender, cert, chain, sslError) => sslError == System.Net.Security.SslPolicyErrors.None;
    }
}
