/*
 * Turns an XML document and an XSLT stylesheet into HTML and shows it. ValidateXmlPair checks both
 * strings, runs the transform, scans the output for forbidden patterns and stores the HTML. On
 * Loaded the control starts WebView2 initialization; when the runtime is missing, it shows the
 * HTML in a WebBrowser fallback instead. Once initialization completes, a continuation moves to
 * the UI thread, locks down the WebView2 settings and navigates to the stored HTML. Navigations
 * that IsAllowedUrl rejects are cancelled. PrintPage prints from whichever browser is active.
 */
namespace ViewerControls
{
    using Lorbenia.Beldebex.DViewerCore;
    using Lorbenia.Beldebex.DViewerCore.Utils;
    using Tools = Lorbenia.Beldebex.DViewerCore.Tools;
    using Microsoft.Web.WebView2.Core;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml;
    using System.Xml.Xsl;

    internal sealed partial class XslPreviewControl : UserControl
    {
        /// <summary>
        /// Holds the reason for the last failed ValidateXmlPair call. A run that reaches the scan
        /// leaves it empty on success, because the scan writes it through its out parameter.
        /// </summary>
        private string lastError = string.Empty;
        /// <summary>
        /// Written by ValidateXmlPair and shown by both ConfigureWebView and ShowFallbackBrowser.
        /// </summary>
        private string html;
        /// <summary>
        /// Set once HTML has been navigated to, so later Loaded events skip setup.
        /// </summary>
        private bool contentShown;
        /// <summary>
        /// Non-null only after ShowFallbackBrowser; PrintPage uses this to pick a print path.
        /// </summary>
        private WebBrowser fallbackBrowser;
        /// <summary>
        /// Stored by OnLoaded and continued by OnInitializationCompleted.
        /// </summary>
        private Task initializationTask;

        public XslPreviewControl()
        {
            this.InitializeComponent();
        }
        private static readonly ILogger Log = LoggerFactory.GetLogger(typeof(XslPreviewControl).FullName);

        public string GetLastError()
        {
            return this.lastError;
        }

        ~XslPreviewControl()
        {
            if (this.WebView != null)
            {
                this.WebView = null;
            }
        }

