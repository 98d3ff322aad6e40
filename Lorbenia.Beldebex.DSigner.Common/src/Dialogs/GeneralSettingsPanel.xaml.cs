/*
 * A settings panel for the interface language, a signature-policy check box and the digest
 * algorithm, with a button that clears a cache. The constructor localizes captions, fills the
 * language and digest lists from their enums, preselects the current language and the given
 * algorithm, and sets enablement from flags. _LanguageReady is set only afterwards, so selection
 * events raised while the lists are filled are ignored. Later edits set _LanguageChanged and
 * enable Save. Accept writes the choices through ConfigReader and LanguageReader, saves them and
 * returns home via MainWindowSwitcher, telling it whether the language differs from the configured
 * one.
 */
using System;
using Lorbenia.Beldebex.DSigner;
using Lorbenia.Beldebex.DSigner.Cache;
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Beldebex.DSigner.Common.FormsWPF;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using static Lorbenia.Beldebex.DSigner.Core;

namespace Dialogs {

	/// <summary>
	/// Interaction logic for GeneralSettingsPanel.xaml
	/// </summary>
	internal sealed partial class GeneralSettingsPanel : UserControl {
        private static readonly ILogger logger = LoggerFactory.GetLogger(typeof(GeneralSettingsPanel).FullName);
        /// <summary>
        /// Holds the language chosen at the last successful accept, which is what
        /// GetSelectedLanguage returns; until then it is the enum's default value.
        /// </summary>
        private LanguageReader.SupportedLanguages m_language;
        private bool _LanguageReady;
        /// <summary>
        /// Set by both the language box and the check box, so it means any tracked change, not only
        /// a language change.
        /// </summary>
        private bool _LanguageChanged;
        public GeneralSettingsPanel(bool enableSigPolicies, bool advancedSigPolicies, DigestAlgs digestAlg, bool enableLanguage, bool enableSigPolicy)
        {
            InitializeComponent();            
			CustomInitializeComponent();
			try
			{
                foreach (LanguageReader.SupportedLanguages language in Enum.GetValues(typeof(LanguageReader.SupportedLanguages)))
				{
                    // The enum name, lowercased, is used as a culture name. Its native name gets a
                    // capital first letter, and a name CultureInfo rejects throws into the catch
                    // below, leaving the remaining items unfilled.
                    LanguageBox.Items.Add(new LanguageItem { Value = language, Description = FormatCultureName(new CultureInfo(language.ToString().ToLower()).NativeName) });
                    if (language.Equals(LanguageReader.CurrentLanguage))
					{
						LanguageBox.SelectedItem = LanguageBox.Items[LanguageBox.Items.Count - 1];
					}
				}
                RememberCheckBox.IsChecked = enableSigPolicies || advancedSigPolicies;

                 foreach (DigestAlgs d in Enum.GetValues(typeof(DigestAlgs)))
				{
                    DigestItem item = new DigestItem { Value = d, Description = d.ToString() };
                    DigestBox.Items.Add(item);
                    if (d == digestAlg) DigestBox.SelectedItem = item;
				}
                LanguageBox.IsEnabled = enableLanguage;
                RememberCheckBox.IsEnabled = enableSigPolicy;
                // One flag governs both the check box and the digest box.
                DigestBox.IsEnabled = enableSigPolicy;

			}
			catch (Exception exc)
			{
				logger.Error(StringTable.ERROR_LOAD_CONFIGURATION, exc);
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString("CONFIGURATION"), StringTable.ERROR_LOAD_CONFIGURATION + exc.ToString(), Tools.MessageType.Error);
            } finally {
                // In finally, so changes are tracked even when loading failed.
                _LanguageReady = true;
            }
		}

        internal LanguageReader.SupportedLanguages GetSelectedLanguage()
        {
            return m_language;
        }

		private void CustomInitializeComponent()
		{
			this.IntroBlock.Text = LanguageReader.GetString("AVAILABLE_LANGUAGES");
            TitleLabel.Content = LanguageReader.GetString("SIGNATUREPOLICY");
            ConfigLabel.Content = LanguageReader.GetString("ADVANCED");
			LanguageLabel.Content = LanguageReader.GetString("LANGUAGE");
            System.Windows.Automation.AutomationProperties.SetName(this.LanguageBox, LanguageReader.GetString("LANGUAGE"));
            SaveButton.Content = LanguageReader.GetString("ACCEPT");

            DigestLabel.Content = LanguageReader.GetString("ALGORITHM");

            CacheLabel.Content = LanguageReader.GetString("INFO_FIRMAS_RECTIFICATIVAS_SIGNATURE_POLICY").Replace("1.0*", string.Empty);
            ClearCacheButton.Content = LanguageReader.GetString("CLEAR_CACHE");
            NoteRun.Text = LanguageReader.GetString("INFO_FIRMAS_RECTIFICATIVAS_SIGNATURE_POLICY_BIS_BIS");
            WarningRun.Text = LanguageReader.GetString("INFO_FIRMAS_RECTIFICATIVAS_SIGNATURE_POLICY_BIS_BIS");

        }

