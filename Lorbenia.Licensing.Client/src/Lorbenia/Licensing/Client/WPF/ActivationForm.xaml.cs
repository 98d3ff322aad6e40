/*
 * WPF dialog that collects an activation key, lets the user paste it or type it, and closes with a
 * true dialog result when Activate is clicked. When a previous key is assigned through
 * ActivationKey, only its last five characters are shown behind a fixed mask, and a flag makes the
 * first paste or keystroke wipe that masked text. EshopUrl must be set before the window loads,
 * because the Loaded handler reads it once to decide whether the buy button is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Diagnostics;
using Lorbenia.Commons.Configuration;
using Lorbenia.Commons.UI;
using Lorbenia.Licensing.Client.Helpers;

namespace Lorbenia.Licensing.Client.WPF
{
	public partial class ActivationForm : Window
	{
		private string m_webServiceUrl;
		/// <summary>
		/// True while the text box holds a masked earlier key; the paste and key-down handlers
		/// clear the box and reset this flag.
		/// </summary>
		private bool m_IsKeyOld = false;
		public const string ActivationKeyMask = "XXXXX-XXXXX-XXXXX-XXXXX-";
		private string m_eshopUrl = null;

		#region Konstruktory
		public ActivationForm(string webServiceUrl)
		{
			InitializeComponent();
			Lorbenia.Commons.UI.Theme.SetTheme(this, ConfigurationHelper.Theme);
			SetResource();
			m_webServiceUrl = webServiceUrl;
		}
		#endregion Konstruktory

		#region Properties

		public string ActivationKey
		{
			get { return keyTextBox.Text; }
			set
			{
				if (!string.IsNullOrWhiteSpace(value))
				{
					// For a value ending in "7Q2ZK", the box shows
					// "XXXXX-XXXXX-XXXXX-XXXXX-7Q2ZK".
					keyTextBox.Text = ActivationKeyMask + value.Substring(value.Length - 5);
					m_IsKeyOld = true;
				}
			}
		}

		public string EshopUrl
		{
			get { return m_eshopUrl; }
			set { m_eshopUrl = value; }
		}

		public string Instructions
		{
			set { instructionsTextBlock.Visibility = Visibility.Visible; instructionsTextBlock.Text = value; }
		}

		#endregion Properties

		#region Eventy
		private void PasteFromClipboardButton_Click(object sender, RoutedEventArgs e)
		{
			if (m_IsKeyOld)
			{
				keyTextBox.Clear();
				m_IsKeyOld = false;
			}
			// The null fallback and Trim drop surrounding whitespace or line breaks copied along
			// with the key.
			keyTextBox.Text = (Clipboard.GetText() ?? string.Empty).Trim();
		}

		private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
		  keyTextBox.Text = keyTextBox.Text.ToUpper();
			// Blank or whitespace-only text keeps Activate disabled.
			okButton.IsEnabled = !string.IsNullOrWhiteSpace(keyTextBox.Text);
		}

		private void ActivationKeyTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (m_IsKeyOld)
			{
				keyTextBox.Clear();
				m_IsKeyOld = false;
			}
		}

		private void eshopButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!string.IsNullOrEmpty(EshopUrl))
				{
					Process p = new Process();
					// Shell execution lets the system open the URL in its default handler; any
					// failure is swallowed by the empty catch.
					p.StartInfo.UseShellExecute = true;
					p.StartInfo.FileName = EshopUrl;
					p.Start();
				}
			}
			catch { }
		}

		/// <summary>
		/// Zkontroluje, zda-li jsou vyplneny vsechny povinne informace.
		/// </summary>
		public bool IsValid()
		{
			// Only the key is checked, and only for null or empty, so whitespace passes here even
			// though it keeps the OK button disabled.
			List<String> toValidate = new List<String>() { ActivationKey };

			foreach (string s in toValidate)
			{
				if (String.IsNullOrEmpty(s))
				{
					return false;
				}
			}
			return true;
		}

		private void ActivateButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// Setting DialogResult closes the modal window and makes ShowDialog return true.
			DialogResult = true;
		}

		private void ActivationForm_Loaded(object sender, RoutedEventArgs e)
		{
			if (String.IsNullOrWhiteSpace(EshopUrl) || !Uri.IsWellFormedUriString(EshopUrl, UriKind.RelativeOrAbsolute))
			{ 
				// Hidden rather than Collapsed keeps the button's layout space.
				this.buyButton.Visibility = System.Windows.Visibility.Hidden;	
			}
			else
			{ 
				this.buyButton.Visibility = System.Windows.Visibility.Visible;
			}
		}

		private void proxySettingsButton_Click(object sender, RoutedEventArgs e)
		{
			// Owned modal dialog, so it stays above this window and blocks it until closed.
			new ProxySettingsForm(m_webServiceUrl, NetworkSettings.Proxy) { Owner = this }.ShowDialog();
		}
		#endregion Eventy

		private void SetResource()
		{
			step1TextBlock.Text = Localizer.Translate("Lbl_PromptActValue");
			step2TextBlock.Text = Localizer.Translate("Lbl_PromptActValue");
			System.Windows.Automation.AutomationProperties.SetHelpText(this, Localizer.Translate("Lbl_PromptActValue"));
			keyHintTextBlock.Text = Localizer.Translate("Lbl_ActivationKey");
			System.Windows.Automation.AutomationProperties.SetHelpText(keyTextBox, Localizer.Translate("Lbl_ActivationKey"));
			keyLabel.Content = Localizer.Translate("Lbl_Instructions");
			pasteButton.Content = Localizer.Translate("Btn_InsertFromClipboard");
			okButton.Content = Localizer.Translate("Btn_Activate");
			cancelButton.Content = Localizer.Translate("Btn_DontActivate");
			buyButton.Content = Localizer.Translate("Btn_Close");
			proxyButton.Content = Localizer.Translate("Btn_Proxy");
			noteTextBlock.Text = Localizer.Translate("Lbl_HelpText");
			this.Title = Localizer.Translate("Frm_ActivationForm");
		}
	}
}