        /// <summary>
        /// Returns true only when both strings parse, the transform succeeds and the output passes
        /// ContainsNoForbiddenContent. On false, lastError holds the reason.
        /// </summary>
        public bool ValidateXmlPair(string XmlDoc, string XslDoc)
        {
            string stage;
            XmlTextReader reader;
            XmlTextReader reader2;
            // stage is reassigned before the second LoadXml, so a failure while parsing the
            // stylesheet reports the second stage, not the first.
            stage = StringTable.frz(1964053506);
            try
            {
                new XmlDocument().LoadXml(XmlDoc);
                stage = StringTable.frz(1964053522);
                new XmlDocument().LoadXml(XslDoc);
            }
            catch (Exception exception)
            {
                this.lastError = StringTable.frz(1964053538) + stage + StringTable.frz(1964053722) + exception.ToString();
                Log.Error(StringTable.frz(1964053745) + exception.ToString(), null);
                return false;
            }
            try
            {
                reader = new XmlTextReader(XmlDoc, XmlNodeType.Element, null)
                {
                    Normalization = true
                };
                reader2 = new XmlTextReader(XslDoc, XmlNodeType.Element, null)
                {
                    Normalization = true
                };
                // Transform takes the stylesheet first and the data second. Its exceptions,
                // including XSLT compile errors, land in the catch below.
                this.html = this.Transform(XslDoc, XmlDoc);
                if (!this.ContainsNoForbiddenContent(this.html, out this.lastError))
                {
                    Log.Error(StringTable.frz(1964053648) + this.lastError, null);
                    return false;
                }
            }
            catch (Exception exception2)
            {
                this.lastError = StringTable.frz(1964053850) + exception2.ToString();
                Log.Error(StringTable.frz(1964053872) + exception2.ToString(), null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Exceptions thrown after the await still reach these catch blocks because they are inside
        /// the same try. The three runtime-related exception types switch to the fallback browser;
        /// anything else shows an error message.
        /// </summary>
        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the visual tree; returning here
            // avoids subscribing the handlers twice.
            if (this.contentShown)
            {
                return;
            }
            try
            {
                Log.Info(StringTable.frz(1964053158));
                this.WebView.AllowDrop = false;
                this.WebView.AllowExternalDrop = false;
                // Handlers are attached before EnsureCoreWebView2Async so the completion event
                // cannot be missed.
                this.WebView.CoreWebView2InitializationCompleted += new EventHandler<CoreWebView2InitializationCompletedEventArgs>(this.OnInitializationCompleted);
                this.WebView.NavigationStarting += new EventHandler<CoreWebView2NavigationStartingEventArgs>(this.OnNavigationStarting);
                CoreWebView2EnvironmentOptions options = new CoreWebView2EnvironmentOptions(StringTable.frz(1964053345), null, null, false, null);
                // AppEnviroment.UserConfigPath is passed as the user data folder for the WebView2
                // environment.
                CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(null, AppEnviroment.UserConfigPath, options);
                // The task is stored rather than awaited; OnInitializationCompleted chains onto
                // it.
                this.initializationTask = this.WebView.EnsureCoreWebView2Async(environment);
            }
            catch (DllNotFoundException exception)
            {
                Log.Error(StringTable.frz(1964053260) + exception.ToString(), null);
                this.ShowFallbackBrowser();
            }
            catch (TargetInvocationException exception2)
            {
                Log.Error(StringTable.frz(1964053299) + exception2.ToString(), null);
                this.ShowFallbackBrowser();
            }
            catch (WebView2RuntimeNotFoundException exception3)
            {
                Log.Error(StringTable.frz(1964053477) + exception3.ToString(), null);
                this.ShowFallbackBrowser();
            }
            catch (Exception exception4)
            {
                Log.Error(StringTable.frz(1964053408) + exception4.ToString(), null);
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964103115)), StringTable.frz(1964053594) + exception4.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Any navigation whose URI IsAllowedUrl rejects is cancelled. Exceptions are logged, and
        /// e.Cancel keeps whatever value it had.
        /// </summary>
        private void OnNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            try
            {
                Log.Info(StringTable.frz(1964053783));
                if (this.IsAllowedUrl(e.Uri))
                {
                    return;
                }
                e.Cancel = true;
            }
            catch (Exception exception)
            {
                Log.Error(StringTable.frz(1964053821) + exception.ToString(), null);
            }
        }

        /// <summary>
        /// A URL passes if it starts with the first prefix, or if it starts with neither of the
        /// other two prefixes.
        /// </summary>
        private bool IsAllowedUrl(string url)
        {
            return ((url.StartsWith(StringTable.frz(1964053926)) || url.StartsWith(StringTable.frz(1964053926))) || (!url.StartsWith(StringTable.frz(1964054095)) && !url.StartsWith(StringTable.frz(1963988661))));
        }

        /// <summary>
        /// The continuation may run off the UI thread, which is why OnCoreReady marshals through
        /// the Dispatcher.
        /// </summary>
        private void OnInitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            try
            {
                this.initializationTask.ContinueWith(new Action<Task>(this.OnCoreReady));
            }
            catch (Exception exception)
            {
                Log.Error(StringTable.frz(1964054084) + exception.ToString(), null);
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964103115)), StringTable.frz(1964054023) + exception.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for empty strings as well as null. DTDs in the stylesheet
        /// are ignored. The source is read as an element fragment with no XmlResolver, so external
        /// references are not fetched.
        /// </summary>
        private string Transform(string transformXml, string sourceXml)
        {
            if (string.IsNullOrEmpty(transformXml))
            {
                throw new ArgumentNullException(StringTable.frz(1964054224));
            }
            if (string.IsNullOrEmpty(sourceXml))
            {
                throw new ArgumentNullException(StringTable.frz(1964054259));
            }
            XmlReaderSettings settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Ignore
            };
            XmlReader stylesheet = XmlReader.Create(new StringReader(transformXml), settings);
            XslCompiledTransform transform = new XslCompiledTransform();
            transform.Load(stylesheet);
            XmlTextReader sourceaux = new XmlTextReader(sourceXml, XmlNodeType.Element, null)
            {
                Normalization = true,
                XmlResolver = null
            };
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            // The null argument list means the stylesheet receives no parameters.
            transform.Transform(sourceaux, null, sw);
            return sb.ToString();
        }

