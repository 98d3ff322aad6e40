using System.Text;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    internal class ucUnknownData : UserControl, IControl
    {

        #region IControl

        string headerText = "";

        /// <summary>
        /// Vráti/nastaví header pre dáta
        /// </summary>
        public string HeaderText
        {
            get
            {
                return headerText;
            }
        }

        #endregion
        private byte[] data;
        private List<string> tmpFileList = new List<string>();
        private string extension;

        public ucUnknownData(DataObjectInfo doi, bool isSigned, bool isCades, string extension, string headerText)
        {   
            InitializeComponent();
            setText();
            this.headerText = headerText;
            try
            {
                this.toolTip1.SetToolTip(this.btnOpen, Properties.Resources.ToolTipOpenDocument);
                this.toolTip1.SetToolTip(this.btnSave, Properties.Resources.ToolTipSaveDocument);
                this.lblObjectIdText.Text = doi.ObjectId;
                this.extension = extension;
                this.lblIdentifierText.Text = doi.Identifier;
                this.lblDescriptionText.Text = doi.Description;
                string objectType = DViewerCore.Utils.MimeTypes.GetDescription(doi.MimeType);
                this.lblMimeTypeText.Text = objectType == null ? doi.MimeType : objectType;
                if (isSigned && !isCades)// if code is signed by signXml (signXml, not CaDes)
                {
                    this.lblDigestMethodText.Text = doi.ObjectDigestMethod;//alg
                    this.lblDigestValueText.Text = doi.ObjectDigestValue;//digestValue     
                }
                else//msg in ASICE or CAdeS
                {
                    this.lblObjectId.Text = "ID:";
                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(0, 5));
                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(1, 5));
                    this.tblLPMain.RowStyles.RemoveAt(5);
                    this.tblLPMain.RowCount--;
                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(0, 4));
                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(1, 4));
                    this.tblLPMain.RowStyles.RemoveAt(4);
                    this.tblLPMain.RowCount--;
                    lblHashValuesInfo.Visible = false;
                }
                if(isCades)
                {
                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(0, 1));
                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(1, 1));
                    this.tblLPMain.RowCount--;
                }
                if (doi.ObjectData == null)
                {
                    if (doi.ObjectNode.Attributes["Encoding"] != null && 
                        (doi.ObjectNode.Attributes["Encoding"].Value.ToLower()=="base64" || doi.ObjectNode.Attributes["Encoding"].Value.ToLower() == "http://www.w3.org/2000/09/xmldsig#base64"))
                    {
                        data = Convert.FromBase64String(doi.ObjectNode.InnerText);
                    }
                    else if( doi.ObjectNode.Attributes["Encoding"] != null && doi.ObjectNode.Attributes["Encoding"].Value.ToLower()=="xml" )
                    {
                        data = Encoding.UTF8.GetBytes(doi.ObjectNode.InnerXml);
                    }
                    else
                    {
                        try
                        {
                            data = Convert.FromBase64String(doi.ObjectNode.InnerText);
                        }
                        catch//default value is XML 
                        {
                            data = Encoding.UTF8.GetBytes(doi.ObjectNode.InnerXml);
                        }
                        
                    }
                }
                else
                {
                    data = doi.ObjectData;
                }

                lblTxtSizeText.Text = DocUtility.RoundFileSize(data.Length, 1);

            }
            catch (Exception ex)
            {
                Tools.ShowMessage(this.FindForm(), Properties.Resources.CantShowData, ex.ToString(), MessageType.Error);
                this.btnSave.Enabled = false;
            }
        }

        ~ucUnknownData()
        {
            foreach(string file in this.tmpFileList)
            {
                Tools.DeleteTmpFile(file);
            }
        }

        /// <summary>
        /// Uloží dáta objektu do súboru.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            string errorMsg = "";
            bool saved = Tools.SaveObject(data, null, string.IsNullOrWhiteSpace(Path.GetExtension(this.lblObjectIdText.Text))?
                this.lblDescriptionText.Text:lblObjectIdText.Text, out errorMsg);
            if (!saved)
            {
                if(errorMsg!="")
                    Tools.ShowMessage(this.FindForm(), Properties.Resources.CantSaveData, errorMsg, MessageType.Error);
            }
            else
            {
                MessageBox.Show(this.FindForm(), Properties.Resources.DataSaved, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Otvorí súbor pomocou nastaveného programu pre zobrazenie tohto typu dokumentu. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName; 

                if(string.IsNullOrWhiteSpace(this.extension))
                {
                    fileName = Path.Combine(Tools.GetTempPath(), this.lblObjectIdText.Text);
                }

                string file = Tools.SaveTmpFileBinary(null, data, this.extension);
                this.tmpFileList.Add(file);

                System.Diagnostics.Process.Start(file);

            }
            catch (Exception ex)
            {
                Tools.ShowMessage(this.FindForm(), Properties.Resources.CantShowData, ex.ToString(), MessageType.Error);
            }
        }

        #region Language, Dispose()

        private void setText()
        {
            this.lblObjectId.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblObjectId.Text");
            this.lblTxtSize.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblTxtSize.Text");
            this.lblIdentifier.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblIdentifier.Text");
            this.lblDescription.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblDescription.Text");
            this.lblDigestValue.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblDigestValue.Text");
            this.lblDigestMethod.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblDigestMethod.Text");
            this.lblMimeType.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblMimeType.Text");
            this.btnOpen.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.btnOpen.Text");
            this.btnSave.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.btnSave.Text");
            this.lblHashValuesInfo.Text = LanguageReader.GetString("UIControls.Code.HashValuesInfo");
        }

        /// <summary>
        /// Uvoľní všetky použité zdroje.
        /// </summary>
        /// <param name="disposing">ak je nastavené na <c>true</c>, spravovaný zdroj uvoľní, inak <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblObjectId = new System.Windows.Forms.Label();
            this.lblTxtSize = new System.Windows.Forms.Label();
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
            this.lblTxtSizeText = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.separator1 = new Lorbenia.Beldebex.DViewerCore.UIControls.Separator();
            this.lblHashValuesInfo = new System.Windows.Forms.Label();
            this.tblLPMain.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 114F));
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.Controls.Add(this.lblHashValuesInfo, 0, 9);
            this.tblLPMain.Controls.Add(this.lblObjectId, 0, 0);
            this.tblLPMain.Controls.Add(this.lblTxtSize, 0, 6);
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
            this.tblLPMain.Controls.Add(this.lblTxtSizeText, 1, 6);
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
            this.tblLPMain.Size = new System.Drawing.Size(506, 262);
            this.tblLPMain.TabIndex = 4;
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
            // lblTxtSize
            // 
            this.lblTxtSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTxtSize.AutoSize = true;
            this.lblTxtSize.Location = new System.Drawing.Point(7, 122);
            this.lblTxtSize.Margin = new System.Windows.Forms.Padding(3);
            this.lblTxtSize.Name = "lblTxtSize";
            this.lblTxtSize.Size = new System.Drawing.Size(104, 13);
            this.lblTxtSize.TabIndex = 2;
            this.lblTxtSize.Text = "Veľkosť dokumentu:";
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
            // lblTxtSizeText
            // 
            this.lblTxtSizeText.AutoSize = true;
            this.lblTxtSizeText.Location = new System.Drawing.Point(117, 122);
            this.lblTxtSizeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblTxtSizeText.Name = "lblTxtSizeText";
            this.lblTxtSizeText.Size = new System.Drawing.Size(10, 13);
            this.lblTxtSizeText.TabIndex = 12;
            this.lblTxtSizeText.Text = ".";
            // 
            // pnlButtons
            // 
            this.tblLPMain.SetColumnSpan(this.pnlButtons, 2);
            this.pnlButtons.Controls.Add(this.btnOpen);
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlButtons.Location = new System.Drawing.Point(3, 146);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(500, 53);
            this.pnlButtons.TabIndex = 13;
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.Location = new System.Drawing.Point(341, 3);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 23);
            this.btnOpen.TabIndex = 7;
            this.btnOpen.Text = "Zobraziť";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(422, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Uložiť";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // separator1
            // 
            this.separator1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tblLPMain.SetColumnSpan(this.separator1, 2);
            this.separator1.Location = new System.Drawing.Point(3, 138);
            this.separator1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(500, 2);
            this.separator1.TabIndex = 14;
            // 
            // lblHashValuesInfo
            // 
            this.tblLPMain.SetColumnSpan(this.lblHashValuesInfo, 2);
            this.lblHashValuesInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHashValuesInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblHashValuesInfo.Location = new System.Drawing.Point(3, 205);
            this.lblHashValuesInfo.Margin = new System.Windows.Forms.Padding(3);
            this.lblHashValuesInfo.Name = "lblHashValuesInfo";
            this.lblHashValuesInfo.Size = new System.Drawing.Size(500, 54);
            this.lblHashValuesInfo.TabIndex = 15;
            this.lblHashValuesInfo.Text = "Uvedené hodnoty položiek sú získané zo zobrazeného súboru dátovej štruktúry s elek" +
    "tronickým podpisom a nie sú vypočítavané, ani nie je kontrolovaná ich správnosť." +
    "";
            this.lblHashValuesInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ucUnknownData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucUnknownData";
            this.Size = new System.Drawing.Size(506, 262);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private TableLayoutPanel tblLPMain;
        private Label lblObjectId;
        private Label lblTxtSize;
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
        private Label lblTxtSizeText;
        private Panel pnlButtons;
        private Button btnOpen;
        private IContainer components;
        private ToolTip toolTip1;
        private Separator separator1;
        private Label lblHashValuesInfo;

        #endregion
    }
}
