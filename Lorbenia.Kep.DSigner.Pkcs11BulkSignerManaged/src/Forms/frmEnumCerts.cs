using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

using Lorbenia.Kep.DSigner.Signers.Pkcs11;
using Lorbenia.Kep.DSigner.Utils;
using Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Utils;

namespace Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Forms
{
  /// <summary>
  /// Signer configuration: picks the PKCS#11 provider, its library, the slot and the signing
  /// certificate on the token (shown through a filter from certificatefilter.xml).
  /// </summary>
  class frmEnumCerts : Form
  {
    ComboBox cmbProvider, cmbLibrary, cmbSlot, cmbFilter;
    ListBox lstCerts = new ListBox() { Name = "lstCerts", Bounds = new Rectangle(12, 153, 436, 134) };
    Button btnLoad, btnOK, btnCancel;
    Dictionary<string, Pkcs11Providers.Provider> providers = new Dictionary<string, Pkcs11Providers.Provider>();
    /// <summary>
    /// Raw certificate bytes from the last load. The list shows only those that pass the chosen
    /// filter, so changing the filter needs no new access to the token.
    /// </summary>
    List<byte[]> certificates = new List<byte[]>();

    /// <param name="filterId">ID of the preselected certificate filter; null takes the one with Default=true</param>
    public frmEnumCerts(string filterId)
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
      this.Controls.Add(lstCerts);
      btnOK = addButton("btnOK", "OK", new Rectangle(292, 295, 75, 23));
      btnCancel = addButton("btnCancel", "Zrušiť", new Rectangle(373, 295, 75, 23));
      btnOK.Enabled = false;
      btnCancel.DialogResult = DialogResult.Cancel;
      this.AcceptButton = btnOK;
      this.CancelButton = btnCancel;

      // Handlers are attached before the lists are filled, so the selections made below already
      // run the provider, library and slot cascade.
      cmbProvider.SelectedIndexChanged += cmbProvider_SelectedIndexChanged;
      cmbLibrary.SelectedIndexChanged += cmbLibrary_SelectedIndexChanged;
      cmbFilter.SelectedIndexChanged += (s, e) => fillCertificates();
      lstCerts.SelectedIndexChanged += (s, e) => btnOK.Enabled = lstCerts.SelectedItem != null;
      btnLoad.Click += btnLoad_Click;
      btnOK.Click += btnOK_Click;

      // Default providers are read before user ones. On a duplicate name the first enabled entry
      // wins. Disabled entries are skipped and do not block a later one with the same name.
      foreach (Pkcs11Providers list in new[] { ConfigReader.DefaultPkcs11Providers, ConfigReader.UserPkcs11Providers })
      {
        foreach (Pkcs11Providers.Provider provider in list.Values)
        {
          if (provider.Enabled && !providers.ContainsKey(provider.Name))
          {
            providers.Add(provider.Name, provider);
            cmbProvider.Items.Add(new Item() { Key = provider.Name, Value = provider.Name });
          }
        }
      }
      foreach (CertificateFilter filter in ConfigReader.CertFilters.Values)
      {
        cmbFilter.Items.Add(new Item() { Key = filter.Id, Value = filter.GetName(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) });
        // With an id given, every matching filter is selected in turn, so the last match wins.
        // Without one, the SelectedIndex test keeps the first CheckedDefault filter.
        if (filterId != null ? filter.Id == filterId : filter.CheckedDefault && cmbFilter.SelectedIndex < 0)
        {
          cmbFilter.SelectedIndex = cmbFilter.Items.Count - 1;
        }
      }
      if (cmbProvider.Items.Count > 0)
      {
        // This selection loads the first library's slots, so opening the form can already load a
        // PKCS#11 library and show an error box.
        cmbProvider.SelectedIndex = 0;
      }
    }

    public string ProviderName { get; private set; }
    public string ProviderLib { get; private set; }
    public string SlotId { get; private set; }
    public byte[] SelectedCertificate { get; private set; }

    class Item
    {
      public string Key, Value;
      public override string ToString() { return Value; }
    }

    ComboBox addCombo(string name, string label, int top)
    {
      this.Controls.Add(new Label() { Text = label, Bounds = new Rectangle(12, top + 3, 85, 20) });
      ComboBox combo = new ComboBox() { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(100, top, 348, 21) };
      this.Controls.Add(combo);
      return combo;
    }