        /// <summary>
        /// Scans for five patterns in order, each with a fresh TextScanner from the start of the
        /// buffer. The first match returns false with that pattern's message, so the order decides
        /// which message wins when several match. Each loop body returns, so each while runs at
        /// most once.
        /// </summary>
        private bool ContainsNoForbiddenContent(string buffer, out string msgError)
        {
            ScanResult result;
            msgError = string.Empty;
            TextScanner scanner = new TextScanner(buffer);
            while (scanner.FindNext(StringTable.frz(1964054376), out result))
            {
                msgError = StringTable.frz(1964054175);
                return false;
            }
            scanner = new TextScanner(buffer);
            while (scanner.FindNext(StringTable.frz(1964054324), out result))
            {
                msgError = StringTable.frz(1964054395);
                return false;
            }
            scanner = new TextScanner(buffer);
            while (scanner.FindNext(StringTable.frz(1964107338), out result))
            {
                msgError = StringTable.frz(1964054471);
                return false;
            }
            scanner = new TextScanner(buffer);
            while (scanner.FindNext(StringTable.frz(1964050529), out result))
            {
                msgError = StringTable.frz(1964054416);
                return false;
            }
            scanner = new TextScanner(buffer);
            while (scanner.FindNext(StringTable.frz(1964050639), out result))
            {
                msgError = StringTable.frz(1964050556);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens WebView2's system print dialog, or runs an MSHTML command on the fallback document
        /// when the fallback is active. The WebView2 path needs initialization to have finished.
        /// Errors are logged and rethrown to the caller.
        /// </summary>
        public void PrintPage()
        {
            try
            {
                if (this.fallbackBrowser == null)
                {
                    this.WebView.CoreWebView2.ShowPrintUI(CoreWebView2PrintDialogKind.System);
                }
                else
                {
                    (this.fallbackBrowser.Document as mshtml.IHTMLDocument2).execCommand(StringTable.frz(1964050628), true, null);
                }
            }
            catch (Exception exception)
            {
                Log.Error(StringTable.frz(1964050640) + exception.ToString(), null);
                throw exception;
            }
        }

        /// <summary>
        /// Replaces BrowserHost's child with a WebBrowser showing the stored html. contentShown is
        /// set only if every step succeeds.
        /// </summary>
        private void ShowFallbackBrowser()
        {
            try
            {
                Log.Info(StringTable.frz(1964050684));
                this.fallbackBrowser = new WebBrowser
                {
                    AllowDrop = false
                };
                this.BrowserHost.Child = null;
                this.BrowserHost.Child = this.fallbackBrowser;
                this.fallbackBrowser.NavigateToString(this.html);
                this.contentShown = true;
            }
            catch (Exception exception)
            {
                Log.Error(StringTable.frz(1964050618) + exception.ToString(), null);
                throw exception;
            }
        }

        /// <summary>
        /// Dispatcher.Invoke blocks the continuation's thread until ConfigureWebView has run on the
        /// UI thread.
        /// </summary>
        private void OnCoreReady(Task obj)
        {
            base.Dispatcher.Invoke(new Action(this.ConfigureWebView));
        }

        /// <summary>
        /// The settings are applied before NavigateToString, so the page loads with accelerator
        /// keys, default context menus and dev tools already turned off.
        /// </summary>
        private void ConfigureWebView()
        {
            try
            {
                // A failure to register the resource filter is swallowed so the remaining setup
                // still runs.
                try
                {
                    this.WebView.CoreWebView2.AddWebResourceRequestedFilter(StringTable.frz(1964107333), CoreWebView2WebResourceContext.All, CoreWebView2WebResourceRequestSourceKinds.All);
                }
                catch
                {
                }
                this.WebView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                this.WebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                this.WebView.CoreWebView2.Settings.AreDevToolsEnabled = false;
                this.WebView.CoreWebView2.Profile.PreferredColorScheme = CoreWebView2PreferredColorScheme.Light;
                this.WebView.NavigateToString(this.html);
                this.contentShown = true;
                Log.Info(StringTable.frz(1964050722));
            }
            catch (Exception exception)
            {
                Log.Error(StringTable.frz(1964050931) + exception.ToString(), null);
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964103115)), StringTable.frz(1964050873) + exception.ToString(), MessageType.Error);
            }
        }
    }
}
