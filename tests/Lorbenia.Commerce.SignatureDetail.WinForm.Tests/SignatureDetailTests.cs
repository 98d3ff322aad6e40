/*
 * Builds three kinds of signed file in-process and reads each back through Tools: a XAdES ZEP
 * signature, an ASiC-E container with a XAdES BP signature, and a message container that wraps the
 * XAdES. The signatures use a freshly generated RSA key, a self-issued certificate and a local
 * time-stamp server. The preview and detail controls are then driven on a WinForms message loop.
 * Static fields initialize in declaration order, so Keys exists before Certificate embeds its
 * public key and TsaUrl comes from starting Tsa. The static constructor runs after them and enters
 * the test policy. UI tests first install a forms synchronization context, then poll with WaitFor
 * while messages are pumped, and reach inner controls through Find.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Lorbenia.Commerce.SignatureDetail;
using Lorbenia.Commerce.SignatureDetail.BOC;
using Lorbenia.Commerce.SignatureDetail.WinForm.UserControls;
using Lorbenia.Commerce.SignatureDetail.WinForm.Windows;
using Lorbenia.Kep.DSigner.Xades;
using Lorbenia.Kep.DSigner.Xades.Plugins.Xml;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Lorbenia.Tests;
using Xunit;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.Tests
{
    public class SignatureDetailTests
    {
        private const string Xml = "<d:doc xmlns:d=\"urn:test:doc\"><d:text>Ahoj</d:text></d:doc>";
        private const string Xsd = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:test:doc\" elementFormDefault=\"qualified\">" +
            "<xs:element name=\"doc\"><xs:complexType><xs:sequence><xs:element name=\"text\" type=\"xs:string\" /></xs:sequence></xs:complexType></xs:element></xs:schema>";
        private const string Xsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:d=\"urn:test:doc\">" +
            "<xsl:output method=\"html\" /><xsl:template match=\"/\"><html><body><p>Formulár: <xsl:value-of select=\"d:doc/d:text\" /></p></body></html></xsl:template></xsl:stylesheet>";

        /// <summary>
        /// Generated once for the test class; both MakeCertificate and KeySigner read it, so it
        /// must stay declared above Certificate.
        /// </summary>
        private static readonly AsymmetricCipherKeyPair Keys = NewKeys();
        private static readonly byte[] Certificate = MakeCertificate();
        private static readonly TsaServer.TimeStampServer Tsa = new TsaServer.TimeStampServer();
        /// <summary>
        /// Start's return value is the address TimeStamp posts every query to; being static, the
        /// server serves all tests in the class.
        /// </summary>
        private static readonly string TsaUrl = Tsa.Start();
        private const string PolicyId = "urn:test:policy:1";

        /// <summary>XAdES ZEP signs under a policy: the test's one, entered beside the signer library as the set-up does.</summary>
        static SignatureDetailTests()
        {
            // CodeBase is a URI, so it passes through Uri.LocalPath to get a file path before the
            // directory holding the XadesSignature assembly is taken.
            DeploymentPolicy.Enter(Path.GetDirectoryName(new Uri(typeof(XadesSignature).Assembly.CodeBase).LocalPath), PolicyId);
        }

        /// <summary>A signed file as 012 previews it: the first document in the browser, both trees, and the
        /// document tree narrowing the preview and the signatures to the document clicked.</summary>
        [Theory]
        [InlineData("xades")]
        [InlineData("asice")]
        [InlineData("container")]
        public void PreviewShowsDocumentAndSignatureTrees(string format)
        {
            // "asice" reads an ASiC-E zip and "xades" the XAdES XML as UTF-8 bytes; any other
            // value reads the message container wrapping that XAdES. All three go through the same
            // Tools call.
            SignatureDescription description = format == "asice" ? new Tools(SignAsic()).GetDocumentSignatureDetail()
                : format == "xades" ? new Tools(Encoding.UTF8.GetBytes(SignXades())).GetDocumentSignatureDetail() : new Tools(MessageContainer()).GetDocumentSignatureDetail();
            Assert.Empty(description.Errors);
            // Order matters: docs[0] must be the XML form and docs[1] the text, because later
            // steps index documents and tree nodes by position.
            Assert.Contains("xml", description.SignedDocuments[0].MimeType);
            Assert.StartsWith("text/plain", description.SignedDocuments[1].MimeType);

            UseFormsContext();
            using (Form form = new Form())
            {
                var fileBrowser = new FileBrowser(new Popup.FilePreviewForm()) { Dock = DockStyle.Fill };
                var documentTree = new DocumentTree { Dock = DockStyle.Left };
                var signatureTree = new SignatureTree { Dock = DockStyle.Right };
                form.Controls.AddRange(new Control[] { fileBrowser, documentTree, signatureTree });
                form.Show();
                List<Document> docs = description.SignedDocuments;
                // The XSLT is passed only for the XAdES-based formats, and the wait below expects
                // the template's "Formulár: " prefix only then.
                fileBrowser.Update(docs[0], format == "asice" ? null : Xsl);
                documentTree.CreateTree(docs, docs.First());
                signatureTree.CreateTree(docs);
                // The trees are filled before Attach, so a later click on the document tree
                // narrows both the browser and the signature tree.
                documentTree.Attach(fileBrowser);
                documentTree.Attach(signatureTree);

                // Loading runs in the background, so the browser text is polled rather than read
                // at once.
                WaitFor(() => Shown(fileBrowser).Contains(format == "asice" ? "Ahoj" : "Formulár: Ahoj"));
                var treeList = Find<DevExpress.XtraTreeList.TreeList>(documentTree);
                // Only the message container adds a third child, the attachment priloha.txt, under
                // the form's root node.
                Assert.Equal(format == "container" ? new[] { "Formulár", "Text", "priloha.txt" } : new[] { "Formulár", "Text" },
                    treeList.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeNode signature = Find<TreeView>(signatureTree).Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Podpis: Test Signer", signature.Text);
                // The time-stamp node text is compared against today's local date in dd.MM.yyyy,
                // matching the stamp the local server issued during SignXades.
                Assert.StartsWith("Časová pečiatka: " + DateTime.Now.ToString("dd.MM.yyyy"), signature.Nodes[0].Text);

                // A click on the text document shows it and the signatures over it.
                var bounds = treeList.Nodes[0].Nodes[1].Bounds;
                // OnMouseDown is protected on Control, so reflection calls it on the TreeList with
                // a left-button press 2 pixels inside the second child node's bounds, which acts
                // as a click on the text document.
                typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(treeList, new object[] { new MouseEventArgs(MouseButtons.Left, 1, bounds.X + 2, bounds.Y + 2, 0) });
                WaitFor(() => Shown(fileBrowser) == "Hello text");
                // After narrowing, exactly one signature node is left, the one covering the text
                // document.
                Assert.Single(Find<TreeView>(signatureTree).Nodes);
            }
        }

        /// <summary>A message container (as 012 extracts it from a message) with the signed document and an attachment.</summary>
        private static string MessageContainer()
        {
            var container = new Lorbenia.Beldebex.DSigXadesExtender.MessageContainer();
            container.Initialize("m1", "sender", "recipient", "type", "subject", "", "");
            // The XAdES travels base64-encoded as the FORM object with the xades_zep MIME type;
            // Tools has to unwrap it from the container.
            container.AddBase64Object("o1", "podpis.xml", "", "FORM", 1, "application/x-xades_zep", Convert.ToBase64String(Encoding.UTF8.GetBytes(SignXades())));
            container.AddBase64Object("o2", "priloha.txt", "", "ATTACHMENT", 0, "text/plain", Convert.ToBase64String(Encoding.UTF8.GetBytes("Príloha")));
            return container.GetMessageContainer();
        }

        /// <summary>
        /// Selecting the signature node must show only the signature detail, and selecting its
        /// first child only the time-stamp detail; each detail is read back as a label-to-value
        /// map.
        /// </summary>
        [Fact]
        public void SignatureDetailWindowShowsSignatureAndTimeStamp()
        {
            UseFormsContext();
            List<Document> docs = new Tools(Encoding.UTF8.GetBytes(SignXades())).GetDocumentSignatureDetail().SignedDocuments;
            using (var window = new SignatureDetailWindow(docs))
            {
                window.Show();
                TreeView tree = Find<TreeView>(Find<SignatureTree>(window));
                var signatureDetail = Find<SignatureDetailControl>(window);
                var timeStampDetail = Find<TimeStampDetailControl>(window);

                // The asserts follow the assignment with no WaitFor, so the visibility switch is
                // expected to happen during the selection change itself.
                tree.SelectedNode = tree.Nodes[0];
                Assert.True(signatureDetail.Visible);
                Assert.False(timeStampDetail.Visible);
                var rows = Rows(signatureDetail);
                Assert.Equal("Test Signer", rows["Podpisovateľ"]);
                Assert.Contains("xades_beldebex/v2.0", rows["Formát podpisu"]);
                // One time stamp: the one CreateXAdESBeldebexT added in SignXades.
                Assert.Equal("1", rows["Počet časových pečiatok"]);

                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Assert.False(signatureDetail.Visible);
                Assert.True(timeStampDetail.Visible);
                rows = Rows(timeStampDetail);
                Assert.Equal("TSA stand-in", rows["Vydavateľ časovej pečiatky"]);
                Assert.Equal("SignatureTimeStamp", rows["Druh časovej pečiatky"]);
                // The stamp time is parsed as local dd.MM.yyyy HH:mm:ss; Duration makes the
                // difference absolute, so it must lie within five minutes on either side of now.
                Assert.True((DateTime.Now - DateTime.ParseExact(rows["Čas časovej pečiatky"], "dd.MM.yyyy HH:mm:ss", null)).Duration() < TimeSpan.FromMinutes(5));
            }
        }

        /// <summary>The PAdES position 012 hands in is drawn on the PDF shown and read back from it; the square alone may
        /// be moved, the PDF's own annotations stay as they are.</summary>
        [Fact]
        public void PdfPreviewShowsAndReturnsVisibleSignaturePosition()
        {
            UseFormsContext();
            var pdf = new PdfSharp.Pdf.PdfDocument();
            // The page carries one web-link annotation at (10, 10, 50, 20), which becomes
            // annotation 0 and must stay read-only.
            pdf.AddPage().AddWebLink(new PdfSharp.Pdf.PdfRectangle(new PdfSharp.Drawing.XRect(10, 10, 50, 20)), "https://example.test");
            var ms = new MemoryStream();
            // The false argument leaves the MemoryStream open, so ToArray can still read it below.
            pdf.Save(ms, false);
            using (Form form = new Form())
            {
                var fileBrowser = new FileBrowser { Dock = DockStyle.Fill };
                form.Controls.Add(fileBrowser);
                form.Show();
                // The position is set before Update, so the square is drawn when the PDF loads:
                // page 1, corners (50, 60) and (250, 110).
                fileBrowser.ShowPadesSignatureVisualisation(new PadesVisualisation(1, 50, 60, 250, 110));
                fileBrowser.Update(new Document { ID = "a.pdf", MimeType = "application/pdf", ByteData = ms.ToArray() });
                WaitFor(() => fileBrowser.GetActualPDFDocument() != null);
                PadesVisualisation position = fileBrowser.GetSquareAnnotation();
                // The five numbers come back unchanged, so drawing and reading the square apply no
                // net coordinate shift.
                Assert.Equal(new double[] { 1, 50, 60, 250, 110 }, new[] { position.PageNumber, position.TopLeftX, position.TopLeftY, position.BottomRightX, position.BottomRightY });
                var page = fileBrowser.GetActualPDFDocument().GetPage(1);
                var canEdit = Find<pdftron.PDF.PDFViewCtrl>(fileBrowser).EditPermissionHandler;
                // The viewer's edit check returns false for annotation 0, the PDF's own link, and
                // true for annotation 1, the square the browser added.
                Assert.Equal(new[] { false, true }, new[] { canEdit(pdftron.PDF.PageAnnots.GetAnnot(page, 0), null), canEdit(pdftron.PDF.PageAnnots.GetAnnot(page, 1), null) });
            }
        }

        /// <summary>A type the preview can't show is named on the info page as the document declares it. So is a TIFF,
        /// which a browser with a popup hands to the system's viewer, in a browser made without one.</summary>
        [Fact]
        public void InfoPageNamesTheDeclaredMimeType()
        {
            UseFormsContext();
            using (Form form = new Form())
            {
                var fileBrowser = new FileBrowser { Dock = DockStyle.Fill };
                form.Controls.Add(fileBrowser);
                form.Show();
                // The declared type is echoed verbatim in the info text, parameters, quotes and
                // angle brackets included.
                fileBrowser.Update(new Document { ID = "a.bin", MimeType = "application/octet-stream; name=\"<bez názvu>\"", ByteData = new byte[] { 1 } });
                Assert.Equal("Dokument typu application/octet-stream; name=\"<bez názvu>\" nie je možné zobraziť v náhľade.", Shown(fileBrowser));

                // bgWorker is private, so reflection fetches it to observe when the TIFF load
                // finishes.
                var worker = (System.ComponentModel.BackgroundWorker)typeof(FileBrowser)
                    .GetField("bgWorker", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(fileBrowser);
                // Mono drops an error thrown in the browser's completion handler: one added after it shows the load ended
                bool completed = false;
                worker.RunWorkerCompleted += (s, e) => completed = true;
                // This browser is made without a popup, so a TIFF falls back to the same info page
                // as any unknown type.
                fileBrowser.Update(new Document { ID = "a.tif", MimeType = "image/tiff", ByteData = new byte[] { 0x49, 0x49, 0x2A, 0 } });
                // The worker is polled until idle; completed then shows the browser's own
                // completion handler returned normally.
                WaitFor(() => !worker.IsBusy);
                Assert.True(completed);
                Assert.Equal("Dokument typu image/tiff nie je možné zobraziť v náhľade.", Shown(fileBrowser));
            }
        }

        /// <summary>
        /// Each input must yield errors and no signed documents: PDF header text without a
        /// signature, bare unsigned XML, and bytes that start like a zip local header but are no
        /// container.
        /// </summary>
        [Theory]
        [InlineData("%PDF-1.4 unsigned")]
        [InlineData("<d:doc xmlns:d=\"urn:test:doc\"><d:text>Ahoj</d:text></d:doc>")]
        [InlineData("PK\u0003\u0004 not a container")]
        public void UnsignedOrUnreadableFilesGiveErrors(string content)
        {
            SignatureDescription description = new Tools(Encoding.UTF8.GetBytes(content)).GetDocumentSignatureDetail();
            Assert.NotEmpty(description.Errors);
            Assert.Empty(description.SignedDocuments);
        }

        /// <summary>
        /// Order is required: signer, then objects, then Sign20 under the policy with the
        /// certificate, then the time-stamp request built from that signature. Only after the stamp
        /// is added is the enveloped XML returned.
        /// </summary>
        private static string SignXades()
        {
            var xades = new XadesSignature();
            xades.SetSigner(new KeySigner());
            xades.AddXmlObject("Form", "Formulár", Xml, Xsd, "urn:test:doc", "http://test/doc.xsd", Xsl, "http://test/doc.xsl");
            xades.AddTxtObject("Text", "Text", "Hello text", "http://test/txt");
            xades.Sign20("Sig1", null, PolicyId, Certificate, "Env1", "http://test/env", "Envelope");
            // The TSA's reply and its DER certificate are embedded as the signature time stamp
            // counted in the detail window.
            xades.CreateXAdESBeldebexT(TimeStamp(xades.GetSignatureTimeStampRequest(null, null)), Tsa.Certificate.GetEncoded());
            return xades.GetSignedXmlWithEnvelopeAndTimeStamp();
        }

        private static byte[] SignAsic()
        {
            // Same flow as SignXades for the BP format; Sign gets no policy, and the result is an
            // ASiC-E zip.
            var bp = new XadesBpSignature();
            bp.SetSigner(new KeySigner());
            bp.AddXmlBpObject("doc.xml", "Formulár", "http://test/doc", Xml, "http://test/doc", "1.0", Xsd, "http://test/doc.xsd", Xsl, "http://test/doc.xsl",
                "TXT", "sk", "http://test/env", false, XmlDataContainer.XDC_NAMESPACE_URI_V1_1);
            bp.AddTxtBpObject("note.txt", "Text", "Hello text", "http://test/txt");
            bp.Sign("Sig1", null, null, Certificate);
            bp.CreateXAdESBeldebexBpT(TimeStamp(bp.GetSignatureTimeStampRequest(null, null)), Tsa.Certificate.GetEncoded());
            return bp.GetSignatureAndTimeStampWithASiCEnvelope();
        }

        /// <summary>
        /// An RFC 3161 query posted with the time-stamp-query content type; WebClient.UploadData
        /// uses POST, and the reply bytes are returned untouched.
        /// </summary>
        private static byte[] TimeStamp(byte[] request)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/timestamp-query";
                return client.UploadData(TsaUrl, request);
            }
        }

        private static AsymmetricCipherKeyPair NewKeys()
        {
            var gen = new RsaKeyPairGenerator();
            // A 2048-bit RSA key from fresh randomness, so keys and signatures differ on every
            // run.
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            return gen.GenerateKeyPair();
        }

        private static byte[] MakeCertificate()
        {
            var certGen = new X509V3CertificateGenerator();
            // UTC ticks as the serial number give each run a distinct certificate serial.
            certGen.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            certGen.SetIssuerDN(new X509Name("CN=Test Signer, O=Test"));
            // Issuer equals subject, so the certificate is self-issued; its CN "Test Signer" is
            // the name the trees and details display.
            certGen.SetSubjectDN(new X509Name("CN=Test Signer, O=Test"));
            // Valid from two days before now to a year ahead, so it is current when signing
            // happens.
            certGen.SetNotBefore(DateTime.UtcNow.AddDays(-2));
            certGen.SetNotAfter(DateTime.UtcNow.AddDays(365));
            certGen.SetPublicKey(Keys.Public);
            // Key usage is marked critical and limited to non-repudiation and digital signature.
            certGen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.NonRepudiation | KeyUsage.DigitalSignature));
            // Self-signed with the same key pair using SHA-256 with RSA; the DER encoding is
            // returned.
            return certGen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", Keys.Private)).GetEncoded();
        }

        /// <summary>Signs the prepared DigestInfo with PKCS#1 v1.5, as a token does.</summary>
        private class KeySigner : Lorbenia.Kep.DSigner.Signers.ISigner
        {
            public void SignHash(byte[] certificateData, byte[] dataToSign, out byte[] signatureValue)
            {
                // The blinded RSA engine wrapped in PKCS#1 encoding, initialized for encryption
                // with a private key, produces the type-1 padded signature block over the given
                // bytes.
                var rsa = new Pkcs1Encoding(new RsaBlindedEngine());
                rsa.Init(true, Keys.Private);
                signatureValue = rsa.ProcessBlock(dataToSign, 0, dataToSign.Length);
            }
        }

        /// <summary>The background work of the preview reports back through the forms message loop.</summary>
        private static void UseFormsContext()
        {
            // Set on the test thread so BackgroundWorker completions post back to it and run when
            // WaitFor pumps messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Checks every 20 ms for up to 30 seconds; DoEvents runs the posted callbacks in
            // between, and the assert fails the test on timeout.
            for (DateTime end = DateTime.Now.AddSeconds(30); !condition(); Thread.Sleep(20))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
            }
        }

        /// <summary>The text the preview shows (the browser's page text, where there is no browser engine).</summary>
        private static string Shown(FileBrowser fileBrowser)
        {
            return Find<DocumentBrowser>(fileBrowser).DocumentText;
        }

        private static Dictionary<string, string> Rows(Control detail)
        {
            // The first column's text becomes the key and the second column the value; a repeated
            // label makes ToDictionary throw.
            return Find<ListView>(detail).Items.Cast<ListViewItem>().ToDictionary(i => i.Text, i => i.SubItems[1].Text);
        }

        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                // Depth-first in pre-order: a direct child of type T is returned before anything
                // nested inside it, and null comes back when nothing matches.
                T found = c as T ?? Find<T>(c);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
