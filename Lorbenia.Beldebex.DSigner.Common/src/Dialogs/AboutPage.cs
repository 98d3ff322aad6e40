using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Navigation;

namespace Dialogs
{
	internal sealed class AboutPage : UserControl, IComponentConnector
	{
		internal TextBlock HeaderText;

		internal Label CaptionLabel;

		internal System.Windows.Controls.Image LogoImage;

		internal TextBlock VersionText;

		internal TextBlock TitleText;

		internal TextBlock SubtitleText;

		internal Hyperlink ProjectLink;

		internal TextBlock ProjectLinkLabel;

		internal Hyperlink SupportLink;

		internal TextBlock SupportLinkLabel;

		internal TabControl InfoTabs;

		internal TabItem InfoTab;

		internal TextBlock LicenseText;

		internal Button InfoButton;

		internal Button DocumentButton1;

		internal Button DocumentButton2;

		internal Button DocumentButton3;

		internal Button DocumentButton4;

		internal Button DocumentButton5;

		internal TextBox DocumentText;

		internal TabItem DocumentTab;

		internal TextBox InputTextBox;

		private bool contentLoaded;

		public AboutPage(string input)
		{
			InitializeComponent();
			LocalizeTexts();
			if (!string.IsNullOrWhiteSpace(input))
			{
				InputTextBox.Text = input;
			}
			else
			{
				DocumentTab.Visibility = Visibility.Collapsed;
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			TitleText.Text = Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467498208)) + StringDecoder.DecodeString(-467498118) + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			VersionText.Text += string.Format(StringDecoder.DecodeString(-467498126), GetPlatformName());
			DocumentButton_Click(InfoButton, null);
		}

		private static string GetPlatformName()
		{
			if (IntPtr.Size == 4)
			{
				return StringDecoder.DecodeString(-467498137);
			}
			if (IntPtr.Size == 8)
			{
				return StringDecoder.DecodeString(-467498147);
			}
			return string.Empty;
		}

		private void LocalizeTexts()
		{
			VersionText.Text = Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467498157));
			ProjectLinkLabel.Text = Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467499849));
			AutomationProperties.SetHelpText(ProjectLink, Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467499849)));
			ProjectLink.NavigateUri = new Uri(Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467499896)));
			SupportLinkLabel.Text = Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467499816));
			AutomationProperties.SetHelpText(SupportLink, Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467499816)));
			SupportLink.NavigateUri = new Uri(Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467499979)));
			InfoTab.Header = Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467500019));
			LicenseText.Text = Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467499936));
			DocumentTab.Header = Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467499585));
			CaptionLabel.Content = Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467499623));
			HeaderText.Text = Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetString(StringDecoder.DecodeString(-467499533));
		}

		private void DocumentButton_Click(object sender, RoutedEventArgs e)
		{
			if (!(sender is Button))
			{
				return;
			}
			string text = StringDecoder.DecodeString(-467499553);
			text = text + ((Button)sender).Name.Substring(3) + StringDecoder.DecodeString(-467499723);
			using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(text))
			using (StreamReader streamReader = new StreamReader(stream))
			{
				string text2 = streamReader.ReadToEnd();
				DocumentText.Text = text2.Replace(StringDecoder.DecodeString(-467499736), DateTime.Now.Year.ToString());
			}
		}

		private void Link_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
			e.Handled = true;
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (!contentLoaded)
			{
				contentLoaded = true;
				Uri resourceLocator = new Uri(StringDecoder.DecodeString(-467499755), UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerNonUserCode]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((AboutPage)target).Loaded += OnLoaded;
				break;
			case 2:
				HeaderText = (TextBlock)target;
				break;
			case 3:
				CaptionLabel = (Label)target;
				break;
			case 4:
				LogoImage = (System.Windows.Controls.Image)target;
				break;
			case 5:
				VersionText = (TextBlock)target;
				break;
			case 6:
				TitleText = (TextBlock)target;
				break;
			case 7:
				SubtitleText = (TextBlock)target;
				break;
			case 8:
				ProjectLink = (Hyperlink)target;
				ProjectLink.RequestNavigate += Link_RequestNavigate;
				break;
			case 9:
				ProjectLinkLabel = (TextBlock)target;
				break;
			case 10:
				SupportLink = (Hyperlink)target;
				SupportLink.RequestNavigate += Link_RequestNavigate;
				break;
			case 11:
				SupportLinkLabel = (TextBlock)target;
				break;
			case 12:
				InfoTabs = (TabControl)target;
				break;
			case 13:
				InfoTab = (TabItem)target;
				break;
			case 14:
				LicenseText = (TextBlock)target;
				break;
			case 15:
				InfoButton = (Button)target;
				InfoButton.Click += DocumentButton_Click;
				break;
			case 16:
				DocumentButton1 = (Button)target;
				DocumentButton1.Click += DocumentButton_Click;
				break;
			case 17:
				DocumentButton2 = (Button)target;
				DocumentButton2.Click += DocumentButton_Click;
				break;
			case 18:
				DocumentButton3 = (Button)target;
				DocumentButton3.Click += DocumentButton_Click;
				break;
			case 19:
				DocumentButton4 = (Button)target;
				DocumentButton4.Click += DocumentButton_Click;
				break;
			case 20:
				DocumentButton5 = (Button)target;
				DocumentButton5.Click += DocumentButton_Click;
				break;
			case 21:
				DocumentText = (TextBox)target;
				break;
			case 22:
				DocumentTab = (TabItem)target;
				break;
			case 23:
				InputTextBox = (TextBox)target;
				break;
			default:
				contentLoaded = true;
				break;
			}
		}
	}
}
