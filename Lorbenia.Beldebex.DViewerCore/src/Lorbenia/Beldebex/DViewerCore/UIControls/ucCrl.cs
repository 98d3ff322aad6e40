/*
 * Shows a summary of one certificate revocation list: its CRL number in hex and decimal, its
 * issuer, its this-update time and its optional next-update time, with buttons to open a detail
 * view or save the list. The constructor builds the controls, loads captions through
 * LanguageReader, then fills the value labels from the parsed list. Both button handlers pass the
 * list's DER encoding to Tools helpers. Any value the list does not carry keeps the designer
 * placeholder ".".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    internal class ucCrl : UserControl, IControl
    {
        /// <summary>
        /// Parsed list supplied by the caller. It may be null, in which case both buttons are
        /// disabled, so the handlers never run against a null list.
        /// </summary>
        private Lorbenia.Beldebex.BCCrypto.Asn1.X509.CertificateList crl;
        private IContainer components;
        private Button btnSave;
        private Button btnDetail;
        private Label lblIssuer;
        private Label lblNextUpdate;
        private Label lblThisUpdate;
        private Label lblThisUpdateText;
        private Label lblIssuerText;
        private Label lblNextUpdateText;
        private TableLayoutPanel tblLPMain;
        private Label lblCrlNumDec;
        private Label lblCrlNumDecText;
        private Panel pnlButtons;
        private ToolTip toolTip1;
        private Separator separator1;
        private Label lblCrlNumHex;
        private Label lblCrlNumHexText;
        private string headerText = "";
        public ucCrl(Lorbenia.Beldebex.BCCrypto.Asn1.X509.CertificateList crl, string headerText)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because setText writes to controls that
            // InitializeComponent creates.
            setText();
            this.headerText = headerText;
            this.crl = crl;
            toolTip1.SetToolTip(btnDetail, Lorbenia.Beldebex.DViewerCore.Properties.Resources.ToolTipOpenCertificate);
            toolTip1.SetToolTip(btnSave, Lorbenia.Beldebex.DViewerCore.Properties.Resources.ToolTipSaveCertificate);
            if (this.crl != null)
            {
                // Checking for the extension first keeps the chained .Value calls below from
                // running on a missing extension.
                if (this.crl.TbsCertList.Extensions != null && this.crl.TbsCertList.Extensions.GetExtension(Lorbenia.Beldebex.BCCrypto.Asn1.X509.X509Extensions.CrlNumber) != null)
                {
                    // The extension value is an octet string whose contents are themselves a DER
                    // INTEGER, so it is parsed again before the number is read. For example, a CRL
                    // number of 255 appears as ff here.
                    lblCrlNumHexText.Text = Lorbenia.Beldebex.BCCrypto.Asn1.DerInteger.GetInstance(Lorbenia.Beldebex.BCCrypto.Asn1.Asn1Object.FromByteArray(this.crl.TbsCertList.Extensions.GetExtension(Lorbenia.Beldebex.BCCrypto.Asn1.X509.X509Extensions.CrlNumber).Value.GetOctets())).Value.ToString(16);
                    // Repeats the lookup and parse to render the same number in base 10, for
                    // example 255.
                    lblCrlNumDecText.Text = Lorbenia.Beldebex.BCCrypto.Asn1.DerInteger.GetInstance(Lorbenia.Beldebex.BCCrypto.Asn1.Asn1Object.FromByteArray(this.crl.TbsCertList.Extensions.GetExtension(Lorbenia.Beldebex.BCCrypto.Asn1.X509.X509Extensions.CrlNumber).Value.GetOctets())).Value.ToString(10);
                }

                lblIssuerText.Text = this.crl.Issuer.ToString();
                lblThisUpdateText.Text = this.crl.ThisUpdate.ToDateTime().ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");
                // The next update field is optional in a CRL. When it is absent, the label keeps
                // its "." placeholder.
                if (this.crl.NextUpdate != null)
                    lblNextUpdateText.Text = this.crl.NextUpdate.ToDateTime().ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");
            }
            else
            {
                btnDetail.Enabled = false;
                btnSave.Enabled = false;
            }
        }
        internal void btnDetail_Click(object sender, EventArgs e)
        {
            Tools.ShowCrlDetail(crl.GetEncoded());
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string message = "";
            // The Boolean result reports success, and the out parameter carries any error text.
            bool p = DViewerCore.Utils.Tools.SaveCrl(crl.GetEncoded(), out message);

            if (p)
            {
                MessageBox.Show(this.FindForm(), DViewerCore.Properties.Resources.DataSaved, DViewerCore.Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // A failure that comes with an empty message shows no dialog at all.
                if (message != "")
                {
                    Tools.ShowMessage(this.FindForm(), DViewerCore.Properties.Resources.CantSaveData, message, MessageType.Error);
                }
            }
        }

        public string HeaderText
        {
            get { return this.headerText; }
        }

        private void setText()
        {
            btnSave.Text = LanguageReader.GetString("UIControls.ucCrl.btnSave.Text");
            btnDetail.Text = LanguageReader.GetString("UIControls.ucCrl.btnDetail.Text");
            lblIssuer.Text = LanguageReader.GetString("UIControls.ucCrl.lblIssuer.Text");
            lblNextUpdate.Text = LanguageReader.GetString("UIControls.ucCrl.lblNextUpdate.Text");
            lblThisUpdate.Text = LanguageReader.GetString("UIControls.ucCrl.lblThisUpdate.Text");
            lblCrlNumHex.Text = LanguageReader.GetString("UIControls.ucCrl.lblCrlNumHex.Text");
            lblCrlNumDec.Text = LanguageReader.GetString("UIControls.ucCrl.lblCrlNumDec.Text");
        }

        /// <summary>
        /// components owns toolTip1, which was created with it as container, so disposing
        /// components also releases the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-column grid: right-anchored captions in a fixed 141-pixel column and values
        /// in the column that stretches. Rows 0 to 4 hold hex number, decimal number, issuer, this
        /// update and next update. A separator spans both columns in row 5, and the button panel
        /// sits in row 6, column 1. The Slovak Text values are defaults that setText overwrites.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.btnSave = new Button();
            this.btnDetail = new Button();
            this.lblIssuer = new Label();
            this.lblNextUpdate = new Label();
            this.lblThisUpdate = new Label();
            this.lblThisUpdateText = new Label();
            this.lblIssuerText = new Label();
            this.lblNextUpdateText = new Label();
            this.tblLPMain = new TableLayoutPanel();
            this.lblCrlNumHex = new Label();
            this.lblCrlNumHexText = new Label();
            this.lblCrlNumDec = new Label();
            this.lblCrlNumDecText = new Label();
            this.pnlButtons = new Panel();
            this.separator1 = new Separator();
            this.toolTip1 = new ToolTip(this.components);
            this.tblLPMain.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSave.Location = new Point(352, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Uložiť";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnDetail
            // 
            this.btnDetail.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDetail.Location = new Point(271, 3);
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Size = new Size(75, 23);
            this.btnDetail.TabIndex = 1;
            this.btnDetail.Text = "Detail";
            this.btnDetail.UseVisualStyleBackColor = true;
            this.btnDetail.Click += new EventHandler(this.btnDetail_Click);
            // 
            // lblIssuer
            // 
            this.lblIssuer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblIssuer.AutoSize = true;
            this.lblIssuer.Location = new Point(79, 46);
            this.lblIssuer.Margin = new Padding(3);
            this.lblIssuer.Name = "lblIssuer";
            this.lblIssuer.Size = new Size(59, 13);
            this.lblIssuer.TabIndex = 4;
            this.lblIssuer.Text = "Vydavateľ:";
            // 
            // lblNextUpdate
            // 
            this.lblNextUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblNextUpdate.AutoSize = true;
            this.lblNextUpdate.Location = new Point(10, 84);
            this.lblNextUpdate.Margin = new Padding(3);
            this.lblNextUpdate.Name = "lblNextUpdate";
            this.lblNextUpdate.Size = new Size(128, 13);
            this.lblNextUpdate.TabIndex = 5;
            this.lblNextUpdate.Text = "Nasledujúca aktualizácia:";
            // 
            // lblThisUpdate
            // 
            this.lblThisUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblThisUpdate.AutoSize = true;
            this.lblThisUpdate.Location = new Point(74, 65);
            this.lblThisUpdate.Margin = new Padding(3);
            this.lblThisUpdate.Name = "lblThisUpdate";
            this.lblThisUpdate.Size = new Size(64, 13);
            this.lblThisUpdate.TabIndex = 6;
            this.lblThisUpdate.Text = "Platnosť od:";
            // 
            // lblThisUpdateText
            // 
            this.lblThisUpdateText.AutoSize = true;
            this.lblThisUpdateText.Location = new Point(144, 65);
            this.lblThisUpdateText.Margin = new Padding(3);
            this.lblThisUpdateText.Name = "lblThisUpdateText";
            this.lblThisUpdateText.Size = new Size(10, 13);
            this.lblThisUpdateText.TabIndex = 8;
            this.lblThisUpdateText.Text = ".";
            // 
            // lblIssuerText
            // 
            this.lblIssuerText.AutoSize = true;
            this.lblIssuerText.Location = new Point(144, 46);
            this.lblIssuerText.Margin = new Padding(3);
            this.lblIssuerText.Name = "lblIssuerText";
            this.lblIssuerText.Size = new Size(10, 13);
            this.lblIssuerText.TabIndex = 10;
            this.lblIssuerText.Text = ".";
            // 
            // lblNextUpdateText
            // 
            this.lblNextUpdateText.AutoSize = true;
            this.lblNextUpdateText.Location = new Point(144, 84);
            this.lblNextUpdateText.Margin = new Padding(3);
            this.lblNextUpdateText.Name = "lblNextUpdateText";
            this.lblNextUpdateText.Size = new Size(10, 13);
            this.lblNextUpdateText.TabIndex = 11;
            this.lblNextUpdateText.Text = ".";
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 141F));
            this.tblLPMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblLPMain.Controls.Add(this.lblCrlNumHex, 0, 0);
            this.tblLPMain.Controls.Add(this.lblCrlNumHexText, 1, 0);
            this.tblLPMain.Controls.Add(this.lblNextUpdate, 0, 4);
            this.tblLPMain.Controls.Add(this.lblNextUpdateText, 1, 4);
            this.tblLPMain.Controls.Add(this.lblThisUpdate, 0, 3);
            this.tblLPMain.Controls.Add(this.lblThisUpdateText, 1, 3);
            this.tblLPMain.Controls.Add(this.lblIssuer, 0, 2);
            this.tblLPMain.Controls.Add(this.lblIssuerText, 1, 2);
            this.tblLPMain.Controls.Add(this.lblCrlNumDec, 0, 1);
            this.tblLPMain.Controls.Add(this.lblCrlNumDecText, 1, 1);
            this.tblLPMain.Controls.Add(this.pnlButtons, 1, 6);
            this.tblLPMain.Controls.Add(this.separator1, 0, 5);
            this.tblLPMain.Dock = DockStyle.Fill;
            this.tblLPMain.Location = new Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 6;
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblLPMain.Size = new Size(577, 238);
            this.tblLPMain.TabIndex = 12;
            // 
            // lblCrlNumHex
            // 
            this.lblCrlNumHex.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblCrlNumHex.AutoSize = true;
            this.lblCrlNumHex.Location = new Point(54, 8);
            this.lblCrlNumHex.Margin = new Padding(3);
            this.lblCrlNumHex.Name = "lblCrlNumHex";
            this.lblCrlNumHex.Size = new Size(84, 13);
            this.lblCrlNumHex.TabIndex = 3;
            this.lblCrlNumHex.Text = "Číslo CRL (hex):";
            // 
            // lblCrlNumHexText
            // 
            this.lblCrlNumHexText.AutoSize = true;
            this.lblCrlNumHexText.Location = new Point(144, 8);
            this.lblCrlNumHexText.Margin = new Padding(3);
            this.lblCrlNumHexText.Name = "lblCrlNumHexText";
            this.lblCrlNumHexText.Size = new Size(10, 13);
            this.lblCrlNumHexText.TabIndex = 9;
            this.lblCrlNumHexText.Text = ".";
            // 
            // lblCrlNumDec
            // 
            this.lblCrlNumDec.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblCrlNumDec.AutoSize = true;
            this.lblCrlNumDec.Location = new Point(53, 27);
            this.lblCrlNumDec.Margin = new Padding(3);
            this.lblCrlNumDec.Name = "lblCrlNumDec";
            this.lblCrlNumDec.Size = new Size(85, 13);
            this.lblCrlNumDec.TabIndex = 12;
            this.lblCrlNumDec.Text = "Číslo CRL (dec):";
            // 
            // lblCrlNumDecText
            // 
            this.lblCrlNumDecText.AutoSize = true;
            this.lblCrlNumDecText.Location = new Point(144, 27);
            this.lblCrlNumDecText.Margin = new Padding(3);
            this.lblCrlNumDecText.Name = "lblCrlNumDecText";
            this.lblCrlNumDecText.Size = new Size(10, 13);
            this.lblCrlNumDecText.TabIndex = 13;
            this.lblCrlNumDecText.Text = ".";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Controls.Add(this.btnDetail);
            this.pnlButtons.Dock = DockStyle.Fill;
            this.pnlButtons.Location = new Point(144, 108);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(430, 127);
            this.pnlButtons.TabIndex = 15;
            // 
            // separator1
            // 
            this.separator1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tblLPMain.SetColumnSpan(this.separator1, 2);
            this.separator1.Location = new Point(3, 100);
            this.separator1.Margin = new Padding(3, 0, 3, 3);
            this.separator1.Name = "separator1";
            this.separator1.Size = new Size(571, 2);
            this.separator1.TabIndex = 16;
            // 
            // ucCrl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucCrl";
            this.Size = new Size(577, 238);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
