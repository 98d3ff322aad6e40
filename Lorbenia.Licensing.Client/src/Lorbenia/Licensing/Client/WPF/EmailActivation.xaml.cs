/*
 * Runs the email activation dialog. On construction it shows a return key built from the given
 * activation key and this machine's name, so the user can copy it into an email. The user then
 * picks the license file they received and confirms. The Activate button is enabled only while the
 * path box holds non-blank text. Confirming sets DialogResult to true, and the caller reads
 * LicenseFilePath afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Lorbenia.Commons.UI;
using Lorbenia.Licensing.Client.Helpers;
using Microsoft.Win32;

namespace Lorbenia.Licensing.Client.WPF
{
  public partial class EmailActivation: Window
  {
    public EmailActivation(string activationKey)
    {
      InitializeComponent();
      Theme.SetTheme(this, ConfigurationHelper.Theme);
      SetTexts();

      // This must run after SetTexts: SetTexts fills EmailBodyBox with a translated text, and this
      // call overwrites it with the wrapped return key.
      this.SetActivationKey(activationKey);
    }

    /// <summary>
    /// Reads the text box directly, so it returns whatever is typed or chosen at the moment of the
    /// call, including an unfinished path.
    /// </summary>
    public string LicenseFilePath { get { return LicenseFileBox.Text; } }

    private void text_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
      ActivateButton.IsEnabled = !string.IsNullOrWhiteSpace(LicenseFileBox.Text);
    }

    public bool IsValid()
    {
      // The license path is the only required field. A null or empty value fails, but a path made
      // only of spaces passes this check.
      var requiredFields = new List<string>() { LicenseFilePath };

      foreach (var field in requiredFields)
      {
        if (string.IsNullOrEmpty(field))
          return false;
      }

      return true;
    }

    private void buttonReturnKey_Click(object sender, RoutedEventArgs e)
    {
      // Copies the whole box, so the "i_" and "_i" markers around the key go to the clipboard too.
      Clipboard.SetText(EmailBodyBox.Text);      
    }

    private void SetActivationKey(string activationKey)
    {
      string strReturnKey = ActivationCodeGenerator.GetReturnKey(activationKey, Environment.MachineName);
      // Wraps the key in fixed markers, so a return key "XYZ" appears as "i_XYZ_i".
      EmailBodyBox.Text = "i_" + strReturnKey + "_i";
    }

    private void buttonOpenFile_Click(object sender, RoutedEventArgs e)
    {
      OpenFileDialog fileDialog = new OpenFileDialog();
      fileDialog.Filter = Localizer.Translate("FileDialogFilter");

      // ShowDialog returns a nullable bool, and only an explicit true updates the box. Cancelling
      // keeps any earlier path.
      if (fileDialog.ShowDialog() == true)
        LicenseFileBox.Text = fileDialog.FileName;
    }

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      // Closes the modal dialog with a true result. No path check happens here, so it relies on
      // the button being disabled while the box is blank.
      this.DialogResult = true;
    }
    
    #region Traduccion

    private void SetTexts()
    {
      IntroText.Text = Localizer.Translate("MessageTransfer1");
      InstructionText.Text = Localizer.Translate("MessageTransfer2");
      KeyLabel.Content = Localizer.Translate("ReturnInfo");
      CopyButton.Content = Localizer.Translate("ButtonReturnKey");
      EmailBodyBox.Text = Localizer.Translate("LabelMessage1");
      NoteText.Text = Localizer.Translate("LabelMessage2");
      SendEmailButton.Content = Localizer.Translate("ButtonSendEmail");
      ActivateButton.Content = Localizer.Translate("ActivationButtonAccept");
      LicenseFileLabel.Content = Localizer.Translate("ActivationLabelPath");
      BrowseButton.Content = Localizer.Translate("ActivationButtonSelectFile");
      this.Title = Localizer.Translate("TitleTransfer");
    }

    #endregion
  }
}
