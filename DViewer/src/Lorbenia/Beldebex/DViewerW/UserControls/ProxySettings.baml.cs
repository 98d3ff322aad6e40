/*
 * A WPF control for editing the application's proxy settings. When the control loads, it copies
 * the given settings into radio buttons and text boxes. It then shows the manual panel or the PAC
 * panel to match the checked radio and marks invalid fields with error labels as the user types.
 * On save, it checks the fields again, builds a new settings object, assigns it to
 * NetworkSettings.Proxy, persists it and refreshes the view. The _isLoaded flag is set only after
 * loading, so the control's own radio changes during loading do not enable the save button.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Lorbenia.Commons.Configuration;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Tools = Lorbenia.Beldebex.DViewerCore.Tools; // not DViewerCore.Utils.Tools, the WinForms viewer's

namespace Lorbenia.Beldebex.DViewerW.UserControls
{
	/// <summary>
	/// Interaction logic for ProxySettings.xaml
	/// </summary>
	internal sealed partial class ProxySettings : UserControl
	{
		/// <summary>
		/// Stores only the key; with no settings, LoadCurrentProxyValues returns early and the
		/// radios keep their XAML state. Labels are localized later by UserControl_Loaded.
		/// </summary>
		public ProxySettings(string key)
		{
			InitializeComponent();
			_key = key;
		}

		public ProxySettings()
		{
			InitializeComponent();
			Localize();
		}

		private string _key;

		/// <summary>
		/// The settings shown at load time; null leaves the controls as declared in XAML. Saving
		/// never changes this object but builds a fresh one.
		/// </summary>
		private NetworkSettings.ProxySettings _proxySettings;

		/// <summary>
		/// Becomes true only after LoadCurrentProxyValues has run, so the Checked events raised
		/// while loading do not enable saveButton.
		/// </summary>
		private bool _isLoaded;

		internal ProxySettings(string key, NetworkSettings.ProxySettings proxySettings)
		{
			InitializeComponent();
			_key = key;
			_proxySettings = proxySettings;
			Localize();
		}

		/// <summary>
		/// Order matters: values are loaded before _isLoaded is set, and validation runs last so
		/// the error labels reflect the loaded values.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			LoadCurrentProxyValues();
			_isLoaded = true;
			Localize();
			ConfigValidationStyle();
		}

		/// <summary>
		/// Reads the type from the radios and fills only the fields that type uses; the others keep
		/// their defaults. Missing or malformed input throws an Exception with a localized message,
		/// which SaveProxySetting catches.
		/// </summary>
		internal NetworkSettings.ProxySettings BuildProxySettings()
		{
			var proxySettings = new NetworkSettings.ProxySettings();

			proxySettings.ProxyType = GetProxyType();

			switch (proxySettings.ProxyType)
			{
				case NetworkSettings.ProxySettings.ProxyTypes.ManualConnection:
					if (!string.IsNullOrWhiteSpace(bypassTextBox.Text))
					{
						proxySettings.Bypass = new List<string>();
						// Example: "a.com; b.com,,c" splits into "a.com", " b.com" and "c"; the
						// next line trims them to "a.com", "b.com" and "c".
						proxySettings.Bypass.AddRange(bypassTextBox.Text.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries));
						proxySettings.Bypass = proxySettings.Bypass.ConvertAll(s => s.Trim());
					}

					if (string.IsNullOrWhiteSpace(serverTextBox.Text))
					{
						throw new Exception(Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_MISSING_PROXYSERVER));
					}

					// A RelativeOrAbsolute check also accepts a bare host name such as
					// "proxy.local" as a relative URI.
					if (!Uri.IsWellFormedUriString(serverTextBox.Text, UriKind.RelativeOrAbsolute))
					{
						throw new Exception(Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_INVALID_PROXYSERVER));
					}

					proxySettings.Server = serverTextBox.Text;

					// An empty port becomes 0. Non-numeric text throws from Convert.ToInt32, and
					// the range is not checked here, so ConfigValidationStyle must pass first.
					proxySettings.Port = string.IsNullOrWhiteSpace(portTextBox.Text) ? 0 : Convert.ToInt32(portTextBox.Text);

					break;
				case NetworkSettings.ProxySettings.ProxyTypes.ConfigurationScriptConnection:
					if (string.IsNullOrWhiteSpace(pacUrlTextBox.Text))
					{
						// A missing PAC URL reports the same localized message as a missing proxy
						// server.
						throw new Exception(Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_MISSING_PROXYSERVER));
					}

					if (!Uri.IsWellFormedUriString(pacUrlTextBox.Text, UriKind.RelativeOrAbsolute))
					{
						throw new Exception(Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_INVALID_PROXYSERVER));
					}

					proxySettings.PacUrl = pacUrlTextBox.Text;
					break;
				case NetworkSettings.ProxySettings.ProxyTypes.AutomaticallyDetectedSettings:
					break;
				case NetworkSettings.ProxySettings.ProxyTypes.DirectConnection:
					break;
			}

			return proxySettings;
		}

		/// <summary>
		/// Raised by the radios and also called directly with null arguments from
		/// LoadCurrentProxyValues. The WPF IsLoaded check skips updates that arrive before the
		/// control is loaded.
		/// </summary>
		private void ProxyTypeChange(object sender, RoutedEventArgs e)
		{
			if (this.IsLoaded)
			{
				switch (this.GetProxyType())
				{
					case NetworkSettings.ProxySettings.ProxyTypes.DirectConnection:
						manualSettingsBorder.Visibility = Visibility.Collapsed;
						pacBorder.Visibility = Visibility.Collapsed;
						break;
					case NetworkSettings.ProxySettings.ProxyTypes.AutomaticallyDetectedSettings:
						manualSettingsBorder.Visibility = Visibility.Collapsed;
						pacBorder.Visibility = Visibility.Collapsed;
						break;
					case NetworkSettings.ProxySettings.ProxyTypes.ManualConnection:
						manualSettingsBorder.Visibility = Visibility.Visible;
						pacBorder.Visibility = Visibility.Collapsed;
						break;
					case NetworkSettings.ProxySettings.ProxyTypes.ConfigurationScriptConnection:
						manualSettingsBorder.Visibility = Visibility.Collapsed;
						pacBorder.Visibility = Visibility.Visible;
						break;
				}

				if (_isLoaded)
				{
					saveButton.IsEnabled = true;
				}
			}
		}

		/// <summary>
		/// Checks the radios in a fixed order (PAC, system, manual). DirectConnection is returned
		/// when none of them is checked.
		/// </summary>
		private NetworkSettings.ProxySettings.ProxyTypes GetProxyType()
		{
			if (pacRadio.IsChecked.GetValueOrDefault())
			{
				return NetworkSettings.ProxySettings.ProxyTypes.ConfigurationScriptConnection;
			}
			if (systemProxyRadio.IsChecked.GetValueOrDefault())
			{
				return NetworkSettings.ProxySettings.ProxyTypes.AutomaticallyDetectedSettings;
			}
			if (manualProxyRadio.IsChecked.GetValueOrDefault())
			{
				return NetworkSettings.ProxySettings.ProxyTypes.ManualConnection;
			}

			return NetworkSettings.ProxySettings.ProxyTypes.DirectConnection;
		}

		/// <summary>
		/// Maps the stored type back onto the radios and text boxes. The bypass list is joined with
		/// ';', which BuildProxySettings splits on again, and a port of 0 shows as "0".
		/// </summary>
		private void LoadCurrentProxyValues()
		{
			if (_proxySettings == null)
			{
				return;
			}
			switch (_proxySettings.ProxyType)
			{
				case NetworkSettings.ProxySettings.ProxyTypes.DirectConnection:
					noProxyRadio.IsChecked = true;
					break;
				case NetworkSettings.ProxySettings.ProxyTypes.AutomaticallyDetectedSettings:
					systemProxyRadio.IsChecked = true;
					break;
				case NetworkSettings.ProxySettings.ProxyTypes.ManualConnection:
					manualProxyRadio.IsChecked = true;
					if (_proxySettings.Bypass != null && _proxySettings.Bypass.Count > 0)
					{
						this.bypassTextBox.Text = string.Join(";", _proxySettings.Bypass);
					}
					serverTextBox.Text = _proxySettings.Server;
					portTextBox.Text = _proxySettings.Port.ToString();
					break;
				case NetworkSettings.ProxySettings.ProxyTypes.ConfigurationScriptConnection:
					pacRadio.IsChecked = true;
					pacUrlTextBox.Text = _proxySettings.PacUrl;
					break;
			}
			// Sets the panel visibility directly so it matches the loaded type.
			ProxyTypeChange(null, null);
		}

		private void Localize()
		{
			headerText.Text = Localization.GetString(StringsR1.IDS_PROXYSETTINGS);
			descriptionLabel.Content = Localization.GetString("IDS_PROXYSETTINGS_C_DESCRIPTION");
			noProxyRadio.Content = Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_PROXYTYPE_DIRECT);
			pacRadio.Content = Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_PROXYTYPE_AUTOMATICSCRIPT);
			// Every colon in the resource text is removed from these captions.
			portCaptionLabel.Content = Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_PROXYPORT).Replace(":", string.Empty);
			bypassCaptionLabel.Content = Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_PROXYBYPASS).Replace(":", string.Empty);
			pacCaptionLabel.Content = Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_PROXYAUTOMATICSCRIPT).Replace(":", string.Empty);
			serverCaptionLabel.Content = Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_PROXYSERVER).Replace(":", string.Empty);
			manualProxyRadio.Content = Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_PROXYTYPE_MANUAL);
			systemProxyRadio.Content = Localization.GetString(StringsR1.IDS_PROXYSETTINGS_C_PROXYTYPE_AUTOMATIC);
			saveButton.Content = Localization.GetString(StringsR1.IDS_SAVE);
		}

		/// <summary>
		/// If validation fails, the method returns without a message and the visible error labels
		/// explain why. Any exception from building, saving or refreshing is shown to the user as
		/// an application error with its full text.
		/// </summary>
		private void SaveProxySetting(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!ConfigValidationStyle())
				{
					return;
				}

				var proxySettings = this.BuildProxySettings();

				NetworkSettings.Proxy = proxySettings;

				NetworkSettings.SaveProxy();

				WindowHelper.UpdateView(true);
			}
			catch (Exception ex)
			{
				Tools.ShowMessage(WindowHelper.window, Localization.GetString(StringsR1.IDS_MSG_APPERR), ex.ToString(), MessageType.Error);
			}
		}

		/// <summary>
		/// On each key release, the save button is enabled once loaded, and the error labels are
		/// refreshed.
		/// </summary>
		private void ValidationKeyUp(object sender, KeyEventArgs e)
		{
			if (_isLoaded)
			{
				saveButton.IsEnabled = true;
			}
			ConfigValidationStyle();
		}

		/// <summary>
		/// Lets digits through. Return checks that the text fits a ushort (0 to 65535), so "70000"
		/// is cleared and revalidated, and Return itself is swallowed. The listed navigation and
		/// modifier keys pass, and every other key is suppressed.
		/// </summary>
		private void Port_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)))
			{
				return;
			}

			if (e.Key == Key.Return)
			{
				if (!string.IsNullOrWhiteSpace(portTextBox.Text))
				{
					try
					{
						Convert.ToUInt16(portTextBox.Text);
					}
					catch
					{
						portTextBox.Text = string.Empty;
						ConfigValidationStyle();
					}
				}

				e.Handled = true;
				return;
			}

			if (e.Key == Key.Escape ||
				e.Key == Key.Tab ||
				e.Key == Key.CapsLock ||
				e.Key == Key.LeftShift ||
				e.Key == Key.LeftCtrl ||
				e.Key == Key.LWin ||
				e.Key == Key.LeftAlt ||
				e.Key == Key.RightAlt ||
				e.Key == Key.RightCtrl ||
				e.Key == Key.RightShift ||
				e.Key == Key.Left ||
				e.Key == Key.Up ||
				e.Key == Key.Down ||
				e.Key == Key.Right ||
				e.Key == Key.Return ||
				e.Key == Key.Delete ||
				e.Key == Key.System)
				return;
			e.Handled = true;
		}

		/// <summary>
		/// Hides all error labels and then checks only the fields of the selected type; the direct
		/// and automatic types are always valid. An empty port is allowed. For example, "65536"
		/// fails the range check, "abc" throws FormatException and "99999999999" throws
		/// OverflowException, and each of these shows portErrorLabel.
		/// </summary>
		private bool ConfigValidationStyle()
		{
			var isValid = true;
			serverErrorLabel.Visibility = Visibility.Collapsed;
			portErrorLabel.Visibility = Visibility.Collapsed;
			pacErrorLabel.Visibility = Visibility.Collapsed;

			switch (GetProxyType())
			{
				case NetworkSettings.ProxySettings.ProxyTypes.ManualConnection:
					if (!string.IsNullOrWhiteSpace(portTextBox.Text))
					{
						try
						{
							int port = Convert.ToInt32(portTextBox.Text);
							if (port < 0 || port > ushort.MaxValue)
							{
								portErrorLabel.Visibility = Visibility.Visible;
								isValid = false;
							}
						}
						catch
						{
							portErrorLabel.Visibility = Visibility.Visible;
							isValid = false;
						}
					}

					if (string.IsNullOrWhiteSpace(serverTextBox.Text)
						|| !Uri.IsWellFormedUriString(serverTextBox.Text, UriKind.RelativeOrAbsolute))
					{
						serverErrorLabel.Visibility = Visibility.Visible;
						isValid = false;
					}
					break;
				case NetworkSettings.ProxySettings.ProxyTypes.ConfigurationScriptConnection:
					if (string.IsNullOrWhiteSpace(pacUrlTextBox.Text)
						|| !Uri.IsWellFormedUriString(pacUrlTextBox.Text, UriKind.RelativeOrAbsolute))
					{
						pacErrorLabel.Visibility = Visibility.Visible;
						isValid = false;
					}
					break;
			}
			return isValid;
		}

		/// <summary>
		/// Moves focus through the radios in list order with Up and Down, stopping at either end
		/// without wrapping. Focus moves without checking the radio, and both keys are marked
		/// handled even at the ends.
		/// </summary>
		private void RadioButton_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			var radioButtons = new List<RadioButton>() { noProxyRadio, systemProxyRadio, manualProxyRadio, pacRadio };

			if (e.Key == Key.Down)
			{
				for (int i = 0; i < radioButtons.Count; i++)
				{
					if (radioButtons[i].IsFocused && i + 1 < radioButtons.Count)
					{
						radioButtons[i + 1].Focus();
						break;
					}
				}
				e.Handled = true;
				return;
			}

			if (e.Key == Key.Up)
			{
				for (int i = 0; i < radioButtons.Count; i++)
				{
					if (radioButtons[i].IsFocused && i > 0)
					{
						radioButtons[i - 1].Focus();
						break;
					}
				}
				e.Handled = true;
				return;
			}
		}
	}
}
