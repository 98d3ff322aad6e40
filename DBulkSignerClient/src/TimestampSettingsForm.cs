/*
 * Edits the active time-stamp server's record, held in ServerConfigProvider.Value, and writes it
 * back. The constructor loads the global configuration first, because the provider list bound in
 * LoadServerSettings comes from it, then fills the controls. LoadServerSettings copies the record
 * named by ActiveTimeServer into the controls, and SaveServerSettings copies the controls back and
 * calls WriteProperties. The radio-button and provider-combo handlers re-enter LoadServerSettings,
 * so the controls always show the currently active server. Issuer, serial number and
 * authentication type are kept in fields rather than controls, and saving reads them from there.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using System;
using System.Linq;
using System.Windows.Forms;
using Notification = Lorbenia.Sysfra.FrontEnd.Notification;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using DesignUtils = Lorbenia.Sysfra.FrontEnd.DesignUtils;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common;

public sealed partial class TimestampSettingsForm : Form
{
  protected IConfigurationDataProvider<CasovaPecatkaServerModel> ServerConfigProvider;

  public TimestampSettingsForm()
  {
    this.InitializeComponent();
    foreach (var control in ControlEnumerator.GetAllControls(this))
    {
      // Each control keeps its size and style but takes the family from FontProvider, with sizes
      // read as pixels.
      control.Font = new System.Drawing.Font(FontProvider.GetFontFamily(), control.Font.Size, control.Font.Style, System.Drawing.GraphicsUnit.Pixel);
    }
    String s;
    ConfigurationDBulkSignerProvider.Load(out s);
    ServerConfigProvider = new CasovaPecatkaServerProvider();
    // Binding both combo boxes happens only on this first call; later calls pass initialized true
    // and only refresh values. The switch below can raise a radio CheckedChanged, which re-enters
    // this method with (true, true) before this call finishes.
    LoadServerSettings(false, false);

    DesignUtils.Tools.SetForm(this);
  }
  private string certIssuer;

  public string GetCertIssuer()
  {
    return certIssuer;
  }

  public void SetCertIssuer(string value)
  {
    certIssuer = value;
  }

  private string certSerialNumber;

  public string GetCertSerialNumber()
  {
    return certSerialNumber;
  }

  public void SetCertSerialNumber(string value)
  {
    certSerialNumber = value;
  }
  private Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp.AuthentifikacnyCertifikat authCertificateType;
  public Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp.AuthentifikacnyCertifikat GetAuthCertificateType()
  {
    return authCertificateType;
  }
  public void SetAuthCertificateType(Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp.AuthentifikacnyCertifikat value)
  {
    authCertificateType = value;
  }
  private void LoadServerSettings(System.Boolean initialized, System.Boolean keepAuthType)
  {
    if (!initialized)
    {
      //možnosti digitálnej pečiatky
      digitalStampComboBox.DataSource = new System.Windows.Forms.BindingSource(Enum.GetValues(typeof(DigitalnyOdtlacok)), null);

      //provideri pre prácu s časovými pečiatkami
      tsaProviderComboBox.DataSource = new System.Windows.Forms.BindingSource(ConfigurationDBulkSignerProvider.TSAconfigurationDBulkSignerXml.TSAProviders, null);
      // Each provider item exposes Value, which is both shown and returned by SelectedValue;
      // SaveServerSettings casts that to the server name.
      tsaProviderComboBox.ValueMember = "Value";
      tsaProviderComboBox.DisplayMember = "Value";

      ServerConfigProvider.ReadProperties();

      //read actual provider ActiveTimeServerProvider
      var selectedprovider = ConfigurationDBulkSignerProvider.TSAconfigurationDBulkSignerXml.TSAProviders.FirstOrDefault(p => p.Value == ServerConfigProvider.Value.ActiveTimeServer);
      // If no provider matches ActiveTimeServer, FirstOrDefault gives null and nothing is
      // selected.
      tsaProviderComboBox.SelectedItem = selectedprovider;
      // The handler is attached only after the initial selection, so setting SelectedItem above
      // does not trigger a reload.
      tsaProviderComboBox.SelectedIndexChanged += tsaProviderComboBox_SelectedIndexChanged;
    }

    // Expects exactly one server whose Nazov equals ActiveTimeServer; SingleOrDefault throws if
    // two share the name.
    var server = ServerConfigProvider.Value.Servers.SingleOrDefault(s => s.Nazov.Equals(ServerConfigProvider.Value.ActiveTimeServer));
    if (noCertificateRadioButton.Checked && !System.String.IsNullOrEmpty(server.AlternativnaAdresaServera))
    {
      serverAddressTextBox.Text = server.AlternativnaAdresaServera;
    }
    else
    {
      serverAddressTextBox.Text = server.AdresaServera;
    }
    digitalStampComboBox.SelectedItem = server.DigitalStamp;
    acceptInvalidSslCheckBox.Checked = server.AkceptovatNeplatneSSL;
    // Radio handlers pass true so the reload does not re-check a radio and re-enter itself. A
    // provider change passes false so the radio follows the new server's stored type. If that type
    // is PFS and the certificate radio is already checked, no CheckedChanged fires.
    if (!keepAuthType)
    {
      switch (server.TypeAuthentifikacnyCertifikat)
      {
        case AuthentifikacnyCertifikat.PFS:
          certificateRadioButton.Checked = true;
          break;
        case AuthentifikacnyCertifikat.CertStore:
          tokenRadioButton.Checked = true;
          break;
        case AuthentifikacnyCertifikat.BasicAuthentification:
          noCertificateRadioButton.Checked = true;
          break;
      }
    }
    certificatePathTextBox.Text = server.FileName;
    certificatePasswordTextBox.Text = server.Heslo;
    certificateSubjectTextBox.Text = server.IdentifikatorCertifikatu;
    SetCertIssuer(server.CertIssuer);
    SetCertSerialNumber(server.CertSerialNumber);
    basicUserNameTextBox.Text = server.Meno;
    // HesloBasic is stored encrypted; SaveServerSettings encrypts it again with
    // PasswordProtectionHelper.Encrypt.
    basicPasswordTextBox.Text = PasswordProtectionHelper.Decrypt(server.HesloBasic);
    tsaPolicyTextBox.Text = server.IdentifikatotTSAPolitiky;
  }


  private void SaveServerSettings()
  {
    // The record is looked up before ActiveTimeServer is overwritten from the combo. Because the
    // combo handler already keeps the two in step, both name the same server.
    var server = ServerConfigProvider.Value.Servers.SingleOrDefault(s => s.Nazov.Equals(ServerConfigProvider.Value.ActiveTimeServer));
    ServerConfigProvider.Value.ActiveTimeServer = (System.String)tsaProviderComboBox.SelectedValue;
    // Same test as in LoadServerSettings, so the address goes back to the field it was shown from.
    if (noCertificateRadioButton.Checked && !System.String.IsNullOrEmpty(server.AlternativnaAdresaServera))
    {
      server.AlternativnaAdresaServera = serverAddressTextBox.Text;

    }
    else
    {
      server.AdresaServera = serverAddressTextBox.Text;
    }
    server.DigitalStamp = (DigitalnyOdtlacok)digitalStampComboBox.SelectedItem;
    server.AkceptovatNeplatneSSL = acceptInvalidSslCheckBox.Checked;
    // The type comes from the field set by the radio handlers, not from the radios themselves.
    server.TypeAuthentifikacnyCertifikat = this.GetAuthCertificateType();
    server.FileName = certificatePathTextBox.Text;
    server.Heslo = certificatePasswordTextBox.Text;
    server.IdentifikatorCertifikatu = certificateSubjectTextBox.Text;
    server.CertIssuer = GetCertIssuer();
    server.CertSerialNumber = GetCertSerialNumber();
    server.Meno = basicUserNameTextBox.Text;
    // The basic-auth password is stored encrypted and decrypted on load; the certificate password
    // is set as typed, and the provider encrypts it the same way on write and decrypts it on read.
    server.HesloBasic = PasswordProtectionHelper.Encrypt(basicPasswordTextBox.Text);
    server.IdentifikatotTSAPolitiky = tsaPolicyTextBox.Text;
    // This writes only the server settings; saveButton_Click then saves the global configuration
    // separately.
    ServerConfigProvider.WriteProperties();
  }



  #region "Action methods"

  private void TimestampSettingsForm_FormClosed(System.Object sender, System.Windows.Forms.FormClosedEventArgs e)
  {
    // After closing, the global configuration is loaded again whether or not the user saved.
    AppLifecycle.Close();


    String message;
    ConfigurationDBulkSignerProvider.Load(out message);
  }



  private void TimestampSettingsForm_Load(System.Object sender, System.EventArgs e)
  {
    AppLifecycle.SetFormTitle(LocalizedResources.GetText03());
    this.Text = AppLifecycle.GetFormTitle();
    // The designer shows the white cover panel and hides the buttons; this swaps them once the
    // form loads.
    buttonsCoverPanel.SendToBack();
    buttonsCoverPanel.Visible = false;
    buttonsPanel.Visible = true;
    tsaProviderComboBox.Enabled = true;
    // The subject can only come from selectCertificateButton_Click, which also sets the issuer and
    // serial number that go with it.
    certificateSubjectTextBox.ReadOnly = true;
  }

  private void cancelButton_Click(System.Object sender, System.EventArgs e)
  {
    this.Close();
  }

  private void saveButton_Click(System.Object sender, System.EventArgs e)
  {
    // Server settings are written before the global configuration is saved. On failure the form
    // stays open after the message; on success it closes.
    SaveServerSettings();

    String message;
    if (!ConfigurationDBulkSignerProvider.Save(out message))
    {
      var m1 = Notification.Tools.GetMessageForm(this, LocalizedResources.GetText02(), string.Empty, Notification.Tools.MessageType.Information);
      DesignUtils.Tools.SetButtons(m1);
      m1.ShowDialog(this);
    }
    else
    {
      var m = Notification.Tools.GetMessageForm(this, LocalizedResources.GetText15(), string.Empty, Notification.Tools.MessageType.Ok);
      DesignUtils.Tools.SetButtons(m);
      m.ShowDialog(this);
      this.Close();
      
    }
  }

  /// <summary>
  /// The three detail panels sit at almost the same spot inside authPanel, so exactly one is shown.
  /// The checked radio gets GetBitmap83 and the other two get GetBitmap82.
  /// </summary>
  private void UpdateAuthPanels()
  {
    if (certificateRadioButton.Checked)
    {
      tokenPanel.Hide();
      basicAuthPanel.Hide();
      certificateFilePanel.Show();

      certificateRadioButton.Image = LocalizedResources.GetBitmap83();
      tokenRadioButton.Image = LocalizedResources.GetBitmap82();
      noCertificateRadioButton.Image = LocalizedResources.GetBitmap82();


    }
    else
    {


      if (noCertificateRadioButton.Checked)
      {
        basicAuthPanel.Show();
        tokenPanel.Hide();
        certificateFilePanel.Hide();

        noCertificateRadioButton.Image = LocalizedResources.GetBitmap83();
        tokenRadioButton.Image = LocalizedResources.GetBitmap82();
        certificateRadioButton.Image = LocalizedResources.GetBitmap82();


      }
      else
      {
        tokenPanel.Show();
        certificateRadioButton.Image = LocalizedResources.GetBitmap82();
        noCertificateRadioButton.Image = LocalizedResources.GetBitmap82();
        tokenRadioButton.Image = LocalizedResources.GetBitmap83();


        certificateFilePanel.Hide();
        basicAuthPanel.Hide();
      }
    }
  }

  private void certificateRadioButton_CheckedChanged(object sender, System.EventArgs e)
  {
    // CheckedChanged also fires on the button being unchecked, so only the newly checked one acts.
    if (((RadioButton)sender).Checked)
    {
      UpdateAuthPanels();
      SetAuthCertificateType(Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp.AuthentifikacnyCertifikat.PFS);
      // Reloading refreshes the address box, since the choice between the alternative and primary
      // address depends on which radio is checked.
      LoadServerSettings(true, true);
    }
  }

  private void tokenRadioButton_CheckedChanged(System.Object sender, System.EventArgs e)
  {
    if (((RadioButton)sender).Checked)
    {
      UpdateAuthPanels();
      SetAuthCertificateType(Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp.AuthentifikacnyCertifikat.CertStore);
      LoadServerSettings(true, true);
    }
  }

  private void noCertificateRadioButton_CheckedChanged(System.Object sender, System.EventArgs e)
  {
    if (((RadioButton)sender).Checked)
    {
      UpdateAuthPanels();
      SetAuthCertificateType(Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp.AuthentifikacnyCertifikat.BasicAuthentification);
      LoadServerSettings(true, true);
    }
  }

  private void browseCertificateButton_Click(System.Object sender, System.EventArgs e)
  {
    using (var ofdialog = new OpenFileDialog())
    {
      ofdialog.Filter = "Certifikáty prehliadačov|*.p12;*.pfx;*.pem|Všetky súbory|*.*";
      if (ofdialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        // A blank file name leaves the path unchanged; the password box is never touched here.
        if (!string.IsNullOrWhiteSpace(ofdialog.FileName))
        {
          this.certificatePathTextBox.Text = ofdialog.FileName;
        }
      }
    }
  }

  /// <summary>
  /// ActiveTimeServer is updated first so the reload finds the new provider's record. Values typed
  /// for the previous provider are overwritten in the controls, not copied into its record.
  /// </summary>
  private void tsaProviderComboBox_SelectedIndexChanged(System.Object sender, System.EventArgs e)
  {
    //read actual provider ActiveTimeServerProvider
    ServerConfigProvider.Value.ActiveTimeServer = (System.String)((ComboBox)sender).SelectedValue;

    //ak providera zmenime v combe a výber je načitany z json a teda ide o rozdielneho provadera, tak predpokladame ze sa zmenila aj URL adresa a preto neukazujeme predvolenú ale nacitanú
    LoadServerSettings(true, false);
  }

  private void selectCertificateButton_Click(System.Object sender, EventArgs e)
  {
    using (var selectCertificate = new CertificateSelectDialog(false))
    {
      if (selectCertificate.ShowDialog() == DialogResult.OK)
      {
        // Subject, issuer and serial number are taken together from one selection, so they always
        // describe the same certificate.
        this.certificateSubjectTextBox.Text = selectCertificate.GetSubject();
        this.SetCertIssuer(selectCertificate.GetIssuer());
        this.SetCertSerialNumber(selectCertificate.GetSerialNumber());
      }
    }
  }

  private void acceptInvalidSslCheckBox_CheckedChanged(object sender, System.EventArgs e)
  {
    // Only the icon changes here; the checked state is read when saving.
    if (acceptInvalidSslCheckBox.Checked == true)
    {
      acceptInvalidSslCheckBox.Image = LocalizedResources.GetBitmap69();
    }
    else
    {
      acceptInvalidSslCheckBox.Image = LocalizedResources.GetBitmap68();
    }
  }

  private void serverPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
  {

  }

  private void digitalStampComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
  {

  }

  #endregion
}
