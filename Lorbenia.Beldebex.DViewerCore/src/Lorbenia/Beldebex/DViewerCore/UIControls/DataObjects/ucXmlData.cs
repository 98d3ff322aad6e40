/*
 * Shows one XML data object as a table of its metadata with Open and Save buttons. The constructor
 * fills the labels, drops table rows that do not apply, loads the XML text from raw bytes or from
 * a node, and asks the association configuration for FO, TXT and HTML visualization files, storing
 * what it finds in fields. Open reads those fields to either show a visualization dialog or write
 * the XML to a temp file and launch the program registered for .xml, while Save writes the same
 * text through Tools. Temp files created along the way are recorded so the finalizer can delete
 * them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Text;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerCore.Forms;
using Lorbenia.Beldebex.DViewerCore.Properties;
using System.Diagnostics;
using System.Collections.Generic;
namespace Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects
{
    /// <summary>
    /// User control for one XML data object; all state is set in the constructor and read later by
    /// the click handlers.
    /// </summary>
    internal class ucXmlData : UserControl, IControl
    {
        #region properties

        /// <summary>
        /// Both values are fixed once the constructor finishes; XmlData stays empty if loading the
        /// XML threw.
        /// </summary>
        public string HeaderText { get { return headerText; } }
        public string XmlData { get { return xmlData; } }
        #endregion

        #region private variables

        private string xmlData = "";
        private string headerText = "";
        /// <summary>
        /// Holds a visualization file path, the match count "2" or "3" when the FO lookup found
        /// several entries, or empty; btnOpen_Click branches on which of these it is.
        /// </summary>
        private string singleVisualizationName = "";
        private string foVisualizationName = "";
        private string htmlVisualizationName = "";
        private string txtVisualizationName = "";
        /// <summary>
        /// Paths of temp XML files written by Open or by the FO fallback, deleted in the finalizer.
        /// </summary>
        private System.Collections.Generic.List<string> tmpFileList = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Replaced with a new instance on every FindVisualization call; only its latest lookup
        /// result is meaningful.
        /// </summary>
        private FoAssociations foAssoc;
        /// <summary>
        /// Starts as the type taken from the data object and is filled in by the constructor when
        /// that is blank; it is passed to the visualization dialog opened by the main Open button.
        /// </summary>
        private string visualTransformType;
        #endregion

        #region constructors
        public ucXmlData(DataObjectInfo doi, bool isSigned, bool isCades, string headerText)
        {
            InitializeComponent();
            // Runs before the row trimming below so that the "ID:" text set for unsigned or CAdES
            // data overrides the localized label.
            setText();
            this.headerText = headerText;
            
            try
            {
                visualTransformType = doi.VisualTransformType; // getting visual type from sigdocxml, will be null if not present

                toolTip1.SetToolTip(btnOpen, Lorbenia.Beldebex.DViewerCore.Properties.Resources.ToolTipOpenDocument);
                toolTip1.SetToolTip(btnSave, Lorbenia.Beldebex.DViewerCore.Properties.Resources.ToolTipSaveDocument);

                lblObjectIdText.Text = doi.ObjectId;
                lblIdentifierText.Text = doi.Identifier;
                lblDescriptionText.Text = doi.Description;
                string mimetype = MimeTypes.GetDescription(doi.MimeType);
                // Falls back to the raw MIME type when MimeTypes has no description for it.
                lblMimeTypeText.Text = mimetype != null ? mimetype : doi.MimeType;

                // Digest rows are shown only for signed, non-CAdES data; in every other case rows
                // 5 and 4 (digest value and digest method) are removed.
                if (isSigned && !isCades)
                {
                    lblDigestMethodText.Text = doi.ObjectDigestMethod;
                    lblDigestValueText.Text = doi.ObjectDigestValue;
                }
                else
                {
                    lblObjectId.Text = "ID:";
                    // Row 5 is removed before row 4 so the lower index still points at the right
                    // row style after the first RemoveAt.
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 5));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 5));
                    tblLPMain.RowStyles.RemoveAt(5);
                    tblLPMain.RowCount--;
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 4));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 4));
                    tblLPMain.RowStyles.RemoveAt(4);
                    tblLPMain.RowCount--;
                    lblHashValuesInfo.Visible = false;
                }

                if (isCades) // remove unused layout for cades
                {
                    // For CAdES the controls of row 1 (identifier) are removed and RowCount is
                    // reduced, but its row style stays in place.
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 1));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 1));
                    tblLPMain.RowCount--;
                }

                if (doi.ObjectNode == null)    // load xml from byte[]
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, the parser does not fetch external DTDs or entities
                    // referenced by the data.
                    doc.XmlResolver = null;
                    doc.Load(new MemoryStream(doi.ObjectData));
                    xmlData = doc.InnerXml;
                }
                else
                {    // take xml from signature
                    xmlData = doi.ObjectNode.InnerXml;
                }
                // Shows the UTF-8 byte length of the serialized XML, not the length of the
                // original input bytes.
                lblXmlSizeText.Text = DocUtility.RoundFileSize(new UTF8Encoding().GetBytes(xmlData).Length, 1);

                // find visualization path for all available visualization types
                int visualizationTypesAvaialbleCount = 0;

                // FO, TXT and HTML are looked up in this order, and each type that is found
                // overwrites singleVisualizationName, so the last one found wins: HTML beats TXT,
                // and TXT beats FO.
                string type = "FO";
                string visualizationPath = FindVisualization(doi.Identifier, type, doi.VisualTransformReferenceURI); // xml FO

                if (!String.IsNullOrWhiteSpace(visualizationPath) && File.Exists(visualizationPath))
                {
                    foVisualizationName = visualizationPath;
                    singleVisualizationName = visualizationPath;
                    visualizationTypesAvaialbleCount++;
                }
                else 
                {
                    // A multi-match count is kept only from the FO lookup, and a later TXT or HTML
                    // hit replaces it.
                    if (visualizationPath == "2" || visualizationPath == "3") singleVisualizationName = visualizationPath;
                    tsmiFo.Visible = false;
                }

                type = "TXT";
                visualizationPath = FindVisualization(doi.Identifier, type, doi.VisualTransformReferenceURI);

                if (!String.IsNullOrWhiteSpace(visualizationPath) && File.Exists(visualizationPath)) // xml TXT
                {
                    txtVisualizationName = visualizationPath;
                    singleVisualizationName = visualizationPath;
                    visualizationTypesAvaialbleCount++;
                }
                else
                {
                    tsmiTxt.Visible = false;
                }

                type = "HTML";
                visualizationPath = FindVisualization(doi.Identifier, type, doi.VisualTransformReferenceURI);

                if (!String.IsNullOrWhiteSpace(visualizationPath) && File.Exists(visualizationPath)) // xml HTML
                {
                    htmlVisualizationName = visualizationPath;
                    singleVisualizationName = visualizationPath;
                    visualizationTypesAvaialbleCount++;
                }
                else
                {
                    tsmiHtml.Visible = false;
                }

                // When the data object names a type, a file found for it overrides the single
                // choice, but the menu and the counter are left unchanged.
                if (!String.IsNullOrWhiteSpace(visualTransformType)) // trying to find associated type in configuration
                {
                    visualizationPath = FindVisualization(doi.Identifier, visualTransformType, doi.VisualTransformReferenceURI); // sdoTT type

                    if (!String.IsNullOrWhiteSpace(visualizationPath) && File.Exists(visualizationPath))
                    {
                        singleVisualizationName = visualizationPath;
                    }
                }
                else
                {
                    // Here type is still "HTML". For example, if only TXT was found, single equals
                    // the TXT path, so the result is "TXT". If nothing was found, single and the
                    // HTML path are both empty, so the result is "HTML". If single is "2", it
                    // matches none of the paths, so the result is also "HTML".
                    visualTransformType = singleVisualizationName == htmlVisualizationName ? type : singleVisualizationName == txtVisualizationName ? "TXT" : singleVisualizationName == foVisualizationName ? "FO" : type; // if sdott.type doesnt exist, then single visual type matches the found visualization, xml HTML by default
                }

                // The drop-down menu is attached only when at least two of FO, TXT and HTML
                // resolved to existing files; items for missing types were hidden above.
                if (visualizationTypesAvaialbleCount >= 2)
                {
                    btnOpen.ContextMenuStrip = cmsAvailableVisualizationTypes;
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere above stops the remaining setup, so fields set later keep
                // their defaults; saving is disabled in both cases.
                if (ex is FileNotFoundException)
                {
                    Tools.ShowMessage(this.FindForm(), Lorbenia.Beldebex.DViewerCore.Properties.Resources.NoAssociationConfigFile, ex.ToString(), MessageType.Error);
                }
                else Tools.ShowMessage(this.FindForm(), Lorbenia.Beldebex.DViewerCore.Properties.Resources.CantShowData, ex.ToString(), MessageType.Error);
                btnSave.Enabled = false;
            }
        }
        #endregion

        #region destructors

        ~ucXmlData()
        {               // delete tmp files on exit
            // Runs on the finalizer thread whenever the object is collected, and removes the temp
            // files recorded by Open and by the FO fallback.
            foreach (String name in tmpFileList)
            {
                Tools.DeleteTmpFile(name);
            }
        }
        #endregion

        #region UI events

        // save attachment
        private void btnSave_Click(object sender, EventArgs e)  
        {
            string savedPath;
            // Uses the object ID as the file name only when it has an extension; for example
            // "form.xml" is used as is, while "obj1" falls back to the description text.
            if (Tools.SaveXml(xmlData, String.IsNullOrWhiteSpace(Path.GetExtension(lblObjectIdText.Text)) ? lblDescriptionText.Text : lblObjectIdText.Text, out savedPath))
            {
                MessageBox.Show(this.FindForm(), Lorbenia.Beldebex.DViewerCore.Properties.Resources.DataSaved, Lorbenia.Beldebex.DViewerCore.Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // On failure savedPath holds the error text to show; when it is empty, the method
            // returns without a message.
            if (savedPath != "")
            {
                Tools.ShowMessage(this.FindForm(), Lorbenia.Beldebex.DViewerCore.Properties.Resources.CantSaveData, savedPath, MessageType.Error);
            }
        }
        // open data in visualization or in associated editor
        internal void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                if (singleVisualizationName == "2")
                {
                    if (MessageBox.Show(LanguageReader.GetString("UIControls.DataObjects.ucXmlData.Code.XmlFileNewerVersion"), LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        // The .xml association is checked before any temp file is written, so
                        // nothing is created when no program is registered.
                        BrendanGrant.Helpers.FileAssociation.FileAssociationInfo inf = new BrendanGrant.Helpers.FileAssociation.FileAssociationInfo(".xml");
                        if (!inf.Exists)
                        {
                            Tools.ShowMessage(this.FindForm(), Lorbenia.Beldebex.DViewerCore.Properties.Resources.NoAssociation, MessageType.Warning);
                            return;
                        }
                        // The file is recorded before launch so the finalizer deletes it even if
                        // Process.Start throws.
                        String name = Tools.SaveTmpFileUtf8(null, xmlData, "xml");
                        tmpFileList.Add(name);
                        Process.Start(name);
                    }
                    return;
                }

                if (singleVisualizationName == "3")
                {
                    if (MessageBox.Show(LanguageReader.GetString("UIControls.DataObjects.ucXmlData.Code.XmlFileOlderVersion"), LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        BrendanGrant.Helpers.FileAssociation.FileAssociationInfo inf = new BrendanGrant.Helpers.FileAssociation.FileAssociationInfo(".xml");
                        if (!inf.Exists)
                        {
                            Tools.ShowMessage(this.FindForm(), Lorbenia.Beldebex.DViewerCore.Properties.Resources.NoAssociation, MessageType.Warning);
                            return;
                        }
                        String name = Tools.SaveTmpFileUtf8(null, xmlData, "xml");
                        tmpFileList.Add(name);
                        Process.Start(name);
                    }
                    return;
                }
                
                // Uses the path and type chosen in the constructor; the menu items below bypass
                // this and pass a fixed type.
                if (!String.IsNullOrWhiteSpace(singleVisualizationName) && File.Exists(singleVisualizationName))
                {
                    showVisualizationDialog(singleVisualizationName, visualTransformType);
                }
                else if (MessageBox.Show(LanguageReader.GetString("UIControls.DataObjects.ucXmlData.Code.OpenInAssociatedEditor"), LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    BrendanGrant.Helpers.FileAssociation.FileAssociationInfo inf = new BrendanGrant.Helpers.FileAssociation.FileAssociationInfo(".xml");
                    if (!inf.Exists)
                    {
                        Tools.ShowMessage(this.FindForm(), Lorbenia.Beldebex.DViewerCore.Properties.Resources.NoAssociation, MessageType.Warning);
                        return;
                    }
                    String name = Tools.SaveTmpFileUtf8(null, xmlData, "xml");
                    tmpFileList.Add(name);
                    Process.Start(name);
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(this.FindForm(), Lorbenia.Beldebex.DViewerCore.Properties.Resources.CantShowData, ex.ToString(), MessageType.Error);
            }
        }

        #region old fo form dll ( not used anymore )
        /// <summary>
        /// Shows the splash screen, then opens the FO form modally with the FO path, the XML and
        /// the current type; the completion handler closes the splash.
        /// </summary>
        private void bWFoForm_DoWork(object sender, DoWorkEventArgs e)
        {
            Tools.ShowSplash();
            frmFoForm foform = new frmFoForm(foVisualizationName, xmlData, visualTransformType);
            foform.ShowDialog(this);
        }

        private void bWFoForm_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Tools.CloseSplash();
        }
        #endregion
        #endregion 

        #region handling new managing of visualizations 

        // finding visualization in foAssociations configuration
        private string FindVisualization(string objectType, string visualTransformType, string visualTransformURI)
        {
            // A fresh configuration object on each call; its FoAssociation property is read right
            // after ExistVisualization to get the single match.
            foAssoc = new FoAssociations();

            // A result of 1 returns the configured path, more than 1 returns the count as text,
            // for example "2", and 0 or an empty object type returns an empty string; callers tell
            // a count from a path with File.Exists.
            if (objectType != "") // returns found path for single visualization, count of visualizations if more found, otherwise empty string
            {
                int found = foAssoc.ExistVisualization(objectType, visualTransformType, visualTransformURI);
                if (found == 1)
                {
                    return foAssoc.FoAssociation;
                }
                else if (found > 0)
                {
                    return found.ToString();
                }
            }
            return "";
        }

        // open dialog for visualization
        private void showVisualizationDialog(string visualizationName, string visualTransformType)
        {
            // Checked again because the menu items pass paths that may be empty.
            if (!String.IsNullOrWhiteSpace(visualizationName) && File.Exists(visualizationName))
            {
                frmFoForm form = new frmFoForm(visualizationName, xmlData, visualTransformType);

                if (visualTransformType == "FO") { 
                    // An FO visualization opens only when the form reports that the filler exists;
                    // otherwise the user may open the raw XML in its associated program through a
                    // temp file.
                    if (form.CheckFillerExistence())
                    {
                        form.ShowDialog(this);
                    }
                    else if (MessageBox.Show(LanguageReader.GetString("UIControls.DataObjects.ucXmlData.Code.FormFillerRequired"), LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        String name = Tools.SaveTmpFileUtf8(null, xmlData, "xml");
                        tmpFileList.Add(name);
                        Process.Start(name);
                    }
                }
                else
                {
                    form.ShowDialog(this);
                }
            }
        }
        #endregion

        #region menu item handlers
        private void tsmiHtml_Click(object sender, EventArgs e)
        {
            // Each menu item opens its own stored path with a fixed type, no matter what
            // visualTransformType holds.
            showVisualizationDialog(htmlVisualizationName, "HTML");
        }

        private void tsmiTxt_Click(object sender, EventArgs e)
        {
            showVisualizationDialog(txtVisualizationName, "TXT");
        }

        private void tsmiFo_Click(object sender, EventArgs e)
        {
            showVisualizationDialog(foVisualizationName, "FO");
        }
        #endregion

        #region UI setup
        // sets all texts in GUI
        private void setText()
        {
            lblObjectId.Text = LanguageReader.GetString("UIControls.DataObjects.ucXmlData.lblObjectId.Text");
            lblXmlSize.Text = LanguageReader.GetString("UIControls.DataObjects.ucXmlData.lblXmlSize.Text");
            lblIdentifier.Text = LanguageReader.GetString("UIControls.DataObjects.ucXmlData.lblIdentifier.Text");
            lblDescription.Text = LanguageReader.GetString("UIControls.DataObjects.ucXmlData.lblDescription.Text");
            lblDigestValue.Text = LanguageReader.GetString("UIControls.DataObjects.ucXmlData.lblDigestValue.Text");
            lblDigestMethod.Text = LanguageReader.GetString("UIControls.DataObjects.ucXmlData.lblDigestMethod.Text");
            lblMimeType.Text = LanguageReader.GetString("UIControls.DataObjects.ucXmlData.lblMimeType.Text");
            btnOpen.Text = LanguageReader.GetString("UIControls.DataObjects.ucXmlData.btnOpen.Text");
            btnSave.Text = LanguageReader.GetString("UIControls.DataObjects.ucXmlData.btnSave.Text");

            // Also set when the label is hidden for unsigned data.
            lblHashValuesInfo.Text = LanguageReader.GetString("UIControls.Code.HashValuesInfo");
        }
        #endregion

        #region designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblXmlSize;
        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblObjectId;
        private System.Windows.Forms.Label lblIdentifier;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblDigestValue;
        private System.Windows.Forms.Label lblDigestMethod;
        private System.Windows.Forms.Label lblMimeType;
        private System.Windows.Forms.Label lblObjectIdText;
        private System.Windows.Forms.Label lblIdentifierText;
        private System.Windows.Forms.Label lblDescriptionText;
        private System.Windows.Forms.Label lblMimeTypeText;
        private System.Windows.Forms.Label lblDigestMethodText;
        private System.Windows.Forms.Label lblDigestValueText;
        private SplitButton btnOpen;
        private System.Windows.Forms.Label lblXmlSizeText;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.ToolTip toolTip1;
        private Separator separator1;
        private System.ComponentModel.BackgroundWorker bWFoForm;
        private System.Windows.Forms.Label lblHashValuesInfo;
        private System.Windows.Forms.ContextMenuStrip cmsAvailableVisualizationTypes;
        private System.Windows.Forms.ToolStripMenuItem tsmiHtml;
        private System.Windows.Forms.ToolStripMenuItem tsmiTxt;
        private System.Windows.Forms.ToolStripMenuItem tsmiFo;

        /// <summary>
        /// Disposes the container that owns the tool tip and the context menu; temp files are
        /// handled by the finalizer, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Table rows are 0 ID, 1 identifier, 2 description, 3 MIME type, 4 digest method, 5 digest
        /// value, 6 size, 7 separator, 8 buttons (the only row that stretches) and 9 the hash info
        /// text; the constructor removes rows by these indexes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblXmlSize = new System.Windows.Forms.Label();
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblHashValuesInfo = new System.Windows.Forms.Label();
            this.lblXmlSizeText = new System.Windows.Forms.Label();
            this.lblObjectId = new System.Windows.Forms.Label();
            this.lblIdentifier = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblDigestValue = new System.Windows.Forms.Label();
            this.lblDigestMethod = new System.Windows.Forms.Label();
            this.lblMimeType = new System.Windows.Forms.Label();
            this.lblObjectIdText = new System.Windows.Forms.Label();
            this.lblIdentifierText = new System.Windows.Forms.Label();
            this.lblDescriptionText = new System.Windows.Forms.Label();
            this.lblMimeTypeText = new System.Windows.Forms.Label();
            this.lblDigestMethodText = new System.Windows.Forms.Label();
            this.lblDigestValueText = new System.Windows.Forms.Label();
            this.separator1 = new Separator();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnOpen = new SplitButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.bWFoForm = new System.ComponentModel.BackgroundWorker();
            this.cmsAvailableVisualizationTypes = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiHtml = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTxt = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFo = new System.Windows.Forms.ToolStripMenuItem();
            this.tblLPMain.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.cmsAvailableVisualizationTypes.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(383, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Uložiť";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblXmlSize
            // 
            this.lblXmlSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblXmlSize.AutoSize = true;
            this.lblXmlSize.Location = new System.Drawing.Point(7, 122);
            this.lblXmlSize.Margin = new System.Windows.Forms.Padding(3);
            this.lblXmlSize.Name = "lblXmlSize";
            this.lblXmlSize.Size = new System.Drawing.Size(104, 13);
            this.lblXmlSize.TabIndex = 2;
            this.lblXmlSize.Text = "Veľkosť dokumentu:";
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 114F));
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.Controls.Add(this.lblHashValuesInfo, 0, 9);
            this.tblLPMain.Controls.Add(this.lblXmlSizeText, 1, 6);
            this.tblLPMain.Controls.Add(this.lblObjectId, 0, 0);
            this.tblLPMain.Controls.Add(this.lblXmlSize, 0, 6);
            this.tblLPMain.Controls.Add(this.lblIdentifier, 0, 1);
            this.tblLPMain.Controls.Add(this.lblDescription, 0, 2);
            this.tblLPMain.Controls.Add(this.lblDigestValue, 0, 5);
            this.tblLPMain.Controls.Add(this.lblDigestMethod, 0, 4);
            this.tblLPMain.Controls.Add(this.lblMimeType, 0, 3);
            this.tblLPMain.Controls.Add(this.lblObjectIdText, 1, 0);
            this.tblLPMain.Controls.Add(this.lblIdentifierText, 1, 1);
            this.tblLPMain.Controls.Add(this.lblDescriptionText, 1, 2);
            this.tblLPMain.Controls.Add(this.lblMimeTypeText, 1, 3);
            this.tblLPMain.Controls.Add(this.lblDigestMethodText, 1, 4);
            this.tblLPMain.Controls.Add(this.lblDigestValueText, 1, 5);
            this.tblLPMain.Controls.Add(this.separator1, 0, 7);
            this.tblLPMain.Controls.Add(this.pnlButtons, 0, 8);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 10;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.Size = new System.Drawing.Size(467, 265);
            this.tblLPMain.TabIndex = 3;
            // 
            // lblHashValuesInfo
            // 
            this.tblLPMain.SetColumnSpan(this.lblHashValuesInfo, 2);
            this.lblHashValuesInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHashValuesInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblHashValuesInfo.Location = new System.Drawing.Point(3, 208);
            this.lblHashValuesInfo.Margin = new System.Windows.Forms.Padding(3);
            this.lblHashValuesInfo.Name = "lblHashValuesInfo";
            this.lblHashValuesInfo.Size = new System.Drawing.Size(461, 54);
            this.lblHashValuesInfo.TabIndex = 15;
            this.lblHashValuesInfo.Text = "Uvedené hodnoty položiek sú získané zo zobrazeného súboru dátovej štruktúry s elektronickým podpisom a nie sú vypočítavané, ani nie je kontrolovaná ich správnosť.";
            this.lblHashValuesInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblXmlSizeText
            // 
            this.lblXmlSizeText.AutoSize = true;
            this.lblXmlSizeText.Location = new System.Drawing.Point(117, 122);
            this.lblXmlSizeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblXmlSizeText.Name = "lblXmlSizeText";
            this.lblXmlSizeText.Size = new System.Drawing.Size(10, 13);
            this.lblXmlSizeText.TabIndex = 12;
            this.lblXmlSizeText.Text = ".";
            // 
            // lblObjectId
            // 
            this.lblObjectId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblObjectId.AutoSize = true;
            this.lblObjectId.Location = new System.Drawing.Point(41, 8);
            this.lblObjectId.Margin = new System.Windows.Forms.Padding(3);
            this.lblObjectId.Name = "lblObjectId";
            this.lblObjectId.Size = new System.Drawing.Size(70, 13);
            this.lblObjectId.TabIndex = 0;
            this.lblObjectId.Text = "ID v podpise:";
            // 
            // lblIdentifier
            // 
            this.lblIdentifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIdentifier.AutoSize = true;
            this.lblIdentifier.Location = new System.Drawing.Point(46, 27);
            this.lblIdentifier.Margin = new System.Windows.Forms.Padding(3);
            this.lblIdentifier.Name = "lblIdentifier";
            this.lblIdentifier.Size = new System.Drawing.Size(65, 13);
            this.lblIdentifier.TabIndex = 1;
            this.lblIdentifier.Text = "Identifikátor:";
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(75, 46);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(3);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(36, 13);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "Popis:";
            // 
            // lblDigestValue
            // 
            this.lblDigestValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDigestValue.AutoSize = true;
            this.lblDigestValue.Location = new System.Drawing.Point(16, 103);
            this.lblDigestValue.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestValue.Name = "lblDigestValue";
            this.lblDigestValue.Size = new System.Drawing.Size(95, 13);
            this.lblDigestValue.TabIndex = 3;
            this.lblDigestValue.Text = "Hodnota odtlačku:";
            // 
            // lblDigestMethod
            // 
            this.lblDigestMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDigestMethod.AutoSize = true;
            this.lblDigestMethod.Location = new System.Drawing.Point(9, 84);
            this.lblDigestMethod.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestMethod.Name = "lblDigestMethod";
            this.lblDigestMethod.Size = new System.Drawing.Size(102, 13);
            this.lblDigestMethod.TabIndex = 4;
            this.lblDigestMethod.Text = "Algoritmus odtlačku:";
            // 
            // lblMimeType
            // 
            this.lblMimeType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMimeType.AutoSize = true;
            this.lblMimeType.Location = new System.Drawing.Point(56, 65);
            this.lblMimeType.Margin = new System.Windows.Forms.Padding(3);
            this.lblMimeType.Name = "lblMimeType";
            this.lblMimeType.Size = new System.Drawing.Size(55, 13);
            this.lblMimeType.TabIndex = 5;
            this.lblMimeType.Text = "Mimetype:";
            // 
            // lblObjectIdText
            // 
            this.lblObjectIdText.AutoSize = true;
            this.lblObjectIdText.Location = new System.Drawing.Point(117, 8);
            this.lblObjectIdText.Margin = new System.Windows.Forms.Padding(3);
            this.lblObjectIdText.Name = "lblObjectIdText";
            this.lblObjectIdText.Size = new System.Drawing.Size(10, 13);
            this.lblObjectIdText.TabIndex = 6;
            this.lblObjectIdText.Text = ".";
            this.lblObjectIdText.UseMnemonic = false;
            // 
            // lblIdentifierText
            // 
            this.lblIdentifierText.AutoSize = true;
            this.lblIdentifierText.Location = new System.Drawing.Point(117, 27);
            this.lblIdentifierText.Margin = new System.Windows.Forms.Padding(3);
            this.lblIdentifierText.Name = "lblIdentifierText";
            this.lblIdentifierText.Size = new System.Drawing.Size(10, 13);
            this.lblIdentifierText.TabIndex = 7;
            this.lblIdentifierText.Text = ".";
            // 
            // lblDescriptionText
            // 
            this.lblDescriptionText.AutoSize = true;
            this.lblDescriptionText.Location = new System.Drawing.Point(117, 46);
            this.lblDescriptionText.Margin = new System.Windows.Forms.Padding(3);
            this.lblDescriptionText.Name = "lblDescriptionText";
            this.lblDescriptionText.Size = new System.Drawing.Size(10, 13);
            this.lblDescriptionText.TabIndex = 8;
            this.lblDescriptionText.Text = ".";
            this.lblDescriptionText.UseMnemonic = false;
            // 
            // lblMimeTypeText
            // 
            this.lblMimeTypeText.AutoSize = true;
            this.lblMimeTypeText.Location = new System.Drawing.Point(117, 65);
            this.lblMimeTypeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblMimeTypeText.Name = "lblMimeTypeText";
            this.lblMimeTypeText.Size = new System.Drawing.Size(10, 13);
            this.lblMimeTypeText.TabIndex = 9;
            this.lblMimeTypeText.Text = ".";
            // 
            // lblDigestMethodText
            // 
            this.lblDigestMethodText.AutoSize = true;
            this.lblDigestMethodText.Location = new System.Drawing.Point(117, 84);
            this.lblDigestMethodText.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestMethodText.Name = "lblDigestMethodText";
            this.lblDigestMethodText.Size = new System.Drawing.Size(10, 13);
            this.lblDigestMethodText.TabIndex = 10;
            this.lblDigestMethodText.Text = ".";
            // 
            // lblDigestValueText
            // 
            this.lblDigestValueText.AutoSize = true;
            this.lblDigestValueText.Location = new System.Drawing.Point(117, 103);
            this.lblDigestValueText.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestValueText.Name = "lblDigestValueText";
            this.lblDigestValueText.Size = new System.Drawing.Size(10, 13);
            this.lblDigestValueText.TabIndex = 11;
            this.lblDigestValueText.Text = ".";
            // 
            // separator1
            // 
            this.separator1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tblLPMain.SetColumnSpan(this.separator1, 2);
            this.separator1.Location = new System.Drawing.Point(3, 138);
            this.separator1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(461, 2);
            this.separator1.TabIndex = 14;
            // 
            // pnlButtons
            // 
            this.tblLPMain.SetColumnSpan(this.pnlButtons, 2);
            this.pnlButtons.Controls.Add(this.btnOpen);
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlButtons.Location = new System.Drawing.Point(3, 146);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(461, 56);
            this.pnlButtons.TabIndex = 13;
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.AutoSize = true;
            this.btnOpen.Location = new System.Drawing.Point(302, 3);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 23);
            this.btnOpen.TabIndex = 7;
            this.btnOpen.Text = "Zobraziť";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // bWFoForm
            // 
            this.bWFoForm.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bWFoForm_DoWork);
            this.bWFoForm.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bWFoForm_RunWorkerCompleted);
            // 
            // cmsAvailableVisualizationTypes
            // 
            this.cmsAvailableVisualizationTypes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiHtml,
            this.tsmiTxt,
            this.tsmiFo});
            this.cmsAvailableVisualizationTypes.Name = "cmsAvailableVisualizationTypes";
            this.cmsAvailableVisualizationTypes.Size = new System.Drawing.Size(108, 70);
            // 
            // tsmiHtml
            // 
            this.tsmiHtml.Name = "tsmiHtml";
            this.tsmiHtml.Size = new System.Drawing.Size(107, 22);
            this.tsmiHtml.Text = "HTML";
            this.tsmiHtml.Click += new System.EventHandler(this.tsmiHtml_Click);
            // 
            // tsmiTxt
            // 
            this.tsmiTxt.Name = "tsmiTxt";
            this.tsmiTxt.Size = new System.Drawing.Size(107, 22);
            this.tsmiTxt.Text = "TXT";
            this.tsmiTxt.Click += new System.EventHandler(this.tsmiTxt_Click);
            // 
            // tsmiFo
            // 
            this.tsmiFo.Name = "tsmiFo";
            this.tsmiFo.Size = new System.Drawing.Size(107, 22);
            this.tsmiFo.Text = "FO";
            this.tsmiFo.Click += new System.EventHandler(this.tsmiFo_Click);
            // 
            // ucXmlData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucXmlData";
            this.Size = new System.Drawing.Size(467, 265);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.cmsAvailableVisualizationTypes.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
