#region

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects {
	internal partial class ucHtmlData {
		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
			this.lblObjectId = new System.Windows.Forms.Label();
			this.lblPdfSize = new System.Windows.Forms.Label();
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
			this.lblPdfSizeText = new System.Windows.Forms.Label();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnOpen = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.separator1 = new Separator();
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
			this.tblLPMain.Controls.Add(this.lblPdfSize, 0, 6);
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
			this.lblObjectId.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblObjectId.AutoSize = true;
			this.lblObjectId.Location = new System.Drawing.Point(41, 8);
			this.lblObjectId.Margin = new System.Windows.Forms.Padding(3);
			this.lblObjectId.Name = "lblObjectId";
			this.lblObjectId.Size = new System.Drawing.Size(70, 13);
			this.lblObjectId.TabIndex = 0;
			this.lblObjectId.Text = "ID v podpise:";
			// 
			// lblPdfSize
			// 
			this.lblPdfSize.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblPdfSize.AutoSize = true;
			this.lblPdfSize.Location = new System.Drawing.Point(7, 122);
			this.lblPdfSize.Margin = new System.Windows.Forms.Padding(3);
			this.lblPdfSize.Name = "lblPdfSize";
			this.lblPdfSize.Size = new System.Drawing.Size(104, 13);
			this.lblPdfSize.TabIndex = 2;
			this.lblPdfSize.Text = "Veľkosť dokumentu:";
			// 
			// lblIdentifier
			// 
			this.lblIdentifier.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
			this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
			this.lblDigestValue.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
			this.lblDigestMethod.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
			this.lblMimeType.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
			// lblPdfSizeText
			// 
			this.lblPdfSizeText.AutoSize = true;
			this.lblPdfSizeText.Location = new System.Drawing.Point(117, 122);
			this.lblPdfSizeText.Margin = new System.Windows.Forms.Padding(3);
			this.lblPdfSizeText.Name = "lblPdfSizeText";
			this.lblPdfSizeText.Size = new System.Drawing.Size(10, 13);
			this.lblPdfSizeText.TabIndex = 12;
			this.lblPdfSizeText.Text = ".";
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
			this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
			this.separator1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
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
			this.lblHashValuesInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte) (238)));
			this.lblHashValuesInfo.Location = new System.Drawing.Point(3, 205);
			this.lblHashValuesInfo.Margin = new System.Windows.Forms.Padding(3);
			this.lblHashValuesInfo.Name = "lblHashValuesInfo";
			this.lblHashValuesInfo.Size = new System.Drawing.Size(500, 54);
			this.lblHashValuesInfo.TabIndex = 15;
			this.lblHashValuesInfo.Text = "Uvedené hodnoty položiek sú získané zo zobrazeného súboru dátovej štruktúry s elek" +
    "tronickým podpisom a nie sú vypočítavané, ani nie je kontrolovaná ich správnosť" +
    ".";
			this.lblHashValuesInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// ucHtmlData
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tblLPMain);
			this.Name = "ucHtmlData";
			this.Size = new System.Drawing.Size(506, 262);
			this.tblLPMain.ResumeLayout(false);
			this.tblLPMain.PerformLayout();
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region Private Fields

		private byte[] data;

		#endregion
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tblLPMain;
		private Label lblObjectId;
		private Label lblPdfSize;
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
	}
}
