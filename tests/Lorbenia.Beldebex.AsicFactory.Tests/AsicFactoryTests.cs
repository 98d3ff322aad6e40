using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Ess;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Generators;
using Lorbenia.Beldebex.BCCrypto.Crypto.Operators;
using Lorbenia.Beldebex.BCCrypto.Crypto.Parameters;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using Lorbenia.Beldebex.BCCrypto.Utilities.Collections;
using Lorbenia.Beldebex.BCCrypto.X509;
using Xunit;
using CmsAttribute = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Attribute;
using CmsAttributeTable = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.AttributeTable;

namespace Lorbenia.Beldebex.AsicFactory.Tests
{
    // Containers are made here by hand: ZipStorer, a CMS from BouncyCastle, a XAdES signature from SignedXml.
    public class AsicFactoryTests
    {
        const string AsicE = "application/vnd.etsi.asic-e+zip", AsicS = "application/vnd.etsi.asic-s+zip";
        static readonly AsymmetricCipherKeyPair Keys;
        static readonly X509Certificate Cert;
        static readonly byte[] Text = Utf8("signed text");
        static readonly byte[] CadesAsicS;

        static AsicFactoryTests()
        {
            var gen = new RsaKeyPairGenerator();
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            Keys = gen.GenerateKeyPair();
            var cg = new X509V3CertificateGenerator();
            var name = new X509Name("CN=Signer, O=Test");
            cg.SetSerialNumber(BigInteger.Two);
            cg.SetIssuerDN(name);
            cg.SetSubjectDN(name);
            cg.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            cg.SetNotAfter(DateTime.UtcNow.AddYears(1));
            cg.SetPublicKey(Keys.Public);
            // one certificate for everything, so it also carries the time-stamping usage a TSA needs
            cg.AddExtension(X509Extensions.ExtendedKeyUsage, true, new ExtendedKeyUsage(KeyPurposeID.id_kp_timeStamping));
            Cert = cg.Generate(new Asn1SignatureFactory("SHA256WITHRSA", Keys.Private));
            // This is built last because Cms needs Keys and Cert. Text is set by its field
            // initializer, which runs before this constructor body.
            CadesAsicS = Zip(AsicS, ("doc.txt", Text), ("META-INF/signature.p7s", Cms(Text)));
        }

        static byte[] Zip(string mimetype, params (string Name, byte[] Data)[] entries)
        {
            var outStrm = new MemoryStream();
            ZipStorer zip = ZipStorer.Create(outStrm, "");
            // ASiC requires mimetype as the first entry, stored uncompressed, so a reader finds
            // the container type at a fixed place. The data entries may be deflated.
            zip.AddStream(ZipStorer.Compression.Store, "mimetype", new MemoryStream(Encoding.ASCII.GetBytes(mimetype)), DateTime.Now, "");
            foreach (var e in entries)
                zip.AddStream(ZipStorer.Compression.Deflate, e.Name, new MemoryStream(e.Data), DateTime.Now, "");
            zip.Close();
            return outStrm.ToArray();
        }

        static byte[] Utf8(string text) => Encoding.UTF8.GetBytes(text);

        /// <summary>
        /// The "/" entry carries the container's own media type; with no files given, only that
        /// entry is written.
        /// </summary>
        static byte[] OdfManifest(params string[] files)
        {
            var sb = new StringBuilder("<manifest:manifest xmlns:manifest=\"urn:oasis:names:tc:opendocument:xmlns:manifest:1.0\" manifest:version=\"1.2\">"
                + "<manifest:file-entry manifest:full-path=\"/\" manifest:media-type=\"" + AsicE + "\"/>");
            foreach (string f in files)
                sb.Append("<manifest:file-entry manifest:full-path=\"" + f + "\" manifest:media-type=\"text/plain\"/>");
            return Utf8(sb.Append("</manifest:manifest>").ToString());
        }