		private void btnAccept_Click(object sender, RoutedEventArgs e)
		{
			try
            {                
                if (_LanguageChanged) 
                {
                    // With the box unchecked the user is warned. Answering yes re-checks the box
                    // and returns without saving, so Accept must be pressed again. Answering no
                    // saves with the box unchecked.
                    if (!RememberCheckBox.IsChecked.Value)
                    {
                        frmMessageYesNo frmYesNo = new frmMessageYesNo(Tools.MessageType.Warning, LanguageReader.GetString("BASIC_SIGNATURE_POLICY"), LanguageReader.GetString("BASIC_SIGNATURE_POLICY_INFO"), LanguageReader.GetString(String.Empty), LanguageReader.GetString("YES"), LanguageReader.GetString("NO"), null);
                        frmYesNo.Owner = Window.GetWindow(this);
                        if (frmYesNo.ShowDialog().GetValueOrDefault())
                        {
                            RememberCheckBox.IsChecked = true;
                            return;
                        }
                    }  
                    ConfigReader.SetRevocationChecks(RememberCheckBox.IsChecked.Value, RememberCheckBox.IsChecked.Value, ((DigestItem)DigestBox.SelectedItem).Value);
                    m_language = ((LanguageItem)LanguageBox.SelectedItem).Value;
                    LanguageReader.SetLanguage(m_language);

                        // The comparison runs before ConfigReader.SetLanguage, so it sees the
                        // previously configured language.
                        bool bLanguageChanged = false;
                    if ( m_language.ToString() != ConfigReader.CurrentLanguage)
                        bLanguageChanged = true; 

                    // This reads LanguageReader.CurrentLanguage after SetLanguage above, so it
                    // stores the new choice.
                    ConfigReader.SetLanguage(LanguageReader.CurrentLanguage);

                    Exception eXResult;
                    // A failed save throws into the catch below, which logs and shows the error,
                    // and the switch home is skipped.
                    if (!ConfigReader.SaveGeneralSettings(out eXResult))
                    {
                        throw new Exception(StringTable.ERROR_SAVE_GENERATE_CONFIG + eXResult.ToString());
                    }

                    MainWindowSwitcher.Home(bLanguageChanged);                    
                }
                
			}
			catch (Exception ex)
			{
                logger.Error(StringTable.ERROR_SAVE_CONFIG, ex);
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString("CONFIGURATION"), ex.ToString(), Tools.MessageType.Error);
			}
		}
        
        private void Language_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (_LanguageReady)
            {
                _LanguageChanged = true;
                SaveButton.IsEnabled = true;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _LanguageReady = true;
        }

        private void AdvSigPolicy_Changed(object sender, RoutedEventArgs e)
        {
            if (_LanguageReady)
            {
                _LanguageChanged = true;
                SaveButton.IsEnabled = true;
            }
        }

        private void btnClearCache_Click(object sender, RoutedEventArgs e)
        {           
            // The home view is reloaded only after a successful delete, before the confirmation is
            // shown.
            if (CacheManager.DeleteCache())
            {
                MainWindowSwitcher.ReloadHome();
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString("CLEAR_CACHE"), Tools.MessageType.Info);
            }
            else
            {
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString("CLEAR_CACHE_ERROR"), Tools.MessageType.Error);
            }
        }

        /// <summary>
        /// Capitalizes only the first character, for example "español (España)" becomes "Español
        /// (España)". Null and empty strings are returned unchanged.
        /// </summary>
        private static string FormatCultureName(string name)
        {
            if (string.IsNullOrEmpty(name)) return name;
            if (name.Length == 1) return name.ToUpper();

            return char.ToUpper(name[0]).ToString() + name.Substring(1);
        }
        /// <summary>
        /// A combo box entry pairing an algorithm with its caption; ToString returns the caption,
        /// which is what the box displays.
        /// </summary>
        public sealed class DigestItem
        {
            private DigestAlgs _Value;
            private string _Description;

            public DigestAlgs Value
            {
                get { return _Value; }
                set { _Value = value; }
            }

            public string Description
            {
                get { return _Description; }
                set { _Description = value; }
            }

            public override string ToString()
            {
                return Description;
            }
        }
        /// <summary>
        /// A combo box entry pairing a language with its native-name caption, shown through
        /// ToString.
        /// </summary>
        public sealed class LanguageItem
        {
            private LanguageReader.SupportedLanguages _Value;
            private string _Description;

            public LanguageReader.SupportedLanguages Value
            {
                get { return _Value; }
                set { _Value = value; }
            }

            public string Description
            {
                get { return _Description; }
                set { _Description = value; }
            }

            public override string ToString()
            {
                return Description;
            }
        }
    }
}
