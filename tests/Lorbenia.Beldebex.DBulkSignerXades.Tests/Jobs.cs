using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Lorbenia.Beldebex.DSignerSvrXades.Plugins;
using Lorbenia.Beldebex.DSignerSvrXades.Plugins.Tests;
using Org.BouncyCastle.Tsp;
using TsaServer;
using Xunit;

namespace Lorbenia.Beldebex.DBulkSignerXades.Tests
{
    // The jobs, each run by Host.Main in a child process (the PIN dialog is answered there).
    public static class Jobs
    {
        /// <summary>
        /// Setup enters this policy beside the host. Errors shows that an id not entered is refused
        /// with 138.
        /// </summary>
        public const string Policy = "urn:oid:1.2.3.4.5.6.7";
        const string Pin = "123456", Sha256 = "http://www.w3.org/2001/04/xmlenc#sha256", Text = "Ahoj svet";

        /// <summary>
        /// The constructor is run inside Answering so a PIN dialog it opens gets answered.
        /// </summary>
        static DBulkSignerXades NewSigner() => Host.Answering(() => new DBulkSignerXades(), Pin);

        static object Txt() => new TxtPlugin().CreateObject("doc1", "Text", Text, "http://www.example.org/txt", out _);

        /// <summary>
        /// Sign11 and Sign20 also take the envelope arguments; Sign takes none.
        /// </summary>
        static int Sign(DBulkSignerXades signer, string version) => Host.Answering(() =>
            version == "1.0" ? signer.Sign("Sig1", Sha256, Policy)
            : version == "1.1" ? signer.Sign11("Sig1", Sha256, Policy, "Env1", "http://www.example.org/env", "Obalka")
            : signer.Sign20("Sig1", Sha256, Policy, "Env1", "http://www.example.org/env", "Obalka"), Pin);

        public static void Configure(string slotId)
        {
            var signer = NewSigner();
            Assert.True(signer.NeedsConfiguration);
            // This call runs outside Answering, so it must return 101 without opening a modal
            // dialog, or the job would hang.
            Assert.Equal(101, signer.Sign("Sig1", Sha256, Policy));
            // Configure returns nothing, hence the 0. slotId makes frmEnumCerts load that slot.
            Host.Answering(() => { signer.Configure(); return 0; }, Pin, slotId);
            Assert.False(signer.NeedsConfiguration, signer.GetErrorDescription());
        }