        // META-INF/signatures.xml: one detached XAdES signature over the data file.
        static byte[] XadesSignatures(string sigId, string file, byte[] data, bool wrongCertDigest = false)
        {
            // Whitespace is kept so the document, when read back, canonicalizes to what was
            // signed.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml("<asic:XAdESSignatures xmlns:asic=\"" + AsicFactoryBase.AsicNs + "\"/>");
            var sx = new SignedXml(doc) { SigningKey = DotNetUtilities.ToRSA((RsaPrivateCrtKeyParameters)Keys.Private) };
            sx.Signature.Id = sigId;
            sx.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            // This is a detached reference: the digest is over the entry's bytes and Uri is the
            // entry name in the container. Its Id is what DataObjectFormat's ObjectReference
            // points back to.
            sx.AddReference(new Reference(new MemoryStream(data)) { Uri = file, Id = sigId + "-ref", DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256" });
            sx.KeyInfo.AddClause(new KeyInfoX509Data(Cert.GetEncoded()));
            byte[] certDigest = SHA256.Create().ComputeHash(Cert.GetEncoded());
            // Flipping one bit keeps the digest's length and base64 form, so the only difference
            // is its disagreement with the certificate in KeyInfo.
            if (wrongCertDigest)
                certDigest[0] ^= 1;
            var qp = new XmlDocument();
            // Target points at the signature Id set above; the two must stay equal.
            qp.LoadXml("<xades:QualifyingProperties xmlns:xades=\"" + AsicFactoryBase.XadesNs + "\" xmlns:ds=\"" + AsicFactoryBase.DsNs + "\" Target=\"#" + sigId + "\">"
                + "<xades:SignedProperties><xades:SignedSignatureProperties><xades:SigningCertificate><xades:Cert><xades:CertDigest>"
                + "<ds:DigestMethod Algorithm=\"http://www.w3.org/2001/04/xmlenc#sha256\"/><ds:DigestValue>" + Convert.ToBase64String(certDigest) + "</ds:DigestValue>"
                + "</xades:CertDigest></xades:Cert></xades:SigningCertificate></xades:SignedSignatureProperties>"
                + "<xades:SignedDataObjectProperties><xades:DataObjectFormat ObjectReference=\"#" + sigId + "-ref\"><xades:MimeType>text/plain</xades:MimeType>"
                + "</xades:DataObjectFormat></xades:SignedDataObjectProperties></xades:SignedProperties></xades:QualifyingProperties>");
            // It is fully qualified because the factory's own DataObject is the one the tests use
            // unqualified.
            sx.AddObject(new System.Security.Cryptography.Xml.DataObject { Data = qp.ChildNodes });
            sx.ComputeSignature();
            // SignedXml.GetXml returns an element owned by another XmlDocument, so it has to be
            // imported before it can be appended here.
            doc.DocumentElement.AppendChild(doc.ImportNode(sx.GetXml(), true));
            return Utf8(doc.OuterXml);
        }

        static byte[] XadesAsicE(string sigId, string file, string text)
        {
            byte[] data = Utf8(text);
            return Zip(AsicE, (file, data), ("META-INF/manifest.xml", OdfManifest(file)), ("META-INF/signatures.xml", XadesSignatures(sigId, file, data)));
        }

        // detached CAdES with the signing-certificate-v2 attribute the parser looks the signer up by
        static byte[] Cms(byte[] data)
        {
            // The ESS certificate ID carries the certificate's SHA-256 with its issuer and serial,
            // and these must agree with Cert for the parser to find the signer.
            var essCert = new SigningCertificateV2(new EssCertIDv2(DigestUtilities.CalculateDigest("SHA-256", Cert.GetEncoded()),
                new IssuerSerial(new GeneralNames(new GeneralName(Cert.IssuerDN)), new DerInteger(Cert.SerialNumber))));
            var signedAttrs = new CmsAttributeTable(new Asn1EncodableVector(new CmsAttribute(PkcsObjectIdentifiers.IdAASigningCertificateV2, new DerSet(essCert))));
            var gen = new CmsSignedDataGenerator();
            gen.AddSigner(Keys.Private, Cert, CmsSignedGenerator.DigestSha256, new DefaultSignedAttributeTableGenerator(signedAttrs), null);
            gen.AddCertificates(CollectionUtilities.CreateStore(new[] { Cert }));
            // false leaves the content out of the CMS; the data travels as its own entry in the
            // container.
            return gen.Generate(new CmsProcessableByteArray(data), false).GetEncoded();
        }

        /// <summary>
        /// BouncyCastle's TimeStampTokenGenerator refuses a certificate whose time-stamping
        /// extended key usage is missing or not critical, so the static constructor adds that usage
        /// as critical. The token covers the SHA-256 digest of data.
        /// </summary>
        static byte[] TimeStampToken(byte[] data)
        {
            var gen = new TimeStampTokenGenerator(Keys.Private, Cert, TspAlgorithms.Sha256, "1.2.3.4.1");
            gen.SetCertificates(CollectionUtilities.CreateStore(new[] { Cert }));
            var requestGen = new TimeStampRequestGenerator();
            requestGen.SetCertReq(true);
            var request = requestGen.Generate(TspAlgorithms.Sha256, DigestUtilities.CalculateDigest("SHA-256", data));
            return gen.Generate(request, BigInteger.One, DateTime.UtcNow).GetEncoded();
        }


        /// <summary>
        /// This fails here with the factory's message if the container could not be opened, so
        /// later asserts always run on a loaded container.
        /// </summary>
        static AsicFactory Load(byte[] asic)
        {
            var factory = new AsicFactory();
            factory.Initialize("test", asic);
            Assert.True(factory.IsInitialized(), factory.ErrorMessage);
            return factory;
        }

        static AsicFactory Empty()
        {
            var factory = new AsicFactory();
            factory.Initialize("test");
            return factory;
        }

        [Fact]
        public void Initialize_loads_cades_asic_s_from_bytes_and_xades_asic_e_from_base64()
        {
            Assert.Equal(AsicType.ASiC_S_CMS, Load(CadesAsicS).GetType());

            var factory = new AsicFactory();
            factory.Initialize("test", Convert.ToBase64String(XadesAsicE("S1", "doc.txt", "hello")), "doc.asice");
            Assert.True(factory.IsInitialized(), factory.ErrorMessage);
            Assert.Equal(AsicType.ASIC_E_XADES, factory.GetType());
        }

        [Fact]
        public void CheckContainer_accepts_good_containers()
        {
            Assert.Equal(0, Load(CadesAsicS).CheckContainer());
            var factory = Load(XadesAsicE("S1", "doc.txt", "hello"));
            Assert.True(0 == factory.CheckContainer(), factory.ErrorMessage);
        }

        [Fact]
        public void CheckContainer_rejects_a_wrong_signing_certificate_digest()
        {
            byte[] data = Utf8("hello");
            var factory = Load(Zip(AsicE, ("doc.txt", data), ("more.txt", data), ("META-INF/manifest.xml", OdfManifest("doc.txt", "more.txt")),
                ("META-INF/signatures.xml", XadesSignatures("S1", "doc.txt", data, wrongCertDigest: true))));
            Assert.Equal(101, factory.CheckContainer());
            Assert.Contains("Inconsistent KeyInfo and SigningCertificate", factory.ErrorMessage);
        }

        [Fact]
        public void GetInfo_describes_signatures_and_objects_as_xml_and_json()
        {
            var factory = Load(XadesAsicE("S1", "doc.txt", "hello"));
            string xml = factory.GetInfo(0), json = factory.GetInfo(1);
            Assert.Contains("<Type>4</Type>", xml);
            Assert.Contains("<ObjectPathName>doc.txt</ObjectPathName>", xml);
            Assert.Contains("\"Type\":4", json);
            Assert.Contains("\"SignatureId\":\"S1\"", json);

            SignatureInfo cades = Load(CadesAsicS).GetInfo().SignatureInfoList[0];
            Assert.Equal("META-INF/signature.p7s", cades.SignaturePathName);
            Assert.Equal("text/plain", cades.SignedObjectInfoList[0].MimeType); // from mimetypes.xml
            Assert.Equal(Convert.ToBase64String(Cert.GetEncoded()), cades.X509CertificateDataBase64);
        }

        [Fact]
        public void JoinContainers_merges_two_xades_containers()
        {
            // The signature Ids and file names are distinct. The refusal test below shows that a
            // shared Id or a shared file name is turned down.
            int result = Empty().JoinContainers(XadesAsicE("S1", "a.txt", "A"), XadesAsicE("S2", "b.txt", "B"), out byte[] joined);
            Assert.Equal(0, result);

            var factory = Load(joined);
            Assert.Equal(AsicType.ASiC_E_XAdES, factory.GetType());
            Assert.True(0 == factory.CheckContainer(), factory.ErrorMessage);
            AsicInfo info = factory.GetInfo();
            Assert.Equal(2, info.SignatureInfoList.Count);
            Assert.Empty(info.UnsignedObjectInfoList);
        }

        [Fact]
        public void Cades_signature_is_read_and_replaced()
        {
            var factory = Load(CadesAsicS);
            Assert.Equal(0, factory.GetCadesSignature("META-INF/signature.p7s", true, out Signature signature));
            Assert.Equal(AsicType.ASiC_S_CMS, signature.Type);
            Assert.Equal(Text, signature.DataObjects[0].FileData);

            byte[] other = Cms(Text);
            Assert.Equal(0, factory.ReplaceCMS("META-INF/signature.p7s", other, out byte[] replaced));
            Load(replaced).GetCadesSignature("META-INF/signature.p7s", false, out signature);
            Assert.Equal(other, signature.CmsStructure);
        }

        [Fact]
        public void Time_stamp_containers_are_built_and_read()
        {
            Assert.Equal(0, Empty().CreateTimeStampAsicS(TimeStampToken(Text), new DataObject("text/plain", "doc.txt", Text), out byte[] asicS));
            var loaded = Load(asicS);
            Assert.Equal(AsicType.ASiC_S_CMS, loaded.GetType());
            Assert.Equal(0, loaded.CheckContainer());

            var factory = Empty();
            // The token has to be made over the manifest bytes Prepare returns, not over the data.
            // guid is handed back to Finalize along with it.
            Assert.Equal(0, factory.PrepareTimeStampAsicE("SHA-256", new System.Collections.Generic.List<DataObject> { new DataObject("text/plain", "doc.txt", Text) }, out byte[] manifest, out string guid));
            Assert.Equal(0, factory.FinalizeTimeStampAsicE(TimeStampToken(manifest), guid, out byte[] asicE));
            loaded = Load(asicE);
            Assert.Equal(AsicType.ASiC_E_CMS, loaded.GetType());
            Assert.True(0 == loaded.CheckContainer(), loaded.ErrorMessage);
            Assert.NotNull(loaded.GetInfo().SignatureInfoList[0].Time);
        }

        [Fact]
        public void Failed_signing_leaves_no_data_or_manifest_behind()
        {
            var doc = new DataObject("text/plain", "doc.txt", Text);
            var certs = new System.Collections.Generic.List<byte[]> { Cert.GetEncoded() };
            // the HSM signing service is not part of this build, so signing fails
            var factory = Empty();
            Assert.NotEqual(0, factory.CreateCadesSignatureAsicE("SHA-256", null, certs, null, "user", "password", new System.Collections.Generic.List<DataObject> { doc }, out byte[] _));
            // This reuses the factory after the failed signing. Anything the failure left behind
            // would end up in this container and show in CheckContainer below.
            Assert.Equal(0, factory.PrepareTimeStampAsicE("SHA-256", new System.Collections.Generic.List<DataObject> { doc }, out byte[] manifest, out string guid));
            Assert.Equal(0, factory.FinalizeTimeStampAsicE(TimeStampToken(manifest), guid, out byte[] asicE));
            var loaded = Load(asicE);
            Assert.True(0 == loaded.CheckContainer(), loaded.ErrorMessage);

            factory = Empty();
            Assert.NotEqual(0, factory.CreateCadesSignatureAsicS("SHA-256", null, certs, null, "user", "password", doc, out byte[] _));
            Assert.Equal(0, factory.CreateTimeStampAsicS(TimeStampToken(Text), doc, out byte[] asicS));
        }

        [Fact]
        public void Version_and_calls_before_Initialize()
        {
            var factory = new AsicFactory();
            Assert.StartsWith("{\"name\":\"ASiCFactory .NET\"", factory.GetVersion());
            // Before Initialize, CheckContainer returns a code and GetInfo returns null with a
            // message naming the call and its argument; neither throws.
            Assert.Equal(102, factory.CheckContainer());
            Assert.Null(factory.GetInfo(1));
            Assert.Contains("GetInfo 1", factory.ErrorMessage);
        }

        public static TheoryData<byte[], int> BrokenContainers()
        {
            byte[] data = Utf8("hello");
            byte[] signatures = XadesSignatures("S1", "doc.txt", data);
            // It references the signature.p7s stored with it, and its DigestValue cannot be
            // base64-decoded.
            string badManifest = "<asic:ASiCManifest xmlns:asic=\"" + AsicFactoryBase.AsicNs + "\" xmlns:ds=\"" + AsicFactoryBase.DsNs + "\">"
                + "<asic:SigReference URI=\"META-INF/signature.p7s\"/><asic:DataObjectReference URI=\"doc.txt\">"
                + "<ds:DigestMethod Algorithm=\"http://www.w3.org/2001/04/xmlenc#sha256\"/><ds:DigestValue>not base64</ds:DigestValue></asic:DataObjectReference></asic:ASiCManifest>";
            // Each row is a container with one defect and the code CheckContainer must return. In
            // order: no manifest; a file the manifest does not list; a manifest with no files and
            // no data; a manifest with no entries, not even "/"; signatures.xml holding no
            // signature; an ASiC manifest whose digest is not base64; an ASiC-S with both a CAdES
            // and a XAdES signature file.
            return new TheoryData<byte[], int>
            {
                { Zip(AsicE, ("doc.txt", data), ("META-INF/signatures.xml", signatures)), 17 },
                { Zip(AsicE, ("doc.txt", data), ("other.txt", data), ("META-INF/manifest.xml", OdfManifest("doc.txt")), ("META-INF/signatures.xml", signatures)), 19 },
                { Zip(AsicE, ("META-INF/manifest.xml", OdfManifest()), ("META-INF/signatures.xml", signatures)), 8 },
                { Zip(AsicE, ("doc.txt", data), ("META-INF/manifest.xml", Utf8("<manifest:manifest xmlns:manifest=\"urn:oasis:names:tc:opendocument:xmlns:manifest:1.0\"/>")), ("META-INF/signatures.xml", signatures)), 18 },
                { Zip(AsicE, ("doc.txt", data), ("META-INF/manifest.xml", OdfManifest("doc.txt")), ("META-INF/signatures.xml", Utf8("<asic:XAdESSignatures xmlns:asic=\"" + AsicFactoryBase.AsicNs + "\"/>"))), 6 },
                { Zip(AsicE, ("doc.txt", data), ("META-INF/ASiCManifest.xml", Utf8(badManifest)), ("META-INF/signature.p7s", Cms(data))), 7 },
                { Zip(AsicS, ("doc.txt", data), ("META-INF/signature.p7s", Cms(data)), ("META-INF/signatures.xml", signatures)), 5 },
            };
        }

        [Theory]
        [MemberData(nameof(BrokenContainers))]
        public void CheckContainer_reports_broken_containers(byte[] asic, int code)
        {
            // Load asserts initialization, so every broken container must still open; its defect
            // shows only in CheckContainer.
            var factory = Load(asic);
            // This uses Assert.True rather than Assert.Equal so that a wrong code reports the
            // factory's ErrorMessage.
            Assert.True(code == factory.CheckContainer(), factory.ErrorMessage);
        }

        [Fact]
        public void JoinContainers_refuses_incompatible_containers()
        {
            // JoinContainers is meant for a factory initialized without a container. An
            // uninitialized one gives 102 and one holding a container gives 103.
            Assert.Equal(102, new AsicFactory().JoinContainers(CadesAsicS, CadesAsicS, out byte[] _));
            Assert.Equal(103, Load(CadesAsicS).JoinContainers(CadesAsicS, CadesAsicS, out byte[] _));
            Assert.Equal(103, Empty().JoinContainers("", "", out string _));
            // A CAdES ASiC-S cannot join a XAdES ASiC-E, and a refused join hands back null.
            Assert.Equal(13, Empty().JoinContainers(CadesAsicS, XadesAsicE("S1", "doc.txt", "hello"), out byte[] joined));
            Assert.Null(joined);
            Assert.Equal(10, Empty().JoinContainers(XadesAsicE("S1", "a.txt", "A"), XadesAsicE("S1", "b.txt", "B"), out joined));
            Assert.Equal(11, Empty().JoinContainers(XadesAsicE("S1", "a.txt", "A"), XadesAsicE("S2", "a.txt", "other"), out joined));
        }
    }
}
