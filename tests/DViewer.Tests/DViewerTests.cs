using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewer.Forms;
using Lorbenia.Beldebex.DViewer.UIControls;
using Lorbenia.Beldebex.DViewer.Utils;
using Lorbenia.Beldebex.DViewerCore.UIControls;
using Lorbenia.Kep.DSigner.Xades;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using VisualizationService;
using Lorbenia.Tests;
using Xunit;

namespace Lorbenia.Beldebex.DViewer.Tests
{
    /// <summary>The DViewer program through its main form, as Program.Main starts it (run with MONO_IOMAP=all, as the
    /// program is: its folders are written "Lorbenia\DViewer").</summary>
    public class DViewerTests
    {
        private const string Xml = "<d:doc xmlns:d=\"urn:test:doc\"><d:text>Ahoj</d:text></d:doc>";
        /// <summary>
        /// Holds the documents and serves as XDG_DATA_HOME, so the user's config.xml is written
        /// under it.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "dviewer-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A machine-wide folder written with a backslash, which needs MONO_IOMAP=all.
        /// </summary>
        private static readonly string CommonFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorbenia\\DViewer");
        private const string PolicyId = "urn:test:policy:1";
        /// <summary>
        /// The same pair makes the certificate and the signature, so the signature matches the
        /// certificate.
        /// </summary>
        private static readonly AsymmetricCipherKeyPair Keys = NewKeys();
        private static readonly string Signed;

        static DViewerTests()
        {
            // The user's copy of config.xml lives in local application data (XDG_DATA_HOME under Mono): a fresh one.
            Directory.CreateDirectory(Path.Combine(Folder, "docs"));
            // Set before the program reads LocalApplicationData for the first time.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            DViewerFolderLock.Take();
            // The DViewer setup installs the configuration, the MIME types and the visualization mapping.
            Directory.CreateDirectory(CommonFolder);
            string shipped = Path.Combine(Path.GetDirectoryName(new Uri(typeof(frmMain).Assembly.CodeBase).LocalPath), "DViewer");
            // config.xml is reset on every run; the MIME types and visualization mapping are
            // copied only when absent.
            File.Copy(Path.Combine(shipped, "config.xml"), Path.Combine(CommonFolder, "config.xml"), true);
            foreach (string file in new[] { "mimetypes.xml", "visualizations.xml" })
                if (!File.Exists(Path.Combine(CommonFolder, file)))
                    File.Copy(Path.Combine(shipped, file), Path.Combine(CommonFolder, file));

            // The policy is entered before signing, as Sign20 names PolicyId.
            DeploymentPolicy.Enter(Path.GetDirectoryName(new Uri(typeof(XadesSignature).Assembly.CodeBase).LocalPath), PolicyId);
            Signed = SignXades();
        }

        public DViewerTests()
        {
            // every test starts from the shipped settings
            if (File.Exists(Path.Combine(Folder, "Lorbenia\\DViewer", "config.xml")))
                File.Delete(Path.Combine(Folder, "Lorbenia\\DViewer", "config.xml"));
        }

        /// <summary>A file on the command line opens in the first tab, with the file tree hidden.</summary>
        [Fact]
        public void CommandLineFileOpensInTheFirstTab()
        {
            string path = Write("podpis.xml", Signed);
            List<string> boxes;
            frmMain form = Start(path, out boxes);

            TabControlEx tabs = Get<TabControlEx>(form, "tabControl");
            // Two pages: the document and the trailing add tab, whose text is empty.
            Assert.Equal(2, tabs.TabCount);
            Assert.Equal("podpis", tabs.TabPages[0].Text);
            Assert.Equal("Dátová obálka", Tree(tabs.TabPages[0]).Nodes[0].Text);
            Assert.True(Get<SplitContainer>(form, "splitContainerMain").Panel1Collapsed);
            Assert.Empty(boxes);
            form.Close();
        }

