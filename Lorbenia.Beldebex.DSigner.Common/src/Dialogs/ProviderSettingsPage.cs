using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Beldebex.DSigner.Common.FormsWPF;
using Lorbenia.Beldebex.DSigner.Common.Utils;

namespace Dialogs
{
	internal sealed class ProviderSettingsPage : UserControl, IComponentConnector, IStyleConnector
	{
		private Providers providers;

		internal TextBlock TitleBlock;

		internal Label ProvidersLabel;

		internal Grid DetailsGrid;

		internal Label AvailableLabel;

		internal ListBox AvailableList;

		internal Label ConfiguredLabel;

		internal ListBox ConfiguredList;

		internal Button AddButton;

		internal Button RemoveButton;

		internal Button EditButton;

		internal Hyperlink DetailsLink;

		internal TextBlock DetailsToggleText;

		internal System.Windows.Controls.Image ExpandIcon;

		internal Grid DetailsPanel;

		internal TextBlock HelpText;

		internal Button SaveButton;

		internal Button CancelButton;

		private bool contentLoaded;

		public bool IsDialog = true;

		public ProviderSettingsPage()
		{
			InitializeComponent();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			if (!IsDialog)
			{
				CancelButton.Visibility = Visibility.Collapsed;
			}
			LocalizeTexts();
			Providers availableProviders = new Providers(null);
			foreach (string item in Providers.ReadConfigSources())
			{
				availableProviders.ParseProviders(item);
			}
			providers = new Providers(null);
			string text = providers.ReadConfigText();
			providers.ParseProviders(text);
			List<string> list = new List<string>();
			foreach (ProviderBase value6 in providers.Values)
			{
				if (value6 is DisabledProvider)
				{
					list.Add(value6.Id);
				}
			}
			foreach (ProviderBase value7 in availableProviders.Values)
			{
				bool isDisabled = list.Contains(value7.Id) || value7.Disabled;
				AvailableList.Items.Add(new ProviderItem
				{
					Id = value7.Id,
					Text = value7.GetName(),
					IsChecked = !isDisabled
				});
			}
			RefreshConfiguredList();
		}

