using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Lorbenia.Beldebex.BCCrypto.Crypto.Engines;
using Lorbenia.Beldebex.BCCrypto.Crypto.Modes;
using Lorbenia.Beldebex.BCCrypto.Crypto.Parameters;
using Newtonsoft.Json.Linq;

namespace Lorbenia.Beldebex.DSigner.Common.Tests
{
    /// <summary>
    /// Test stand-in for the QES portal Bridge API on loopback, playing the phone's side too: it
    /// opens the SCA payloads with the session key ("aes_256-gmc-12": AES-GCM, nonce = first 12
    /// bytes of the vector) and answers the certificate, SCD info and signature encrypted with it.
    /// </summary>
    internal sealed class BridgeStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        /// <summary>
        /// The key the phone side signs pushed hashes with. Tests verify the returned signature
        /// against it.
        /// </summary>
        public readonly RSACryptoServiceProvider SignerKey = new RSACryptoServiceProvider(1024);
        /// <summary>
        /// Must be set before the first sealed request (ScaInfo, certificate, hash).
        /// MobileSignerTests copies the signer's own AES key into it.
        /// </summary>
        public byte[] Key;
        public bool UseServerSentEvents = true;
        /// <summary>
        /// Number of certificate pulls answered 204 (not ready) before the certificate is served.
        /// int.MaxValue means the certificate never becomes ready.
        /// </summary>
        public int CertificateNotReadyCount = 1;
        /// <summary>Answer of the certificate pull when set: (status, body).</summary>
        public Tuple<int, string> CertificateAnswer;
        public string ClientErrorType;
        public JObject ScaInfo, Hash;
        public bool Closed;
        private byte[] signature;
        private bool certificateServed;

