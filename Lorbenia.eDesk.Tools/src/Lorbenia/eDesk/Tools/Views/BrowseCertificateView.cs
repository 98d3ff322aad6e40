using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Lorbenia.eDesk.Tools.Views
{
    /// <summary>
    /// Výber autentifikačného certifikátu z úložiska LocalMachine\My.
    /// </summary>
    public class BrowseCertificateView : Form
    {
        private readonly ListView lvCertificates;

        public X509Certificate2 SelectedCertificate { get; private set; }

        public BrowseCertificateView()
        {
            Text = "Výber certifikátu";
            Width = 640;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;

            lvCertificates = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            lvCertificates.Columns.Add("Subjekt", 260);
            lvCertificates.Columns.Add("Vydavateľ", 160);
            lvCertificates.Columns.Add("Platný do", 90);
            lvCertificates.Columns.Add("Sériové číslo", 110);
            // Double-clicking a row confirms like OK.
            lvCertificates.DoubleClick += btnOk_Click;

            var btnOk = new Button { Text = "OK" };
            btnOk.Click += btnOk_Click;
            // The Cancel button closes the form through its DialogResult. OK sets DialogResult
            // only once a row is selected.
            var btnCancel = new Button { Text = "Zrušiť", DialogResult = DialogResult.Cancel };
            var flpButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            // With RightToLeft flow the first button added sits rightmost: Cancel on the right, OK
            // to its left.
            flpButtons.Controls.Add(btnCancel);
            flpButtons.Controls.Add(btnOk);

            // The list is added first, so it docks last and fills only the space the button panel
            // leaves.
            Controls.Add(lvCertificates);
            Controls.Add(flpButtons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            foreach (var certificate in store.Certificates)
            {
                // Tag keeps the certificate for btnOk_Click. The second column is the issuer's
                // simple name (forIssuer true).
                lvCertificates.Items.Add(new ListViewItem(new[] { certificate.Subject, certificate.GetNameInfo(X509NameType.SimpleName, true), certificate.NotAfter.ToShortDateString(), certificate.SerialNumber }) { Tag = certificate });
            }
            store.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Without a selection OK does nothing and the dialog stays open.
            if (lvCertificates.SelectedItems.Count == 0)
            {
                return;
            }
            SelectedCertificate = (X509Certificate2)lvCertificates.SelectedItems[0].Tag;
            DialogResult = DialogResult.OK;
        }
    }
}
