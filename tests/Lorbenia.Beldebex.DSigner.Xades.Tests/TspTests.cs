using System;
using System.Security.Cryptography;
using System.Text;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using Lorbenia.Beldebex.DSigner;
using Lorbenia.Beldebex.DSigner.Xades;
using Lorbenia.Beldebex.DSigXades.TsaConnector;
using TsaServer;
using Xunit;
using TimeStampTokenInfo = Lorbenia.Beldebex.DSigner.Xades.TimeStampTokenInfo;

namespace Lorbenia.Beldebex.DSigner.Xades.Tests
{
    /// <summary>
    /// The time-stamp jobs of XadesSig/XadesBpSig: the request over the signed content, the answer of
    /// the TSA (the stand-in, reached through the host's TSAConnector) and the check of its token.
    /// </summary>
    public class TspTests
    {
        /// <summary>
        /// This is the content being stamped. The request imprint must equal the SHA-256 of exactly
        /// these bytes, as asserted below.
        /// </summary>
        static readonly byte[] Data = Encoding.UTF8.GetBytes("<xades:SignatureValue>AAAA</xades:SignatureValue>");

        /// <summary>
        /// If the channel cannot be set up, the test fails here with the connector's own message.
        /// </summary>
        static byte[] Ask(string tsaUrl, byte[] request)
        {
            TSAConnector connector = new TSAConnector();
            Assert.True(connector.InitializeChannel(tsaUrl), connector.ErrorMessage);
            return connector.GetTimeStampResponse(request);
        }

        [Fact]
        public void RequestIsAnsweredAndTheTokenChecked()
        {
            // One extension in the XML form Tsp reads, under its Ext10Ns namespace. Its ExtnID is
            // then looked up in the encoded request.
            string extensions = "<Extensions xmlns=\"" + Tsp.Ext10Ns + "\"><Extension><ExtnID>1.2.3.9</ExtnID>"
                + "<Critical>False</Critical><ExtnValue>BQA=</ExtnValue></Extension></Extensions>";
            // The nonce 4711 and certReq true are read back from the DER request, so both must
            // reach the encoding.
            byte[] request = Tsp.CreateTimeStampRequest(Data, TimeStampServer.PolicyOid, Core.DigestAlgs.SHA256, 4711, true, extensions, out byte[] imprint, out string error);
            Assert.True(request != null, error);
            Assert.Equal(SHA256.Create().ComputeHash(Data), imprint);
            TimeStampRequest sent = new TimeStampRequest(request);
            Assert.Equal(4711, sent.Nonce.LongValue);
            Assert.True(sent.CertReq);
            Assert.NotNull(sent.GetExtension(new DerObjectIdentifier("1.2.3.9")));

            using (TimeStampServer tsa = new TimeStampServer())
            {
                // With a null certificate, the token is checked against the certificate it
                // carries, which certReq true asked the TSA to include.
                TimeStampTokenInfo info = Tsp.GetTimeStampTokenInfo(Ask(tsa.Start(), request), null, out error);
                Assert.True(info != null, error);
                Assert.Equal(imprint, info.MessageImprint);
                Assert.Equal(Core.DigestAlgs.SHA256, info.MessageImprintDigestAlg);
                Assert.Equal(4711, info.Nonce);
                Assert.Equal(TimeStampServer.PolicyOid, info.TsaPolicy);
                Assert.Equal(tsa.Certificate.GetEncoded(), info.TsCertificate);
                Assert.Contains("TSA stand-in", info.TsaIdentification);
                Assert.InRange(info.TsTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
                Assert.True(Tsp.ValidateTimeStampToken(info.TsToken, out error), error);

                // the token alone, checked with the TSA certificate the caller hands in
                Assert.Equal(info.TsTime, Tsp.GetTimeStampTokenInfo(info.TsToken, tsa.Certificate.GetEncoded(), out error).TsTime);
            }
        }

        [Fact]
        public void FaultsAreReportedNotThrown()
        {
            // Malformed extensions XML fails the whole request. The result is null, the imprint is
            // null and an error text is set, with no exception.
            Assert.Null(Tsp.CreateTimeStampRequest(Data, null, Core.DigestAlgs.SHA256, -1, true, "<Extensions", out byte[] imprint, out string error));
            Assert.Null(imprint);
            Assert.NotEmpty(error);

            Assert.Null(Tsp.GetTimeStampTokenInfo(new byte[] { 1, 2, 3 }, null, out error));
            Assert.NotEmpty(error);
            Assert.False(Tsp.ValidateTimeStampToken(new byte[] { 1, 2, 3 }, out error));
            Assert.NotEmpty(error);

            using (TimeStampServer tsa = new TimeStampServer())
            using (TimeStampServer other = new TimeStampServer())
            {
                string url = tsa.Start();
                // Nonce -1 and certReq false. The token then carries no certificate, and the nonce
                // reads back as -1.
                byte[] request = Tsp.CreateTimeStampRequest(Data, null, Core.DigestAlgs.SHA256, -1, false, null, out imprint, out error);
                byte[] response = Ask(url, request);
                // another TSA's certificate does not verify the token
                Assert.Null(Tsp.GetTimeStampTokenInfo(response, other.Certificate.GetEncoded(), out error));
                Assert.NotEmpty(error);
                // without certReq the token carries no certificate to verify it with
                Assert.Null(Tsp.GetTimeStampTokenInfo(response, null, out error));
                // With the right TSA certificate handed in, the token without an embedded
                // certificate still reads and verifies.
                Assert.Equal(-1, Tsp.GetTimeStampTokenInfo(response, tsa.Certificate.GetEncoded(), out error).Nonce);

                // a refused request (an imprint algorithm the TSA does not take) holds no token
                request = Tsp.CreateTimeStampRequest(Data, null, Core.DigestAlgs.SHA512_256, -1, true, null, out imprint, out error);
                // The refusal arrives as a readable response, so the error names the missing token
                // and not a parse failure.
                Assert.Null(Tsp.GetTimeStampTokenInfo(Ask(url, request), null, out error));
                Assert.Contains("no time-stamp token", error);
            }
        }
    }
}