        public BridgeStandIn()
        {
            // Port 0 lets the OS pick a free port. The TcpListener is stopped again so
            // HttpListener can take the port over.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            Url = "http://127.0.0.1:" + port + "/BridgeApi/";
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread so a listener still running can't keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose has closed the listener. That is how this loop
                // ends.
                try { context = listener.GetContext(); } catch { return; }
                // A failed request becomes a 500 carrying the exception text, so the client side
                // sees the cause.
                try { Answer(context); } catch (Exception ex) { Write(context, 500, ex.ToString()); }
            }
        }

        private void Answer(HttpListenerContext c)
        {
            // Path relative to the prefix, e.g. "/BridgeApi/sessions/s1" gives "sessions/s1".
            string path = c.Request.Url.AbsolutePath.Substring(new Uri(Url).AbsolutePath.Length);
            string method = c.Request.HttpMethod;
            string body = new StreamReader(c.Request.InputStream).ReadToEnd();
            if (method == "POST" && path == "sessions")
                Write(c, 200, "{\"sessionId\":\"s1\"}");
            else if (method == "DELETE" && path == "sessions/s1")
            {
                Closed = true;
                Write(c, 204, null);
            }
            else if (method == "GET" && path == "sessions/s1/properties")
            {
                // ScaPullSettings travels as a JSON string inside the property, not as an object:
                // 3 pulls, 10 ms apart.
                var properties = new JObject { ["ScaPullSettings"] = new JObject { ["maxPullCount"] = 3, ["millisecondsBetweenPulls"] = 10, ["useServerSentEvents"] = UseServerSentEvents }.ToString() };
                // ScdInfo shows up only after the certificate has been served.
                if (certificateServed)
                    properties["ScdInfo"] = Seal(new JObject { ["sessionId"] = "s1", ["scdName"] = "Phone", ["scdVersion"] = "2.0" }).ToString();
                Write(c, 200, new JObject { ["properties"] = properties }.ToString());
            }
            else if (method == "PUT" && path == "sessions/s1/properties")
            {
                // ScaInfo also arrives as a JSON string holding a sealed object.
                ScaInfo = Open(JObject.Parse((string)JObject.Parse(body)["properties"]["ScaInfo"]));
                Write(c, 204, null);
            }
            else if (method == "GET" && path == "sessions/s1/error")
                Write(c, 200, new JObject { ["errorId"] = Guid.NewGuid(), ["message"] = "from the phone", ["type"] = ClientErrorType }.ToString());
            else if (method == "GET" && path == "state-change-events/s1")
                Write(c, 200, "data: CertificateSpecified\n\n: keep-alive\nevent: state\ndata: {\"state\":\"SignatureSpecified\"}\n\n");
            else if (method == "GET" && path == "sca/s1/certificate")
            {
                if (CertificateAnswer != null)
                    Write(c, CertificateAnswer.Item1, CertificateAnswer.Item2);
                else if (CertificateNotReadyCount-- > 0)
                    Write(c, 204, null);
                else if (certificateServed = true)
                    Write(c, 200, Seal(new JObject { ["sessionId"] = "s1", ["certificate"] = new byte[] { 0x30, 0x03, 2, 1, 1 }, ["availableSignatureTypes"] = new JArray("RsaPkcs1") }).ToString());
            }
            else if (method == "PUT" && path == "sca/s1/hash")
            {
                Hash = Open(JObject.Parse(body));
                // The pushed hash is signed as it arrives. signatureType is recorded but not
                // checked.
                signature = SignerKey.SignHash((byte[])Hash["hashValue"], "2.16.840.1.101.3.4.2.1");
                Write(c, 204, null);
            }
            else if (method == "GET" && path == "sca/s1/signature")
                Write(c, 200, signature == null ? null : Seal(new JObject { ["sessionId"] = "s1", ["signature"] = signature }).ToString());
            else
                Write(c, 404, null);
        }

        /// <summary>
        /// Also called from the catch in Serve, so its own failures on a closed response or
        /// listener are swallowed rather than ending the server thread.
        /// </summary>
        private static void Write(HttpListenerContext c, int status, string body)
        {
            try
            {
                c.Response.StatusCode = status;
                if (body != null)
                {
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    c.Response.OutputStream.Write(data, 0, data.Length);
                }
                c.Response.Close();
            }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        private JObject Seal(JObject value)
        {
            // 32 random bytes are sent whole. Only the first 12 are used as the GCM nonce, on both
            // sides.
            byte[] vector = new byte[32];
            new Random().NextBytes(vector);
            return new JObject { ["algorithm"] = "aes_256-gmc-12", ["encryptedValue"] = Gcm(true, Encoding.UTF8.GetBytes(value.ToString()), vector), ["parameters"] = new JObject { ["initializationVector"] = Convert.ToBase64String(vector) } };
        }

        private JObject Open(JObject sealedValue)
        {
            if ((string)sealedValue["algorithm"] != "aes_256-gmc-12")
                throw new InvalidDataException("algorithm " + sealedValue["algorithm"]);
            byte[] vector = Convert.FromBase64String((string)sealedValue["parameters"]["initializationVector"]);
            // The byte[] cast decodes encryptedValue from its Base64 JSON string.
            return JObject.Parse(Encoding.UTF8.GetString(Gcm(false, (byte[])sealedValue["encryptedValue"], vector)));
        }

        private byte[] Gcm(bool encrypt, byte[] input, byte[] vector)
        {
            var cipher = new GcmBlockCipher(new AesEngine());
            // The tag is 128 bits. Key must already be set here, and its length picks the AES
            // variant.
            cipher.Init(encrypt, new AeadParameters(new KeyParameter(Key), 128, vector.Take(12).ToArray()));
            // GetOutputSize may be larger than what is written, so the output is cut to the length
            // actually produced. On decryption, DoFinal throws if the tag doesn't match.
            byte[] output = new byte[cipher.GetOutputSize(input.Length)];
            int length = cipher.ProcessBytes(input, 0, input.Length, output, 0);
            length += cipher.DoFinal(output, length);
            return output.Take(length).ToArray();
        }

        public void Dispose()
        {
            listener.Close();
            SignerKey.Dispose();
        }
    }
}
