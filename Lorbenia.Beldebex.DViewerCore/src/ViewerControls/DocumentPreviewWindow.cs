/*
 * Shows the result of an XSLT transform, or a given HTML string, in a preview window that can
 * print. The constructors build the content string up front. Window_Loaded then creates the
 * viewer: a WebView2 control for HTML, the WPF WebBrowser when WebView2 cannot load, or a TextBox
 * for other formats. WebView2 setup runs in stages: Window_Loaded starts initialization, the
 * completion handler chains OnWebViewInitialized onto the stored init task, and ConfigureWebView
 * applies settings and navigates. HTML content longer than 1048576 characters is written to a
 * temporary file, which the closing handler deletes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using System.Xml.Xsl;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using mshtml;

namespace ViewerControls;

internal sealed partial class DocumentPreviewWindow : System.Windows.Window
{
	/// <summary>
	/// Set once by a constructor to one of three things: the transform output, an error message
	/// from TransformXml, or the raw HTML.
	/// </summary>
	private string content;

	/// <summary>
	/// Set only when the HTML content is large enough to be shown from disk. It stays null
	/// otherwise, and both ConfigureWebView and Window_Closing test for that.
	/// </summary>
	private string tempFilePath;

	private Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools.VisualizationResult.OutputFormat outputFormat;

	/// <summary>
	/// Created in Window_Loaded for non-HTML formats; PrintButton_Click reads its Text when
	/// printing TXT.
	/// </summary>
	private System.Windows.Controls.TextBox textBox;

	private Microsoft.Web.WebView2.Wpf.WebView2 webView;

	/// <summary>
	/// Non-null only after the fallback path has run. PrintButton_Click uses this to choose between
	/// the WebView2 and MSHTML print routes.
	/// </summary>
	private System.Windows.Controls.WebBrowser webBrowser;

	/// <summary>
	/// Task from EnsureCoreWebView2Async; the initialization-completed handler attaches the
	/// configuration step to it.
	/// </summary>
	private System.Threading.Tasks.Task webViewInitTask;

	/// <summary>
	/// InitializeComponent must come before Localize, which writes to controls created by the
	/// markup. The transform runs here, so a failed transform still yields text to display instead
	/// of an exception.
	/// </summary>
	public DocumentPreviewWindow(string xslt, string xml, Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools.VisualizationResult.OutputFormat format)
	{
		InitializeComponent();
		Localize();
		outputFormat = format;
		content = TransformXml(xml, xslt);
	}

	/// <summary>
	/// Same as the string overload, except the stylesheet bytes are decoded as UTF-8 first.
	/// </summary>
	public DocumentPreviewWindow(byte[] xslt, string xml, Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools.VisualizationResult.OutputFormat format)
	{
		InitializeComponent();
		Localize();
		outputFormat = format;
		content = TransformXml(xml, System.Text.Encoding.UTF8.GetString(xslt));
	}

	/// <summary>
	/// Treats the transform output as HTML.
	/// </summary>
	public DocumentPreviewWindow(string xslt, string xml)
	{
		InitializeComponent();
		Localize();
		outputFormat = Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools.VisualizationResult.OutputFormat.HTML;
		content = TransformXml(xml, xslt);
	}

	/// <summary>
	/// Displays the given HTML as is, with no transform.
	/// </summary>
	public DocumentPreviewWindow(string html)
	{
		InitializeComponent();
		Localize();
		outputFormat = Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools.VisualizationResult.OutputFormat.HTML;
		content = html;
	}

	/// <summary>
	/// Loads the stylesheet through a string reader, compiles it, runs it over the XML and collects
	/// the output in a StringWriter. Both readers parse their input as element content and have no
	/// XmlResolver, so external references are not fetched. Any exception from parsing, compiling
	/// or transforming becomes the returned text, so callers never see a throw.
	/// </summary>
	private string TransformXml(string xml, string xslt)
	{
		string text = string.Empty;
		try
		{
			// The stylesheet text goes through StripBeforeAngleBracket before it is parsed.
			XmlTextReader xmlTextReader = new XmlTextReader(Lorbenia.Beldebex.DViewerCore.Tools.StripBeforeAngleBracket(xslt), System.Xml.XmlNodeType.Element, null);
			xmlTextReader.XmlResolver = null;
			xmlTextReader.Normalization = true;
			XslCompiledTransform xslCompiledTransform = new XslCompiledTransform();
			xslCompiledTransform.Load(xmlTextReader);
			xmlTextReader.Close();
			XmlTextReader xmlTextReader2 = new XmlTextReader(xml, System.Xml.XmlNodeType.Element, null);
			xmlTextReader2.XmlResolver = null;
			StringWriter stringWriter = new StringWriter();
			// The null argument list means the stylesheet receives no parameters.
			xslCompiledTransform.Transform(xmlTextReader2, null, stringWriter);
			stringWriter.Close();
			text = stringWriter.ToString();
		}
		catch (System.Exception ex)
		{
			// The full exception text, stack trace included, is appended after a prefix taken from
			// the string table.
			text = StringTable.Get(1964052148) + ex.ToString();
		}
		return text;
	}

	/// <summary>
	/// Async void handler. Exceptions outside the HTML block reach the outer catch, which reports
	/// them and closes the window. Inside the HTML block, a missing DLL, a
	/// TargetInvocationException or a missing WebView2 runtime switches to WebBrowser. Any other
	/// error there is reported, but the window stays open.
	/// </summary>
	private async void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
	{
		try
		{
			switch (outputFormat)
			{
			case Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools.VisualizationResult.OutputFormat.HTML:
				try
				{
					// The threshold is 1024 × 1024 characters. For example, a 2,000,000-character
					// page is written to a file, while a 500,000-character page is later passed to
					// NavigateToString.
					if (content.Length > 1048576)
					{
						// The path is kept in the field so that ConfigureWebView navigates to it
						// and Window_Closing deletes it.
						tempFilePath = System.IO.Path.GetTempFileName() + StringTable.Get(1964052101);
						File.WriteAllText(tempFilePath, content, System.Text.Encoding.UTF8);
					}
					webView = new Microsoft.Web.WebView2.Wpf.WebView2();
					((System.Windows.UIElement)webView).AllowDrop = false;
					webView.AllowExternalDrop = false;
					System.Windows.Controls.Border border = new System.Windows.Controls.Border();
					border.BorderThickness = new System.Windows.Thickness(1.0);
					border.BorderBrush = FindResource(StringTable.Get(1964095829)) as System.Windows.Media.Brush;
					border.Background = FindResource(StringTable.Get(1964052113)) as System.Windows.Media.Brush;
					border.Child = webView;
					contentGrid.Children.Add(border);
					// Both handlers are attached before EnsureCoreWebView2Async is called, so they
					// are in place when initialization raises its events.
					webView.CoreWebView2InitializationCompleted += WebView_CoreWebView2InitializationCompleted;
					webView.NavigationStarting += WebView_NavigationStarting;
					CoreWebView2EnvironmentOptions options = new CoreWebView2EnvironmentOptions(StringTable.Get(1964053345), null, null, false, null);
					// The user config path is used as the browser's user data folder; the
					// environment options come from the string table.
					CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(null, Lorbenia.Beldebex.DViewerCore.AppEnviroment.UserConfigPath, options);
					// Not awaited here. The task is stored so the completion handler can continue
					// from it.
					webViewInitTask = webView.EnsureCoreWebView2Async(environment);
				}
				catch (System.DllNotFoundException)
				{
					ShowInWebBrowser();
				}
				catch (System.Reflection.TargetInvocationException)
				{
					ShowInWebBrowser();
				}
				catch (WebView2RuntimeNotFoundException)
				{
					ShowInWebBrowser();
				}
				catch (System.Exception ex)
				{
					Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localizer.Translate(StringTable.Get(1964103115)), ex.ToString(), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
				}
				break;
			case Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools.VisualizationResult.OutputFormat.TXT:
				// TXT output gets an automatic vertical scrollbar. The default branch below builds
				// the same TextBox without setting one.
				textBox = new System.Windows.Controls.TextBox();
				textBox.TextWrapping = System.Windows.TextWrapping.Wrap;
				textBox.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
				textBox.Padding = new System.Windows.Thickness(10.0);
				textBox.Text = content;
				textBox.Style = FindResource(StringTable.Get(1964052220)) as System.Windows.Style;
				contentGrid.Children.Add(textBox);
				break;
			default:
				textBox = new System.Windows.Controls.TextBox();
				textBox.TextWrapping = System.Windows.TextWrapping.Wrap;
				textBox.Padding = new System.Windows.Thickness(10.0);
				textBox.Text = content;
				textBox.Style = FindResource(StringTable.Get(1964052220)) as System.Windows.Style;
				contentGrid.Children.Add(textBox);
				break;
			}
		}
		catch (System.Exception ex)
		{
			Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localizer.Translate(StringTable.Get(1964103115)), ex.ToString(), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
			Close();
		}
	}

	/// <summary>
	/// Chains OnWebViewInitialized onto the stored init task; the continuation runs whether that
	/// task completed or faulted.
	/// </summary>
	private void WebView_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
	{
		try
		{
			webViewInitTask.ContinueWith(new System.Action<System.Threading.Tasks.Task>(OnWebViewInitialized));
		}
		catch (System.Exception ex)
		{
			Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localizer.Translate(StringTable.Get(1964103115)), StringTable.Get(1964052304) + ex.ToString(), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
		}
	}

	private void WebView_DownloadStarting(object sender, Microsoft.Web.WebView2.Core.CoreWebView2DownloadStartingEventArgs e)
	{
	}

	/// <summary>
	/// Cancels any navigation whose URI fails IsNavigationAllowed.
	/// </summary>
	private void WebView_NavigationStarting(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs e)
	{
		if (!IsNavigationAllowed(e.Uri))
		{
			e.Cancel = true;
		}
	}

	/// <summary>
	/// The prefix checks run in order. A match on the first pair of string-table prefixes allows
	/// the URI, a match on the second pair blocks it, and anything else is allowed. Because the
	/// allow check comes first, a URI matching both an allowed and a blocked prefix is allowed.
	/// </summary>
	private bool IsNavigationAllowed(string uri)
	{
		if (uri.StartsWith(StringTable.Get(1964053926)) || uri.StartsWith(StringTable.Get(1964053926)))
		{
			return true;
		}
		if (uri.StartsWith(StringTable.Get(1964054095)) || uri.StartsWith(StringTable.Get(1963988661)))
		{
			return false;
		}
		return true;
	}

	private void WebView_WebResourceRequested(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebResourceRequestedEventArgs e)
	{
	}

	/// <summary>
	/// Clears the content grid before deleting the temp file. A failed delete is ignored, so
	/// closing is never blocked.
	/// </summary>
	private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		contentGrid.Children.Clear();
		if (tempFilePath == null)
		{
			return;
		}
		try
		{
			File.Delete(tempFilePath);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Replaces whatever is in the content grid, including a partly set-up WebView2 border, with a
	/// WebBrowser framed by the same border brushes. The content string is loaded directly; the
	/// temp file is not used on this path.
	/// </summary>
	private void ShowInWebBrowser()
	{
		contentGrid.Children.Clear();
		webBrowser = new System.Windows.Controls.WebBrowser();
		webBrowser.AllowDrop = false;
		System.Windows.Controls.Border border = new System.Windows.Controls.Border();
		border.BorderThickness = new System.Windows.Thickness(1.0);
		border.BorderBrush = FindResource(StringTable.Get(1964095829)) as System.Windows.Media.Brush;
		border.Background = FindResource(StringTable.Get(1964052113)) as System.Windows.Media.Brush;
		border.Child = webBrowser;
		contentGrid.Children.Add(border);
		webBrowser.NavigateToString(content);
	}

	/// <summary>
	/// TXT prints through WPF, HTML prints through whichever browser control is live, and other
	/// formats do nothing. Any failure is reported in a message box.
	/// </summary>
	private void PrintButton_Click(object sender, System.Windows.RoutedEventArgs e)
	{
		try
		{
			if (outputFormat == Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools.VisualizationResult.OutputFormat.TXT)
			{
				System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
				printDialog.PageRangeSelection = System.Windows.Controls.PageRangeSelection.AllPages;
				printDialog.UserPageRangeEnabled = false;
				// The FlowDocument is sized to the printer's printable area. The fixed, infinite
				// column width keeps the text in a single column across the page.
				FlowDocument document = new FlowDocument(new Paragraph(new Run(textBox.Text)));
				document.PagePadding = new Thickness(50.0);
				document.PageWidth = printDialog.PrintableAreaWidth;
				document.PageHeight = printDialog.PrintableAreaHeight;
				document.IsColumnWidthFlexible = false;
				document.ColumnWidth = double.PositiveInfinity;
				if (printDialog.ShowDialog() == true)
				{
					printDialog.PrintDocument(((System.Windows.Documents.IDocumentPaginatorSource)document).DocumentPaginator, StringTable.Get(1964052967));
				}
			}
			else
			{
				if (outputFormat != Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools.VisualizationResult.OutputFormat.HTML)
				{
					return;
				}
				// A null webBrowser means the WebView2 path is in use, so WebView2's system print
				// dialog is shown.
				if (webBrowser == null)
				{
					webView.CoreWebView2.ShowPrintUI(CoreWebView2PrintDialogKind.System);
					return;
				}
				(webBrowser.Document as IHTMLDocument2).execCommand(StringTable.Get(1964050628), true, null);
			}
		}
		catch (System.Exception ex)
		{
			Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localizer.Translate(StringTable.Get(1964089739)), StringTable.Get(1964052265) + ex.ToString(), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
		}
	}

	/// <summary>
	/// Sets the window language from the localizer, then the translated captions for both buttons
	/// and the title.
	/// </summary>
	private void Localize()
	{
		Language = System.Windows.Markup.XmlLanguage.GetLanguage(Localizer.GetLanguageName());
		closeButton.Content = (object)Localizer.Translate(StringTable.Get(1964052442));
		printButton.Content = (object)Localizer.Translate(StringTable.Get(1964052478));
		Title = Localizer.Translate(StringTable.Get(1964052370));
	}

	/// <summary>
	/// ContinueWith may run this off the UI thread, so configuration is dispatched synchronously to
	/// the window's dispatcher.
	/// </summary>
	private void OnWebViewInitialized(System.Threading.Tasks.Task task)
	{
		Dispatcher.Invoke(new System.Action(ConfigureWebView));
	}

	/// <summary>
	/// Runs once CoreWebView2 exists. It registers a resource filter; turns off browser accelerator
	/// keys, default context menus and dev tools; forces the light color scheme; hooks the resource
	/// and download events; and then loads the content.
	/// </summary>
	private void ConfigureWebView()
	{
		try
		{
			// A failure while adding the filter is swallowed, so the settings and navigation below
			// still run.
			try
			{
				webView.CoreWebView2.AddWebResourceRequestedFilter(StringTable.Get(1964107333), CoreWebView2WebResourceContext.All, CoreWebView2WebResourceRequestSourceKinds.All);
			}
			catch
			{
			}
			webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
			webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
			webView.CoreWebView2.Settings.AreDevToolsEnabled = false;
			webView.CoreWebView2.Profile.PreferredColorScheme = CoreWebView2PreferredColorScheme.Light;
			webView.CoreWebView2.WebResourceRequested += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2WebResourceRequestedEventArgs>(WebView_WebResourceRequested);
			webView.CoreWebView2.DownloadStarting += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2DownloadStartingEventArgs>(WebView_DownloadStarting);
			if (tempFilePath != null)
			{
				System.Uri uri = new System.Uri(tempFilePath);
				string absoluteUri = uri.AbsoluteUri;
				webView.CoreWebView2.Navigate(absoluteUri);
			}
			else
			{
				webView.NavigateToString(content);
			}
		}
		catch (System.Exception ex)
		{
			Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localizer.Translate(StringTable.Get(1964103115)), StringTable.Get(1964048509) + ex.ToString(), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
		}
	}
}
