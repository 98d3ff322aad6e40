/*
 * Shows one data object's XML as a WinForms panel. The constructor parses the object, and when the
 * root element is in either XDC namespace it unwraps the container's payload into xmlData and
 * fills the container labels; otherwise the whole document becomes xmlData. For containers that
 * reference their schemas, FindVisualization asks FoAssociations for FO, TXT, HTML and XHTML
 * stylesheet paths, and the results decide which menu items stay visible and what the Open button
 * acts on. btnOpen_Click and the menu handlers pass a path and type to showVisualizationDialog, or
 * write xmlData to a temporary .xml file that the shell opens. Temporary files are recorded in
 * tmpFileList, and the finalizer deletes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Lorbenia.Beldebex.DViewerCore.Forms;
using Lorbenia.Beldebex.DViewerCore.Properties;
using Lorbenia.Beldebex.DViewerCore.Utils;

using System.Xml;
using BrendanGrant.Helpers.FileAssociation;
using Lorbenia.Kep.DSigner.Xades.Plugins.Xml;
using System.Diagnostics;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects
{
    internal partial class ucXdcData : UserControl, IControl
    {
        /// <summary>
        /// Parsed form of the incoming object, set in the constructor, whose root namespace decides
        /// whether the data is treated as a container.
        /// </summary>
        private XmlDocument doc;
        /// <summary>
        /// Replaced by a new FoAssociations on each FindVisualization call, so it only ever holds
        /// the lookup from the latest probe.
        /// </summary>
        private FoAssociations foAssoc;
        /// <summary>
        /// Transform type that the Open button passes to the dialog. It comes from the container's
        /// declared media destination type, or the constructor derives it when that is blank.
        /// </summary>
        private string visualTransformType;

        #region Properties

        /// <summary>
        /// Returns the header text given to the constructor, unchanged.
        /// </summary>
        public string HeaderText
        {
            get { return this.headerText; }
        }

        /// <summary>
        /// Payload that is shown, measured and saved: the container's XdcXMLData for XDC input and
        /// the whole document's OuterXml otherwise. It stays empty if parsing fails before either
        /// is assigned.
        /// </summary>
        private string xmlData = "";
        public string XmlData
        {
            get { return this.xmlData; }
        }

        #endregion

        private string headerText = "";
        /// <summary>
        /// Path, or result code "2" or "3", that the Open button acts on. Each successful probe in
        /// the constructor overwrites it, so the last visualization found wins unless the declared
        /// type's own probe finds a file.
        /// </summary>
        private string singleVisualizationName = "";
        /// <summary>
        /// Per-type stylesheet paths used by the context menu items; an empty string means that
        /// type was not found.
        /// </summary>
        private string foVisualizationName = "";
        private string htmlVisualizationName = "";
        private string txtVisualizationName = "";

        /// <summary>
        /// Temporary files written by this control: the embedded .xsl and any .xml handed to the
        /// shell. They are deleted in the finalizer, not in Dispose.
        /// </summary>
        List<string> tmpFileList = new List<string>();

        /// <summary>
        /// isSigned and isCades decide which table rows survive. setText runs before any label
        /// edits, so the constructor's own overrides, such as the "ID:" caption, are not replaced
        /// by localized text.
        /// </summary>
        public ucXdcData(DataObjectInfo doi, bool isSigned, bool isCades, string headerText)
        {
            InitializeComponent();
            setText();

            this.headerText = headerText;
            try
            {
                // Content comes from ObjectData when no node is attached; otherwise it comes from
                // the node's text content, not its markup.
                if (doi.ObjectNode == null)
                {
                    doc = DocUtility.CreateXmlDocument(doi.ObjectData);
                }
                else
                {
                    doc = DocUtility.CreateXmlDocument(doi.ObjectNode.InnerText);
                }
                DocUtility.CreateXmlNamespaceManager(doc);

                // object.Equals compares the strings by value and tolerates a null namespace. A
                // root element in either XDC namespace is treated as a container, and anything
                // else falls to the plain-XML branch.
                if (object.Equals(doc.DocumentElement.NamespaceURI, XmlDataContainer.XDC_NAMESPACE_URI_V1_0) ||
                    object.Equals(doc.DocumentElement.NamespaceURI, XmlDataContainer.XDC_NAMESPACE_URI_V1_1))
                {
                    //xml je kontajner - najst obsah pole XMLData

                    XmlDataContainer xdc = new XmlDataContainer();

                    // A non-zero result from Initialize2 means parsing failed. The exception lands
                    // in the catch below, which disables Save.
                    if (xdc.Initialize2(Convert.ToBase64String(Encoding.UTF8.GetBytes(doc.OuterXml))) != 0)
                    {
                        throw new Exception("Unable to parse XmlDataContainer: " + xdc.GetErrorMessage());
                    }
                    
                    // From here the container's inner XML, not the container itself, is what gets
                    // displayed, measured and saved.
                    this.xmlData = xdc.XdcXMLData;

                    lblXdcIdentifierText.Text = xdc.XdcIdentifier;
                    lblXdcVersionText.Text = xdc.XdcVersion;
                    // The content type label is fixed text and is not read from the container.
                    lblXdcContentTypeText.Text = "application/xml; charset=UTF-8";
                    lblNamespaceUriText.Text = xdc.XdcNamespaceURI;

                    // Referenced schemas mean the stylesheet must be looked up through
                    // FoAssociations. Embedded ones are carried in the container and written to a
                    // temporary file in the else branch.
                    if (xdc.XdcIncludeRefs)
                    {
                        // na vizualizaciu sa pouzivaju odkazane schemy
                        lblUsedSchemasText.Text = LanguageReader.GetString("UIControls.DataObjects.ucXdcData.Code.UsedSchemasReferenced");

                        visualTransformType = xdc.XslMediaDestinationTypeDescription;
                        string visualTransformURI = xdc.XslReferenceURI;

                        lblMediaDestinationTypeDescriptionText.Text = xdc.XslMediaDestinationTypeDescription;
                        lblLanguageText.Text = xdc.XslXSLTLanguage;
                        lblTargetEnvironmentText.Text = xdc.XslTargetEnvironment;

                        // Counts only probes that returned an existing file. Example: FO and HTML
                        // found gives 2, so the menu is attached, and singleVisualizationName
                        // holds the HTML path because that probe ran later.
                        int availableVisualizations = 0;

                        // otestujem formulár
                        string tmpVisualizationName = "FO";

                        // XsdReferenceURI is passed as the object type; when it is exactly empty,
                        // every probe returns an empty string.
                        string foundVisualizationName = FindVisualization(xdc.XsdReferenceURI, tmpVisualizationName, visualTransformURI);

                        if (!String.IsNullOrWhiteSpace(foundVisualizationName) && File.Exists(foundVisualizationName))
                        {
                            this.foVisualizationName = foundVisualizationName;   // osobitá premenná preto, aby som vedel formulár odlíšiť od iných vizualizácií
                            singleVisualizationName = foundVisualizationName;
                            ++availableVisualizations;
                        }
                        else
                        {
                            // Only the FO probe keeps result codes "2" or "3". A later probe that
                            // finds a file still overwrites them.
                            if (foundVisualizationName == "2" || foundVisualizationName == "3") singleVisualizationName = foundVisualizationName;
                            // Items are hidden only for types that were not found. The menu is
                            // attached only when two or more probes succeed, so at least two
                            // visible items remain.
                            tsmiFo.Visible = false;
                        }

                        // otestujem TXT vizualizáciu
                        tmpVisualizationName = "TXT";
                        foundVisualizationName = FindVisualization(xdc.XsdReferenceURI, tmpVisualizationName, visualTransformURI);
                        if (!String.IsNullOrWhiteSpace(foundVisualizationName) && File.Exists(foundVisualizationName))
                        {
                            this.txtVisualizationName = foundVisualizationName;
                            singleVisualizationName = foundVisualizationName;
                            ++availableVisualizations;
                        }
                        else
                        {
                            tsmiTxt.Visible = false;
                        }

                        // otestujem HTML vizualizáciu
                        tmpVisualizationName = "HTML";
                        foundVisualizationName = FindVisualization(xdc.XsdReferenceURI, tmpVisualizationName, visualTransformURI);
                        if (!String.IsNullOrWhiteSpace(foundVisualizationName) && File.Exists(foundVisualizationName))
                        {
                            this.htmlVisualizationName = foundVisualizationName;
                            singleVisualizationName = foundVisualizationName;
                            ++availableVisualizations;
                        }
                        else
                        {
                            tsmiHtml.Visible = false;
                        }

                        // otestujem XHTML vizualizáciu
                        tmpVisualizationName = "XHTML";
                        foundVisualizationName = FindVisualization(xdc.XsdReferenceURI, tmpVisualizationName, visualTransformURI);
                        if (!String.IsNullOrWhiteSpace(foundVisualizationName) && File.Exists(foundVisualizationName))
                        {
                            // Writes the same field as the HTML probe, so when both exist the
                            // XHTML path is used by both menu items.
                            this.htmlVisualizationName = foundVisualizationName;
                            singleVisualizationName = foundVisualizationName;
                            ++availableVisualizations;
                        }
                        else
                        {
                            tsmiXhtml.Visible = false;
                        }

                        // otestujem prvotný spôsob vizualizácie
                        if( !String.IsNullOrWhiteSpace( visualTransformType ) )
                        {
                            // The declared type decides the Open button's target only when its own
                            // lookup yields an existing file; otherwise the last successful
                            // probe's result stays.
                            foundVisualizationName = FindVisualization(xdc.XsdReferenceURI, visualTransformType, visualTransformURI);
                            if (!String.IsNullOrWhiteSpace(foundVisualizationName) && File.Exists(foundVisualizationName))
                            {
                                singleVisualizationName = foundVisualizationName;
                            }
                        }
                        else
                        {
                            // With no declared transform type, the type matches the single
                            // visualization found, and otherwise falls back to
                            // tmpVisualizationName, which holds "XHTML", the last name probed.
                            visualTransformType = this.singleVisualizationName == this.htmlVisualizationName ? tmpVisualizationName : this.singleVisualizationName == this.txtVisualizationName ? "TXT" : this.singleVisualizationName == this.foVisualizationName ? "FO" : tmpVisualizationName;
                        }

                        bool visualizationChoiceIsNeeded = ( availableVisualizations >= 2 );

                        if( visualizationChoiceIsNeeded )
                        {
                            // The context menu is attached only here, so with fewer than two
                            // visualizations the button has none.
                            btnOpen.ContextMenuStrip = cmsAvailableVisualizationTypes;
                        }
                    }
                    else
                    {
                        // na vizualizaciu sa pouzivaju zabudovane schemy

                        lblUsedSchemasText.Text = LanguageReader.GetString("UIControls.DataObjects.ucXdcData.Code.UsedSchemasEmbedded");

                        visualTransformType = xdc.XslMediaDestinationTypeDescription;
                        string visualTransform = xdc.XdcUsedXSLT;
                        // The embedded stylesheet becomes the only visualization. The menu is
                        // never attached in this branch, so the four menu items are never offered.
                        this.singleVisualizationName = Tools.SaveTmpFileUtf8(null, visualTransform, "xsl");
                        this.tmpFileList.Add(this.singleVisualizationName);

                        lblMediaDestinationTypeDescriptionText.Text = xdc.XslMediaDestinationTypeDescription;
                        lblLanguageText.Text = xdc.XslXSLTLanguage;
                        lblTargetEnvironmentText.Text = xdc.XslTargetEnvironment;
                    }
                }
                else
                {
                    // For non-container XML no visualization is set, so the Open button offers the
                    // associated editor.
                    this.xmlData = doc.OuterXml;
                }

                toolTip1.SetToolTip(this.btnOpen, Resources.ToolTipOpenDocument);
                toolTip1.SetToolTip(this.btnSave, Resources.ToolTipSaveDocument);

                lblObjectIdText.Text = doi.ObjectId;
                lblIdentifierText.Text = doi.Identifier;
                lblDescriptionText.Text = doi.Description;
                string mimeTypeDescription = MimeTypes.GetDescription( doi.MimeType );
                // Falls back to the raw MIME type when MimeTypes has no description for it.
                lblMimeTypeText.Text = mimeTypeDescription == null ? doi.MimeType : mimeTypeDescription;

                // Digest rows are kept only for signed, non-CAdES objects; in every other case
                // their controls and rows are removed.
                if (isSigned && !isCades)
                {
                    lblDigestMethodText.Text = doi.ObjectDigestMethod;
                    lblDigestValueText.Text = doi.ObjectDigestValue;
                }
                else
                {
                    lblObjectId.Text = "ID:";

                    // Rows are removed from the bottom up. Taking row 5's RowStyle first keeps
                    // index 4 pointing at the digest-method style; in the other order, RemoveAt(5)
                    // would hit the style of the original row 6.
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 5));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 5));

                    tblLPMain.RowStyles.RemoveAt(5);
                    tblLPMain.RowCount--;

                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 4));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 4));

                    tblLPMain.RowStyles.RemoveAt(4);
                    tblLPMain.RowCount--;

                    this.lblHashValuesInfo.Visible = false;
                }

                // For CAdES the identifier row's controls are removed too. Row 1 sits above the
                // digest rows, so their removal does not move it.
                if (isCades)
                {
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 1));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 1));
                    tblLPMain.RowCount--;
                }

                // Size is the UTF-8 byte count of xmlData, so a non-ASCII character such as é
                // counts as two bytes. It runs after both branches have assigned xmlData.
                lblXmlSizeText.Text = DocUtility.RoundFileSize(new UTF8Encoding().GetBytes(xmlData).Length, 1);
            }
            catch (Exception ex)
            {
                // A missing file gets its own message about the association config; every other
                // failure reports that the data cannot be shown. Labels filled before the failure
                // keep their values.
                if (ex is System.IO.FileNotFoundException)
                {
                    Tools.ShowMessage(
                                            this.FindForm(),
                                            Properties.Resources.NoAssociationConfigFile,
                                            ex.ToString(),
                                            MessageType.Error
                                           );
                }
                else
                {
                    Tools.ShowMessage(
                                            this.FindForm(),
                                            Properties.Resources.CantShowData,
                                            ex.ToString(),
                                            MessageType.Error
                                           );
                }

                // Saving is disabled because xmlData may never have been assigned, or may come
                // from a container whose setup did not finish.
                this.btnSave.Enabled = false;
            }
        }

        /// <summary>
        /// Runs when the control is finalized and deletes every temporary file recorded by the
        /// constructor, btnOpen_Click or showVisualizationDialog.
        /// </summary>
        ~ucXdcData()
        {
            foreach (string item in tmpFileList)
            {
                Tools.DeleteTmpFile(item);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string error = "";
            // The suggested name is the object ID when it has an extension, else the description.
            // Example: ID "form.xml" has ".xml" and is used; ID "obj1" has none, so the
            // description is used.
            if (!Tools.SaveXml(this.xmlData, String.IsNullOrWhiteSpace(Path.GetExtension(lblObjectIdText.Text)) ? lblDescriptionText.Text : lblObjectIdText.Text, out error))
            {
                // A failed save that returns an empty error message shows nothing.
                if (error != "")
                {
                    Tools.ShowMessage(
                                            this.FindForm(),
                                            Properties.Resources.CantSaveData,
                                            error,
                                            MessageType.Error
                                           );
                }
            }
            else
            {
                MessageBox.Show(this.FindForm(), Properties.Resources.DataSaved, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Declared internal, so it can also be invoked from outside the class. It chooses among
        /// the result-code messages, the visualization dialog and the associated editor, based on
        /// singleVisualizationName.
        /// </summary>
        internal void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // FindVisualization returns a result code other than 1 as its digits in a string,
                // so singleVisualizationName can hold "2" or "3" instead of a path, and these two
                // branches test for those values. In both the associated XML editor opens on OK.
                if (this.singleVisualizationName == "2")
                {
                    if (MessageBox.Show(LanguageReader.GetString("UIControls.DataObjects.ucXdcData.Code.XmlFileNewerVersion"),
                                    LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        // Opening needs a shell association for .xml. Without one, a warning is
                        // shown and no file is written.
                        FileAssociationInfo fi = new FileAssociationInfo(".xml");
                        if (!fi.Exists)
                        {
                            Tools.ShowMessage(
                                                this.FindForm(),
                                                Properties.Resources.NoAssociation,
                                                MessageType.Warning
                                               );

                            return;
                        }

                        // The temporary file is recorded before Process.Start, so it is still
                        // deleted later if starting the program throws into the catch below.
                        string fileName = Tools.SaveTmpFileUtf8(null, this.xmlData, "xml");
                        this.tmpFileList.Add(fileName);

                        Process.Start(fileName);
                    }
                }
                else if (this.singleVisualizationName == "3")
                {
                    if (MessageBox.Show(LanguageReader.GetString("UIControls.DataObjects.ucXdcData.Code.XmlFileOlderVersion"),
                                    LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        FileAssociationInfo fi = new FileAssociationInfo(".xml");
                        if (!fi.Exists)
                        {
                            Tools.ShowMessage(
                                                this.FindForm(),
                                                Properties.Resources.NoAssociation,
                                                MessageType.Warning
                                               );

                            return;
                        }

                        string fileName = Tools.SaveTmpFileUtf8(null, this.xmlData, "xml");
                        this.tmpFileList.Add(fileName);

                        Process.Start(fileName);
                    }
                }
                else if( this.singleVisualizationName != "" && File.Exists( this.singleVisualizationName ) )
                {
                    // Uses the type fixed in the constructor, which is either the declared type or
                    // the derived one.
                    showVisualizationDialog(this.singleVisualizationName, this.visualTransformType);
                }
                else
                {
                    // Reached with an empty name or a path that no longer exists on disk; the user
                    // can still open the raw XML.
                    if (MessageBox.Show(LanguageReader.GetString("UIControls.DataObjects.ucXdcData.Code.OpenInAssociatedEditor"),
                                    LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        FileAssociationInfo fi = new FileAssociationInfo(".xml");
                        if (!fi.Exists)
                        {
                            Tools.ShowMessage(
                                                this.FindForm(),
                                                Properties.Resources.NoAssociation,
                                                MessageType.Warning
                                               );

                            return;
                        }

                        string fileName = Tools.SaveTmpFileUtf8(null, this.xmlData, "xml");
                        this.tmpFileList.Add(fileName);

                        Process.Start(fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in any branch, including Process.Start, ends in this single error
                // message.
                Tools.ShowMessage(
                                    this.FindForm(),
                                    Properties.Resources.CantShowData,
                                    ex.ToString(),
                                    MessageType.Error
                                   );
            }
        }

        /// <summary>
        /// Shows the splash and then the form dialog inside the worker's DoWork. The matching
        /// CloseSplash is in bWFoForm_RunWorkerCompleted.
        /// </summary>
        private void bWFoForm_DoWork(object sender, DoWorkEventArgs e)
        {
            Tools.ShowSplash();            

            frmFoForm foForm = new frmFoForm(this.singleVisualizationName, this.xmlData, this.visualTransformType);
            foForm.ShowDialog(this);
        }

        private void tsmiHtml_Click(object sender, EventArgs e)
        {
            // The HTML and XHTML items share htmlVisualizationName and differ only in the type
            // passed to the dialog.
            this.showVisualizationDialog(this.htmlVisualizationName, "HTML");
        }

        private void tsmiXhtml_Click(object sender, EventArgs e)
        {
            this.showVisualizationDialog(this.htmlVisualizationName, "XHTML");
        }

        private void tsmiTxt_Click(object sender, EventArgs e)
        {
            this.showVisualizationDialog(this.txtVisualizationName, "TXT");
        }

        private void tsmiFo_Click(object sender, EventArgs e)
        {
            // An FO choice goes through the form-filler check in showVisualizationDialog.
            this.showVisualizationDialog(this.foVisualizationName, "FO");
        }

        private void bWFoForm_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Tools.CloseSplash();
        }

        /// <summary>
        /// vráti prázdny reťazec, ak sa asociácia k transformácii nenašla
        /// vráti cestu k transformačnému súboru, ak sa našla zhoda
        /// inak vráti číselný výsledok hľadania ako reťazec
        /// </summary>
        private string FindVisualization(string objectType, string visualTransformType, string visualTransformURI)
        {
            // A fresh FoAssociations per call. Its FoAssociation value is read right after
            // ExistVisualization, so the two calls must stay paired on the same instance.
            this.foAssoc = new FoAssociations();

            // Only the exact empty string skips the lookup and returns an empty result.
            if (objectType != "")
            {
                int fo = this.foAssoc.ExistVisualization(objectType, visualTransformType, visualTransformURI);
                // Result codes: 1 returns the matched path, any larger value returns its digits (2
                // gives "2"), and 0 or a negative value falls through to the empty string.
                if (fo == 1)
                {
                    //najdena zhoda.
                    return this.foAssoc.FoAssociation;
                }
                else if (fo > 0)
                {
                    return fo.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Does nothing when the path is blank or missing, so a menu item whose file has vanished
        /// has no visible effect.
        /// </summary>
        private void showVisualizationDialog(string visualizationName, string visualTransformType)
        {
            if (!String.IsNullOrWhiteSpace(visualizationName) && File.Exists(visualizationName))
            {
                frmFoForm foForm = new frmFoForm(visualizationName, this.xmlData, visualTransformType);

                if (visualTransformType == "FO")
                {
                    // FO visualizations need a form filler. Without one, the user is offered the
                    // raw XML in its associated application instead.
                    if (foForm.CheckFillerExistence())
                    {
                        foForm.ShowDialog(this);
                    }
                    else
                    {
                        if (MessageBox.Show(Utils.LanguageReader.GetString("UIControls.DataObjects.ucXmlData.Code.FormFillerRequired"),
                                    Utils.LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                        {
                            //otvori v aplikacii podla asociacie
                            string fileName = Tools.SaveTmpFileUtf8(null, this.xmlData, "xml");
                            this.tmpFileList.Add(fileName);

                            Process.Start(fileName);
                        }
                    }
                }
                else
                {
                    foForm.ShowDialog(this);
                }
            }
        }


        /// <summary>
        /// Loads each caption from LanguageReader using a key per control, except the hash info
        /// text, which uses a shared key.
        /// </summary>
        private void setText()
        {
            lblObjectId.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblObjectId.Text");
            lblXmlSize.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblXmlSize.Text");
            lblIdentifier.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblIdentifier.Text");
            lblDescription.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblDescription.Text");
            lblDigestValue.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblDigestValue.Text");
            lblDigestMethod.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblDigestMethod.Text");
            lblMimeType.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblMimeType.Text");
            btnOpen.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.btnOpen.Text");
            btnSave.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.btnSave.Text");
            lblXdcIdentifier.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblXdcIdentifier.Text");
            lblXdcVersion.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblXdcVersion.Text");
            lblXdcContentType.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblXdcContentType.Text");
            lblUsedSchemas.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblUsedSchemas.Text");
            lblMediaDestinationTypeDescription.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblMediaDestinationTypeDescription.Text");
            lblLanguage.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblLanguage.Text");
            lblTargetEnvironment.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblTargetEnvironment.Text");
            lblNamespaceUri.Text = Utils.LanguageReader.GetString("UIControls.DataObjects.ucXdcData.lblNamespaceUri.Text");
            lblHashValuesInfo.Text = Utils.LanguageReader.GetString( "UIControls.Code.HashValuesInfo" );
        }
    }
}
