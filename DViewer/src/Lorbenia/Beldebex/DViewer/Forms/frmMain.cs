/*
 * Runs the main window of a viewer that shows each opened document in its own tab, with a folder
 * tree on the left for picking files. On load it reads Config, applies the language, builds the
 * tree through FileExplorer, selects the start folder, adds an empty tab and, if a file was given
 * on the command line, opens it there. Tree clicks, drag and drop, and the File menu all lead to
 * addTab, which turns the file into text with getDataToText and hosts it in a ucMain control.
 * Pages carry a PageTag with the file path and an IsEmpty flag, and addEmptyTab, addTab and
 * reloadTabs append one Tag-less page after them, which deleteEmptyTab thins out. Saving the
 * options dialog reloads Config and rebuilds the open documents with the new settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Xml;
using Lorbenia.Beldebex.DViewer.UIControls;
using Lorbenia.Beldebex.DViewer.Utils;
using Lorbenia.Beldebex.DViewerCore.UIControls;
using Parameters = Lorbenia.Beldebex.DViewerCore.Utils.Parameters;

namespace Lorbenia.Beldebex.DViewer.Forms
{
    public partial class frmMain : Form
    {
        #region Class members

        /// <summary>
        /// FileExplorer fills the folder tree; locateNode and the tree handlers call it to
        /// enumerate a folder's children only when they are needed.
        /// </summary>
        private Utils.FileExplorer fe;
        /// <summary>
        /// Selected image index of the last clicked tree node; indexes 1, 6 and 7 mark nodes that
        /// can be opened as documents.
        /// </summary>
        private int imageIndex;
        /// <summary>
        /// Text of the last clicked node, passed to addTab as the name shown on the tab.
        /// </summary>
        private string nodeText = "";
        /// <summary>
        /// File path of the last clicked node, with a leading "Desktop" segment mapped to the real
        /// Desktop folder; the context menu and double-click handlers open this path.
        /// </summary>
        private string dataPath = "";
        /// <summary>
        /// Read at load and replaced after the options dialog saves; each new ucMain takes its
        /// Parameters from it.
        /// </summary>
        private Config config;
        /// <summary>
        /// Empty means no command-line file; frmMain_Load opens the file only when this is not
        /// empty and the file exists.
        /// </summary>
        private string cmdFileName = "";

        #endregion

        /// <summary>
        /// Used when no file is given on the command line.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();
            // The tab close event is subscribed here rather than in InitializeComponent, so both
            // constructors subscribe it themselves.
            tabControl.OnClose += tabControl_OnClose;
            fe = new FileExplorer();
            cmdFileName = "";
        }

        /// <summary>
        /// Konštruktor hlavného formulára
        /// </summary>
        /// <param name="cmdFileName">Názov vstupného súboru, keď je aplikácia spustená z príkazového riadka</param>
        public frmMain(string cmdFileName)
        {
            InitializeComponent();
            tabControl.OnClose += tabControl_OnClose;
            fe = new FileExplorer();
            this.cmdFileName = cmdFileName;
        }

        #region Start config

        /// <summary>
        /// Order matters here: the language is set before setText reads strings, and addEmptyTab
        /// runs before addTab, because addTab with openInNewTab false fills the page at
        /// SelectedIndex.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Reading Config can throw FileNotFoundException, which the first catch turns into
                // an error message followed by disposing the form.
                config = new Config();
                LanguageReader.SupportedLanguages language;
                LanguageReader.ParseLanguage(config.CurrentLanguage, out language);
                LanguageReader.SetLanguage(language);
                setText();
                fe.CreateTree(fileExplorerTv);

                // Kontrola zadaneho osobitneho priecinka pre spustenie aplikacie, ak taky bol zadany
                // none set: the user profile; one set: itself, if it exists (the test was the wrong way round)
                string path = null;
                if (string.IsNullOrWhiteSpace(config.StartDirectory))
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                }
                else if (Directory.Exists(config.StartDirectory))
                {
                    path = config.StartDirectory;
                }

                // A start folder that is set but does not exist leaves path null, so no node is
                // selected.
                if (path != null)
                {
                    // Vyberie v strome startovaci priecinok

                    fileExplorerTv.SelectedNode =
                        locateNode(path, fileExplorerTv.Nodes);
                    // locateNode returns null when a path segment has no matching node, so Expand
                    // runs only on a match.
                    if (fileExplorerTv.SelectedNode != null)
                        fileExplorerTv.SelectedNode.Expand();
                }

                addEmptyTab();

                if (cmdFileName != "" && File.Exists(cmdFileName) == true)
                {
                    // Loads into the empty tab just added; the tree is then hidden and the menu
                    // check cleared so the toggle item stays in step with the panel.
                    addTab(cmdFileName, tabControl.SelectedTab, false, cmdFileName);
                    fileExplorerTv.Visible = false;
                    splitContainerMain.Panel1Collapsed = true;
                    zobraziťskryťStromToolStripMenuItem.Checked = false;
                }
            }
            catch (FileNotFoundException)
            {

                MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.configNotFoundText"),
                                        MessageType.Error);
                // The form is disposed right after the message, so the window does not stay open
                // without a Config.
                Dispose();
            }
            catch (Exception ex)
            {
                // Other errors show the full exception text but leave the form open.
                MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.unknownErrorText"),
                                        ex.ToString(),
                                        MessageType.Error);
            }
        }

        #endregion

        #region General

        /// <summary>
        /// Funkcia, ktora zisti ci je aktivny tab na pridavanie
        /// </summary>
        /// <param name="page">Aktivny tab na pridavanie</param>
        /// <returns></returns>
        private bool isTabPageEmpty(TabPage page)
        {
            // Casts Tag to PageTag directly, so the page must carry one; for a Tag-less page the
            // cast yields null and reading IsEmpty throws NullReferenceException.
            if (((PageTag)page.Tag).IsEmpty)
                return true;
            return false;
        }

        private string createTabTitle(string fileName)
        {
            // Example: "VeryLongDocumentName.xml" gives the 20-character name
            // "VeryLongDocumentName", which is over 17 and becomes "VeryLongDocumen"; a name of 16
            // or 17 characters is kept whole.
            string tabTitle = Path.GetFileNameWithoutExtension(fileName);

            if (tabTitle.Length > 17)
                return tabTitle.Substring(0, 15);

            return tabTitle;
        }

        /// <summary>
        /// Funkcia, ktora nastavi text ktory je v status bare na spodku hlavneho okna
        /// </summary>
        private void setStatusBarText()
        {
            if (tabControl.TabCount != 0)
            {
                // TabCount minus one leaves out the Tag-less page appended after the documents, so
                // with [Doc, New, +] the label shows 2. The second label shows the selected page's
                // tooltip, the file name without extension.
                ssLblTabCount.Text = string.Format(LanguageReader.GetString("Forms.frmMain.Code.sBarTextTabCount"), tabControl.TabCount - 1);
                sslblActiveTab.Text = string.Format(LanguageReader.GetString("Forms.frmMain.Code.sBarTextActiveTab"), tabControl.SelectedTab.ToolTipText);
            }
            else
            {
                ssLblTabCount.Text = string.Empty;
                sslblActiveTab.Text = string.Empty;
            }
        }

        /// <summary>
        /// Funkcia, ktora prevedie rovnake data v xml do formatu txt
        /// </summary>
        /// <param name="path">Cesta k suboru xml</param>
        /// <returns>vracia data typu txt</returns>
        private string getDataToText(string path)
        {
            // Read outside the try, so a missing or locked file throws to the caller instead of
            // falling back to Base64.
            byte[] fileContent = File.ReadAllBytes(path);
            try
            {
                // XmlResolver is null on both the document and the reader, so external references
                // are not fetched; PreserveWhitespace keeps whitespace nodes in the InnerXml that
                // is returned.
                var xDoc = new XmlDocument { XmlResolver = null };
                var xReader = new XmlTextReader(new MemoryStream(fileContent), new NameTable()) { Normalization = true, XmlResolver = null };
                xDoc.PreserveWhitespace = true;
                xDoc.Load(xReader);
                var stringXml = xDoc.InnerXml;
                return stringXml;
            }
            catch
            {
                // Ak to xml konverzia nespravi, zoberieme content ako byte array a posleme base64 representaciu
                var stringXml = Convert.ToBase64String(fileContent);
                // Any exception while parsing leads here, so the caller receives either the XML
                // text or the whole file as Base64.
                return stringXml;
            }
        }

        /// <summary>
        /// Funkcia zisti, ci sa taby neopakuju, cely checker
        /// </summary>
        /// <param name="dataPath"></param>
        /// <returns>Vrati true ak je tab opakujuci, false ak nie je opakujuci</returns>
        private bool isOpenedDocument(string dataPath)
        {
            // Pages without a PageTag or with no FilePath, such as empty tabs and the trailing
            // page, are skipped. Paths are compared as full paths ignoring case, so "a.xml" and
            // "C:\dir\A.XML" match when the working folder is C:\dir.
            foreach (TabPage page in tabControl.TabPages)
            {
                var pageTag = page.Tag as PageTag;

                if (pageTag != null)
                    if (!string.IsNullOrEmpty(pageTag.FilePath) && string.Equals(Path.GetFullPath(pageTag.FilePath), Path.GetFullPath(dataPath), StringComparison.OrdinalIgnoreCase))
                    {
                        // A match switches to the tab that already holds the file, so callers can
                        // simply return.
                        tabControl.SelectedTab = page;
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Funkcia, ktora prida existujuci dc
        /// </summary>
        /// <param name="dataPath"></param>
        /// <param name="tabPage"></param>
        /// <param name="openInNewTab"></param>
        /// <param name="fileName"></param>
        private void addTab(string dataPath, TabPage tabPage, bool openInNewTab, string fileName)
        {
            // Both branches parse the file first and then return early if it is already open or
            // ucMain reports that loading failed, leaving the tabs unchanged in those cases.
            if (openInNewTab == false)
            {
                string stringXml = getDataToText(dataPath);
                if (isOpenedDocument(dataPath) == true)
                {
                    return;
                }

                var ucTabMain = new ucMain(stringXml, new Parameters(config.ShowSignatureCertificate, config.ShowExpandedTree,
                    config.CurrentLanguage, Path.GetFileName(dataPath)));
                {
                    if (ucTabMain.IsDocumentLoaded == false)
                    {
                        return;
                    }
                    ucTabMain.Dock = DockStyle.Fill;
                }
                // The current-tab branch always fills the page at SelectedIndex and discards
                // whatever controls it held.
                TabPage newtabpage = tabControl.TabPages[tabControl.SelectedIndex];
            
                // The full path in the PageTag lets isOpenedDocument and reloadTabs find this file
                // later; IsEmpty is set to false below so the page counts as holding a document.
                var curTag = new PageTag(Path.GetFileNameWithoutExtension(dataPath), dataPath, false);

                newtabpage.Tag = curTag;

                if (newtabpage.Tag != null)
                {
                    curTag = (PageTag)newtabpage.Tag;
                    curTag.IsEmpty = false;
                    newtabpage.Tag = curTag;
                }

                // The title is shortened by createTabTitle while the tooltip keeps the whole name
                // without extension.
                newtabpage.Text = createTabTitle(fileName);
                newtabpage.ToolTipText = Path.GetFileNameWithoutExtension(fileName);

                newtabpage.Controls.Clear();
                newtabpage.Controls.Add(ucTabMain);
                setStatusBarText();
            }
            else
            {
                string stringXml = getDataToText(dataPath);
                if (isOpenedDocument(dataPath) == true)
                {
                    return;
                }
                {
                    var ucTabMain = new ucMain(stringXml, new Parameters(config.ShowSignatureCertificate, config.ShowExpandedTree,
                        config.CurrentLanguage, Path.GetFileName(dataPath)));

                    if (ucTabMain.IsDocumentLoaded == false)
                    {
                        return;
                    }

                    var tabNewPage = new TabPage();
                    var newTag = new PageTag(Path.GetFileNameWithoutExtension(dataPath), dataPath, false);

                    tabNewPage.Tag = newTag;
                    tabNewPage.ToolTipText = Path.GetFileNameWithoutExtension(fileName);
                    tabControl.Controls.Add(tabNewPage);
                    tabNewPage.Controls.Add(ucTabMain);
                    ucTabMain.Dock = DockStyle.Fill;
                    tabNewPage.Text = createTabTitle(fileName);
                    tabControl.SelectedTab = tabNewPage;
                    // Worked order: [Doc1, +] becomes [Doc1, +, Doc2], then [Doc1, +, Doc2, +];
                    // deleteEmptyTab then disposes the Tag-less page at index 1, leaving [Doc1,
                    // Doc2, +].
                    var tabAddEmpty = new TabPage();
                    tabControl.Controls.Add(tabAddEmpty);
                    deleteEmptyTab();
                    setStatusBarText();
                }
            }
        }

        /// <summary>
        /// Funkcia prida novy prazdny tab do tabControlu
        /// </summary>
        private void addEmptyTab()
        {
            // The empty tab gets a PageTag with no path and IsEmpty true; it holds no controls, so
            // tree clicks, drops and Open load into it instead of adding a tab.
            var tabNewPage = new TabPage { Text = LanguageReader.GetString("Forms.frmMain.Code.newTabTitle") };

            tabControl.Controls.Add(tabNewPage);

            var newTag = new PageTag(LanguageReader.GetString("Forms.frmMain.Code.newTabTitle"), null, true);

            tabNewPage.Tag = newTag;
            tabNewPage.ToolTipText = LanguageReader.GetString("Forms.frmMain.Code.newTabTitle");

            // Example: [] becomes [New, +]; from [Doc1, +] it becomes [Doc1, +, New, +] and
            // deleteEmptyTab reduces it to [Doc1, New, +].
            var tabAddEmpty = new TabPage();
            tabAddEmpty.ToolTipText = Path.GetFileNameWithoutExtension(LanguageReader.GetString("Forms.frmMain.Code.addEmptyTabBtnText"));

            tabControl.Controls.Add(tabAddEmpty);

            tabControl.SelectedTab = tabNewPage;
            deleteEmptyTab();
            setStatusBarText();
        }

        /// <summary>
        /// Funkcia zmaze prazdne taby, aby sme pri zatvarani nemuseli vymyslat ako sa to robí
        /// </summary>
        private void deleteEmptyTab()
        {
            // Stops before the last index, so the Tag-less page just appended stays. Disposing a
            // page also removes it from the collection, and later pages move down by one index.
            for (int i = 0; i < tabControl.TabPages.Count - 1; i++)
            {
                if (tabControl.TabPages[i].Tag == null) tabControl.TabPages[i].Dispose();
            }

        }

        /// <summary>
        /// Funkcia najde posledny prazdny tab a vyberie ho
        /// </summary>
        /// <returns></returns>
        private bool selectEmptyTab()
        {
            // Each tagged page resets the flag, so the result tells whether the last tagged page
            // is empty, while the selection goes to the last empty page seen. Example: [Empty,
            // Doc, +] selects Empty but returns false, so tabControl_OnAddEmptyTab then adds
            // another empty tab.
            bool setEmpty = false;
            foreach (TabPage page in tabControl.TabPages)
            {
                
                if (page.Tag != null)
                {
                    if ((page.Tag as PageTag).IsEmpty)
                    {
                        tabControl.SelectedTab = page;
                        setEmpty = true;
                    }
                    else
                    {
                        setEmpty = false;
                    }
                }
            }
            return setEmpty;
        }

        /// <summary>
        /// Prenahra kazdy tab zvlast
        /// </summary>
        private void reloadTabs()
        {
            // Pages are rebuilt from each ucMain's Data, so the document is parsed again with the
            // current Config rather than read again from disk.
            var tabList = new List<TabPage>();

            int selectedIndex = tabControl.SelectedIndex;

            foreach (TabPage page in tabControl.TabPages)
            {
                string data = null;

                // Only pages hosting a ucMain are kept; empty tabs and the trailing page have none
                // and are dropped.
                foreach (var item in page.Controls)
                {

                    if (item is ucMain)
                    {
                        data = (item as ucMain).Data;
                        break;
                    }
                }
                if (data != null)
                {
                    var tabNewPage = new TabPage();
                    
                    var filePath = (page.Tag as PageTag).FilePath;

                    if (!string.IsNullOrWhiteSpace(filePath))
                    {
                        filePath = Path.GetFileName(filePath);
                    }

                    var ucMain = new ucMain(data, new Parameters(config.ShowSignatureCertificate, 
                                            config.ShowExpandedTree,
                                            config.CurrentLanguage, filePath));
                    // Returning here leaves the original tabs in place, since TabPages.Clear runs
                    // only after the loop.
                    if (ucMain.IsDocumentLoaded == false)
                    {
                        return;
                    }

                    ucMain.Dock = DockStyle.Fill;
                    tabNewPage.Tag = page.Tag;
                    tabNewPage.ToolTipText = page.ToolTipText;
                    tabNewPage.Controls.Add(ucMain);
                    tabNewPage.Text = page.Text;
                    tabList.Add(tabNewPage);
                }
            }
            // Every page object is new after this; only Tag, Text and ToolTipText are carried over
            // from the old pages.
            tabControl.TabPages.Clear();
            if (tabList.Count > 0)
            {
                tabControl.TabPages.AddRange(tabList.ToArray());
                var tabAddEmpty = new TabPage();
                tabControl.Controls.Add(tabAddEmpty);
                tabControl.SelectedIndex = selectedIndex;
                deleteEmptyTab();
            }
            else
            {
                // When no page held a document, the strip is rebuilt as a single empty tab plus
                // the trailing page.
                addEmptyTab();
            }
            setStatusBarText();
        }

        /// <summary>
        /// Funkcia rozdelí názov aktuálne načitaného panelu a to tak, že podľa propercrase je schopný vykreslit pod stromu nacitaného file exploreru
        /// </summary>
        /// <param name="path"></param>
        /// <param name="treeCol"></param>
        /// <returns></returns>
        private TreeNode locateNode(string path, TreeNodeCollection treeCol)
        {
            // Walks the tree one path segment per level. For "C:\Users\x" the segments are "C:",
            // "Users" and "x". The node text "C:\" loses its backslash to match "C:",
            // case-insensitively. Under Mono "/tmp/x" gives "", "tmp" and "x", and the root "/" loses its slash.
            var properties = path.Split('\\', '/');
            for (int i = 0; i < treeCol.Count; i++)
            {
                string treeNodes = treeCol[i].Text.Replace("\\", "").Replace("/", "");
                TreeNode node = treeCol[i];

                if (treeNodes.ToUpper() == properties[0].ToUpper())
                {
                    // A leaf node, or the last path segment, ends the walk at this node, so a path
                    // deeper than the loaded tree returns the deepest match.
                    if ((treeCol[i].Nodes.Count == 0) || (properties.Length == 1))
                        return treeCol[i];
                    // Enumeruje priecinky
                    fe.EnumerateDirectory(node);

                    // Removes the first segment and its separator, e.g. "C:\Users\x" becomes
                    // "Users\x", and searches among this node's children, which EnumerateDirectory
                    // has just filled.
                    return locateNode(path.Remove(0, properties[0].Length + 1), treeCol[i].Nodes);
                }
            }
            // No node at this level matches the segment.
            return null;
        }
        #endregion


        #region ToolStripItemsWork

        /// <summary>
        /// Keeps the status bar in step with the selected tab.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            setStatusBarText();
        }

        /// <summary>
        /// Raised by TabControlEx; reuses an empty tab when selectEmptyTab reports one and adds a
        /// new one otherwise.
        /// </summary>
        private void tabControl_OnAddEmptyTab(object sender, EventArgs e)
        {
            if (!selectEmptyTab())
                addEmptyTab();
            setStatusBarText();
        }

        private void tabControl_OnClose(object sender, CloseEventArgs e)
        {
            // A page holding a document asks before closing; answering No leaves it open.
            if (isTabPageEmpty(tabControl.TabPages[e.TabIndex]) == false)
            {
                if (MessageBox.Show(LanguageReader.GetString("Forms.frmMain.Code.closeTabQuestion"), LanguageReader.GetString("Forms.frmMain.Code.closeTabCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    tabControl.TabPages[e.TabIndex].Dispose();
                }

                setStatusBarText();
            }
            else
            {
                // Two pages here mean the empty tab and the trailing page, so both are cleared,
                // leaving no pages at all.
                if (tabControl.TabCount == 2 && isTabPageEmpty((tabControl.TabPages[e.TabIndex])))
                {
                    tabControl.TabPages.Clear();
                }
                else
                {
                    tabControl.TabPages[e.TabIndex].Dispose();
                }
            }
        }

        #endregion

        #region ProjectMain

        private void appConfig_OnSaveConfFile(object sender, EventArgs e)
        {
            // Config is read again after the options dialog saves it, then language, menu texts
            // and the open documents are refreshed in that order.
            config = new Config();
            LanguageReader.SupportedLanguages language;
            LanguageReader.ParseLanguage(config.CurrentLanguage, out language);
            LanguageReader.SetLanguage(language);
            setText();
            setStatusBarText();

            // Rebuilding each ucMain applies the new certificate, tree and language settings to
            // documents already open.
            reloadTabs();

        }

        private void aboutToolStripBtn_Click(object sender, EventArgs e)
        {
            var frm = new frmAbout();
            frm.ShowDialog();
        }

        private void otvoritVAktualnejZalozkeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Replaces the selected tab's document only after the user confirms; dataPath and
            // nodeText come from the last tree click.
            if (MessageBox.Show(LanguageReader.GetString("Forms.frmMain.Code.rewriteTabQuestion"), LanguageReader.GetString("Forms.frmMain.Code.rewriteTabCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                addTab(dataPath, tabControl.SelectedTab, false, nodeText);
            }
        }

        private void otvoritVNovejZalozkeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            addTab(dataPath, tabControl.SelectedTab, true, nodeText);
        }

        private void frmMain_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                var data = e.Data.GetData(DataFormats.FileDrop);

                if (data != null)
                {
                    if (data is string[])
                    {
                        // Only the first of several dropped files is opened.
                        string fileName = ((string[])data)[0];
                        // A selected tab with controls holds a document, so the file goes to a new
                        // tab; an empty tab is filled in place.
                        addTab(fileName, tabControl.SelectedTab, tabControl.SelectedTab.Controls.Count != 0, Path.GetFileNameWithoutExtension(fileName));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.unknownErrorText"), ex.ToString(), MessageType.Error);
            }
        }

        private void frmMain_DragEnter(object sender, DragEventArgs e)
        {
            // Copy is offered only for file lists; other drag data gets no drop effect.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void fileExplorerTv_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void fileExplorerTv_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                var data = e.Data.GetData(DataFormats.FileDrop);

                if (data != null)
                {
                    if (data is string[])
                    {
                        string fileName = ((string[])data)[0];
                        // Files dropped on the tree take the same path as those dropped on the
                        // form.
                        addTab(fileName, tabControl.SelectedTab, tabControl.SelectedTab.Controls.Count != 0, Path.GetFileNameWithoutExtension(fileName));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.unknownErrorText"), ex.ToString(), MessageType.Error);
            }
        }

        private void zavrietToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Two pages are the minimum for one document plus the trailing page.
            if (tabControl.TabCount >= 2)
                if (MessageBox.Show(LanguageReader.GetString("Forms.frmMain.Code.closeTabQuestion"), LanguageReader.GetString("Forms.frmMain.Code.closeTabCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    tabControl.SelectedTab.Dispose();
                    // Once only the trailing page is left, addEmptyTab turns [+] into [+, New, +]
                    // and deleteEmptyTab drops the first page, giving [New, +].
                    if (tabControl.TabCount == 1) addEmptyTab();
                }
        }

        private void otvoritToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string path = "";
            var beldebexDialog = new OpenFileDialog
                                {
                                    Title = LanguageReader.GetString("Forms.frmMain.Code.fileDialog.Title"),
                    Filter = LanguageReader.GetString("Forms.frmMain.Code.fileDialog.Filter"),
                    Multiselect = false
                };
            
            if (beldebexDialog.ShowDialog() == DialogResult.OK)
            {
                path = beldebexDialog.FileName;

                // An already open file just gets its tab selected.
                if (isOpenedDocument(path))
                    return;
                // An empty tab is filled in place; otherwise a new tab is added. The full path is
                // passed as the display name, and createTabTitle strips the folder and extension.
                if (tabControl.SelectedIndex >= 0 && tabControl.TabPages[tabControl.SelectedIndex].Controls.Count == 0)
                    addTab(path, tabControl.SelectedTab, false, path);
                else
                    addTab(path, tabControl.SelectedTab, true, path);
            }
        }

        private void suborToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tabControl.TabPages.Count == 0)
            {
                zavrietToolStripMenuItem.Enabled = false;
                zavrietVsetkyToolStripMenuItem.Enabled = false;

            }
            // With exactly two pages, a document and the trailing page, Close stays enabled; an
            // empty page there disables both Close and Close All. Any other count enables both,
            // because this else runs last.
            if (tabControl.TabCount == 2)
            {
                zavrietToolStripMenuItem.Enabled = false;
                foreach (TabPage page in tabControl.TabPages)
                {
                    if (page.Tag != null)
                    {
                        zavrietToolStripMenuItem.Enabled = true;

                        if ((page.Tag as PageTag).IsEmpty)
                        {
                            zavrietVsetkyToolStripMenuItem.Enabled = false;
                            zavrietToolStripMenuItem.Enabled = false;
                        }
                    }
                   
                }

            }
            else
            {
                zavrietToolStripMenuItem.Enabled = true;
                zavrietVsetkyToolStripMenuItem.Enabled = true;
            }
            
        }

        private void koniecToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void pridatPrazdnuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!selectEmptyTab())
                addEmptyTab();
        }

        private void zavrietVsetkyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(LanguageReader.GetString("Forms.frmMain.Code.closeAllTabsQuestion"), LanguageReader.GetString("Forms.frmMain.Code.closeAllTabsCaption"), MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Clear removes all pages without asking per tab, then one empty tab plus the
                // trailing page is rebuilt.
                tabControl.TabPages.Clear();
                addEmptyTab();
            }
        }

        private void zavrietPrazdnuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TabPage page in tabControl.TabPages)
            {
                if (page.Tag != null && (page.Tag as PageTag).IsEmpty)
                    page.Dispose();
            }

        }

        private void otvoritKonfiguracnyPriecinokToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Process.Start with a folder path opens it with the shell's handler for folders.
            Process.Start(AppEnviroment.VisualizationsPath);
        }

        private void tsBtnAbout_Click(object sender, EventArgs e)
        {
            var frm = new frmAbout();
            frm.ShowDialog();
        }

        private void oProgrameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var frm = new frmAbout();
            frm.ShowDialog();
        }

        private void nastavenieAplikacieToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Subscribing before ShowDialog lets a save inside the modal dialog refresh this form
            // right away.
            var frm = new frmAppConfig(config);
            frm.OnSaveConfFile += appConfig_OnSaveConfFile;
            frm.ShowDialog();
        }

        private void formulareToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var frm = new frmVisualizations(config);
            frm.ShowDialog();
            // Toggling TopMost after the modal dialog closes brings the main window back to the
            // front without leaving it always on top.
            this.TopMost = true;
            this.Focus();
            this.BringToFront();
            this.TopMost = false;

        }

        /// <summary>
        /// Event obsluhujúci item v menu, pri kliknutí, zatial len na debug
        /// </summary>
        private void updateVisualizationsMnuItem_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region "FileExplorer"

        private void fileExplorerTv_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {

            // A first child with empty text is the placeholder for a folder not yet read, so the
            // folder is enumerated on expansion only while that placeholder is there. Nodes[0]
            // requires the node to have a child.
            if (e.Node.Nodes[0].Text == "")
                fe.EnumerateDirectory(e.Node);
        }

        private void fileExplorerTv_AfterCollapse(object sender, TreeViewEventArgs e)
        {

            // After fe.ClearNodes the same placeholder test runs, so the node must still hold a
            // child or Nodes[0] throws.
            fe.ClearNodes(e.Node);

            if (e.Node.Nodes[0].Text == "")
                fe.EnumerateDirectory(e.Node);
        }

        private void fileExplorerTv_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Stored in fields for the context menu and double-click handlers that run after this
            // click.
            imageIndex = e.Node.SelectedImageIndex;
            // FullPath joins node texts with the tree's default separator "\"; a root "/" then
            // appears as "/\", which is reduced to one "/", e.g. "/\tmp" becomes "/tmp".
            dataPath = e.Node.FullPath.Replace("/\\", "/");
            // A path starting with "Desktop" has those 7 characters swapped for the real Desktop
            // folder, so "Desktop\a.xml" becomes the Desktop folder followed by "\a.xml".
            if (dataPath.Length >= 7 && dataPath.Substring(0, 7) == "Desktop")
                dataPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + e.Node.FullPath.Substring(7);

            nodeText = e.Node.Text;

            if (e.Button == MouseButtons.Right)
            {
                // Image indexes 1, 6 and 7 are the keys "xmldoc.gif", "zepf.ico" and "p7s.ico" in
                // ilFileExplorerTv and mark openable documents; other nodes get the same menu with
                // all items disabled.
                if (imageIndex == 1 || imageIndex == 6 || imageIndex == 7)
                {
                    foreach (var strip in fileExplorerContext.Items)
                    {
                        (strip as ToolStripItem).Enabled = true;
                        // Opening into the current tab needs a tab, so that item is disabled when
                        // there are no pages.
                        if (tabControl.TabPages.Count == 0)
                        {
                            otvoriťVAktuálnejZáložkeToolStripMenuItem.Enabled = false;
                        }
                        else
                        {
                            otvoriťVAktuálnejZáložkeToolStripMenuItem.Enabled = true;
                        }
                    }
                    fileExplorerContext.Show(fileExplorerTv, e.X, e.Y);
                }
                else
                {
                    foreach (var strip in fileExplorerContext.Items)
                        (strip as ToolStripItem).Enabled = false;

                    fileExplorerContext.Show(fileExplorerTv, e.X, e.Y);
                }
            }

            if (tabControl.TabPages.Count != 0 && e.Button == MouseButtons.Left)
            {
                fileExplorerTv.SelectedNode = e.Node;
                // A left click loads a document only into an empty current tab; over a tab with a
                // document it just selects the node.
                if (tabControl.TabPages[tabControl.SelectedIndex].Controls.Count == 0)
                {

                    if (imageIndex == 1 || imageIndex == 6 || imageIndex == 7)
                    {
                        if (isOpenedDocument(dataPath))
                            return;
                        addTab(dataPath, tabControl.SelectedTab, false, nodeText);
                    }
                }
            }
            if (e.Button == MouseButtons.Middle)
            {
                fileExplorerTv.SelectedNode = e.Node;
                // The middle button opens a new tab without the image-index check that the other
                // buttons apply.
                addTab(dataPath, tabControl.SelectedTab, true, nodeText);
            }

        }

        private void fileExplorerTv_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Uses dataPath from the NodeMouseClick that precedes the double click; a path with no
            // extension is ignored, and the file always goes to a new tab.
            if ((e.Node.SelectedImageIndex == 1) || e.Node.SelectedImageIndex == 6 || e.Node.SelectedImageIndex == 7)
            {
                if (Path.GetExtension(dataPath) != "")
                    addTab(dataPath, tabControl.SelectedTab, true, nodeText);
            }
        }

        private void pictureHelp_Click(object sender, EventArgs e)
        {

        }

        private void zobraziťskryťStromToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The item does not check itself on click, so the handler flips Checked together with
            // collapsing or showing the tree panel.
            if (((ToolStripMenuItem)sender).Checked == true)
            {
                fileExplorerTv.Visible = false;
                splitContainerMain.Panel1Collapsed = true;
                ((ToolStripMenuItem)sender).Checked = false;

            }
            else
            {
                splitContainerMain.Panel1Collapsed = false;
                fileExplorerTv.Visible = true;
                ((ToolStripMenuItem)sender).Checked = true;
            }
        }


        #endregion

        #region LanguagesControl
        /// <summary>
        /// Relabels the menus from the current language, so it runs after
        /// LanguageReader.SetLanguage, as on load and after the options dialog saves.
        /// </summary>
        private void setText()
        {
            otvoriťVAktuálnejZáložkeToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.otvoriťVAktuálnejZáložkeToolStripMenuItem.Text");
            súborToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.súborToolStripMenuItem.Text");
            otvoriťToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.otvoriťToolStripMenuItem.Text");
            zavrietToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.zavrietToolStripMenuItem.Text");
            zavrietVsetkyToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.zavrietVsetkyToolStripMenuItem.Text");
            koniecToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.koniecToolStripMenuItem.Text");
            nastaveniaToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.nastaveniaToolStripMenuItem.Text");
            nastavenieAplikácieToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.nastavenieAplikácieToolStripMenuItem.Text");
            otvoritKonfiguracnyPriecinokToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.otvoritKonfiguracnyPriecinokToolStripMenuItem.Text");
            updateVisualizationsMnuItem.Text = LanguageReader.GetString("Forms.frmMain.updateVisualizationsMnuItem.Text");
            zobraziťskryťStromToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.zobraziťskryťStromToolStripMenuItem.Text");
            formuláreToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.formuláreToolStripMenuItem.Text");
            oProgrameToolStripMenuItem.Text = LanguageReader.GetString("Forms.frmMain.oProgrameToolStripMenuItem.Text");


            this.Text = LanguageReader.GetString("Forms.frmMain.Text");

        }
        #endregion
    }
}