    Button addButton(string name, string text, Rectangle bounds)
    {
      Button button = new Button() { Name = name, Text = text, Bounds = bounds };
      this.Controls.Add(button);
      return button;
    }

    static string selectedKey(ComboBox combo)
    {
      return combo.SelectedItem == null ? null : ((Item)combo.SelectedItem).Key;
    }

    void cmbProvider_SelectedIndexChanged(object sender, EventArgs e)
    {
      cmbLibrary.Items.Clear();
      foreach (Pkcs11Providers.Provider.Library library in providers[selectedKey(cmbProvider)].Libraries)
      {
        cmbLibrary.Items.Add(new Item() { Key = library.LibPath, Value = library.LibPath });
      }
      if (cmbLibrary.Items.Count > 0)
      {
        cmbLibrary.SelectedIndex = 0;
      }
    }

    void cmbLibrary_SelectedIndexChanged(object sender, EventArgs e)
    {
      cmbSlot.Items.Clear();
      // Cleared before slot enumeration, so certificates of the previous library cannot stay
      // listed when loading fails.
      certificates.Clear();
      fillCertificates();
      try
      {
        // keys are the slot ids Pkcs11BulkSigner.Initialize compares with
        foreach (KeyValuePair<string, string> slot in Pkcs11BulkSigner.GetSlots(Environment.ExpandEnvironmentVariables(selectedKey(cmbLibrary))))
        {
          cmbSlot.Items.Add(new Item() { Key = slot.Key, Value = slot.Value });
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("Knižnicu PKCS#11 sa nepodarilo načítať." + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      if (cmbSlot.Items.Count > 0)
      {
        cmbSlot.SelectedIndex = 0;
      }
    }

    void btnLoad_Click(object sender, EventArgs e)
    {
      // A failed load, or one with no slot, leaves an empty list rather than the previous
      // certificates.
      certificates.Clear();
      if (cmbSlot.SelectedItem != null)
      {
        Pkcs11BulkSigner signer = new Pkcs11BulkSigner(Pkcs11BulkSignerExt.EnterPIN);
        try
        {
          signer.Initialize(selectedKey(cmbProvider), Environment.ExpandEnvironmentVariables(selectedKey(cmbLibrary)), selectedKey(cmbSlot));
          certificates.AddRange(signer.GetCertificates());
        }
        catch (Exception ex)
        {
          MessageBox.Show("Certifikáty z tokenu sa nepodarilo načítať." + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
          // Disposed in finally, so a failed initialisation or PIN prompt still releases the
          // signer.
          signer.Dispose();
        }
      }
      fillCertificates();
    }

    // shows the certificates that pass the chosen filter (all of them without a filter)
    void fillCertificates()
    {
      lstCerts.Items.Clear();
      string filterId = selectedKey(cmbFilter);
      foreach (byte[] cert in certificates)
      {
        // A filter with no Rules shows nothing. && binds tighter than ||, so the rules are checked
        // only when a filter id is set.
        if (filterId == null || ConfigReader.CertFilters[filterId].Rules != null && CertificateRulesChecker.CheckCertificateRules(cert, ConfigReader.CertFilters[filterId].Rules, false))
        {
          X509Certificate2 x509 = new X509Certificate2(cert);
          // The key keeps the exact DER bytes for btnOK_Click. The label shows subject name,
          // issuer name and expiry as a short date in the current culture.
          lstCerts.Items.Add(new Item() { Key = Convert.ToBase64String(cert), Value = x509.GetNameInfo(X509NameType.SimpleName, false) +
            " (" + x509.GetNameInfo(X509NameType.SimpleName, true) + ", " + x509.NotAfter.ToShortDateString() + ")" });
        }
      }
      // Clearing the list drops the selection, so OK stays off until the user picks again.
      btnOK.Enabled = false;
    }

    void btnOK_Click(object sender, EventArgs e)
    {
      this.ProviderName = selectedKey(cmbProvider);
      // Stored as listed, with environment variables unexpanded. Only the calls in this form
      // expand them.
      this.ProviderLib = selectedKey(cmbLibrary);
      this.SlotId = selectedKey(cmbSlot);
      // OK is enabled only while an item is selected, so SelectedItem is set here.
      this.SelectedCertificate = Convert.FromBase64String(((Item)lstCerts.SelectedItem).Key);
      this.DialogResult = DialogResult.OK;
    }
  }
}
