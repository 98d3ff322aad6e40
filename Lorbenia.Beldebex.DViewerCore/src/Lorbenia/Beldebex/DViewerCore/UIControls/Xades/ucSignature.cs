/*
 * Shows the properties of one electronic signature in a two-column table of localized captions and
 * read-only values, with a note at the bottom that spans both columns. The constructor builds the
 * controls, replaces the designer captions with texts from LanguageReader, and then fills the
 * value labels once from its arguments. Nothing in the class updates those values later. The
 * header text passed in is only stored and handed back through HeaderText.
 */
using Lorbenia.Beldebex.DViewerCore.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.Xades
{
    /// <summary>
    /// Parametre elektronického podpisu
    /// </summary>
    internal class ucSignature : UserControl, IControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Captions sit in column 0 and values in column 1. Row 7, the product list, takes all
        /// spare height, which pushes the note in row 8 to the bottom of the control.
        /// </summary>
        private TableLayoutPanel tblLPMain;
        private Label lblSignatureIdText;
        private Label lblSignatureDTText;
        private Label lblSignatureId;
        private Label lblSignatureDT;
        private Label lblSignaturePolicyIdentifierText;
        private Label lblSignaturePolicyIdentifier;
        private Label lblSignaturePolicyDigestMethod;
        private Label lblSignaturePolicyDigestMethodText;
        private Label lblSignaturePolicyDigestValueText;
        private Label lblSignaturePolicyDigestValue;
        private Label lblSignatureVersion;
        private Label lblSignatureVersionText;
        private Label lblProductInfos;
        private Label lblProductInfosText;
        private Label lblSignatureType;
        private Label lblSignatureTypeText;
        private Label lblHashValuesInfo;
        /// <summary>
        /// Caption for the hosting tab, kept only so HeaderText can return it; it stays empty until
        /// the constructor assigns it.
        /// </summary>
        private string headerText = "";

        /// <summary>
        /// Parametre elektronického podpisu
        /// </summary>
        public ucSignature(XadesType zt, string signatureId, DateTime signatureDTUtc, SignaturePolicyInfo sigPol, string signatureVersion, List<ProductInfo> prodInfos, string headerText)
        {
            // This must run before setText and the value assignments, because it creates every
            // label those lines write to.
            InitializeComponent();
            setText();

            this.headerText = headerText;

            lblSignatureTypeText.Text = zt.ToString();
            lblSignatureIdText.Text = signatureId;
            // DateTime.MinValue stands for no time and gives an empty label. Any other value is
            // converted to local time and shown as day. month. year with a 24-hour clock.
            lblSignatureDTText.Text = (signatureDTUtc == DateTime.MinValue ? "" : signatureDTUtc.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss"));
            lblSignaturePolicyIdentifierText.Text = sigPol.Identifier;
            lblSignaturePolicyDigestMethodText.Text = sigPol.DigestMethod;
            lblSignaturePolicyDigestValueText.Text = sigPol.DigestValue;
            lblSignatureVersionText.Text = signatureVersion;
            // Each product adds a name line, a version line and a blank line, so two products give
            // six lines; an empty list leaves the label empty.
            string pr = "";
            foreach (ProductInfo pi in prodInfos)
                pr += string.Format("Produkt: {0}{1}Verzia: {2}{3}{4}", pi.ProductName, Environment.NewLine, pi.ProductVersion, Environment.NewLine, Environment.NewLine);
            lblProductInfosText.Text = pr;
        }

        /// <summary>
        /// Názov záložky pre kontrolu
        /// </summary>
        public string HeaderText
        {
            get { return headerText; }
        }

        private void setText()
        {
            // Replaces the fixed captions set in InitializeComponent with localized ones, so it
            // must run after the labels exist.
            lblSignatureId.Text = LanguageReader.GetString("UIControls.Xades.ucSignature.lblSignatureId.Text");
            lblSignatureDT.Text = LanguageReader.GetString("UIControls.Xades.ucSignature.lblSignatureDT.Text");
            lblSignaturePolicyDigestMethod.Text = LanguageReader.GetString("UIControls.Xades.ucSignature.lblSignaturePolicyDigestMethod.Text");
            lblSignaturePolicyIdentifier.Text = LanguageReader.GetString("UIControls.Xades.ucSignature.lblSignaturePolicyIdentifier.Text");
            lblSignaturePolicyDigestValue.Text = LanguageReader.GetString("UIControls.Xades.ucSignature.lblSignaturePolicyDigestValue.Text");
            lblSignatureVersion.Text = LanguageReader.GetString("UIControls.Xades.ucSignature.lblSignatureVersion.Text");
            lblProductInfos.Text = LanguageReader.GetString("UIControls.Xades.ucSignature.lblProductInfos.Text");
            lblSignatureType.Text = LanguageReader.GetString("UIControls.Xades.ucSignature.lblSignatureType.Text");
            lblHashValuesInfo.Text = LanguageReader.GetString("UIControls.Code.HashValuesInfo");
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Only the designer container is released here; base.Dispose takes care of the
                // child controls.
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
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblSignatureIdText = new System.Windows.Forms.Label();
            this.lblSignatureDTText = new System.Windows.Forms.Label();
            this.lblSignatureId = new System.Windows.Forms.Label();
            this.lblSignatureDT = new System.Windows.Forms.Label();
            this.lblSignaturePolicyDigestMethod = new System.Windows.Forms.Label();
            this.lblSignaturePolicyDigestMethodText = new System.Windows.Forms.Label();
            this.lblSignaturePolicyIdentifierText = new System.Windows.Forms.Label();
            this.lblSignaturePolicyIdentifier = new System.Windows.Forms.Label();
            this.lblSignaturePolicyDigestValueText = new System.Windows.Forms.Label();
            this.lblSignaturePolicyDigestValue = new System.Windows.Forms.Label();
            this.lblSignatureVersion = new System.Windows.Forms.Label();
            this.lblSignatureVersionText = new System.Windows.Forms.Label();
            this.lblProductInfos = new System.Windows.Forms.Label();
            this.lblSignatureType = new System.Windows.Forms.Label();
            this.lblProductInfosText = new System.Windows.Forms.Label();
            this.lblSignatureTypeText = new System.Windows.Forms.Label();
            this.lblHashValuesInfo = new System.Windows.Forms.Label();
            this.tblLPMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 133F));
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.Controls.Add(this.lblHashValuesInfo, 0, 8);
            this.tblLPMain.Controls.Add(this.lblSignatureIdText, 1, 1);
            this.tblLPMain.Controls.Add(this.lblSignatureDTText, 1, 2);
            this.tblLPMain.Controls.Add(this.lblSignatureId, 0, 1);
            this.tblLPMain.Controls.Add(this.lblSignatureDT, 0, 2);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyDigestMethod, 0, 4);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyDigestMethodText, 1, 4);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyIdentifierText, 1, 3);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyIdentifier, 0, 3);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyDigestValueText, 1, 5);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyDigestValue, 0, 5);
            this.tblLPMain.Controls.Add(this.lblSignatureVersion, 0, 6);
            this.tblLPMain.Controls.Add(this.lblSignatureVersionText, 1, 6);
            this.tblLPMain.Controls.Add(this.lblProductInfos, 0, 7);
            this.tblLPMain.Controls.Add(this.lblSignatureType, 0, 0);
            this.tblLPMain.Controls.Add(this.lblProductInfosText, 1, 7);
            this.tblLPMain.Controls.Add(this.lblSignatureTypeText, 1, 0);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 9;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.Size = new System.Drawing.Size(610, 308);
            this.tblLPMain.TabIndex = 0;
            // 
            // lblSignatureIdText
            // 
            this.lblSignatureIdText.AutoSize = true;
            this.lblSignatureIdText.Location = new System.Drawing.Point(136, 27);
            this.lblSignatureIdText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureIdText.Name = "lblSignatureIdText";
            this.lblSignatureIdText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureIdText.TabIndex = 0;
            this.lblSignatureIdText.Text = ".";
            // 
            // lblSignatureDTText
            // 
            this.lblSignatureDTText.AutoSize = true;
            this.lblSignatureDTText.Location = new System.Drawing.Point(136, 46);
            this.lblSignatureDTText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureDTText.Name = "lblSignatureDTText";
            this.lblSignatureDTText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureDTText.TabIndex = 1;
            this.lblSignatureDTText.Text = ".";
            // 
            // lblSignatureId
            // 
            this.lblSignatureId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSignatureId.AutoSize = true;
            this.lblSignatureId.Location = new System.Drawing.Point(69, 27);
            this.lblSignatureId.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureId.Name = "lblSignatureId";
            this.lblSignatureId.Size = new System.Drawing.Size(61, 13);
            this.lblSignatureId.TabIndex = 2;
            this.lblSignatureId.Text = "ID podpisu:";
            // 
            // lblSignatureDT
            // 
            this.lblSignatureDT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSignatureDT.AutoSize = true;
            this.lblSignatureDT.Location = new System.Drawing.Point(20, 46);
            this.lblSignatureDT.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureDT.Name = "lblSignatureDT";
            this.lblSignatureDT.Size = new System.Drawing.Size(110, 13);
            this.lblSignatureDT.TabIndex = 3;
            this.lblSignatureDT.Text = "Dátum a čas podpisu:";
            // 
            // lblSignaturePolicyDigestMethod
            // 
            this.lblSignaturePolicyDigestMethod.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSignaturePolicyDigestMethod.AutoSize = true;
            this.lblSignaturePolicyDigestMethod.Location = new System.Drawing.Point(11, 84);
            this.lblSignaturePolicyDigestMethod.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyDigestMethod.Name = "lblSignaturePolicyDigestMethod";
            this.lblSignaturePolicyDigestMethod.Size = new System.Drawing.Size(119, 13);
            this.lblSignaturePolicyDigestMethod.TabIndex = 7;
            this.lblSignaturePolicyDigestMethod.Text = "Algoritmus odtlačku PP:";
            // 
            // lblSignaturePolicyDigestMethodText
            // 
            this.lblSignaturePolicyDigestMethodText.AutoSize = true;
            this.lblSignaturePolicyDigestMethodText.Location = new System.Drawing.Point(136, 84);
            this.lblSignaturePolicyDigestMethodText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyDigestMethodText.Name = "lblSignaturePolicyDigestMethodText";
            this.lblSignaturePolicyDigestMethodText.Size = new System.Drawing.Size(10, 13);
            this.lblSignaturePolicyDigestMethodText.TabIndex = 6;
            this.lblSignaturePolicyDigestMethodText.Text = ".";
            // 
            // lblSignaturePolicyIdentifierText
            // 
            this.lblSignaturePolicyIdentifierText.AutoSize = true;
            this.lblSignaturePolicyIdentifierText.Location = new System.Drawing.Point(136, 65);
            this.lblSignaturePolicyIdentifierText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyIdentifierText.Name = "lblSignaturePolicyIdentifierText";
            this.lblSignaturePolicyIdentifierText.Size = new System.Drawing.Size(10, 13);
            this.lblSignaturePolicyIdentifierText.TabIndex = 4;
            this.lblSignaturePolicyIdentifierText.Text = ".";
            // 
            // lblSignaturePolicyIdentifier
            // 
            this.lblSignaturePolicyIdentifier.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSignaturePolicyIdentifier.AutoSize = true;
            this.lblSignaturePolicyIdentifier.Location = new System.Drawing.Point(48, 65);
            this.lblSignaturePolicyIdentifier.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyIdentifier.Name = "lblSignaturePolicyIdentifier";
            this.lblSignaturePolicyIdentifier.Size = new System.Drawing.Size(82, 13);
            this.lblSignaturePolicyIdentifier.TabIndex = 5;
            this.lblSignaturePolicyIdentifier.Text = "Identifikátor PP:";
            // 
            // lblSignaturePolicyDigestValueText
            // 
            this.lblSignaturePolicyDigestValueText.AutoSize = true;
            this.lblSignaturePolicyDigestValueText.Location = new System.Drawing.Point(136, 103);
            this.lblSignaturePolicyDigestValueText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyDigestValueText.Name = "lblSignaturePolicyDigestValueText";
            this.lblSignaturePolicyDigestValueText.Size = new System.Drawing.Size(10, 13);
            this.lblSignaturePolicyDigestValueText.TabIndex = 9;
            this.lblSignaturePolicyDigestValueText.Text = ".";
            // 
            // lblSignaturePolicyDigestValue
            // 
            this.lblSignaturePolicyDigestValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSignaturePolicyDigestValue.AutoSize = true;
            this.lblSignaturePolicyDigestValue.Location = new System.Drawing.Point(18, 103);
            this.lblSignaturePolicyDigestValue.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyDigestValue.Name = "lblSignaturePolicyDigestValue";
            this.lblSignaturePolicyDigestValue.Size = new System.Drawing.Size(112, 13);
            this.lblSignaturePolicyDigestValue.TabIndex = 10;
            this.lblSignaturePolicyDigestValue.Text = "Hodnota odtlačku PP:";
            // 
            // lblSignatureVersion
            // 
            this.lblSignatureVersion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSignatureVersion.AutoSize = true;
            this.lblSignatureVersion.Location = new System.Drawing.Point(51, 122);
            this.lblSignatureVersion.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureVersion.Name = "lblSignatureVersion";
            this.lblSignatureVersion.Size = new System.Drawing.Size(79, 13);
            this.lblSignatureVersion.TabIndex = 11;
            this.lblSignatureVersion.Text = "Verzia podpisu:";
            // 
            // lblSignatureVersionText
            // 
            this.lblSignatureVersionText.AutoSize = true;
            this.lblSignatureVersionText.Location = new System.Drawing.Point(136, 122);
            this.lblSignatureVersionText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureVersionText.Name = "lblSignatureVersionText";
            this.lblSignatureVersionText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureVersionText.TabIndex = 12;
            this.lblSignatureVersionText.Text = ".";
            // 
            // lblProductInfos
            // 
            this.lblProductInfos.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblProductInfos.AutoSize = true;
            this.lblProductInfos.Location = new System.Drawing.Point(31, 141);
            this.lblProductInfos.Margin = new System.Windows.Forms.Padding(3);
            this.lblProductInfos.Name = "lblProductInfos";
            this.lblProductInfos.Size = new System.Drawing.Size(99, 13);
            this.lblProductInfos.TabIndex = 14;
            this.lblProductInfos.Text = "Použité prostriedky:";
            // 
            // lblSignatureType
            // 
            this.lblSignatureType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSignatureType.AutoSize = true;
            this.lblSignatureType.Location = new System.Drawing.Point(62, 8);
            this.lblSignatureType.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureType.Name = "lblSignatureType";
            this.lblSignatureType.Size = new System.Drawing.Size(68, 13);
            this.lblSignatureType.TabIndex = 2;
            this.lblSignatureType.Text = "Typ podpisu:";
            // 
            // lblProductInfosText
            // 
            this.lblProductInfosText.AutoSize = true;
            this.lblProductInfosText.Location = new System.Drawing.Point(136, 141);
            this.lblProductInfosText.Margin = new System.Windows.Forms.Padding(3);
            this.lblProductInfosText.Name = "lblProductInfosText";
            this.lblProductInfosText.Size = new System.Drawing.Size(10, 13);
            this.lblProductInfosText.TabIndex = 15;
            this.lblProductInfosText.Text = ".";
            // 
            // lblSignatureTypeText
            // 
            this.lblSignatureTypeText.AutoSize = true;
            this.lblSignatureTypeText.Location = new System.Drawing.Point(136, 8);
            this.lblSignatureTypeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureTypeText.Name = "lblSignatureTypeText";
            this.lblSignatureTypeText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureTypeText.TabIndex = 0;
            this.lblSignatureTypeText.Text = ".";
            // 
            // lblHashValuesInfo
            // 
            this.tblLPMain.SetColumnSpan(this.lblHashValuesInfo, 2);
            this.lblHashValuesInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHashValuesInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblHashValuesInfo.Location = new System.Drawing.Point(3, 251);
            this.lblHashValuesInfo.Margin = new System.Windows.Forms.Padding(3);
            this.lblHashValuesInfo.Name = "lblHashValuesInfo";
            this.lblHashValuesInfo.Size = new System.Drawing.Size(604, 54);
            this.lblHashValuesInfo.TabIndex = 16;
            this.lblHashValuesInfo.Text = "Uvedené hodnoty položiek sú získané zo zobrazeného súboru dátovej štruktúry s elek" +
    "tronickým podpisom a nie sú vypočítavané, ani nie je kontrolovaná ich správnosť.";
            this.lblHashValuesInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ucSignature
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucSignature";
            this.Size = new System.Drawing.Size(610, 308);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