        /// <summary>Browsing the folders: a click on a signed file opens it in the empty tab, a file dropped on the window
        /// opens in a new tab; a file that is not signed is refused and its tab stays empty.</summary>
        [Fact]
        public void TreeClickAndDropOpenFilesInTabs()
        {
            Write("a.xml", Signed);
            string b = Write("b.xml", Signed);
            string plain = Write("plain.xml", Xml);
            List<string> boxes;
            frmMain form = Start("", out boxes);
            TreeView files = Get<TreeView>(form, "fileExplorerTv");
            TabControlEx tabs = Get<TabControlEx>(form, "tabControl");

            // The tree is walked from "/" along the path split on '/', so this works only for Unix
            // paths; expanding a node loads its children.
            TreeNode node = files.Nodes.Cast<TreeNode>().Single(n => n.Text == "/");
            foreach (string name in Path.Combine(Folder, "docs").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                node.Expand();
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            }
            node.Expand();
            // Listed by name, so Nodes[0] is a.xml.
            Assert.Equal(new[] { "a.xml", "b.xml", "plain.xml" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Raise(files, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(node.Nodes[0], MouseButtons.Left, 1, 0, 0));
            Assert.Equal("Dátová obálka", Tree(tabs.TabPages[0]).Nodes[0].Text);
            Assert.Equal("a", tabs.TabPages[0].Text);

            boxes.AddRange(Answer(() => Raise(form, "OnDragDrop", Drop(b))));
            // The dropped file gets a new tab before the add tab and is selected.
            Assert.Equal(new[] { "a", "b", "" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Same(tabs.TabPages[1], tabs.SelectedTab);

            boxes.AddRange(Answer(() => Raise(form, "OnDragDrop", Drop(plain))));
            Assert.Equal(new[] { "a", "b", "" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Equal(new[] { "The document type or version is not supported." }, boxes);
            form.Close();
        }

        /// <summary>Tabs: the add tab adds one empty tab, a middle click closes a document's tab after asking, and
        /// closing all leaves one empty tab.</summary>
        [Fact]
        public void TabsAreAddedAndClosed()
        {
            List<string> boxes;
            frmMain form = Start(Write("doc.xml", Signed), out boxes);
            TabControlEx tabs = Get<TabControlEx>(form, "tabControl");

            for (int i = 0; i < 2; i++)
            {
                tabs.SelectedIndex = tabs.TabCount - 1; // a click on the add tab; the second finds the empty tab
                Raise(tabs, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }
            Assert.Equal(new[] { "doc", "Nová karta", "" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            // Three pages but a count of 2: the add tab is not counted.
            Assert.Equal(new[] { "Počet kariet: 2", "Aktívna karta: Nová karta" }, Get<StatusStrip>(form, "ssMain").Items.Cast<ToolStripItem>().Select(i => i.Text));

            boxes.AddRange(Answer(() => Menu(form, "zavrietVsetkyToolStripMenuItem").PerformClick()));
            Assert.Equal(new[] { "Nová karta", "" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));

            boxes.AddRange(Answer(() => Raise(form, "OnDragDrop", Drop(Write("doc.xml", Signed)))));
            tabs.SelectedIndex = 0;
            boxes.AddRange(Answer(() => Raise(tabs, "OnMouseDown", new MouseEventArgs(MouseButtons.Middle, 1, 0, 0, 0))));
            // the add tab, left selected, gives a new empty tab
            Assert.Equal(new[] { "Nová karta", "" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            // No viewer control was put back on the empty page.
            Assert.Empty(tabs.TabPages[0].Controls);
            Assert.Equal(new[] { "Chcete zatvoriť všetky karty?", "Chcete zavrieť vybranú kartu?" }, boxes);
            form.Close();
        }

        /// <summary>A file named as one already open, from another folder, still opens; the tree's menu opens it in a new
        /// tab. A middle click closes the tab under the pointer, not the selected one.</summary>
        [Fact]
        public void TreeMenuOpensASameNamedFileInANewTabAndMiddleClickClosesTheTabUnderIt()
        {
            foreach (string dir in new[] { "one", "two" })
            {
                Directory.CreateDirectory(Path.Combine(Folder, dir));
                File.WriteAllText(Path.Combine(Folder, dir, "doc.xml"), Signed);
            }
            List<string> boxes;
            frmMain form = Start("", out boxes);
            TreeView files = Get<TreeView>(form, "fileExplorerTv");
            TabControlEx tabs = Get<TabControlEx>(form, "tabControl");
            // The context menu is a component, not a control, so Get cannot find it.
            var menu = (ContextMenuStrip)typeof(frmMain).GetField("fileExplorerContext", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

            // the first click opens one/doc.xml in the empty tab; the second, over a document, only picks two/doc.xml
            Raise(files, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(FileNode(files, "one"), MouseButtons.Left, 1, 0, 0));
            Raise(files, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(FileNode(files, "two"), MouseButtons.Left, 1, 0, 0));
            menu.Items["otvoriťVNovejZáložkeToolStripMenuItem"].PerformClick();
            Assert.Equal(new[] { "doc", "doc", "" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Same(tabs.TabPages[1], tabs.SelectedTab);

            Rectangle first = tabs.GetTabRect(0);
            // The pointer is over the first tab while the second is selected; the message still
            // speaks of the selected tab.
            boxes.AddRange(Answer(() => Raise(tabs, "OnMouseDown", new MouseEventArgs(MouseButtons.Middle, 1, first.X + first.Width / 2, first.Y + first.Height / 2, 0))));
            Assert.Equal(new[] { "Chcete zavrieť vybranú kartu?" }, boxes);
            Assert.Equal(new[] { "doc", "" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            // The remaining tab holds two/doc.xml, so the tab under the pointer was the one
            // closed.
            Assert.Equal(Path.Combine(Folder, "two", "doc.xml"), Path.GetFullPath(((PageTag)tabs.TabPages[0].Tag).FilePath));
            form.Close();
        }

        /// <summary>Settings: a bad proxy address is refused; saved settings go to the user's config.xml, are read back,
        /// and the language applies at once to the window and the open tabs; the start folder to the next window.</summary>
        [Fact]
        public void SettingsAreSavedAndApplied()
        {
            List<string> boxes;
            frmMain form = Start(Write("doc.xml", Signed), out boxes);
            // The settings window goes to the callback; the nested Answer calls see it as already
            // open and so leave it alone.
            boxes.AddRange(Answer(() => Menu(form, "nastavenieAplikácieToolStripMenuItem").PerformClick(), dialog =>
            {
                Get<TextBox>(dialog, "txtUrlProxy").Text = "no address";
                // The bad proxy address is refused with a box and the window stays open.
                boxes.AddRange(Answer(Get<Button>(dialog, "btnSave").PerformClick));
                Get<TextBox>(dialog, "txtUrlProxy").Text = "http://proxy.test";
                Get<NumericUpDown>(dialog, "nudProxyPort").Value = 8080;
                Get<TextBox>(dialog, "txtProxyLogin").Text = "user";
                Get<TextBox>(dialog, "txtUserAccountDomain").Text = "DOM";
                Get<TextBox>(dialog, "txtStartDir").Text = Folder;
                Get<CheckBox>(dialog, "chckShowCert").Checked = false;
                Get<CheckBox>(dialog, "chckAcceptInvalidSSLConnection").Checked = true;
                Get<TextBox>(dialog, "txtUrl").Text = "http://127.0.0.1:1/Updater.asmx";
                Get<Button>(dialog, "btnAddUrl").PerformClick();
                ComboBox language = Get<ComboBox>(dialog, "cbLanguage");
                // Language entries are listed as text starting "[EN,".
                language.SelectedIndex = language.Items.Cast<object>().ToList().FindIndex(l => l.ToString().StartsWith("[EN,"));
                boxes.AddRange(Answer(Get<Button>(dialog, "btnSave").PerformClick));
            }));

            // Line breaks are normalised so the check holds on any platform.
            Assert.Equal(new[] { "Nakonfigurovaná webová adresa nie je platná!\nAdresa pre proxy server.", "The settings have been saved." },
                boxes.Select(b => b.Replace(Environment.NewLine, "\n")));
            // A new Config reads the saved file back.
            var config = new Config();
            Assert.Equal(new object[] { "http://proxy.test", 8080, "user", "DOM", Folder, false, true, "EN" },
                new object[] { config.UrlProxy, config.ProxyPort, config.ProxyLogin, config.UserAccountDomain, config.StartDirectory,
                    config.ShowSignatureCertificate, config.AcceptInvalidSSlConnection, config.CurrentLanguage });
            // The shipped address stays first; the added one follows it.
            Assert.Equal(new[] { "http://127.0.0.1:18323/Updater.asmx", "http://127.0.0.1:1/Updater.asmx" }, config.VisualizationUpdates.Select(u => u.Url));
            Assert.Equal("File", Menu(form, "súborToolStripMenuItem").Text);
            TabControlEx tabs = Get<TabControlEx>(form, "tabControl");
            Assert.Equal(new[] { "doc", "" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Equal("Data envelope", Tree(tabs.TabPages[0]).Nodes[0].Text);
            form.Close();
            // the next window opens with the saved start folder selected in the tree
            form = Start("", out boxes);
            Assert.Equal(Path.GetFileName(Folder), Get<TreeView>(form, "fileExplorerTv").SelectedNode?.Text);
            form.Close();
        }

        /// <summary>The visualization list and its update from the update server at the configured addresses: the new
        /// visualizations are unpacked and listed and the version is kept; an address that does not answer is reported.</summary>
        [Fact]
        public void VisualizationsAreUpdatedFromTheServer()
        {
            string published = Path.Combine(Folder, "published");
            Directory.CreateDirectory(published);
            File.WriteAllText(Path.Combine(published, "dviewer-test.xsl"), "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" />");
            File.WriteAllText(Path.Combine(published, "visualizations.xml"), "<visualizations xmlns=\"http://www.lorbenia.sk/ep/products/dviewer/configuration/visualizations/v1.0\"><visualization " +
                "type=\"http://test/dviewer.xsd\" path=\"dviewer-test.xsl\" externalCode=\"DVT-1\" name=\"Test form\" validFromUtc=\"2020-01-01T00:00:00Z\" " +
                "visualTransformType=\"HTML\" visualTransformURI=\"http://test/dviewer/1.2/form.xsl\" /></visualizations>");
            // Serves the published folder as version "7".
            var server = new UpdaterService(published, "7");
            var config = new Config();
            // Nothing listens on port 1, so the second address fails with a WebException.
            config.VisualizationUpdates = new List<VisualUpdate> { new VisualUpdate { Url = server.Start() }, new VisualUpdate { Url = "http://127.0.0.1:1/Updater.asmx" } };
            config.SaveConfig();

            List<string> boxes;
            frmMain form = Start("", out boxes);
            var rows = new List<string>();
            boxes.AddRange(Answer(() => Menu(form, "formuláreToolStripMenuItem").PerformClick(), dialog =>
            {
                // The first refresh downloads version 7; the second finds it up to date, one box
                // each.
                for (int round = 0; round < 2; round++)
                {
                    boxes.AddRange(Answer(Get<Button>(dialog, "btnRefresh").PerformClick));
                    // the splash closes on its own thread a moment later; under Mono the window is disabled until then
                    for (int i = 0; i < 100 && !dialog.Enabled; i++)
                    {
                        System.Threading.Thread.Sleep(50);
                        Application.DoEvents();
                    }
                    if (round == 0)
                        rows.AddRange(Get<DataGridView>(dialog, "gvVisualizations").Rows.Cast<DataGridViewRow>()
                            .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value is DateTime ? ((DateTime)c.Value).ToUniversalTime().Year.ToString() : c.Value))));
                }
                dialog.Close();
            }));
            server.Stop();

            Assert.Contains("DVT-1|Test form|2020|HTML|1.2", rows);
            Assert.True(File.Exists(Path.Combine(CommonFolder, "dviewer-test.xsl")));
            // The version is kept on the entry of the address that answered.
            Assert.Equal("7", new Config().VisualizationUpdates[0].Version);
            Assert.Equal(2, boxes.Count);
            Assert.StartsWith("Aktualizácia ukončená\n" + server.Url + ":\nInformácia - 2 files of version 7.\n~~", boxes[0].Replace(Environment.NewLine, "\n"));
            Assert.Contains("http://127.0.0.1:1/Updater.asmx:\nChyba - System.Net.WebException", boxes[0].Replace(Environment.NewLine, "\n"));
            Assert.Contains("Informácia - The visualizations are up to date (version 7).", boxes[1]);
        }

        /// <summary>About shows the program and its version.</summary>
        [Fact]
        public void AboutShowsTheVersion()
        {
            List<string> boxes;
            frmMain form = Start("", out boxes);
            boxes.AddRange(Answer(() => Menu(form, "oProgrameToolStripMenuItem").PerformClick()));
            Assert.Equal(new[] { "O programe: D.Viewer .NET, Verzia " + typeof(frmMain).Assembly.GetName().Version }, boxes);
            form.Close();
        }

        private static frmMain Start(string path, out List<string> boxes)
        {
            // Assigned inside the action, since showing the window may open dialogs the timer must
            // answer.
            frmMain form = null;
            boxes = Answer(() =>
            {
                form = new frmMain(path);
                form.Show();
            });
            return form;
        }

        /// <summary>Runs the action. Each dialog it opens goes to onDialog if it is one of the program's windows and
        /// onDialog is given, else it is answered Yes and its text kept.</summary>
        private static List<string> Answer(Action action, Action<Form> onDialog = null)
        {
            var texts = new List<string>();
            // Forms already open are taken as seen, so only dialogs opened by the action are
            // handled.
            var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                    if (box.Modal && box.Visible && box.DialogResult == DialogResult.None && box.Name != "frmSplash" && seen.Add(box))
                    {
                        // The program's own windows, except its message box, go to onDialog; they
                        // are left open for it to close.
                        if (onDialog != null && box.GetType().Namespace == typeof(frmMain).Namespace && !(box is frmMessage))
                        {
                            onDialog(box);
                            continue;
                        }
                        if (box is frmMessage)
                            texts.Add(Get<Label>(box, "lblMessage").Text + (Get<TextBox>(box, "tbMessageDetail").Text == "" ? "" : Environment.NewLine + Get<TextBox>(box, "tbMessageDetail").Text));
                        else if (box is frmAbout)
                            texts.Add(box.Text + ": " + string.Join(", ", box.Controls.OfType<Label>().Select(l => l.Text)));
                        else
                            texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        // Yes closes the modal box and confirms any question.
                        box.DialogResult = DialogResult.Yes;
                    }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Disposed even on failure, so it cannot answer dialogs of a later call.
                timer.Dispose();
            }
            return texts;
        }

        private static T Get<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls; Single throws unless exactly one matches.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>The file node of Folder/folder/doc.xml in the file tree, its folders expanded.</summary>
        private static TreeNode FileNode(TreeView files, string folder)
        {
            TreeNode node = files.Nodes.Cast<TreeNode>().Single(n => n.Text == "/");
            // Split on '/', so this works only for Unix paths.
            foreach (string name in Path.Combine(Folder, folder, "doc.xml").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                node.Expand();
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            }
            return node;
        }

        private static ToolStripItem Menu(Form form, string name)
        {
            return Items(form.MainMenuStrip.Items).Single(i => i.Name == name);
        }

        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            // Flattens the menu, drop-down items included, at any depth.
            return items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem ? Items(((ToolStripDropDownItem)i).DropDownItems) : new ToolStripItem[0]));
        }

        private static TreeView Tree(TabPage page)
        {
            return Find<TreeView>(page.Controls.OfType<ucMain>().Single());
        }

        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) return (T)c;
                T found = Find<T>(c);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Raises a control's event as Windows Forms does, through its protected On... method.</summary>
        private static void Raise(Control control, string method, EventArgs args)
        {
            // Finds the method whose parameter is exactly the runtime type of args; an overload
            // taking a base type does not match.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });
        }

        private static DragEventArgs Drop(string file)
        {
            // A file drop of one file, offering and allowing Copy.
            return new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
        }

        private static string Write(string name, string content)
        {
            string path = Path.Combine(Folder, "docs", name);
            File.WriteAllText(path, content);
            return path;
        }

        private static string SignXades()
        {
            var xades = new XadesSignature();
            xades.SetSigner(new KeySigner());
            xades.AddTxtObject("Text", "Text", "Hello text", "http://test/txt");
            xades.Sign20("Sig1", null, PolicyId, MakeCertificate(), "Env1", "http://test/env", "Envelope");
            return xades.GetSignedXmlWithEnvelope();
        }

        private static AsymmetricCipherKeyPair NewKeys()
        {
            var gen = new RsaKeyPairGenerator();
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            return gen.GenerateKeyPair();
        }

        private static byte[] MakeCertificate()
        {
            var certGen = new X509V3CertificateGenerator();
            // Ticks give each certificate its own serial.
            certGen.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            certGen.SetIssuerDN(new X509Name("CN=Test Signer, O=Test"));
            certGen.SetSubjectDN(new X509Name("CN=Test Signer, O=Test"));
            // Valid from two days back, so it is already valid when the signature is made.
            certGen.SetNotBefore(DateTime.UtcNow.AddDays(-2));
            certGen.SetNotAfter(DateTime.UtcNow.AddDays(365));
            certGen.SetPublicKey(Keys.Public);
            // Critical key usage for signing: non-repudiation and digital signature.
            certGen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.NonRepudiation | KeyUsage.DigitalSignature));
            return certGen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", Keys.Private)).GetEncoded();
        }

        private class KeySigner : Lorbenia.Kep.DSigner.Signers.ISigner
        {
            public void SignHash(byte[] certificateData, byte[] dataToSign, out byte[] signatureValue)
            {
                // PKCS#1 v1.5 padding with the private key over dataToSign as given, so any
                // DigestInfo must already be in it; with 2048-bit keys it must be at most 256 − 11
                // = 245 bytes.
                var rsa = new Pkcs1Encoding(new RsaBlindedEngine());
                rsa.Init(true, Keys.Private);
                signatureValue = rsa.ProcessBlock(dataToSign, 0, dataToSign.Length);
            }
        }
    }
}
