/*
 * Dialog that creates or edits a cryptographic provider entry from a display name and a file path.
 * An existing provider passed to the internal constructor is shown when the window loads. On OK
 * the inputs are validated, and a fresh Pkcs11Provider or Pkcs12Provider is built with the old Id
 * and replaces the stored one. Callers read the result through GetProvider after the dialog
 * returns true. Key and text-change handlers repeat the OK checks as the user types, toggling the
 * required-field labels and the password panel.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Lorbenia.Commons.Cryptography;
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using Microsoft.Win32;

namespace Dialogs
{
    public sealed partial class ProviderEditWindow : Window
    {
        /// <summary>
        /// Null when creating; after a successful OK it holds the newly built provider, not the
        /// instance originally passed in.
        /// </summary>
        private ProviderBase provider;

        public ProviderEditWindow()
        {
            this.InitializeComponent();
            this.LoadLanguages();
        }

        internal ProviderEditWindow(ProviderBase provider)
        {
            this.InitializeComponent();
            this.LoadLanguages();
            // Runs after LoadLanguages so these add-mode texts overwrite the defaults it has just
            // set.
            this.TitleBlock.Text = LanguageReader.GetString("LBL_TITLE_ADD_MANUAL");
            this.Title = LanguageReader.GetString("LBL_TITLE_ADD_MANUAL");
            this.OkButton.Content = (object)LanguageReader.GetString("LBL_ADD");
            this.provider = provider;
        }

        internal ProviderBase GetProvider()
        {
            return this.provider;
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no provider the fields stay empty, and the method returns before the PIN
                // warning text is filled.
                if (this.provider == null)
                    return;
                this.NameTextBox.Text = this.provider.GetName();
                if (this.provider is Pkcs11Provider)
                {
                    // Shows only the first library path; an empty list throws when indexed, and
                    // the catch below reports the error.
                    this.PathTextBox.Text = ((Pkcs11Provider)this.provider).GetLibraries()[0].Value();
                }
                else
                {
                    // Any provider type other than PKCS#11 or PKCS#12 ends here, and its message
                    // key is shown through the catch.
                    if (!(this.provider is Pkcs12Provider))
                        throw new Exception("LBL_ERROR_201");
                    this.PathTextBox.Text = ((Pkcs12Provider)this.provider).GetEntries()[0].Value();
                    // On this type LibraryPath holds the Aes-encrypted password; it is decrypted
                    // only when present, otherwise the box stays blank.
                    if (((Pkcs12Provider)this.provider).LibraryPath != null)
                        this.PasswordBox.Password = Aes.Decrypt(((Pkcs12Provider)this.provider).LibraryPath);
                }
                // Asterisks are stripped from the operating-system identifier before it is
                // inserted into the localized warning.
                this.MachineRun.Text = string.Format(LanguageReader.GetString("LBL_PIN_WARN"), (object)Tools.OperatingSystemIdentify().Replace("*", string.Empty));
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow((DependencyObject)this), LanguageReader.GetString("LBL_ERROR"), ex.ToString(), Tools.MessageType.Error);
            }
        }

        private void OnBrowseClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = LanguageReader.GetString("LBL_CRYPTOMODULE");
            openFileDialog.FileName = this.PathTextBox.Text;
            // ShowDialog returns null or false when cancelled; either result keeps the current
            // path.
            if (!openFileDialog.ShowDialog().GetValueOrDefault())
                return;
            this.PathTextBox.Text = openFileDialog.FileName;
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                bool flag = true;
                // Both checks run before returning, so the name and path labels can appear
                // together.
                if (string.IsNullOrWhiteSpace(this.NameTextBox.Text))
                {
                    this.NameRequiredLabel.Visibility = Visibility.Visible;
                    flag = false;
                }
                // The path must name an existing file, not only be non-blank.
                if (string.IsNullOrWhiteSpace(this.PathTextBox.Text) || !File.Exists(this.PathTextBox.Text))
                {
                    this.PathRequiredLabel.Visibility = Visibility.Visible;
                    flag = false;
                }
                if (!flag)
                    return;
                string id;
                // Reusing the existing Id keeps an edited provider's identity; a new provider gets
                // a random GUID.
                if (this.provider == null)
                {
                    id = Guid.NewGuid().ToString();
                }
                else
                {
                    id = this.provider.Id;
                }
                // Only a .DLL extension selects PKCS#11, compared after ToUpper so any letter case
                // matches: "token.Dll" gives ".DLL", while any other extension, including .SO,
                // builds a Pkcs12Provider.
                string extension = Path.GetExtension(this.PathTextBox.Text);
                if (new System.Collections.Generic.List<string>()
        {
          ".DLL"
        }.Contains(extension?.ToUpper()))
                {
                    this.provider = new Pkcs11Provider(id, false);
                    System.Collections.Generic.List<CredentialPair> libraries = ((Pkcs11Provider)this.provider).GetLibraries();
                    CredentialPair pkcsAssembly = new CredentialPair();
                    pkcsAssembly.Value(this.PathTextBox.Text);
                    // The library entry is keyed by the full operating-system identifier,
                    // asterisks included.
                    pkcsAssembly.Key(Tools.OperatingSystemIdentify());
                    libraries.Add(pkcsAssembly);
                }
                else
                {
                    this.provider = new Pkcs12Provider(id, false);
                    System.Collections.Generic.List<CredentialPair> entries = ((Pkcs12Provider)this.provider).GetEntries();
                    CredentialPair pkcsAssembly = new CredentialPair();
                    pkcsAssembly.Value(this.PathTextBox.Text);
                    pkcsAssembly.Key((string)null);
                    entries.Add(pkcsAssembly);
                    // An empty password sets LibraryPath to null, so OnWindowLoaded leaves the box
                    // blank the next time.
                    if (!string.IsNullOrEmpty(this.PasswordBox.Password))
                        ((Pkcs12Provider)this.provider).LibraryPath = Aes.Encrypt(this.PasswordBox.Password);
                    else
                        ((Pkcs12Provider)this.provider).LibraryPath = null;
                }
                // Only the name for the current language is recorded on the new object; names from
                // the previous instance are not copied.
                this.provider.AddName(LanguageReader.CurrentLanguage.ToString().ToLower(), this.NameTextBox.Text);
                // Setting DialogResult to true closes the modal dialog and tells the caller to
                // read GetProvider.
                this.DialogResult = new bool?(true);
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow((DependencyObject)this), LanguageReader.GetString("LBL_ERROR"), ex.ToString(), Tools.MessageType.Error);
            }
        }

        private void LoadLanguages()
        {
            // Sets the window's WPF language from the current IETF tag, then fills every label,
            // button and title from the language resources.
            this.Language = XmlLanguage.GetLanguage(LanguageReader.GetCurrentIetfLanguageTag());
            this.TitleBlock.Text = LanguageReader.GetString("LBL_TITLE_MANUAL_CONFIGURATION");
            this.TitleRun.Text = LanguageReader.GetString("LBL_NAME");
            this.SubtitleRun.Text = LanguageReader.GetString("LBL_NAME_DESCRIPTION");
            this.PathRun.Text = LanguageReader.GetString("LBL_TITLE_BY_REMOVABLE");
            this.PasswordRun.Text = LanguageReader.GetString("LBL_TITLE_BY_PKCS12_USER_WARN");
            this.PasswordHintRun.Text = LanguageReader.GetString("LBL_TITLE_BY_REMOVABLE_WARN");
            this.CancelButton.Content = (object)LanguageReader.GetString("LBL_CANCEL");
            this.OkButton.Content = (object)LanguageReader.GetString("LBL_ACCEPT");
            this.Title = LanguageReader.GetString("LBL_TITLE_MANUAL_CONFIGURATION");
            this.NameRequiredLabel.Content = (object)LanguageReader.GetString("LBL_ERROR_200");
            this.PathRequiredLabel.Content = (object)LanguageReader.GetString("LBL_ERROR_202");
        }

        private void OnNameKeyUp(object sender, KeyEventArgs e)
        {
            // Mirrors the name check in OnOkClick so the label updates as the user types.
            if (string.IsNullOrWhiteSpace(this.NameTextBox.Text))
            {
                this.NameRequiredLabel.Visibility = Visibility.Visible;
            }
            else
            {
                this.NameRequiredLabel.Visibility = Visibility.Collapsed;
            }
        }

        private void OnPathTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.PathTextBox.Text) || !File.Exists(this.PathTextBox.Text))
            {
                this.PathRequiredLabel.Visibility = Visibility.Visible;
            }
            else
            {
                this.PathRequiredLabel.Visibility = Visibility.Collapsed;
            }
            // The password panel is hidden for .DLL and .SO libraries and shown for any other
            // extension, including none.
            System.Collections.Generic.List<string> source = new System.Collections.Generic.List<string>()
      {
        ".DLL",
        ".SO"
      };
            string extension = Path.GetExtension(this.PathTextBox.Text);
            if (source.Contains(extension?.ToUpper()))
                this.PasswordPanel.Visibility = Visibility.Collapsed;
            else
                this.PasswordPanel.Visibility = Visibility.Visible;
        }
    }
}
