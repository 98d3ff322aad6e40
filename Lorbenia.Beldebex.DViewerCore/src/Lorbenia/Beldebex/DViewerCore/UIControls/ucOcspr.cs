/*
 * Shows a summary of one OCSP response held as raw bytes: the responder, the production time and
 * how many single responses it contains. It offers Save and Detail buttons, and when the responder
 * is identified by name it records that name's CN for GetOcspResponderCN. The constructor parses
 * the bytes once through Ocsp.GetBasicOcspResponse. If that yields null, only Save is disabled and
 * the labels keep their "." placeholders. The save and detail handlers work on the stored raw
 * bytes, not on the parsed object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewerCore.Forms;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    internal class ucOcspr : UserControl, IControl
    {
        /// <summary>
        /// Raw response bytes, kept unchanged so that save and detail act on exactly what was
        /// passed in.
        /// </summary>
        private byte[] ocspData;
        /// <summary>
        /// The constructor replaces a null argument with an empty list, so this field is never null
        /// after construction.
        /// </summary>
        private List<Lorbenia.Beldebex.BCCrypto.X509.X509Certificate> availableCerts;
        private IContainer components;
        private Button btnSave;
        private Label lblIssuer;
        private Label lblResponseNum;
        private Label lblProducedAt;
        private Label lblProducedAtText;
        private Label lblIssuerText;
        private Label lblResponseNumText;
        private TableLayoutPanel tblLPMain;
        private Panel pnlButtons;
        private ToolTip toolTip1;
        private Separator separator1;
        private Button btnDetail;
        private string headerText = "";
        /// <summary>
        /// Stays empty unless the responder is given by name and that name has at least one CN
        /// attribute.
        /// </summary>
        private string responderCN = "";
        public ucOcspr(byte[] ocspData, List<Lorbenia.Beldebex.BCCrypto.X509.X509Certificate> availableCerts, string headerText)
        {
            InitializeComponent();
            setText();
            this.headerText = headerText;
            this.ocspData = ocspData;
            Lorbenia.Beldebex.BCCrypto.Asn1.Ocsp.BasicOcspResponse bor = DViewerCore.Utils.Ocsp.GetBasicOcspResponse(ocspData);
            this.availableCerts = availableCerts == null ? new List<Lorbenia.Beldebex.BCCrypto.X509.X509Certificate>() : availableCerts;
            toolTip1.SetToolTip(btnSave, Lorbenia.Beldebex.DViewerCore.Properties.Resources.ToolTipSaveCertificate);
            if (bor != null)
            {
                // The responder ID is read as a tagged object; when given by name its inner object is
                // parsed as a distinguished name, when given by key the key hash is shown in hex.
                Lorbenia.Beldebex.BCCrypto.Asn1.Asn1TaggedObject responderTag = Lorbenia.Beldebex.BCCrypto.Asn1.Asn1TaggedObject.GetInstance(bor.TbsResponseData.ResponderID.ToAsn1Object());
                if (responderTag.TagNo == 1)
                    lblIssuerText.Text = Lorbenia.Beldebex.BCCrypto.Asn1.X509.X509Name.GetInstance(responderTag.GetObject()).ToString();
                else
                    lblIssuerText.Text = BitConverter.ToString(Lorbenia.Beldebex.BCCrypto.Asn1.Asn1OctetString.GetInstance(responderTag.GetObject()).GetOctets());
                lblProducedAtText.Text = bor.TbsResponseData.ProducedAt.ToDateTime().ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");
                // Counts the entries in the response list, so a response covering three
                // certificates shows 3.
                lblResponseNumText.Text = bor.TbsResponseData.Responses.Count.ToString();
                if (responderTag.TagNo == 1)
                {
                    // The name is parsed again here to extract its CN values. When the name has
                    // several CN attributes, only the first is kept.
                    System.Collections.ArrayList responderCNList = Lorbenia.Beldebex.BCCrypto.Asn1.X509.X509Name.GetInstance(responderTag.GetObject()).GetValues(Lorbenia.Beldebex.BCCrypto.Asn1.X509.X509Name.CN);
                    if(responderCNList != null && responderCNList.Count >0)
                        this.responderCN = (String)responderCNList[0];
                }
            }
            else
            {
                btnSave.Enabled = false;
            }
        }
        /// <summary>
        /// Returns an empty string when the responder was identified by key or had no CN.
        /// </summary>
        public String GetOcspResponderCN()
        {
            return responderCN;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string message = "";
            // Saves the raw bytes. The Boolean result and the out message drive the dialogs below,
            // and a failure with an empty message shows nothing.
            bool p = DViewerCore.Utils.Tools.SaveOcspr(ocspData, out message);

            if (p)
            {
                MessageBox.Show(this.FindForm(), DViewerCore.Properties.Resources.DataSaved, DViewerCore.Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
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

        /// <summary>
        /// Opens the detail form modally, owned by this control, with the original response bytes.
        /// </summary>
        internal void btnDetail_Click(object sender, EventArgs e)
        {
            frmOcsp detail = new frmOcsp(ocspData);
            detail.ShowDialog(this);
        }
        private void setText()
        {
            btnSave.Text = LanguageReader.GetString("UIControls.ucOcspr.btnSave.Text");
            lblIssuer.Text = LanguageReader.GetString("UIControls.ucOcspr.lblIssuer.Text");
            lblResponseNum.Text = LanguageReader.GetString("UIControls.ucOcspr.lblResponseNum.Text");
            lblProducedAt.Text = LanguageReader.GetString("UIControls.ucOcspr.lblProducedAt.Text");
            btnDetail.Text = LanguageReader.GetString("UIControls.ucOcspr.btnDetail.Text");
        }

        /// <summary>
        /// Disposing components also releases toolTip1, which was created inside that container.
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
        /// Lays out a two-column grid: the issuer, production time and response count in rows 0 to
        /// 2, then a separator spanning both columns in row 3, then the button panel in row 4,
        /// column 1. The designer Slovak captions are replaced by setText.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.btnSave = new Button();
            this.lblIssuer = new Label();
            this.lblResponseNum = new Label();
            this.lblProducedAt = new Label();
            this.lblProducedAtText = new Label();
            this.lblIssuerText = new Label();
            this.lblResponseNumText = new Label();
            this.tblLPMain = new TableLayoutPanel();
            this.pnlButtons = new Panel();
            this.btnDetail = new Button();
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
            // lblIssuer
            // 
            this.lblIssuer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblIssuer.AutoSize = true;
            this.lblIssuer.Location = new Point(79, 8);
            this.lblIssuer.Margin = new Padding(3);
            this.lblIssuer.Name = "lblIssuer";
            this.lblIssuer.Size = new Size(59, 13);
            this.lblIssuer.TabIndex = 4;
            this.lblIssuer.Text = "Vydavateľ:";
            // 
            // lblResponseNum
            // 
            this.lblResponseNum.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblResponseNum.AutoSize = true;
            this.lblResponseNum.Location = new Point(51, 46);
            this.lblResponseNum.Margin = new Padding(3);
            this.lblResponseNum.Name = "lblResponseNum";
            this.lblResponseNum.Size = new Size(87, 13);
            this.lblResponseNum.TabIndex = 5;
            this.lblResponseNum.Text = "Počet odpovedí:";
            // 
            // lblProducedAt
            // 
            this.lblProducedAt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblProducedAt.AutoSize = true;
            this.lblProducedAt.Location = new Point(16, 27);
            this.lblProducedAt.Margin = new Padding(3);
            this.lblProducedAt.Name = "lblProducedAt";
            this.lblProducedAt.Size = new Size(122, 13);
            this.lblProducedAt.TabIndex = 6;
            this.lblProducedAt.Text = "Dátum a čas vytvorenia:";
            // 
            // lblProducedAtText
            // 
            this.lblProducedAtText.AutoSize = true;
            this.lblProducedAtText.Location = new Point(144, 27);
            this.lblProducedAtText.Margin = new Padding(3);
            this.lblProducedAtText.Name = "lblProducedAtText";
            this.lblProducedAtText.Size = new Size(10, 13);
            this.lblProducedAtText.TabIndex = 8;
            this.lblProducedAtText.Text = ".";
            // 
            // lblIssuerText
            // 
            this.lblIssuerText.AutoSize = true;
            this.lblIssuerText.Location = new Point(144, 8);
            this.lblIssuerText.Margin = new Padding(3);
            this.lblIssuerText.Name = "lblIssuerText";
            this.lblIssuerText.Size = new Size(10, 13);
            this.lblIssuerText.TabIndex = 10;
            this.lblIssuerText.Text = ".";
            // 
            // lblResponseNumText
            // 
            this.lblResponseNumText.AutoSize = true;
            this.lblResponseNumText.Location = new Point(144, 46);
            this.lblResponseNumText.Margin = new Padding(3);
            this.lblResponseNumText.Name = "lblResponseNumText";
            this.lblResponseNumText.Size = new Size(10, 13);
            this.lblResponseNumText.TabIndex = 11;
            this.lblResponseNumText.Text = ".";
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 141F));
            this.tblLPMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblLPMain.Controls.Add(this.lblResponseNum, 0, 2);
            this.tblLPMain.Controls.Add(this.lblResponseNumText, 1, 2);
            this.tblLPMain.Controls.Add(this.lblProducedAt, 0, 1);
            this.tblLPMain.Controls.Add(this.lblProducedAtText, 1, 1);
            this.tblLPMain.Controls.Add(this.lblIssuer, 0, 0);
            this.tblLPMain.Controls.Add(this.lblIssuerText, 1, 0);
            this.tblLPMain.Controls.Add(this.pnlButtons, 1, 4);
            this.tblLPMain.Controls.Add(this.separator1, 0, 3);
            this.tblLPMain.Dock = DockStyle.Fill;
            this.tblLPMain.Location = new Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 4;
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle());
            this.tblLPMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblLPMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tblLPMain.Size = new Size(577, 238);
            this.tblLPMain.TabIndex = 12;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnDetail);
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Dock = DockStyle.Fill;
            this.pnlButtons.Location = new Point(144, 70);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(430, 165);
            this.pnlButtons.TabIndex = 15;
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
            // separator1
            // 
            this.separator1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tblLPMain.SetColumnSpan(this.separator1, 2);
            this.separator1.Location = new Point(3, 62);
            this.separator1.Margin = new Padding(3, 0, 3, 3);
            this.separator1.Name = "separator1";
            this.separator1.Size = new Size(571, 2);
            this.separator1.TabIndex = 16;
            // 
            // ucOcspr
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucOcspr";
            this.Size = new Size(577, 238);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
