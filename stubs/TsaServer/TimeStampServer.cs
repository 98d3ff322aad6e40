// Stand-in for an RFC 3161 time-stamping authority (TSA) reached over HTTP, which the signers
// post their time-stamp queries to. It listens on loopback, makes its own RSA key and
// self-signed TSA certificate at start, and BouncyCastle's TimeStampResponseGenerator builds
// the replies.
using System;
using System.IO;
using System.Net;
using System.Threading;
using LoopbackService;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;

namespace TsaServer
{
    public sealed class TimeStampServer : LoopbackHttpService
    {
        public const string PolicyOid = "1.2.3.4.1";
        private const string QueryMimeType = "application/timestamp-query";
        private const string ReplyMimeType = "application/timestamp-reply";

        private readonly TimeStampResponseGenerator responseGenerator;
        private long serial;

        public X509Certificate Certificate { get; }

        public TimeStampServer(int port = 0) : base(port, "")
        {
            var random = new SecureRandom();
            var keyGen = new RsaKeyPairGenerator();
            keyGen.Init(new KeyGenerationParameters(random, 2048));
            AsymmetricCipherKeyPair keys = keyGen.GenerateKeyPair();

            var certGen = new X509V3CertificateGenerator();
            var name = new X509Name("CN=TSA stand-in, O=Test");
            certGen.SetSerialNumber(BigInteger.One);
            certGen.SetIssuerDN(name);
            certGen.SetSubjectDN(name);
            certGen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certGen.SetNotAfter(DateTime.UtcNow.AddYears(1));
            certGen.SetPublicKey(keys.Public);
            // RFC 3161 2.3: the only extended key usage is timeStamping, marked critical.
            certGen.AddExtension(X509Extensions.ExtendedKeyUsage, true,
                new ExtendedKeyUsage(KeyPurposeID.id_kp_timeStamping));
            Certificate = certGen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private, random));

            var tokenGen = new TimeStampTokenGenerator(keys.Private, Certificate, TspAlgorithms.Sha256, PolicyOid);
            tokenGen.SetCertificates(CollectionUtilities.CreateStore(new[] { Certificate }));
            // times to the millisecond, so a token is never dated before the signature it stamps
            tokenGen.Resolution = Resolution.R_MILLISECONDS;
            responseGenerator = new TimeStampResponseGenerator(tokenGen, TspAlgorithms.Allowed);
        }

        protected override void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            if (context.Request.HttpMethod != "POST"
                || !string.Equals(context.Request.ContentType, QueryMimeType, StringComparison.OrdinalIgnoreCase))
            {
                response.StatusCode = 400;
                response.Close();
                return;
            }

            TimeStampRequest request;
            try
            {
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                request = new TimeStampRequest(body.ToArray());
            }
            catch (Exception)
            {
                response.StatusCode = 400;
                response.Close();
                return;
            }

            byte[] reply;
            lock (responseGenerator)
            {
                reply = responseGenerator.Generate(request,
                    BigInteger.ValueOf(Interlocked.Increment(ref serial)), DateTime.UtcNow).GetEncoded();
            }
            response.ContentType = ReplyMimeType;
            response.ContentLength64 = reply.Length;
            response.OutputStream.Write(reply, 0, reply.Length);
            response.Close();
        }
    }
}