		private void AddButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ProviderEditWindow providerEditWindow = new ProviderEditWindow();
				providerEditWindow.Owner = Window.GetWindow(this);
				if (providerEditWindow.ShowDialog().GetValueOrDefault())
				{
					ProviderBase l = providerEditWindow.GetProvider();
					providers.Add(l.Id, l);
					System.Windows.Controls.ItemCollection items = ConfiguredList.Items;
					items.Add(new ProviderItem
					{
						Id = l.Id,
						Text = l.ToString(),
						IsChecked = true
					});
					SaveButton.IsEnabled = true;
				}
			}
			catch (Exception ex)
			{
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-467499320)), ex.ToString(), Tools.MessageType.Error);
			}
		}

		private void RemoveButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ProviderBase providerBase = GetSelectedProvider();
				if (providerBase != null)
				{
					providers.Remove(providerBase.Id);
					ConfiguredList.Items.Remove(ConfiguredList.SelectedItem);
					SaveButton.IsEnabled = true;
				}
			}
			catch (Exception ex)
			{
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-467499320)), ex.ToString(), Tools.MessageType.Error);
			}
		}

		private void EditButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ProviderBase providerBase = GetSelectedProvider();
				if (providerBase != null)
				{
					ProviderEditWindow providerEditWindow = new ProviderEditWindow(providerBase);
					providerEditWindow.Owner = Window.GetWindow(this);
					if (providerEditWindow.ShowDialog().GetValueOrDefault())
					{
						providers[providerBase.Id] = providerEditWindow.GetProvider();
						SaveButton.IsEnabled = true;
						RefreshConfiguredList();
					}
				}
			}
			catch (Exception ex)
			{
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-467499320)), ex.ToString(), Tools.MessageType.Error);
			}
		}

		private void DetailsLink_Click(object sender, RoutedEventArgs e)
		{
			if (DetailsPanel.Visibility == Visibility.Collapsed)
			{
				DetailsPanel.Visibility = Visibility.Visible;
				ExpandIcon.RenderTransform = new RotateTransform(180.0, 6.0, 3.5);
				DetailsToggleText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467476811));
				AutomationProperties.SetHelpText(DetailsLink, LanguageReader.GetString(StringDecoder.DecodeString(-467476811)));
			}
			else
			{
				DetailsPanel.Visibility = Visibility.Collapsed;
				ExpandIcon.RenderTransform = new RotateTransform(0.0, 6.0, 3.5);
				DetailsToggleText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467476863));
				AutomationProperties.SetHelpText(DetailsLink, LanguageReader.GetString(StringDecoder.DecodeString(-467476863)));
			}
		}

		private void SaveButton_Click(object sender, RoutedEventArgs e)
		{
			bool saved = false;
			try
			{
				foreach (ProviderItem item in AvailableList.Items)
				{
					if (item.IsChecked == false)
					{
						if (!providers.ContainsKey(item.Id))
						{
							DisabledProvider disabledProvider = new DisabledProvider(item.Id);
							disabledProvider.AddName(null, item.Text);
							providers.Add(item.Id, disabledProvider);
						}
					}
					else if (providers.ContainsKey(item.Id) && providers[item.Id] is DisabledProvider)
					{
						providers.Remove(item.Id);
					}
				}
				foreach (ProviderItem item2 in ConfiguredList.Items)
				{
					providers[item2.Id].Disabled = item2.IsChecked == false;
				}
				providers.SaveToFile(providers.GetConfigPath());
				saved = true;
			}
			catch (Exception ex)
			{
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-467499320)), ex.ToString(), Tools.MessageType.Error);
			}
			finally
			{
				if (saved && IsDialog)
				{
					Window.GetWindow(this).DialogResult = true;
				}
				else if (saved)
				{
					MainWindowSwitcher.Home(false);
				}
			}
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			if (IsDialog)
			{
				Window.GetWindow(this).DialogResult = true;
			}
			else
			{
				MainWindowSwitcher.Home(false);
			}
		}

		private void RefreshConfiguredList()
		{
			ConfiguredList.Items.Clear();
			if (providers == null)
			{
				return;
			}
			foreach (ProviderBase value in providers.Values)
			{
				if (!(value is DisabledProvider))
				{
					ConfiguredList.Items.Add(new ProviderItem
					{
						Id = value.Id,
						Text = value.ToString(),
						IsChecked = !value.Disabled
					});
				}
			}
		}

		private ProviderBase GetSelectedProvider()
		{
			if (ConfiguredList.SelectedItem == null)
			{
				return null;
			}
			ProviderItem selectedItem = ConfiguredList.SelectedItem as ProviderItem;
			if (providers.ContainsKey(selectedItem.Id))
			{
				return providers[selectedItem.Id];
			}
			throw new Exception(StringDecoder.DecodeString(-467476781));
		}

		private void LocalizeTexts()
		{
			TitleBlock.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467486580));
			ProvidersLabel.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467485184));
			DetailsToggleText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467476863));
			AvailableLabel.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467476934));
			ConfiguredLabel.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467476988));
			AddButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467476909));
			RemoveButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467476576));
			EditButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467476495));
			CancelButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467476673));
			SaveButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467476717));
			HelpText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467476629));
			AutomationProperties.SetHelpText(DetailsLink, LanguageReader.GetString(StringDecoder.DecodeString(-467476629)));
		}

		private void AvailableList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			AvailableList.SelectedItem = null;
		}

		private void ConfiguredList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			if (ConfiguredList.SelectedItem != null)
			{
				EditButton.IsEnabled = true;
				RemoveButton.IsEnabled = true;
			}
			else
			{
				EditButton.IsEnabled = false;
				RemoveButton.IsEnabled = false;
			}
		}

		private void CheckBox_CheckedChanged(object sender, RoutedEventArgs e)
		{
			SaveButton.IsEnabled = true;
			if (ConfiguredList.SelectedItem != null)
			{
				EditButton.IsEnabled = true;
				RemoveButton.IsEnabled = true;
			}
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (!contentLoaded)
			{
				contentLoaded = true;
				Uri resourceLocator = new Uri(StringDecoder.DecodeString(-467476671), UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((ProviderSettingsPage)target).Loaded += OnLoaded;
				break;
			case 2:
				TitleBlock = (TextBlock)target;
				break;
			case 3:
				ProvidersLabel = (Label)target;
				break;
			case 4:
				DetailsGrid = (Grid)target;
				break;
			case 5:
				AvailableLabel = (Label)target;
				break;
			case 6:
				AvailableList = (ListBox)target;
				AvailableList.SelectionChanged += AvailableList_SelectionChanged;
				break;
			case 8:
				ConfiguredLabel = (Label)target;
				break;
			case 9:
				ConfiguredList = (ListBox)target;
				ConfiguredList.SelectionChanged += ConfiguredList_SelectionChanged;
				break;
			case 11:
				AddButton = (Button)target;
				AddButton.Click += AddButton_Click;
				break;
			case 12:
				RemoveButton = (Button)target;
				RemoveButton.Click += RemoveButton_Click;
				break;
			case 13:
				EditButton = (Button)target;
				EditButton.Click += EditButton_Click;
				break;
			case 14:
				DetailsLink = (Hyperlink)target;
				DetailsLink.Click += DetailsLink_Click;
				break;
			case 15:
				DetailsToggleText = (TextBlock)target;
				break;
			case 16:
				ExpandIcon = (System.Windows.Controls.Image)target;
				break;
			case 17:
				DetailsPanel = (Grid)target;
				break;
			case 18:
				HelpText = (TextBlock)target;
				break;
			case 19:
				SaveButton = (Button)target;
				SaveButton.Click += SaveButton_Click;
				break;
			case 20:
				CancelButton = (Button)target;
				CancelButton.Click += CancelButton_Click;
				break;
			default:
				contentLoaded = true;
				break;
			}
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerNonUserCode]
		void IStyleConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 7:
				((System.Windows.Controls.CheckBox)target).Checked += CheckBox_CheckedChanged;
				((System.Windows.Controls.CheckBox)target).Unchecked += CheckBox_CheckedChanged;
				break;
			case 10:
				((System.Windows.Controls.CheckBox)target).Checked += CheckBox_CheckedChanged;
				((System.Windows.Controls.CheckBox)target).Unchecked += CheckBox_CheckedChanged;
				break;
			}
		}

		internal sealed class ProviderItem
		{
			private string id;

			private string text;

			private bool? isChecked;

			public string Id
			{
				get
				{
					return id;
				}
				set
				{
					id = value;
				}
			}

			public string Text
			{
				get
				{
					return text;
				}
				set
				{
					text = value;
				}
			}

			public bool? IsChecked
			{
				get
				{
					return isChecked;
				}
				set
				{
					isChecked = value;
				}
			}
		}
	}
}
