using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Lorbenia.Beldebex.DSignerCorePkcs11;

namespace Lorbenia.Beldebex.DBulkSignerXades.Forms
{
    /// <summary>
    /// Konfigurácia podpisovača: výber poskytovateľa PKCS#11, jeho knižnice, slotu a podpisového certifikátu
    /// z tokenu (podľa filtra certifikátov z certificatefilter.xml).
    /// </summary>
    class frmEnumCerts : Form
    {
        private ComboBox cmbProvider, cmbLibrary, cmbSlot, cmbFilter;
        private ListBox lstCerts;
        private Button btnLoad, btnOK, btnCancel;
        private Dictionary<string, Pkcs11Providers.Provider> providers = new Dictionary<string, Pkcs11Providers.Provider>();
        /// <summary>
        /// Raw certificate bytes from the last token load; the list box shows only those that pass
        /// the selected filter.
        /// </summary>
        private List<byte[]> certificates = new List<byte[]>();

        /// <param name="defaultFilterId">ID predvoleného filtra certifikátov; pri null sa použije filter s Default=true</param>
        public frmEnumCerts(object defaultFilterId)
        {
            this.Text = "Konfigurácia podpisovača";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(460, 330);
            cmbProvider = addCombo("cmbProvider", "Poskytovateľ:", 12);
            cmbLibrary = addCombo("cmbLibrary", "Knižnica:", 40);
            cmbSlot = addCombo("cmbSlot", "Slot:", 68);
            cmbFilter = addCombo("cmbFilter", "Filter:", 96);
            btnLoad = addButton("btnLoad", "Načítať certifikáty", new Rectangle(100, 124, 150, 23));
            lstCerts = new ListBox() { Name = "lstCerts", Bounds = new Rectangle(12, 153, 436, 134) };
            this.Controls.Add(lstCerts);
            btnOK = addButton("btnOK", "OK", new Rectangle(292, 295, 75, 23));
            btnCancel = addButton("btnCancel", "Zrušiť", new Rectangle(373, 295, 75, 23));
            // OK is enabled only while a certificate is selected, and fillCertificates turns it
            // off every time it rebuilds the list.
            btnOK.Enabled = false;
            // Only Cancel closes the dialog through its own DialogResult. OK sets the form's
            // DialogResult in its Click handler, after it has copied the selection.
            btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;

            cmbProvider.SelectedIndexChanged += cmbProvider_SelectedIndexChanged;
            cmbLibrary.SelectedIndexChanged += cmbLibrary_SelectedIndexChanged;
            cmbFilter.SelectedIndexChanged += (s, e) => fillCertificates();
            lstCerts.SelectedIndexChanged += (s, e) => btnOK.Enabled = lstCerts.SelectedItem != null;
            btnLoad.Click += btnLoad_Click;
            btnOK.Click += btnOK_Click;

            // Default providers are read first, so an enabled default keeps its name over a user
            // provider with the same name. A disabled provider never takes a name.
            foreach (Pkcs11Providers list in new[] { ConfigReader.DefaultPkcs11Providers, ConfigReader.UserPkcs11Providers })
            {
                foreach (Pkcs11Providers.Provider provider in list.Values)
                {
                    if (provider.Enabled && !providers.ContainsKey(provider.Name))
                    {
                        providers.Add(provider.Name, provider);
                        cmbProvider.Items.Add(new ComboboxItem() { Key = provider.Name, Value = provider.Name });
                    }
                }
            }
            foreach (CertificateFilter filter in ConfigReader.CertFilters.Values)
            {
                cmbFilter.Items.Add(new ComboboxItem() { Key = filter.Id, Value = filter.GetName(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) });
                // With an explicit ID, the filter whose Id equals that string is selected. Without
                // one, the first CheckedDefault filter is kept, because the SelectedIndex < 0 test
                // stops later ones from replacing it.
                if (defaultFilterId != null ? filter.Id == defaultFilterId.ToString() : filter.CheckedDefault && cmbFilter.SelectedIndex < 0)
                {
                    cmbFilter.SelectedIndex = cmbFilter.Items.Count - 1;
                }
            }
            // Selecting the first provider starts the change chain: its libraries are listed, the
            // first one is selected and its slots are read. So a PKCS#11 library is already loaded
            // while the dialog is being built.
            if (cmbProvider.Items.Count > 0)
            {
                cmbProvider.SelectedIndex = 0;
            }
        }

        public string ProviderName { get; private set; }
        public string ProviderLib { get; private set; }
        public ulong SlotId { get; private set; }
        public byte[] SelectedCertificate { get; private set; }

        private ComboBox addCombo(string name, string label, int top)
        {
            this.Controls.Add(new Label() { Text = label, Bounds = new Rectangle(12, top + 3, 85, 20) });
            ComboBox combo = new ComboBox() { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(100, top, 348, 21) };
            this.Controls.Add(combo);
            return combo;
        }