        // An object of each kind, made by its plug-in's factory and signed through that plug-in.
        public static void SignXades(string version, string kind)
        {
            var signer = NewSigner();
            Assert.Equal(0, signer.AddObject(Objects.Create(kind, false)));
            Assert.True(Sign(signer, version) == 0, signer.GetErrorDescription());
            // PreserveWhitespace keeps the signed text byte for byte; reformatting it could make
            // CheckSignature fail.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(signer.GetSignedXmlWithEnvelope());
            Assert.Equal("http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v" + version, doc.DocumentElement.NamespaceURI);
            var xml = new SignedXml(doc);
            xml.LoadXml((XmlElement)doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            // With no key given, CheckSignature uses the signature's own KeyInfo. The next line
            // checks who signed.
            Assert.True(xml.CheckSignature());
            Assert.Contains("CN=LorbeniaTest", signer.GetSignerIdentification());
        }

        public static void SignAsice(string kind, string mimeType)
        {
            var signer = Host.Answering(() => new DBulkSignerXadesBp(), Pin);
            Assert.Equal(0, signer.AddObject(Objects.Create(kind, true)));
            // The Bp signer is given no policy.
            Assert.True(Host.Answering(() => signer.Sign("Sig1", Sha256, null), Pin) == 0, signer.GetErrorDescription());
            string id = Objects.BpId(kind);
            using (var zip = new ZipArchive(new MemoryStream(signer.GetSignatureWithASiCEnvelope())))
            {
                // mimetype must be the first entry, followed by the object, the signatures and the
                // manifest.
                Assert.Equal(new[] { "mimetype", id, "META-INF/signatures.xml", "META-INF/manifest.xml" }, zip.Entries.Select(e => e.FullName));
                Assert.Contains("\"" + mimeType + "\"", new StreamReader(zip.GetEntry("META-INF/manifest.xml").Open()).ReadToEnd());
                var data = new MemoryStream();
                zip.GetEntry(id).Open().CopyTo(data);
                // An xml object is digested over its C14N form, not its raw bytes.
                if (kind == "xml")
                {
                    // the XML Data Container is referenced through C14N
                    var xdc = new XmlDocument { PreserveWhitespace = true };
                    xdc.Load(new MemoryStream(data.ToArray()));
                    var c14n = new XmlDsigC14NTransform();
                    c14n.LoadInput(xdc);
                    data = (MemoryStream)c14n.GetOutput(typeof(Stream));
                }
                var doc = new XmlDocument();
                doc.Load(zip.GetEntry("META-INF/signatures.xml").Open());
                var ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
                // The Reference URI is the entry name, and its value is the Base64 SHA-256 of the
                // entry's (canonical) bytes.
                Assert.Equal(Convert.ToBase64String(SHA256.Create().ComputeHash(data.ToArray())),
                    doc.SelectSingleNode("//ds:Reference[@URI='" + id + "']/ds:DigestValue", ns).InnerText.Trim());
            }
        }

        // Signing again (a retry) lists the object once in the manifest.
        public static void SignAsiceTwice()
        {
            var signer = Host.Answering(() => new DBulkSignerXadesBp(), Pin);
            signer.AddObject(new TxtBpPlugin().CreateObject("doc1.txt", "Text", Text, "http://www.example.org/txt", out _));
            for (int i = 0; i < 2; i++)
                Assert.True(Host.Answering(() => signer.Sign("Sig1", Sha256, null), Pin) == 0, signer.GetErrorDescription());
            // Splitting on the quoted name gives one piece more than its occurrences, so 2 means
            // it is listed exactly once.
            using (var zip = new ZipArchive(new MemoryStream(signer.GetSignatureWithASiCEnvelope())))
                Assert.Equal(2, new StreamReader(zip.GetEntry("META-INF/manifest.xml").Open()).ReadToEnd().Split(new[] { "\"doc1.txt\"" }, StringSplitOptions.None).Length);
        }

        // The time stamp of the signature is asked from the TSA stand-in and embedded (XAdES-T).
        public static void TimeStamp(string asic)
        {
            using (var tsa = new TimeStampServer())
            using (var web = new WebClient())
            {
                string url = tsa.Start();
                // This is the RFC 3161 request media type.
                web.Headers[HttpRequestHeader.ContentType] = "application/timestamp-query";
                if (asic == "asic")
                {
                    var signer = Host.Answering(() => new DBulkSignerXadesBp(), Pin);
                    signer.AddObject(new TxtBpPlugin().CreateObject("doc1.txt", "Text", Text, "http://www.example.org/txt", out _));
                    Assert.Equal(0, Host.Answering(() => signer.Sign("Sig1", Sha256, null), Pin));
                    // The request names PolicyOid with a SHA-256 imprint, as allowed by Setup's
                    // tsapolicies.xml.
                    byte[] response = web.UploadData(url, signer.GetSignatureTimeStampRequest(TimeStampServer.PolicyOid, Sha256));
                    Assert.True(signer.CreateXAdESBeldebexBpT(response, tsa.Certificate.GetEncoded()) == 0, signer.GetErrorDescription());
                    Assert.NotNull(signer.GetSignatureAndTimeStampWithASiCEnvelope());
                    Assert.Contains("CN=", signer.GetTSAIdentification());
                }
                else
                {
                    var signer = NewSigner();
                    signer.AddObject(Txt());
                    Assert.Equal(0, Sign(signer, "2.0"));
                    // with a nonce, which the reply must repeat, and an extension
                    byte[] request = signer.GetSignatureTimeStampRequest(TimeStampServer.PolicyOid, Sha256, 7, true, new[] { new Extension("1.2.3.4", false, new byte[] { 5, 0 }) });
                    // The request is parsed back with BouncyCastle to prove the extension was
                    // written into it.
                    Assert.Contains("1.2.3.4", new TimeStampRequest(request).GetExtensionOids().Select(o => o.Id));
                    byte[] response = web.UploadData(url, request);
                    Assert.True(signer.CreateXAdESBeldebexT(response, tsa.Certificate.GetEncoded()) == 0, signer.GetErrorDescription());
                    Assert.Contains("SignatureTimeStamp", signer.GetSignedXmlWithEnvelopeAndTimeStamp());
                    // The time is UTC and no more than five minutes old.
                    Assert.InRange(signer.GetSignatureTimeStampTimeUtc(), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow);
                }
            }
        }

        public static void Errors()
        {
            var signer = NewSigner();
            // An unknown object type gives 133 and leaves nothing added, so the next Sign has
            // nothing to sign and returns 128.
            Assert.Equal(133, signer.AddObject(new object()));
            Assert.Equal("Neznámy typ objektu", signer.GetLastErrorMessage());
            Assert.Equal(128, Sign(signer, "2.0"));
            Assert.Contains("nothing to sign", signer.GetErrorDescription());
            signer.AddObject(Txt());
            // An object is now present, so only the policy, which was never entered, causes 138.
            Assert.Equal(138, signer.Sign("Sig1", Sha256, "urn:oid:9.9.9"));
            Assert.Equal("Nesprávna alebo neplatná politika podpisu", signer.GetLastErrorMessage());
            // GetErrorMessage maps a code without signing; 101 is the code Sign returns in
            // Configure while unconfigured.
            Assert.Equal("Podpisovač nie je nakonfigurovaný", signer.GetErrorMessage(101));
        }
    }
}
