using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Lorbenia.Beldebex.DSigner.Common.Mobile;
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1;
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.Models;
using Xunit;

namespace Lorbenia.Beldebex.DSigner.Common.Tests
{
    /// <summary>
    /// Mobile signing through MobileSigner against the bridge stand-in. The phone reads the session
    /// key from the QR code; here the stand-in is handed the signer's key directly.
    /// </summary>
    public class MobileSignerTests
    {
        static MobileSigner Signer(BridgeStandIn bridge)
        {
            var signer = new MobileSigner(bridge.Url, "en", 1500, 400, CancellationToken.None);
            bridge.Key = (byte[])typeof(MobileSigner).GetField("aesKey", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(signer);
            return signer;
        }

        [Fact]
        public async Task SignsAHashThroughTheBridgeWithStateEvents()
        {
            byte[] digest = SHA256.Create().ComputeHash(new byte[] { 4, 5, 6 });
            using (var bridge = new BridgeStandIn())
            {
                using (MobileSigner signer = Signer(bridge))
                {
                    await signer.Start();
                    Assert.Equal("s1", signer.SessionId);
                    await signer.SetupPulling();
                    await signer.SetScaInfo(new ScaInfoModel { ScaName = "DSigner", ScaVersion = "1.0", Documents = new[] { "document.xml" } });
                    Assert.Equal("s1", (string)bridge.ScaInfo["sessionId"]);
                    Assert.Equal("document.xml", (string)bridge.ScaInfo["documents"][0]);
                    Assert.NotEmpty(signer.GenerateQrCode());

                    CertificateModel certificate = await signer.PullCertificate();
                    Assert.Equal(new[] { SignatureTypeModel.RsaPkcs1 }, certificate.AvailableSignatureTypes);
                    // ScdInfo exists only after the certificate pull, so this call must follow it.
                    Assert.Equal("Phone", (await signer.GetScdInfo()).ScdName);

                    await signer.PushHash(new HashDataModel { SignatureType = SignatureTypeModel.PKCS1, HashOid = "2.16.840.1.101.3.4.2.1", HashValue = digest });
                    // The PKCS1 model value goes over the wire as "RsaPkcs1".
                    Assert.Equal("RsaPkcs1", (string)bridge.Hash["signatureType"]);
                    SignatureDataModel signature = await signer.PullSignature();
                    Assert.True(bridge.SignerKey.VerifyHash(digest, "2.16.840.1.101.3.4.2.1", signature.Signature));
                }
                // Disposing the signer sends DELETE for the session.
                Assert.True(bridge.Closed);
            }
        }

        [Fact]
        public async Task DisposeAfterTheCallersCancellationStillClosesTheSession()
        {
            using (var bridge = new BridgeStandIn())
            using (var cancel = new CancellationTokenSource())
            {
                var signer = new MobileSigner(bridge.Url, "en", 1500, 400, cancel.Token);
                await signer.Start();
                // With the caller's token cancelled, Dispose must still close the session.
                cancel.Cancel();
                signer.Dispose();
                Assert.True(bridge.Closed);
            }
        }

        [Theory]
        [InlineData("CancelledByUser", typeof(SigningCancelledException))]
        [InlineData("AppFailure", typeof(MobileAppErrorException))]
        [InlineData(null, typeof(SigningTimedOutException))]
        public async Task PullFailuresBecomeSigningErrors(string clientErrorType, Type expected)
        {
            // Server-sent events are off and the certificate never becomes ready. A null error
            // type means nothing but 204 answers until the 3 pulls run out, which ends in the
            // timeout.
            using (var bridge = new BridgeStandIn { UseServerSentEvents = false, CertificateNotReadyCount = int.MaxValue, ClientErrorType = clientErrorType })
            using (MobileSigner signer = Signer(bridge))
            {
                if (clientErrorType != null)
                    bridge.CertificateAnswer = Tuple.Create(400, "{\"errorId\":\"" + Guid.NewGuid() + "\",\"exception\":\"PortalClientCertificateInvalidException\",\"messages\":[\"x\"]}");
                await signer.Start();
                await signer.SetupPulling();
                Exception error = await Record.ExceptionAsync(() => signer.PullCertificate());
                Assert.IsType(expected, error);
            }
        }

        [Fact]
        public async Task StateEventStreamGivesEachEventsState()
        {
            using (var bridge = new BridgeStandIn())
            using (var http = new System.Net.Http.HttpClient())
            using (ServerSentEventStream events = await new QesPortalBridgeSseClient(http, bridge.Url).GetStateChangeEventStream(new BridgeSessionModel { SessionId = "s1" }, CancellationToken.None))
            {
                // The data-only event and the named state event both give a state. The end of the
                // stream leaves LastState null.
                await events.WaitForNextEvent(CancellationToken.None);
                Assert.Equal(BridgeSessionStateModel.CertificateSpecified, events.LastState);
                await events.WaitForNextEvent(CancellationToken.None);
                Assert.Equal(BridgeSessionStateModel.SignatureSpecified, events.LastState);
                await events.WaitForNextEvent(CancellationToken.None);
                Assert.Null(events.LastState);
            }
        }
    }
}