        private Button addButton(string name, string text, Rectangle bounds)
        {
            Button button = new Button() { Name = name, Text = text, Bounds = bounds };
            this.Controls.Add(button);
            return button;
        }

        private string selectedKey(ComboBox combo)
        {
            return combo.SelectedItem == null ? null : ((ComboboxItem)combo.SelectedItem).Key;
        }

        private void cmbProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmbLibrary.Items.Clear();
            foreach (Pkcs11Providers.Provider.Library library in providers[selectedKey(cmbProvider)].Libraries)
            {
                cmbLibrary.Items.Add(new ComboboxItem() { Key = library.LibPath, Value = library.LibPath });
            }
            if (cmbLibrary.Items.Count > 0)
            {
                cmbLibrary.SelectedIndex = 0;
            }
        }

        private void cmbLibrary_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new library makes both the slot list and the loaded certificates stale. The list
            // is emptied before loading, so a failed load shows nothing left over from the
            // previous library.
            cmbSlot.Items.Clear();
            certificates.Clear();
            fillCertificates();
            // GetSlots vrati null, ak sa kniznicu nepodarilo nacitat
            Dictionary<ulong, string> slots = DBulkSignerCorePkcs11.GetSlots(Environment.ExpandEnvironmentVariables(selectedKey(cmbLibrary)));
            if (slots == null)
            {
                MessageBox.Show("Knižnicu PKCS#11 sa nepodarilo načítať.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            foreach (KeyValuePair<ulong, string> slot in slots)
            {
                // Slot IDs are kept as decimal strings and turned back into numbers with
                // Convert.ToUInt64.
                cmbSlot.Items.Add(new ComboboxItem() { Key = slot.Key.ToString(), Value = slot.Value });
            }
            if (cmbSlot.Items.Count > 0)
            {
                cmbSlot.SelectedIndex = 0;
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // Cleared first, so a failed load leaves an empty list instead of certificates from an
            // earlier slot.
            certificates.Clear();
            if (cmbSlot.SelectedItem != null)
            {
                DBulkSignerCorePkcs11 signer = new DBulkSignerCorePkcs11();
                try
                {
                    List<byte[]> certs = null;
                    // A result of 0 means success. GetCertificates runs only after a successful
                    // Initialize, and a non-zero result from either call shows the signer's
                    // ErrorMessage.
                    int res = signer.Initialize(selectedKey(cmbProvider), Environment.ExpandEnvironmentVariables(selectedKey(cmbLibrary)), Convert.ToUInt64(selectedKey(cmbSlot)));
                    if (res == 0)
                    {
                        res = signer.GetCertificates(out certs);
                    }
                    if (res == 0)
                    {
                        certificates.AddRange(certs);
                    }
                    else
                    {
                        MessageBox.Show("Certifikáty z tokenu sa nepodarilo načítať." + Environment.NewLine + signer.ErrorMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    // Disposed even when Initialize or GetCertificates throws.
                    signer.Dispose();
                }
            }
            fillCertificates();
        }

        // zobrazi certifikaty, ktore vyhovuju zvolenemu filtru (bez filtra vsetky)
        private void fillCertificates()
        {
            lstCerts.Items.Clear();
            string filterId = selectedKey(cmbFilter);
            foreach (byte[] cert in certificates)
            {
                // && binds tighter than ||, so with no filter every certificate is shown, while a
                // filter whose Rules is null shows none.
                if (filterId == null || ConfigReader.CertFilters[filterId].Rules != null && CertificateRulesChecker.CheckCertificateRules(cert, ConfigReader.CertFilters[filterId].Rules, false))
                {
                    X509Certificate2 x509 = new X509Certificate2(cert);
                    // The Base64 key carries the exact certificate bytes back to btnOK_Click. The
                    // visible text is the subject name, the issuer name and the expiry date.
                    lstCerts.Items.Add(new ComboboxItem() { Key = Convert.ToBase64String(cert), Value = x509.GetNameInfo(X509NameType.SimpleName, false) +
                        " (" + x509.GetNameInfo(X509NameType.SimpleName, true) + ", " + x509.NotAfter.ToShortDateString() + ")" });
                }
            }
            btnOK.Enabled = false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.ProviderName = selectedKey(cmbProvider);
            // Returned as configured, with environment variables still unexpanded; only the slot
            // and certificate loading here use the expanded path.
            this.ProviderLib = selectedKey(cmbLibrary);
            this.SlotId = Convert.ToUInt64(selectedKey(cmbSlot));
            this.SelectedCertificate = Convert.FromBase64String(((ComboboxItem)lstCerts.SelectedItem).Key);
            this.DialogResult = DialogResult.OK;
        }
    }
}
