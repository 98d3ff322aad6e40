using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Beldebex.DSigner.Common.FormsWPF;

namespace Dialogs
{
	internal sealed class ContentViewer : UserControl, IComponentConnector
	{
		private MainWindow.PluginSource sourceType;

		private string content;

		internal TextBlock HintText;

		internal TextBox ContentBox;

		internal Button ActionButton;

		private bool contentLoaded;

		public ContentViewer(string content, MainWindow.PluginSource sourceType)
		{
			InitializeComponent();
			this.content = content;
			this.sourceType = sourceType;
			LocalizeTexts();
			if (content.Length > 1048576)
			{
				ContentBox.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467477510));
				ContentBox.IsEnabled = false;
			}
			else
			{
				ContentBox.Text = content;
				ContentBox.IsEnabled = true;
			}
		}

		private void ActionButton_Click(object sender, RoutedEventArgs e)
		{
			string miOriginalText = string.Empty;
			bool flag = false;
			switch (sourceType)
			{
			case MainWindow.PluginSource.FilePath:
				flag = Tools.SaveTextFile(content, out miOriginalText);
				break;
			case MainWindow.PluginSource.Base64File:
				flag = Tools.SaveBytesFile(Convert.FromBase64String(content), out miOriginalText);
				break;
			case MainWindow.PluginSource.Base64XML:
				flag = Tools.SaveBinaryFile(Convert.FromBase64String(content), out miOriginalText);
				break;
			}
			if (!flag)
			{
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-467477545)), miOriginalText, Tools.MessageType.Error);
			}
		}

		private void LocalizeTexts()
		{
			ActionButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467477711));
			if (sourceType == MainWindow.PluginSource.Base64File || sourceType == MainWindow.PluginSource.Base64XML)
			{
				ActionButton.ToolTip = LanguageReader.GetString(StringDecoder.DecodeString(-467477743));
				HintText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467477653));
			}
			else
			{
				ActionButton.ToolTip = LanguageReader.GetString(StringDecoder.DecodeString(-467477682));
				HintText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467479379));
			}
		}

		private void HomeButton_Click(object sender, RoutedEventArgs e)
		{
			MainWindowSwitcher.Home(false);
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (!contentLoaded)
			{
				contentLoaded = true;
				Uri resourceLocator = new Uri(StringDecoder.DecodeString(-467479403), UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				HintText = (TextBlock)target;
				break;
			case 2:
				ContentBox = (TextBox)target;
				break;
			case 3:
				ActionButton = (Button)target;
				ActionButton.Click += ActionButton_Click;
				break;
			default:
				contentLoaded = true;
				break;
			}
		}
	}
}
