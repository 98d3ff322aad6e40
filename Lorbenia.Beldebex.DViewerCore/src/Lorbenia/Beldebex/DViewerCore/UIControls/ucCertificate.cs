/*
 * Shows one X509 certificate as labelled rows (subject, serial number in hex and decimal, issuer,
 * validity dates), with buttons to open its detail view or save it. The constructor localizes the
 * captions, fills the value labels from the certificate and keeps it in a field. Both button
 * handlers later encode that field with GetEncoded and pass the bytes to Tools.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.DViewerCore.Properties;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    internal partial class ucCertificate : UserControl, IControl
    {
        private X509Certificate cert;
        private string headerText = "";

        public ucCertificate(X509Certificate cert, string headerText)
        {
            // setText must run after InitializeComponent, because the labels and buttons it
            // rewrites are created there. It replaces the designer captions but leaves the value
            // labels alone.
            InitializeComponent();
            this.setText();

            this.headerText = headerText;

            this.cert = cert;            

            toolTip1.SetToolTip(btnDetail, Resources.ToolTipOpenCertificate);
            toolTip1.SetToolTip(btnSave, Resources.ToolTipSaveCertificate);

            // Both click handlers call cert.GetEncoded() directly, so with no certificate the
            // buttons are disabled and the value labels keep their designer placeholder.
            if (this.cert != null)
            {
                lblSubjectText.Text = cert.SubjectDN.ToString();
                // The same serial is printed in base 16 and in base 10; for example, 4096 appears
                // as 1000 and 4096.
                lblSerNumHexText.Text = cert.SerialNumber.ToString(16);
                lblSerNumDecText.Text = cert.SerialNumber.ToString(10);
                lblIssuerText.Text = cert.IssuerDN.ToString();
                // Both times are converted to local time and shown as a two-digit day and month, a
                // four-digit year and a 24-hour time.
                lblValidFromText.Text = cert.NotBefore.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");
                lblValidToText.Text = cert.NotAfter.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");
            }
            else
            {
                this.btnDetail.Enabled = false;
                this.btnSave.Enabled = false;
            }
        }

        internal void btnDetail_Click(object sender, EventArgs e)
        {
            Tools.ShowCertificateDetail(cert.GetEncoded());
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string error = "";
            // A false result with an empty error string shows nothing. Only a non-empty error is
            // reported, and success shows an information box owned by the parent form.
            if (!Tools.SaveCertificate(cert.GetEncoded(), out error)) 
            {
                if (error != "")                
                    Tools.ShowMessage(this.FindForm(), Resources.CantSaveCertificate, error, Utils.MessageType.Error);
            }
            else
                MessageBox.Show(this.FindForm(), Resources.CertificateSaved, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        
        public string HeaderText
        {
            get { return headerText; }
        }

        private void setText()
        {
            this.btnSave.Text = LanguageReader.GetString("UIControls.ucCertificate.btnSave.Text");
            this.btnDetail.Text = LanguageReader.GetString("UIControls.ucCertificate.btnDetail.Text");
            this.lblSubject.Text = LanguageReader.GetString("UIControls.ucCertificate.lblSubject.Text");
            this.lblSerNumHex.Text = LanguageReader.GetString("UIControls.ucCertificate.lblSerNumHex.Text");
            this.lblIssuer.Text = LanguageReader.GetString("UIControls.ucCertificate.lblIssuer.Text");
            this.lblValidTo.Text = LanguageReader.GetString("UIControls.ucCertificate.lblValidTo.Text");
            this.lblValidFrom.Text = LanguageReader.GetString("UIControls.ucCertificate.lblValidFrom.Text");
            this.lblSerNumDec.Text = LanguageReader.GetString("UIControls.ucCertificate.lblSerNumDec.Text");
        }
    }
}
