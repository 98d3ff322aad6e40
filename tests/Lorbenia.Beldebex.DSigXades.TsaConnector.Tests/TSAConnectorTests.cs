using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Asn1.Cmp;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Tsp;
using TsaServer;
using Xunit;

namespace Lorbenia.Beldebex.DSigXades.TsaConnector.Tests
{
    public class TSAConnectorTests
    {
        /// <summary>
        /// Builds a request with a SHA-256 imprint, a fixed nonce of 42 and a certificate request,
        /// so that Validate can check the reply against it.
        /// </summary>
        private static TimeStampRequest NewRequest()
        {
            var gen = new TimeStampRequestGenerator();
            gen.SetCertReq(true);
            byte[] imprint = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("document"));
            return gen.Generate(TspAlgorithms.Sha256, imprint, BigInteger.ValueOf(42));
        }

        [Fact]
        public void GetTimeStampResponse_ReturnsGrantedReplyForTheRequest()
        {
            using (var tsa = new TimeStampServer())
            {
                var connector = new TSAConnector();
                Assert.True(connector.InitializeChannel(tsa.Start()));
                TimeStampRequest request = NewRequest();

                byte[] reply = connector.GetTimeStampResponse(request.GetEncoded());

                var response = new TimeStampResponse(reply);
                Assert.Equal((int)PkiStatus.Granted, response.Status);
                // Validate throws if the reply does not match this request, so no assertion is
                // needed for it.
                response.Validate(request); // imprint, algorithm and nonce match the request
                Assert.Equal(request.GetMessageImprintDigest(), response.TimeStampToken.TimeStampInfo.GetMessageImprintDigest());
            }
        }

        [Theory]
        [InlineData("not initialized", "not initialized")]
        [InlineData("unreachable", "ConnectFailure")]
        [InlineData("non-200", "(400) Bad Request")]
        public void GetTimeStampResponse_FailureReturnsNullAndErrorMessage(string fault, string reason)
        {
            using (var tsa = new TimeStampServer())
            {
                string url = tsa.Start();
                // Three arbitrary bytes are not a parsable request, and the test expects the
                // server to answer "400 Bad Request".
                byte[] query = fault == "non-200" ? new byte[] { 1, 2, 3 } : NewRequest().GetEncoded();
                // The URL is taken before stopping the server, so it points at a port with nothing
                // listening, which gives "ConnectFailure".
                if (fault == "unreachable")
                    tsa.Stop();
                var connector = new TSAConnector();
                // In the "not initialized" case InitializeChannel is never called.
                if (fault != "not initialized")
                    Assert.True(connector.InitializeChannel(url));

                Assert.Null(connector.GetTimeStampResponse(query));
                Assert.StartsWith("TSAConnector.GetTimeStampResponse: ", connector.ErrorMessage);
                Assert.Contains(reason, connector.ErrorMessage);
            }
        }
    }
}
