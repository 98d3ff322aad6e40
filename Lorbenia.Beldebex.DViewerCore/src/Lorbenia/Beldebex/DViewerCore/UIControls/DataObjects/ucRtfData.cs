/*
 * A WinForms control shows the metadata of one embedded RTF data object in a two-column table and
 * lets the user save its bytes or open them in the program associated with .rtf. The constructor
 * fills the labels from a DataObjectInfo. It then removes table rows depending on whether the
 * container is signed and whether it is CAdES. Both button handlers work on the byte array the
 * constructor stores. Temporary copies written for viewing are tracked in a list and deleted by
 * the finalizer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrendanGrant.Helpers.FileAssociation;
using Lorbenia.Beldebex.DViewerCore.Properties;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects
{
    internal class ucRtfData : UserControl, IControl
    {
        /// <summary>
        /// Assigned only in the constructor from doi.ObjectData; if an earlier step in the
        /// constructor throws, it stays null.
        /// </summary>
        private byte[] data;
        private string headerText = "";
        /// <summary>
        /// Paths of temporary copies written by btnOpen_Click, kept so the finalizer can delete
        /// each one.
        /// </summary>
        private List<string> tmpFileList = new List<string>();

        private IContainer components;
        private TableLayoutPanel tblLPMain;
        private Label lblObjectId;
        private Label lblRtfSize;
        private Label lblIdentifier;
        private Label lblDescription;
        private Label lblDigestValue;
        private Label lblDigestMethod;
        private Label lblMimeType;
        private Label lblObjectIdText;
        private Label lblIdentifierText;
        private Label lblDescriptionText;
        private Label lblMimeTypeText;
        private Label lblDigestMethodText;
        private Label lblDigestValueText;
        private Button btnSave;
        private Label lblPdfSizeText;
        private Panel pnlButtons;
        private Button btnOpen;
        private ToolTip toolTip1;
        private Separator separator1;
        private Label lblHashValuesInfo;

        public ucRtfData(DataObjectInfo doi, bool isSigned, bool isCades, string headerText)
        {
            InitializeComponent();
            // Must follow InitializeComponent because the labels it sets are created there; the
            // loaded strings replace the designer's default texts.
            setText();
            this.headerText = headerText;

            try
            {
                toolTip1.SetToolTip(btnOpen, Resources.ToolTipOpenDocument);
                toolTip1.SetToolTip(btnSave, Resources.ToolTipSaveDocument);

                lblObjectIdText.Text = doi.ObjectId;
                lblIdentifierText.Text = doi.Identifier;
                lblDescriptionText.Text = doi.Description;
                string mimeTypeFriendlyName = MimeTypes.GetDescription(doi.MimeType);
                // Falls back to the raw MIME type when MimeTypes has no description for it.
                lblMimeTypeText.Text = mimeTypeFriendlyName == null ? doi.MimeType : mimeTypeFriendlyName;
                // Digest method and value are shown only for a signed, non-CAdES container; every
                // other case drops those rows and the hash note.
                if (isSigned && !isCades)
                {
                    lblDigestMethodText.Text = doi.ObjectDigestMethod;
                    lblDigestValueText.Text = doi.ObjectDigestValue;
                }
                else
                {
                    lblObjectId.Text = "ID:";
                    // Row 5 (digest value) is removed before row 4 (digest method), so RowStyles
                    // index 4 still refers to the digest method row when it is removed.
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
                
                if (isCades)
                {
                    // For CAdES the identifier row (row 1) loses its two controls and the row
                    // count drops by one.
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 1));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 1));
                    tblLPMain.RowCount--;
                }
                data = doi.ObjectData;
                lblPdfSizeText.Text = DocUtility.RoundFileSize(data.Length, 1);
            }
            catch (Exception ex)
            {
                // Any failure leaves the control visible with Save disabled; the Open button stays
                // enabled.
                Tools.ShowMessage(this.FindForm(), Resources.CantShowData, ex.ToString(), MessageType.Error);
                btnSave.Enabled = false;
            }
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the control, so temporary files remain on
        /// disk until then.
        /// </summary>
        ~ucRtfData()
        {
            foreach (string tmpFile in tmpFileList)
            {
                Tools.DeleteTmpFile(tmpFile);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string fileName = "";
            // The object ID is offered as the file name when it has an extension, otherwise the
            // description: "doc.rtf" is used as is, while "obj1" gives way to the description.
            if (!Tools.SaveObject(data, null, (String.IsNullOrWhiteSpace(System.IO.Path.GetExtension(lblObjectIdText.Text))
                                             ? lblDescriptionText.Text : lblObjectIdText.Text),
                                        out fileName))
            {
                // When SaveObject returns false with an empty fileName, no message is shown.
                if (fileName != "")
                {
                    Tools.ShowMessage(this.FindForm(), Resources.CantSaveData, fileName, MessageType.Error);
                    return;
                }
            }
            else
            {
                MessageBox.Show(this.FindForm(), Resources.DataSaved, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        internal void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // The .rtf association is checked first, so no temporary file is written when it
                // does not exist.
                FileAssociationInfo fileAssociationInfo = new FileAssociationInfo(".rtf");
                if (!fileAssociationInfo.Exists)
                {
                    Tools.ShowMessage(this.FindForm(), Resources.NoAssociation, MessageType.Warning);
                    return;
                }
                string file = Tools.SaveTmpFileBinary(null, data, "rtf");

                // The path is recorded before Process.Start, so cleanup still covers it if
                // starting the viewer throws.
                tmpFileList.Add(file);
                System.Diagnostics.Process.Start(file);
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(this.FindForm(), Resources.CantShowData, ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Returns the caption passed to the constructor unchanged.
        /// </summary>
        public string HeaderText
        {
            get { return headerText; }
        }

        private void setText()
        {
            lblObjectId.Text = LanguageReader.GetString("UIControls.DataObjects.ucRtfData.lblObjectId.Text");
            lblRtfSize.Text = LanguageReader.GetString("UIControls.DataObjects.ucRtfData.lblRtfSize.Text");
            lblIdentifier.Text = LanguageReader.GetString("UIControls.DataObjects.ucRtfData.lblIdentifier.Text");
            lblDescription.Text = LanguageReader.GetString("UIControls.DataObjects.ucRtfData.lblDescription.Text");
            lblDigestValue.Text = LanguageReader.GetString("UIControls.DataObjects.ucRtfData.lblDigestValue.Text");
            lblDigestMethod.Text = LanguageReader.GetString("UIControls.DataObjects.ucRtfData.lblDigestMethod.Text");
            lblMimeType.Text = LanguageReader.GetString("UIControls.DataObjects.ucRtfData.lblMimeType.Text");
            btnOpen.Text = LanguageReader.GetString("UIControls.DataObjects.ucRtfData.btnOpen.Text");
            btnSave.Text = LanguageReader.GetString("UIControls.DataObjects.ucRtfData.btnSave.Text");
            // This text uses a shared key rather than one under this control's prefix.
            lblHashValuesInfo.Text = LanguageReader.GetString(@"UIControls.Code.HashValuesInfo");
        }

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
        /// value, 6 size, 7 separator, 8 buttons (percent row that absorbs spare height) and 9 hash
        /// note; the constructor's row removals depend on these indices.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.tblLPMain = new TableLayoutPanel();
            this.lblObjectId = new Label();
            this.lblRtfSize = new Label();
            this.lblIdentifier = new Label();
            this.lblDescription = new Label();
            this.lblDigestValue = new Label();
            this.lblDigestMethod = new Label();
            this.lblMimeType = new Label();
            this.lblObjectIdText = new Label();
            this.lblIdentifierText = new Label();
            this.lblDescriptionText = new Label();
            this.lblMimeTypeText = new Label();
            this.lblDigestMethodText = new Label();
            this.lblDigestValueText = new Label();
            this.lblPdfSizeText = new Label();
            this.pnlButtons = new Panel();
            this.btnOpen = new Button();
            this.btnSave = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.separator1 = new Separator();
            this.lblHashValuesInfo = new Label();
            this.tblLPMain.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 114F));
            this.tblLPMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblLPMain.Controls.Add(this.lblHashValuesInfo, 0, 9);
            this.tblLPMain.Controls.Add(this.lblObjectId, 0, 0);
            this.tblLPMain.Controls.Add(this.lblRtfSize, 0, 6);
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
            this.tblLPMain.Controls.Add(this.lblPdfSizeText, 1, 6);
            this.tblLPMain.Controls.Add(this.separator1, 0, 7);
            this.tblLPMain.Controls.Add(this.pnlButtons, 0, 8);
            this.tblLPMain.Dock = DockStyle.Fill;
            this.tblLPMain.Location = new Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 10;
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.Size = new Size(506, 262);
            this.tblLPMain.TabIndex = 4;
            // 
            // lblObjectId
            // 
            this.lblObjectId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblObjectId.AutoSize = true;
            this.lblObjectId.Location = new Point(41, 8);
            this.lblObjectId.Margin = new Padding(3);
            this.lblObjectId.Name = "lblObjectId";
            this.lblObjectId.Size = new Size(70, 13);
            this.lblObjectId.TabIndex = 0;
            this.lblObjectId.Text = "ID v podpise:";
            // 
            // lblRtfSize
            // 
            this.lblRtfSize.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblRtfSize.AutoSize = true;
            this.lblRtfSize.Location = new Point(7, 122);
            this.lblRtfSize.Margin = new Padding(3);
            this.lblRtfSize.Name = "lblRtfSize";
            this.lblRtfSize.Size = new Size(104, 13);
            this.lblRtfSize.TabIndex = 2;
            this.lblRtfSize.Text = "Veľkosť dokumentu:";
            // 
            // lblIdentifier
            // 
            this.lblIdentifier.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblIdentifier.AutoSize = true;
            this.lblIdentifier.Location = new Point(46, 27);
            this.lblIdentifier.Margin = new Padding(3);
            this.lblIdentifier.Name = "lblIdentifier";
            this.lblIdentifier.Size = new Size(65, 13);
            this.lblIdentifier.TabIndex = 1;
            this.lblIdentifier.Text = "Identifikátor:";
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new Point(75, 46);
            this.lblDescription.Margin = new Padding(3);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(36, 13);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "Popis:";
            // 
            // lblDigestValue
            // 
            this.lblDigestValue.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDigestValue.AutoSize = true;
            this.lblDigestValue.Location = new Point(16, 103);
            this.lblDigestValue.Margin = new Padding(3);
            this.lblDigestValue.Name = "lblDigestValue";
            this.lblDigestValue.Size = new Size(95, 13);
            this.lblDigestValue.TabIndex = 3;
            this.lblDigestValue.Text = "Hodnota odtlačku:";
            // 
            // lblDigestMethod
            // 
            this.lblDigestMethod.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDigestMethod.AutoSize = true;
            this.lblDigestMethod.Location = new Point(9, 84);
            this.lblDigestMethod.Margin = new Padding(3);
            this.lblDigestMethod.Name = "lblDigestMethod";
            this.lblDigestMethod.Size = new Size(102, 13);
            this.lblDigestMethod.TabIndex = 4;
            this.lblDigestMethod.Text = "Algoritmus odtlačku:";
            // 
            // lblMimeType
            // 
            this.lblMimeType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblMimeType.AutoSize = true;
            this.lblMimeType.Location = new Point(56, 65);
            this.lblMimeType.Margin = new Padding(3);
            this.lblMimeType.Name = "lblMimeType";
            this.lblMimeType.Size = new Size(55, 13);
            this.lblMimeType.TabIndex = 5;
            this.lblMimeType.Text = "Mimetype:";
            // 
            // lblObjectIdText
            // 
            this.lblObjectIdText.AutoSize = true;
            this.lblObjectIdText.Location = new Point(117, 8);
            this.lblObjectIdText.Margin = new Padding(3);
            this.lblObjectIdText.Name = "lblObjectIdText";
            this.lblObjectIdText.Size = new Size(10, 13);
            this.lblObjectIdText.TabIndex = 6;
            this.lblObjectIdText.Text = ".";
            this.lblObjectIdText.UseMnemonic = false;
            // 
            // lblIdentifierText
            // 
            this.lblIdentifierText.AutoSize = true;
            this.lblIdentifierText.Location = new Point(117, 27);
            this.lblIdentifierText.Margin = new Padding(3);
            this.lblIdentifierText.Name = "lblIdentifierText";
            this.lblIdentifierText.Size = new Size(10, 13);
            this.lblIdentifierText.TabIndex = 7;
            this.lblIdentifierText.Text = ".";
            // 
            // lblDescriptionText
            // 
            this.lblDescriptionText.AutoSize = true;
            this.lblDescriptionText.Location = new Point(117, 46);
            this.lblDescriptionText.Margin = new Padding(3);
            this.lblDescriptionText.Name = "lblDescriptionText";
            this.lblDescriptionText.Size = new Size(10, 13);
            this.lblDescriptionText.TabIndex = 8;
            this.lblDescriptionText.Text = ".";
            this.lblDescriptionText.UseMnemonic = false;
            // 
            // lblMimeTypeText
            // 
            this.lblMimeTypeText.AutoSize = true;
            this.lblMimeTypeText.Location = new Point(117, 65);
            this.lblMimeTypeText.Margin = new Padding(3);
            this.lblMimeTypeText.Name = "lblMimeTypeText";
            this.lblMimeTypeText.Size = new Size(10, 13);
            this.lblMimeTypeText.TabIndex = 9;
            this.lblMimeTypeText.Text = ".";
            // 
            // lblDigestMethodText
            // 
            this.lblDigestMethodText.AutoSize = true;
            this.lblDigestMethodText.Location = new Point(117, 84);
            this.lblDigestMethodText.Margin = new Padding(3);
            this.lblDigestMethodText.Name = "lblDigestMethodText";
            this.lblDigestMethodText.Size = new Size(10, 13);
            this.lblDigestMethodText.TabIndex = 10;
            this.lblDigestMethodText.Text = ".";
            // 
            // lblDigestValueText
            // 
            this.lblDigestValueText.AutoSize = true;
            this.lblDigestValueText.Location = new Point(117, 103);
            this.lblDigestValueText.Margin = new Padding(3);
            this.lblDigestValueText.Name = "lblDigestValueText";
            this.lblDigestValueText.Size = new Size(10, 13);
            this.lblDigestValueText.TabIndex = 11;
            this.lblDigestValueText.Text = ".";
            // 
            // lblPdfSizeText
            // 
            this.lblPdfSizeText.AutoSize = true;
            this.lblPdfSizeText.Location = new Point(117, 122);
            this.lblPdfSizeText.Margin = new Padding(3);
            this.lblPdfSizeText.Name = "lblPdfSizeText";
            this.lblPdfSizeText.Size = new Size(10, 13);
            this.lblPdfSizeText.TabIndex = 12;
            this.lblPdfSizeText.Text = ".";
            // 
            // pnlButtons
            // 
            this.tblLPMain.SetColumnSpan(this.pnlButtons, 2);
            this.pnlButtons.Controls.Add(this.btnOpen);
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Dock = DockStyle.Fill;
            this.pnlButtons.Location = new Point(3, 146);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(500, 53);
            this.pnlButtons.TabIndex = 13;
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOpen.Location = new Point(341, 3);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new Size(75, 23);
            this.btnOpen.TabIndex = 7;
            this.btnOpen.Text = "Zobraziť";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSave.Location = new Point(422, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Uložiť";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // separator1
            // 
            this.separator1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tblLPMain.SetColumnSpan(this.separator1, 2);
            this.separator1.Location = new Point(3, 138);
            this.separator1.Margin = new Padding(3, 0, 3, 3);
            this.separator1.Name = "separator1";
            this.separator1.Size = new Size(500, 2);
            this.separator1.TabIndex = 14;
            // 
            // lblHashValuesInfo
            // 
            this.tblLPMain.SetColumnSpan(this.lblHashValuesInfo, 2);
            this.lblHashValuesInfo.Dock = DockStyle.Fill;
            this.lblHashValuesInfo.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(238)));
            this.lblHashValuesInfo.Location = new Point(3, 205);
            this.lblHashValuesInfo.Margin = new Padding(3);
            this.lblHashValuesInfo.Name = "lblHashValuesInfo";
            this.lblHashValuesInfo.Size = new Size(500, 54);
            this.lblHashValuesInfo.TabIndex = 15;
            this.lblHashValuesInfo.Text = "Uvedené hodnoty položiek sú získané zo zobrazeného súboru dátovej štruktúry s elektronickým podpisom a nie sú vypočítavané, ani nie je kontrolovaná ich správnosť.";
            this.lblHashValuesInfo.TextAlign = ContentAlignment.BottomLeft;
            // 
            // ucRtfData
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucRtfData";
            this.Size = new Size(506, 262);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
