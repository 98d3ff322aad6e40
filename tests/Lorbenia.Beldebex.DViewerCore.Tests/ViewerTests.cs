/*
 * Tests the viewers in one process: the WinForms control ucMain, the AuthorizationInfo reader used
 * by the WPF viewer, Localizer, CacheManager and TimestampService. Static setup runs once for the
 * class. It makes a fresh data folder, copies the viewer's configuration files, enters the
 * deployment policy, generates an RSA key and a self-signed certificate, and starts a local time
 * stamp server. The Sign helpers build XAdES, ASiC-E and CAdES documents with KeySigner, and the
 * XAdES ones are stamped over HTTP by that server. Open builds ucMain inside Answer, which closes
 * every modal dialog and keeps its text. Tests then check the tree nodes and that no box appeared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewerCore.Cache;
using Lorbenia.Beldebex.DViewerCore.UIControls;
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
using Parameters = Lorbenia.Beldebex.DViewerCore.Utils.Parameters;

namespace Lorbenia.Beldebex.DViewerCore.Tests
{
    public class ViewerTests
    {
        private const string Xml = "<d:doc xmlns:d=\"urn:test:doc\"><d:text>Ahoj</d:text></d:doc>";
        private const string Xsd = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:test:doc\" elementFormDefault=\"qualified\">" +
            "<xs:element name=\"doc\"><xs:complexType><xs:sequence><xs:element name=\"text\" type=\"xs:string\" /></xs:sequence></xs:complexType></xs:element></xs:schema>";
        private const string Xsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:d=\"urn:test:doc\">" +
            "<xsl:output method=\"html\" /><xsl:template match=\"/\"><html><body><p><xsl:value-of select=\"d:doc/d:text\" /></p></body></html></xsl:template></xsl:stylesheet>";
        private const string PolicyId = "urn:test:policy:1";

        /// <summary>
        /// The static constructor copies the viewer's configuration into this shared folder. The
        /// visualization test then writes doc.txt.xsl and a new visualizations.xml into it.
        /// </summary>
        private static readonly string DViewerFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorbenia", "DViewer");
        /// <summary>
        /// Static initializers run in textual order, so Keys exists before MakeCertificate reads
        /// it, and Tsa exists before Start gives TsaUrl.
        /// </summary>
        private static readonly AsymmetricCipherKeyPair Keys = NewKeys();
        private static readonly byte[] Certificate = MakeCertificate();
        private static readonly TsaServer.TimeStampServer Tsa = new TsaServer.TimeStampServer();
        /// <summary>
        /// Start returns the URL that the TimeStamp helper posts requests to.
        /// </summary>
        private static readonly string TsaUrl = Tsa.Start();

        /// <summary>
        /// XDG_DATA_HOME is set to a new temporary folder before any cache access, so window sizes
        /// and update times start empty.
        /// </summary>
        static ViewerTests()
        {
            // The cache lives in the user's local application data folder (XDG_DATA_HOME under Mono): a fresh one.
            string data = Path.Combine(Path.GetTempPath(), "dviewer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            DViewerFolderLock.Take();
            // The DViewer setup installs the viewer's MIME types and visualization mapping where the viewer reads them.
            Directory.CreateDirectory(DViewerFolder);
            foreach (string file in new[] { "mimetypes.xml", "visualizations.xml" })
                File.Copy(Path.Combine(Path.GetDirectoryName(new Uri(typeof(ucMain).Assembly.CodeBase).LocalPath), "DViewer", file), Path.Combine(DViewerFolder, file), true);

            // The policy id entered here is the one SignXades passes to Sign20.
            DeploymentPolicy.Enter(Path.GetDirectoryName(new Uri(typeof(XadesSignature).Assembly.CodeBase).LocalPath), PolicyId);
        }

        /// <summary>A XAdES ZEP envelope as 044's DViewer opens it: signature, time stamp, certificates and the
        /// objects under the envelope, each node with its detail.</summary>
        [Fact]
        public void XadesEnvelopeShowsSignatureTimeStampAndObjects()
        {
            List<string> boxes;
            // SignXades returns the envelope as XML text, which ucMain takes directly.
            ucMain uc = Open(SignXades(), out boxes);
            Assert.True(uc.IsDocumentLoaded);
            // Child and Single throw when a node is missing or appears twice, so the tree's shape
            // is checked as well as its texts.
            TreeNode envelope = Find<TreeView>(uc).Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Dátová obálka", envelope.Text);
            Assert.Equal(new[] { "Formulár", "Text", "Zmluva" }, Child(envelope, "Objekty obálky").Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "ucXmlData", "ucTxtData", "ucPdfData" }, Child(envelope, "Objekty obálky").Nodes.Cast<TreeNode>().Select(n => n.Tag.GetType().Name));
            TreeNode signature = Child(envelope, "Podpis: Test Signer");
            Assert.Equal("Podpisový certifikát dokumentu - Test Signer", Child(signature, "Parametre podpisu").Nodes[0].Text);
            // The time stamp node is matched by its prefix, because its text goes on after the
            // local date in dd. MM. yyyy form.
            TreeNode timeStamp = signature.Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("Časová pečiatka podpisu - " + DateTime.Now.ToString("dd. MM. yyyy")));
            Assert.Equal("Certifikát časovej pečiatky podpisu - TSA stand-in", timeStamp.Nodes[0].Text);

            // the detail pane shows the selected node's control under its header
            Find<TreeView>(uc).SelectedNode = Child(envelope, "Objekty obálky").Nodes[1];
            // Selecting a node makes the viewer fill Panel2, with the object's control at index 0
            // and a header at index 1 whose Label shows the node text.
            Assert.Equal("ucTxtData", Pane(uc).Controls[0].GetType().Name);
            Assert.Equal("Text", Text(Pane(uc).Controls[1]));
            Assert.Empty(boxes);
        }

        /// <summary>An envelope with a second signature: over the same objects it is shown like the first; over fewer objects
        /// the envelope is marked bad (image 16) and gets no objects folder.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EnvelopeWithTwoSignaturesIsComparedByItsObjects(bool fewerObjects)
        {
            var doc = new System.Xml.XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(SignXades());
            // Takes a deep copy of the first Signature element under the root; it is appended as a
            // second signature.
            var second = doc.SelectSingleNode("/*/*[local-name()='Signature']").CloneNode(true);
            // the second signature leaves out the text object and its verification data
            if (fewerObjects)
                foreach (System.Xml.XmlNode format in second.SelectNodes(".//*[local-name()='DataObjectFormat'][starts-with(@ObjectReference, '#ReferenceText')]").Cast<System.Xml.XmlNode>().ToList())
                    format.ParentNode.RemoveChild(format);
            doc.DocumentElement.AppendChild(second);
            List<string> boxes;
            TreeNode envelope = Find<TreeView>(Open(doc.OuterXml, out boxes)).Nodes.Cast<TreeNode>().Single();
            Assert.Equal(fewerObjects, envelope.ImageIndex == 16);
            // Summing over the "Objekty obálky" folders gives 0 when there is no folder, and
            // otherwise the three objects of the form, the text and the PDF.
            Assert.Equal(fewerObjects ? 0 : 3, envelope.Nodes.Cast<TreeNode>().Where(n => n.Text == "Objekty obálky").Sum(n => n.Nodes.Count));
            Assert.Empty(boxes);
        }

        /// <summary>An ASiC-E container with a XAdES signature over two files, also in a viewer built with a language code only.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AsicContainerShowsSignatureOverItsFiles(bool languageCodeOnly)
        {
            List<string> boxes;
            // The ASiC bytes are passed as base64, and languageCodeOnly picks the ucMain
            // constructor that takes only a language code.
            ucMain uc = Open(Convert.ToBase64String(SignAsic()), out boxes, languageCodeOnly);
            Assert.True(uc.IsDocumentLoaded);
            TreeNode container = Find<TreeView>(uc).Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Kontajner ASiC", container.Text);
            TreeNode signature = Child(container, "Podpis XAdES");
            Assert.Equal(new[] { "Formulár", "Text" }, Child(signature, "Objekty obálky").Nodes.Cast<TreeNode>().Select(n => n.Text));
            // The signer node comes second under the signature node, after the objects folder.
            Assert.Equal("Podpis: Test Signer", signature.Nodes[1].Text);
            Assert.Empty(boxes);
        }

        /// <summary>A data-signatures container (052's Extender, v2.0) and a message container holding the envelope.</summary>
        [Theory]
        [InlineData("datasignatures")]
        [InlineData("messagecontainer")]
        public void ContainersShowTheEnvelopesTheyHold(string kind)
        {
            string xades = SignXades();
            string doc;
            if (kind == "datasignatures")
            {
                var ext = new Lorbenia.Beldebex.DSigXadesExtender.Extender();
                // CreateNewDataSignatures returns 0 on success, and DataSignatures then holds the
                // result.
                Assert.Equal(0, ext.CreateNewDataSignatures(xades, "urn:ds", "ds1", "signatures", "2.0"));
                doc = ext.DataSignatures;
            }
            else
            {
                var container = new Lorbenia.Beldebex.DSigXadesExtender.MessageContainer();
                container.Initialize("m1", "sender", "recipient", "type", "subject", "", "");
                // The envelope is embedded as a base64 object with the XAdES envelope MIME type.
                container.AddBase64Object("o1", "podpis.xml", "", "FORM", 1, "application/x-xades_beldebex", Convert.ToBase64String(Encoding.UTF8.GetBytes(xades)));
                doc = container.GetMessageContainer();
            }
            List<string> boxes;
            ucMain uc = Open(doc, out boxes);
            Assert.True(uc.IsDocumentLoaded);
            TreeNode root = Find<TreeView>(uc).Nodes.Cast<TreeNode>().Single();
            // In a message container the envelope is one level deeper, under "Objekt správy".
            TreeNode envelope = kind == "datasignatures" ? Child(root, "Dátová obálka") : Child(Child(root, "Objekt správy"), "Dátová obálka");
            Assert.Equal(kind == "datasignatures" ? "Dátové podpisy" : "Kontajner správ", root.Text);
            Assert.NotNull(Child(envelope, "Podpis: Test Signer"));
            Assert.Equal(3, Child(envelope, "Objekty obálky").Nodes.Count);
            Assert.Empty(boxes);
        }

        /// <summary>The visualization lookup: the form's type maps to a text visualization in visualizations.xml, and
        /// opening the XML object shows the data transformed by it, as text also when the stylesheet declares no text output.</summary>
        [Theory]
        [InlineData("method=\"text\"")]
        [InlineData("omit-xml-declaration=\"yes\"")]
        public void XmlObjectOpensTheVisualizationItsTypeMaps(string output)
        {
            // This stylesheet file is the one that the path attribute of the visualization entry
            // below names. The output attribute is one of the two InlineData values.
            File.WriteAllText(Path.Combine(DViewerFolder, "doc.txt.xsl"), "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:d=\"urn:test:doc\">" +
                "<xsl:output " + output + " /><xsl:template match=\"/\">Text: <xsl:value-of select=\"d:doc/d:text\" /></xsl:template></xsl:stylesheet>");
            File.WriteAllText(Path.Combine(DViewerFolder, "visualizations.xml"), "<visualizations xmlns=\"http://www.lorbenia.sk/ep/products/dviewer/configuration/visualizations/v1.0\">" +
                "<visualization type=\"http://test/doc.xsd\" visualTransformType=\"TXT\" visualTransformURI=\"http://test/doc.xsl\" path=\"doc.txt.xsl\" validFromUtc=\"2000-01-01T00:00:00Z\" /></visualizations>");
            List<string> boxes;
            ucMain uc = Open(SignXades(), out boxes);
            Find<TreeView>(uc).SelectedNode = Child(Find<TreeView>(uc).Nodes[0], "Objekty obálky").Nodes[0];
            // Controls.Find with searchAllChildren true searches all nested controls, and index 0
            // throws if there is no btnOpen.
            Button open = (Button)Pane(uc).Controls[0].Controls.Find("btnOpen", true)[0];

            // Answer runs the click and keeps the text of the TextBox in the window that opens, so
            // the transformed output is compared as plain text.
            Assert.Equal(new[] { "Text: Ahoj" }, Answer(open.PerformClick));
            Assert.Empty(boxes);
        }

        /// <summary>Data the viewer does not know is refused with a message, and ucMain reports it as not loaded.</summary>
        [Theory]
        [InlineData("<a:unknown xmlns:a=\"urn:test:unknown\" />")]
        [InlineData("AAECAwQFBgc=")]
        public void UnknownDocumentsAreRefused(string data)
        {
            List<string> boxes;
            ucMain uc = Open(data, out boxes);
            Assert.False(uc.IsDocumentLoaded);
            // The refusal is a single message box, whose text Answer recorded.
            Assert.Equal(new[] { "The document type or version is not supported." }, boxes);
            Assert.Empty(Find<TreeView>(uc).Nodes);
        }

        /// <summary>A signed document read the way the WPF viewer reads it (HomePageViewModel.ProcessFileData): its kind, the
        /// objects the signature covers, the signer's certificate and the signature time stamp.</summary>
        [Theory]
        [InlineData("xades")]
        [InlineData("asic")]
        [InlineData("cades")]
        public void SignedDocumentIsReadForTheWpfViewer(string kind)
        {
            var info = new AuthorizationInfo.AuthorizationInfo();
            // The XAdES envelope is passed as XML text, and the ASiC and CAdES bytes as base64.
            string data = kind == "xades" ? SignXades() : Convert.ToBase64String(kind == "asic" ? SignAsic() : SignCades());
            // Initialize returns 0 on success, and GetErrorMessage supplies the failure text.
            Assert.True(info.Initialize(data, null, "signed") == 0, info.GetErrorMessage());
            Assert.Equal(kind == "xades" ? AuthorizationInfo.DocumentType.E_DataEnvelope : kind == "asic" ? AuthorizationInfo.DocumentType.E_Signature : AuthorizationInfo.DocumentType.E_Cades,
                info.GetDocumentStructureInfo().GetDocType());

            AuthorizationInfo.Authorization signature = info.GetAuthorizationInfo().Single();
            Assert.Equal(Certificate, signature.GetSignatureCertificate().GetCertificateData());
            // The signing time must be within five minutes of now, because every signature here is
            // made during the test.
            Assert.True(Math.Abs((DateTime.UtcNow - signature.GetAuthorizationTime()).TotalMinutes) < 5);
            // The counts follow the signers: three objects in SignXades, two in SignAsic, and the
            // one encapsulated text in SignCades.
            Assert.Equal(kind == "xades" ? 3 : kind == "asic" ? 2 : 1, info.GetAuthorizedObjectInfo().Count);
            Assert.Empty(info.GetUnauthorizedObjectInfo());
            // Assert.Same checks that each authorized object maps back to the very Authorization
            // instance listed above.
            Assert.All(info.GetAuthorizedObjectInfo(), o => Assert.Same(signature, info.GetAuthorizationInfoByAuthorizedObject(o).Single()));
            // Only the XAdES and ASiC documents were stamped, so the CAdES case skips the time
            // stamp check.
            if (kind != "cades")
            {
                var stamp = signature.GetTimeStamps().Single(t => t.GetTsType() == AuthorizationInfo.TimeStampInfo.TimeStampType.TimeStampToken);
                Assert.True(Math.Abs((DateTime.UtcNow - stamp.GetTimeStampDateTimeUtc()).TotalMinutes) < 5);
                // the form's data with the description the signature gives it (in the container an XML data container, kept as text)
                var form = info.GetAuthorizedObjectInfo().Single(o => o.GetDescription() == "Formulár");
                // When GetByteData is null the form is read from its XDC text, which is how it is
                // kept in the ASiC case.
                Assert.Contains("Ahoj", form.GetByteData() == null ? form.GetXdcData() : Encoding.UTF8.GetString(form.GetByteData()));
            }
        }

        /// <summary>Data that is no signed document is refused with a reason.</summary>
        [Fact]
        public void UnsupportedDocumentIsRefusedForTheWpfViewer()
        {
            var info = new AuthorizationInfo.AuthorizationInfo();
            Assert.NotEqual(0, info.Initialize("AAECAwQFBgc=", null, null));
            Assert.Equal(AuthorizationInfo.DocumentType.E_UnsupportedType, info.GetDocumentStructureInfo().GetDocType());
            Assert.NotEmpty(info.GetErrorMessage());
        }

        /// <summary>The WPF viewer's language as DViewerAX (042) and HomePage set it: a known code loads its texts, an unknown one
        /// falls back to Slovak.</summary>
        [Fact]
        public void WpfViewerTextsFollowTheLanguage()
        {
            Localizer.SupportedLanguages language;
            // "en" parses and loads English texts with the label en-US.
            Assert.True(Localizer.TryParseLanguage("en", out language));
            Localizer.LoadTranslations(language);
            Assert.Equal(new[] { "Yes", "en-US" }, new[] { Localizer.GetResource("YesButton"), Localizer.GetLanguageLabel() });
            // "xx" does not parse, and loading whatever value it leaves in language gives the
            // Slovak texts and sk-SK.
            Assert.False(Localizer.TryParseLanguage("xx", out language));
            Localizer.LoadTranslations(language);
            Assert.Equal(new[] { "Áno", "sk-SK" }, new[] { Localizer.GetResource("YesButton"), Localizer.GetLanguageLabel() });
        }

        /// <summary>The cache the viewers keep their window sizes and the next visualization update in; deleting it forgets both.</summary>
        [Fact]
        public void CacheKeepsWindowSizesAndNextUpdateUntilDeleted()
        {
            int width, height;
            // Sizes for true and false are kept apart, and the third call replaces the first, so
            // true must read back 1024 by 768.
            CacheManager.SetLastWindowSize(true, 800, 600);
            CacheManager.SetLastWindowSize(false, 640, 480);
            CacheManager.SetLastWindowSize(true, 1024, 768);
            // The millisecond part checks that the stored update time keeps milliseconds.
            DateTime next = new DateTime(2030, 1, 2, 3, 4, 5, 678);
            CacheManager.SetNextVisualizationUpdate(next);

            CacheManager.GetLastWindowSize(true, out width, out height);
            Assert.Equal(new[] { 1024, 768 }, new[] { width, height });
            CacheManager.GetLastWindowSize(false, out width, out height);
            Assert.Equal(new[] { 640, 480 }, new[] { width, height });
            Assert.Equal(next, CacheManager.GetNextVisualizationUpdate());

            Assert.True(CacheManager.DeleteCache());
            CacheManager.GetLastWindowSize(true, out width, out height);
            // After DeleteCache the window size reads back as -2 by -2 and the update time as
            // DateTime.MinValue.
            Assert.Equal(new[] { -2, -2 }, new[] { width, height });
            Assert.Equal(DateTime.MinValue, CacheManager.GetNextVisualizationUpdate());
        }

        /// <summary>A time stamp the viewer adds is checked by its signature: the TSA's token passes, the same token with one
        /// byte of its signature changed is refused.</summary>
        [Fact]
        public void TimeStampTokenIsCheckedBySignature()
        {
            byte[] octets = Encoding.UTF8.GetBytes("Ahoj");
            var request = new Org.BouncyCastle.Tsp.TimeStampRequestGenerator();
            // SetCertReq(true) asks the server to put its certificate into the token, so the check
            // can find the signer's certificate.
            request.SetCertReq(true);
            byte[] token = new Org.BouncyCastle.Tsp.TimeStampResponse(TimeStamp(request.Generate(Org.BouncyCastle.Tsp.TspAlgorithms.Sha256,
                DigestUtilities.CalculateDigest("SHA-256", octets)).GetEncoded())).TimeStampToken.GetEncoded();
            // DigestAlg matches the SHA-256 imprint in the request, and the octets are the same
            // text that was hashed there.
            var tsa = new Lorbenia.Beldebex.DViewerCore.Utils.Tsa.TsaServer { DigestAlg = "SHA-256" };
            Lorbenia.Beldebex.DViewerCore.Utils.TimestampService.ValidateTimeStampToken(token, octets, tsa);

            // Takes the signature value bytes of the token's single signer.
            byte[] signature = new Org.BouncyCastle.Tsp.TimeStampToken(new Org.BouncyCastle.Cms.CmsSignedData(token)).ToCmsSignedData().GetSignerInfos().GetSigners().Cast<Org.BouncyCastle.Cms.SignerInformation>().Single().GetSignature();
            // Finds the one offset where those bytes occur in the encoded token, and Single throws
            // if there are none or more than one.
            int at = Enumerable.Range(0, token.Length - signature.Length + 1).Single(i => token.Skip(i).Take(signature.Length).SequenceEqual(signature));
            // Flipping the lowest bit of the last signature byte keeps every DER length the same,
            // so the token still parses and only its signature fails.
            token[at + signature.Length - 1] ^= 1;
            Assert.ThrowsAny<Exception>(() => Lorbenia.Beldebex.DViewerCore.Utils.TimestampService.ValidateTimeStampToken(token, octets, tsa));
        }

        /// <summary>The viewer built as 044 builds it for a tab; message boxes it raises are answered and their texts kept.</summary>
        private static ucMain Open(string data, out List<string> boxes, bool languageCodeOnly = false)
        {
            // ucMain is built inside Answer, so dialogs raised while it is built or shown are
            // closed too, and the closure hands the instance out.
            ucMain uc = null;
            boxes = Answer(() =>
            {
                uc = languageCodeOnly ? new ucMain(data, "sk") : new ucMain(data, new Parameters(true, true, "sk", "document"));
                var form = new Form();
                form.Controls.Add(uc);
                form.Show();
            });
            return uc;
        }

        /// <summary>Runs the action and closes every dialog it opens, keeping a message box's text or the text a window shows.</summary>
        private static List<string> Answer(Action action)
        {
            // A WinForms Timer ticks on the UI thread. Its ticks are handled while a modal dialog
            // pumps messages during the action.
            var texts = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                    if (box.Modal && box.DialogResult == DialogResult.None)
                    {
                        TextBox shown = Find<TextBox>(box);
                        // Without a TextBox the text is read from a private msgbox_text field by
                        // reflection, and it is null when the form type has no such field.
                        texts.Add(shown != null ? shown.Text : (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(box));
                        // Setting DialogResult on a modal form ends its dialog loop, so the action
                        // goes on.
                        box.DialogResult = DialogResult.OK;
                    }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Dispose stops the timer even when the action throws.
                timer.Dispose();
            }
            return texts;
        }

        private static TreeNode Child(TreeNode node, string text)
        {
            return node.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
        }

        private static Control Pane(ucMain uc)
        {
            return Find<SplitContainer>(uc).Panel2;
        }

        private static string Text(Control header)
        {
            return Find<Label>(header).Text;
        }

        /// <summary>
        /// Searches depth first in Controls order, checking each child before its own children, and
        /// never checks the parent itself. Returns null when nothing matches.
        /// </summary>
        internal static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) return (T)c;
                T found = Find<T>(c);
                if (found != null) return found;
            }
            return null;
        }

        private static string SignXades()
        {
            // The signature time stamp request is taken only after Sign20, since it covers the
            // signature. The server's response and certificate then go into CreateXAdESBeldebexT.
            var xades = new XadesSignature();
            xades.SetSigner(new KeySigner());
            xades.AddXmlObject("Form", "Formulár", Xml, Xsd, "urn:test:doc", "http://test/doc.xsd", Xsl, "http://test/doc.xsl");
            xades.AddTxtObject("Text", "Text", "Hello text", "http://test/txt");
            xades.AddPdfObject("Pdf", "Zmluva", Convert.ToBase64String(Pdf()), null, "http://test/pdf", Lorbenia.Kep.DSigner.Pdf.RequiredConformanceLevel.e_None, false);
            xades.Sign20("Sig1", null, PolicyId, Certificate, "Env1", "http://test/env", "Envelope");
            xades.CreateXAdESBeldebexT(TimeStamp(xades.GetSignatureTimeStampRequest(null, null)), Tsa.Certificate.GetEncoded());
            return xades.GetSignedXmlWithEnvelopeAndTimeStamp();
        }

        private static byte[] Pdf()
        {
            // Version 14 gives a PDF 1.4 file with one blank page.
            var pdf = new PdfSharp.Pdf.PdfDocument { Version = 14 };
            pdf.AddPage();
            var ms = new MemoryStream();
            pdf.Save(ms, false);
            return ms.ToArray();
        }

        private static byte[] SignAsic()
        {
            // Builds an XAdES-BP signature over an XML form with a TXT visualization and a text
            // file, stamps it, and returns the ASiC-E container bytes.
            var bp = new XadesBpSignature();
            bp.SetSigner(new KeySigner());
            bp.AddXmlBpObject("doc.xml", "Formulár", "http://test/doc", Xml, "http://test/doc", "1.0", Xsd, "http://test/doc.xsd", Xsl, "http://test/doc.xsl",
                "TXT", "sk", "http://test/env", false, XmlDataContainer.XDC_NAMESPACE_URI_V1_1);
            bp.AddTxtBpObject("note.txt", "Text", "Hello text", "http://test/txt");
            bp.Sign("Sig1", null, null, Certificate);
            bp.CreateXAdESBeldebexBpT(TimeStamp(bp.GetSignatureTimeStampRequest(null, null)), Tsa.Certificate.GetEncoded());
            return bp.GetSignatureAndTimeStampWithASiCEnvelope();
        }

        /// <summary>CMS signed data over a text, with the signing time.</summary>
        private static byte[] SignCades()
        {
            // Signs "Hello text" with SHA-256, adds a signing time attribute, includes the
            // certificate, and encapsulates the content (true).
            var gen = new Org.BouncyCastle.Cms.CmsSignedDataGenerator();
            var certificate = new X509CertificateParser().ReadCertificate(Certificate);
            var signedAttributes = new Org.BouncyCastle.Asn1.Cms.AttributeTable(new Dictionary<Org.BouncyCastle.Asn1.DerObjectIdentifier, object>
            {
                { Org.BouncyCastle.Asn1.Cms.CmsAttributes.SigningTime, new Org.BouncyCastle.Asn1.Cms.Attribute(Org.BouncyCastle.Asn1.Cms.CmsAttributes.SigningTime,
                    new Org.BouncyCastle.Asn1.DerSet(new Org.BouncyCastle.Asn1.Cms.Time(DateTime.UtcNow))) }
            });
            gen.AddSigner(Keys.Private, certificate, Org.BouncyCastle.Cms.CmsSignedGenerator.DigestSha256, signedAttributes, null);
            gen.AddCertificates(Org.BouncyCastle.Utilities.Collections.CollectionUtilities.CreateStore(new[] { certificate }));
            return gen.Generate(new Org.BouncyCastle.Cms.CmsProcessableByteArray(Encoding.UTF8.GetBytes("Hello text")), true).GetEncoded();
        }

        private static byte[] TimeStamp(byte[] request)
        {
            using (var client = new WebClient())
            {
                // Posts the RFC 3161 request with the time stamp query content type and returns
                // the raw response bytes. WebClient throws on an HTTP error.
                client.Headers[HttpRequestHeader.ContentType] = "application/timestamp-query";
                return client.UploadData(TsaUrl, request);
            }
        }

        private static AsymmetricCipherKeyPair NewKeys()
        {
            var gen = new RsaKeyPairGenerator();
            // A new 2048-bit RSA key pair is made for each run.
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            return gen.GenerateKeyPair();
        }

        private static byte[] MakeCertificate()
        {
            var certGen = new X509V3CertificateGenerator();
            // The serial comes from the current ticks, and issuer equal to subject with the
            // certificate's own key signing it makes it self-signed.
            certGen.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            certGen.SetIssuerDN(new X509Name("CN=Test Signer, O=Test"));
            certGen.SetSubjectDN(new X509Name("CN=Test Signer, O=Test"));
            // NotBefore lies two days back, so the certificate is already valid when the tests
            // sign with it.
            certGen.SetNotBefore(DateTime.UtcNow.AddDays(-2));
            certGen.SetNotAfter(DateTime.UtcNow.AddDays(365));
            certGen.SetPublicKey(Keys.Public);
            // The key usage extension is critical and allows non-repudiation and digital
            // signature.
            certGen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.NonRepudiation | KeyUsage.DigitalSignature));
            return certGen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", Keys.Private)).GetEncoded();
        }

        private class KeySigner : Lorbenia.Kep.DSigner.Signers.ISigner
        {
            /// <summary>
            /// Pads dataToSign with PKCS#1 v1.5 and applies the private key without hashing, so the
            /// caller's bytes are signed as given, and certificateData is not used. With a 2048-bit
            /// key the input can be at most 256 - 11 = 245 bytes, and longer input throws.
            /// </summary>
            public void SignHash(byte[] certificateData, byte[] dataToSign, out byte[] signatureValue)
            {
                var rsa = new Pkcs1Encoding(new RsaBlindedEngine());
                rsa.Init(true, Keys.Private);
                signatureValue = rsa.ProcessBlock(dataToSign, 0, dataToSign.Length);
            }
        }
    }
}
