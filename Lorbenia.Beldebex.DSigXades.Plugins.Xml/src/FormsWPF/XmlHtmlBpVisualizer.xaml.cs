/*
 * Takes an XML document together with its XSD and XSLT, checks that all three parse, validates the
 * XML against the schema, transforms it into HTML and screens that HTML with pattern checks, then
 * shows it and builds the pieces a XAdES signature needs. ProcessData is the entry point: it
 * resets the outputs, runs each stage in order, and on failure returns false with ErrorMessage
 * set. _htmlText must be filled before LoadBrowser runs, because every display path reads it. The
 * browser step is asynchronous: LoadBrowser only starts WebView2 setup, the initialization event
 * chains NavigateToString onto _wbTask, and NavigateToString returns to the UI thread through the
 * Dispatcher. Any WebView2 failure ends in LoadWinControlWebBrowser, which hosts a WPF WebBrowser
 * instead.
 */
using Lorbenia.Beldebex.DSigner;
using Lorbenia.Beldebex.DSigXades.Plugins.Utils;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;


namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    public partial class XmlHtmlBpVisualizer : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// One logger shared by all instances; it records browser fallbacks and the digest dump
        /// written by CheckData.
        /// </summary>
        static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(XmlHtmlBpVisualizer).FullName);

        /// <summary>
        /// ProcessData sets this to true before schema validation, and OnValidationEventHandler
        /// clears it on any Error-severity event; warnings leave it set.
        /// </summary>
        private bool _bIsSchemaValidated = false;
        /// <summary>
        /// The validation handler appends to this line by line. The out parameter of
        /// ValidateHtml/ValidateXhtml overwrites it, with an empty string when the check passes.
        /// </summary>
        private string _errorMessage = String.Empty;
        /// <summary>
        /// Derived from _digestAlg in ProcessData; it is written into the DigestMethod of the
        /// reference and into the log.
        /// </summary>
        private string _DigestUri = String.Empty;
        /// <summary>
        /// Input of the last ProcessData call; CreateXadesData and CheckData read all their source
        /// data from it.
        /// </summary>
        private XmlBpObject _ref = null;
        private Core.DigestAlgs _digestAlg;
        /// <summary>
        /// UTF-8 bytes of the container XML; null until CreateXadesData reaches its end.
        /// </summary>
        private byte[] _objectData = null;
        /// <summary>
        /// ProcessData clears both lists, and CreateXadesData adds one fragment to each, so after
        /// success each list holds exactly one entry.
        /// </summary>
        private List<string> _objectFormats = new List<string>();
        private List<string> _objectReferences = new List<string>();
        
        /// <summary>
        /// Created only on the fallback path, replacing BrowserHost's child each time.
        /// </summary>
        private System.Windows.Controls.WebBrowser _wbHTML;
        /// <summary>
        /// Set by LoadBrowser; the initialization-completed handler continues on it to navigate.
        /// </summary>
        private Task _wbTask;
        /// <summary>
        /// Transformation output that both the WebView2 and the WPF browser paths navigate to.
        /// </summary>
        private string _htmlText;

        public byte[] ObjectData { get { return _objectData; } }

        /// <summary>
        /// The live lists are returned, so a caller holding them sees their contents reset by the
        /// next ProcessData call.
        /// </summary>
        public List<string> XadesDataObjectFormats { get { return _objectFormats; } }

        public List<string> DSReferences { get { return _objectReferences; } }

        /// <summary>
        /// The same value is written into the MimeType element of the DataObjectFormat.
        /// </summary>
        public string MimeType { get { return XmlDataContainer.MimeType; } }

        public string ErrorMessage { get { return _errorMessage; } }

        public XmlHtmlBpVisualizer()
        {
            // Builds the XAML elements, including WebView and BrowserHost, which the browser
            // methods use.
            this.InitializeComponent();
            // Called with default arguments; its body is empty.
            OnInitializedEventHandler();
        }
        ~XmlHtmlBpVisualizer()
        {
            // The finalizer only drops the WebView reference, and any exception from doing so is
            // swallowed so the finalizer never throws.
            try
            {
                if (WebView != null)
                    WebView = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// The optional parameters let it be called with no arguments from the constructor while
        /// keeping a routed-event handler signature.
        /// </summary>
        private void OnInitializedEventHandler(object sender = null, RoutedEventArgs e = null)
        {
        }


        /// <summary>
        /// Runs parse, schema validation, transformation, HTML screening, display and XAdES
        /// building in that order. It returns true only when all of them succeed.
        /// </summary>
        public bool ProcessData(XmlBpObject data, Core.DigestAlgs digestAlg)
        {
            // Outputs are reset before any checks, so after a failure ObjectData is null and both
            // lists are empty.
            _digestAlg = digestAlg;
            _DigestUri = Core.GetDigestAlgUri(_digestAlg);
            _ref = data;
            _objectData = null;
            _objectFormats.Clear();
            _objectReferences.Clear();

            // Namespace of the document element, compared later with the schema target namespace.
            string root = null;
            // Updated before each load, so the catch message names which of the three inputs
            // failed to parse.
            string actionID = "doc.parse";
            try
            {
                // проверка, что входящие объекты заполнены
                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(data.XdcXMLData);
                root = xDoc.DocumentElement.NamespaceURI;

                actionID = "xsd.parse";
                XmlDocument xsdDoc = new XmlDocument();
                xsdDoc.LoadXml(data.XdcUsedXSD);

                actionID = "xslt.parse";
                XmlDocument xsltDoc = new XmlDocument();
                xsltDoc.LoadXml(data.XdcUsedXSLT);
            }
            catch (Exception ex)
            {
                // The full exception text, including its stack, goes into the message.
                _errorMessage = "Incorrect input objects to Sign: wrong Values: " + actionID + " - " + ex.ToString();
                return false;
            }

            try
            {
                // Assumed valid until the validation handler reports an error.
                _bIsSchemaValidated = true;

                //1. Xml Validation
                XmlTextReader xmlInputReader = new XmlTextReader(data.XdcXMLData, XmlNodeType.Element, null);
                // No external entities or DTDs are resolved. The string is read as element-content
                // fragment, and Normalization normalizes whitespace and attribute values.
                xmlInputReader.XmlResolver = null;
                xmlInputReader.Normalization = true;

                //2. Schema Validation
                XmlTextReader xsdReader = new XmlTextReader(data.XdcUsedXSD, XmlNodeType.Element, null);
                // The schema is read the same way, with no resolver.
                xsdReader.XmlResolver = null;
                xsdReader.Normalization = true;

                //3. Xslt
                XmlTextReader xsltReader = new XmlTextReader(data.XdcUsedXSLT, XmlNodeType.Element, null);
                xsltReader.XmlResolver = null;
                xsltReader.Normalization = true;

                // No handler is passed, so a schema that cannot be read raises an exception into
                // the outer catch. Below, both namespaces are formatted with String.Format, which
                // turns null into an empty string: a root with no namespace ("") matches a schema
                // with a null TargetNamespace.
                XmlSchema schema = XmlSchema.Read(xsdReader, null);
                //check namespace
                if (String.Format("{0}", root) != String.Format("{0}", schema.TargetNamespace))
                {
                    // Rejected before validation, since a mismatched namespace would leave the
                    // schema's declarations unused for this document.
                    _errorMessage = "Input XML file namespacereferences to a different one (" + root + "), than the schema target namespace (" + schema.TargetNamespace + ")";
                    return false;
                }

                XmlReaderSettings xmlInputReaderSettings = new XmlReaderSettings();
                xmlInputReaderSettings.ValidationType = ValidationType.Schema;
                // Auto conformance lets the wrapped fragment reader pass through without a
                // document-level check.
                xmlInputReaderSettings.ConformanceLevel = ConformanceLevel.Auto;
                // Warnings are reported to the handler but do not fail validation; only Error
                // severity does.
                xmlInputReaderSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;

                xmlInputReaderSettings.ValidationEventHandler += new ValidationEventHandler(OnValidationEventHandler);
                // Includes and imports inside the schema are not fetched.
                xmlInputReaderSettings.Schemas.XmlResolver = null;
                xmlInputReaderSettings.Schemas.Add(schema);

                // Reading to the end drives validation, and the read content is thrown away. With
                // a handler attached, validation errors go to OnValidationEventHandler instead of
                // being thrown.
                using (XmlReader xmlInputParseReader = XmlReader.Create(xmlInputReader, xmlInputReaderSettings))
                {
                    while (xmlInputParseReader.Read());
                }

                // _errorMessage already holds the handler's messages at this point; the input
                // description is placed before them.
                if (!_bIsSchemaValidated)
                {
                    _errorMessage = "Schema validation Error: " + Environment.NewLine + data.ToString() + Environment.NewLine + _errorMessage;
                    return false; // <-- break (error)
                }

                //4. Transformation
                _htmlText = Transform(data.XdcUsedXSLT, data.XdcXMLData);
                // Transform throws on empty input, which lands in the outer catch. ToUpper on a
                // null media type also throws there. A type that matches neither constant is
                // displayed without screening.
                if (data.XslMediaDestinationTypeDescription.ToUpper() == Constants.AttributeValueTYPEHTML)
                {
                    // On success, the out argument resets _errorMessage to an empty string.
                    if (!ValidateHtml(_htmlText, out _errorMessage))
                    {
                        return false;
                    }
                }
                if (data.XslMediaDestinationTypeDescription.ToUpper() == Constants.AttributeValueTYPEXHTML)
                {
                    if (!ValidateXhtml(_htmlText, out _errorMessage))
                    {
                        return false;
                    }
                }

                //5. Load Result in to Browser
                if (!LoadBrowser())
                {
                    // LoadBrowser returns false only when the WPF fallback also failed. A WebView2
                    // start is reported as success before navigation has happened.
                    _errorMessage = "Unable to Load Browser: " + _errorMessage;
                    return false;
                }

                //6. Xades build
                CreateXadesData();
            }
            catch (Exception ex)
            {
                // Exceptions from transformation, display or XAdES building all get this same
                // prefix, whatever stage raised them.
                _errorMessage = "Schema validation Error: " + ex.ToString();
                return false;
            }
            return true;
        }


        /// <summary>
        /// Tries WebView2 first. Any exception while starting it falls through to the WPF
        /// WebBrowser, and only a failure there makes this return false.
        /// </summary>
        private bool LoadBrowser()
        {
            try
            {
                LOG.Info("Using WebView2");

                ((UIElement)WebView).AllowDrop = false;
                // Dropping files or links onto the view is disabled, so dropped content cannot
                // replace the displayed document.
                WebView.AllowExternalDrop = false;
                // The completion handler starts navigation, and NavigationStarting screens every
                // URI through ValidateUrl.
                WebView.CoreWebView2InitializationCompleted += WebView_CoreWebView2InitializationCompleted;
                WebView.NavigationStarting += WebView_NavigationStarting;
                // The extra browser arguments are passed as they are; the remaining options keep
                // their defaults.
                CoreWebView2EnvironmentOptions options = new CoreWebView2EnvironmentOptions(
                    "--process-per-site --enable-features=msSmartScreenProtection",
                    null, // <- language
                    null, // <- targetCompatibleBrowserVersion
                    false, // <- allowSingleSignOnUsingOSPrimaryAccount
                    null // <- customSchemeRegistrations
                );
                // The environment is created without blocking the calling thread; the user data
                // folder comes from AppEnvironment.
                // Not awaited. Completion raises CoreWebView2InitializationCompleted, which
                // continues on this task to navigate.
                _wbTask = InitializeWebViewAsync(options);

                // Returns once initialization has started; later WebView2 failures are handled
                // inside the async chain, not here.
                return true;

            }
            catch (DllNotFoundException dnfEx)
            {
                // Each catch below only logs. Control then continues to the WPF fallback after the
                // chain.
                LOG.Error("Встроенный браузер не установлен. Используем встроенный элемент WebBrowser. " + dnfEx.ToString());
            }
            catch (TargetInvocationException tiEx)
            {
                LOG.Error("Динамический вызов Встроенного браузера завершился неудачно. Используем встроенный элемент WebBrowser. " + tiEx.ToString());
            }
            catch (WebView2RuntimeNotFoundException wnfEx)
            {
                LOG.Error("Невозможно найти среду выполнения Встроенного браузера. Используем встроенный элемент WebBrowser. " + wnfEx.ToString());
            }
            catch (Exception ex)
            {
                LOG.Error("Встроенный браузер не установлен. Используем встроенный элемент WebBrowser. " + ex.ToString());
            }

            try
            {
                // Fallback display in the WPF WebBrowser hosted in BrowserHost.
                LoadWinControlWebBrowser();
                return true;
            }
            catch (Exception ex)
            {
                // The only path on which LoadBrowser reports failure, and the only place it sets
                // _errorMessage.
                LOG.Error("Встроенный элемент WebBrowser не установлен. Невозможно визуализировать HTML-контент. " + ex.ToString());
                _errorMessage = "Встроенный элемент WebBrowser не установлен. Невозможно визуализировать HTML-контент. " + ex.ToString();
                return false;
            }

        }

        private async Task InitializeWebViewAsync(CoreWebView2EnvironmentOptions options)
        {
            CoreWebView2Environment environment;
            try
            {
                // A null executable folder selects the installed runtime, and the user data folder
                // comes from AppEnvironment. If creation fails, the control switches to the WPF
                // browser and returns without touching WebView.
                environment = await CoreWebView2Environment.CreateAsync(
                    null,
                    AppEnvironment.UserAppDataFolder,
                    options
                );
            }
            catch (Exception ex)
            {
                LOG.Error("Встроенный браузер не установлен. Используем встроенный элемент WebBrowser. " + ex.ToString());
                LoadWinControlWebBrowser();
                return;
            }
            // When this finishes, WebView raises CoreWebView2InitializationCompleted; exceptions
            // from this call are not caught here and end up in _wbTask.
            await WebView.EnsureCoreWebView2Async(environment);
        }

        private void WebView_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            try
            {
                // Allowed URIs return early, and the rest are cancelled. If the check itself
                // throws, the exception is logged and the navigation is left to proceed.
                LOG.Info("WMP_ContentLoaded: Событие загрузки веб-документа");
                if (ValidateUrl(e.Uri))
                    return;
                e.Cancel = true;
            }
            catch (Exception exception)
            {
                LOG.Error("WMP_ContentLoaded: " + exception.ToString());
            }
        }

        private bool ValidateUrl(string uri)
        {
            if (uri.StartsWith("data:image") || uri.StartsWith("data:image"))
                return true;
            if (uri.StartsWith("file:") || uri.StartsWith("file:"))
                return false;
            return true;
        }

        private void WebView_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            try
            {
                // Runs on the UI thread. Chaining onto _wbTask makes navigation wait until
                // InitializeWebViewAsync has fully finished.
                _wbTask.ContinueWith(NavigateToString);
            }
            catch (Exception exception)
            {
                LOG.Error("WebView_CoreWebView2InitializationCompleted: " + exception.ToString());
                // If scheduling fails, the control switches to the WPF browser.
                LoadWinControlWebBrowser();
            }
        }
        private void NavigateToString(Task t)
        {
            // The continuation may run on a pool thread, so the WebView work is sent back to the
            // control's Dispatcher. The task argument is not read.
            Dispatcher.Invoke(() =>
            {
                try
                {
                    try
                    {
                        // Adds a resource filter for http and https URIs in every context and from
                        // every source. Any exception from this is ignored, so the settings and
                        // navigation below still run.
                        WebView.CoreWebView2.AddWebResourceRequestedFilter("http*://*", CoreWebView2WebResourceContext.All, CoreWebView2WebResourceRequestSourceKinds.All);
                    }
                    catch { }
                    // Turns off browser shortcut keys, the default context menu and developer
                    // tools, and fixes the light color scheme for the displayed page.
                    WebView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    WebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    WebView.CoreWebView2.Settings.AreDevToolsEnabled = false;
                    WebView.CoreWebView2.Profile.PreferredColorScheme = CoreWebView2PreferredColorScheme.Light;
                    // Shows the transformed HTML directly from memory; this navigation also passes
                    // through WebView_NavigationStarting.
                    WebView.NavigateToString(_htmlText);
                    LOG.Info("WebView2.NavigateToString");
                }
                catch (Exception ex)
                {
                    LOG.Error("WebView2.NavigateToString. Используем встроенный элемент WebBrowser. " + ex.ToString());
                    // Any failure in setup or navigation replaces the view with the WPF browser.
                    LoadWinControlWebBrowser();
                }
            });
        }

        private void OnValidationEventHandler(object sender, ValidationEventArgs args)
        {
            // Only Error severity fails validation; each error message is appended on its own
            // line.
            if (args.Severity == XmlSeverityType.Error)
            {
                _bIsSchemaValidated = false;
                _errorMessage = _errorMessage + args.Message + Environment.NewLine;
            }
        }

        // Первый параметр - трансформация, второй - данные
        private string Transform(string xsltSheet, string xmlDocument)
        {
            // An empty string also raises ArgumentNullException; ProcessData's outer catch turns
            // it into an error message.
            if (string.IsNullOrEmpty(xsltSheet))
            {
                throw new ArgumentNullException("xsltSheet");
            }
            if (string.IsNullOrEmpty(xmlDocument))
            {
                throw new ArgumentNullException("xmlDocument");
            }

            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
            // DTDs in the stylesheet are skipped instead of processed or rejected.
            xmlReaderSettings.DtdProcessing = DtdProcessing.Ignore;
            XmlReader xmlReader = XmlReader.Create(new StringReader(xsltSheet), xmlReaderSettings);
            var xslCompiledTransform = new XslCompiledTransform();
            // The stylesheet is compiled with default XsltSettings.
            xslCompiledTransform.Load(xmlReader);

            // The data is read as an element-content fragment with no resolver, like the
            // validation reader in ProcessData.
            XmlTextReader xmlTextReader = new XmlTextReader(xmlDocument, XmlNodeType.Element, null);
            xmlTextReader.XmlResolver = null;
            xmlTextReader.Normalization = true;

            StringBuilder result = new StringBuilder();

            using (StringWriter stringWriter = new StringWriter(result))
            {
                // Runs with no parameter list. The stylesheet's output settings control the text
                // collected in result, and disposing the writer completes it before result is
                // read.
                xslCompiledTransform.Transform(xmlTextReader, null, stringWriter);
            }

            return result.ToString();
        }

        // Проверка результата трансформации на соответствие стандарту HTML
        private bool ValidateHtml(string html, out string error)
        {
            // Runs six pattern checks in a fixed order over the whole text, each with a fresh
            // scanner starting at the beginning. Each loop body returns on its first match, so the
            // first failing check decides the message: text that fails both the mailto and the
            // script checks reports the mailto error. The matched item is not used.
            error = string.Empty;
            MatchResult parsedXmlTag;

            var scanner = new PatternScanner(html);
            while (scanner.NextMatch(Constants.RegExpPingMailToValidator, out parsedXmlTag))
            {
                error = "HTML error: Недопустимые mailto, XMAIL запрещен к Displayному views";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(html);
            while (scanner.NextMatch(Constants.RegExpPingCRLFValidator, out parsedXmlTag))
            {
                error = "HTML error: Недопустимые CRLF символы в Value";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(html);
            while (scanner.NextMatch(Constants.RegExpPingXMLValidator, out parsedXmlTag))
            {
                error = "HTML error: Текст XML header не должен быть указан";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(html);
            while (scanner.NextMatch(Constants.RegExpPingScriptValidator, out parsedXmlTag))
            {
                error = "HTML error: Недопустимые <script> теги в форматах HTML2/4/XHTML1";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(html);
            while (scanner.NextMatch(Constants.RegExpPingHtmlExtraValidator, out parsedXmlTag))
            {
                error = "HTML error: Недопустимое содержимое в Value";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(html);
            while (scanner.NextMatch(Constants.RegExpPingActiveContentValidator, out parsedXmlTag))
            {
                error = "HTML error: Недопустимое содержимое в Value";
                return false; // <-- break (error)
            }

            return true;
        }

        // Проверка результата трансформации на соответствие стандарту XHTML
        private bool ValidateXhtml(string xhtml, out string error)
        {
            // Same scheme as ValidateHtml, with three XHTML-specific checks placed between the
            // extra-content and active-content checks: nine checks in total, first failure wins.
            error = string.Empty;
            MatchResult parsedXmlTag;

            var scanner = new PatternScanner(xhtml);
            while (scanner.NextMatch(Constants.RegExpPingMailToValidator, out parsedXmlTag))
            {
                error = "XHTML error: Недопустимые mailto в Value";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(xhtml);
            while (scanner.NextMatch(Constants.RegExpPingCRLFValidator, out parsedXmlTag))
            {
                error = "XHTML error: Недопустимые CRLF символы в Value";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(xhtml);
            while (scanner.NextMatch(Constants.RegExpPingXMLValidator, out parsedXmlTag))
            {
                error = "XHTML error: Найден <?xml version=1.0 encoding=\"...\"?>, которая должна быть в начале Value файла XDCB";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(xhtml);
            while (scanner.NextMatch(Constants.RegExpPingScriptValidator, out parsedXmlTag))
            {
                error = "XHTML error: Найден <script> тег, который не допустим в формате DispalyXHTML 1.0";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(xhtml);
            while (scanner.NextMatch(Constants.RegExpPingHtmlExtraValidator, out parsedXmlTag))
            {
                error = "XHTML error: Недопустимое содержимое в Value";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(xhtml);
            while (scanner.NextMatch(Constants.RegExpPingXhtmlValidator1, out parsedXmlTag))
            {
                error = "XHTML error: Недопустимый элемент в формате XHTML 1.0 (1)";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(xhtml);
            while (scanner.NextMatch(Constants.RegExpPingXhtmlValidator2, out parsedXmlTag))
            {
                error = "XHTML error: Недопустимый элемент в формате XHTML 1.0 (2)";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(xhtml);
            while (scanner.NextMatch(Constants.RegExpPingXhtmlValidator3, out parsedXmlTag))
            {
                error = "XHTML error: Недопустимый элемент в формате XHTML 1.0 (3)";
                return false; // <-- break (error)
            }

            scanner = new PatternScanner(xhtml);
            while (scanner.NextMatch(Constants.RegExpPingActiveContentValidator, out parsedXmlTag))
            {
                error = "XHTML error: Недопустимое содержимое в Value";
                return false; // <-- break (error)
            }

            return true;
        }

        private void LoadWinControlWebBrowser()
        {
            try
            {
                // Each call creates a new WPF WebBrowser and navigates it to the current
                // _htmlText.
                LOG.Info("LoadWinControlWebBrowser");
                _wbHTML = new System.Windows.Controls.WebBrowser();
                _wbHTML.AllowDrop = false;
                // Clearing the host first detaches any earlier browser before the new one is
                // attached.
                BrowserHost.Child = null;
                BrowserHost.Child = _wbHTML;
                _wbHTML.NavigateToString(_htmlText);
            }
            catch (Exception ex)
            {
                // The exception text is logged in the message and the exception is rethrown; in
                // LoadBrowser the caller catches it and returns false.
                LOG.Error("XmlHtmlBpVisualizer.LoadWinControlWebBrowser: " + ex.ToString(), (Exception)null);
                throw ex;
            }
        }

        private void CreateXadesData()
        {
            /* Объект <ds:Object>
            
                <ds:Object Id="obj1"> 
                   <xdcb:XMLDataContainer xmlns:xdcb="http://xdc.example/XMLDataContainer">      
			            <ID>XHTML3Ks-pr</ID>
                        <version>1.0</version>
                        <XSD>   
                            <reference>test.xsd</reference>
                            <digest>
                                <digestAlg>http://www.w3.org/2001/04/xmlenc#sha256</digestAlg>
                                <digestVal>s8Zh51A9aeHt7qqZrOVHZZsz/UtLDhV4D7InylkH+ag=</digestVal>
                            </digest>
                        </XSD>      
                        <XSLT>
                            <reference>test.xsl</reference>
                            <digest>
                                <digestAlg>http://www.w3.org/2001/04/xmlenc#sha256</digestAlg>
                                <digestVal>iTGsR80M6CiHJSBi6h67d/RNlrAPM0UgO3vMWCPic9M=</digestVal>
                            </digest>
                        </XSLT>
                        <OutputFileType>HTML</OutputFileType>
                        <XSLTLanguage>
                            <!--optional: XML-->
                        </XSLTLanguage>
                        <TargetEnvironment>
                            <!--optional: HTML-->
                        </TargetEnvironment>
                        <xdcData> 
                          ..................
                        </xdcData>
                        ... includeRefs ...
                        <ids>
                          ..................
                        </ids>
                   </xdcb:XMLDataContainer>          
                </ds:Object>
            */

            //прикрепляем сюда обязательный элемент xadesObj
            string xadesObj = String.Empty;
            string xdcObjStr = String.Empty;
            string digestXdcb;

            // расчитываем дайджесты
            string digestXsd = Core.ComputeDigest(Core.Canonicalize(_ref.XdcUsedXSD), _digestAlg); /*не участвует в формировании XadesObject и Manifest*/
            string digestXslt = Core.ComputeDigest(Core.Canonicalize(_ref.XdcUsedXSLT), _digestAlg);/*не участвует в формировании XadesObject и Manifest*/

            /******************************************************************************
            * если входящий объект создан без XdcXDCB64, формируем XMLDataContainer и вычисляем его дайджест
            ******************************************************************************/
            if (String.IsNullOrWhiteSpace(_ref.XdcXDCB64))
            {
                // Builds the container from the input fields, the C14N method, the algorithm OID
                // and the XSD and XSLT digests computed above.
                XmlDataContainer xdcObj = new XmlDataContainer(
                                                _ref.XdcXMLData, _ref.XdcIdentifier, _ref.XdcVersion,
                                                _ref.XdcUsedXSD, _ref.XsdReferenceURI, Constants.AttributeValueC14n, Core.GetDigestAlgOid(_digestAlg), digestXsd,
                                                _ref.XdcUsedXSLT, _ref.XslReferenceURI, Constants.AttributeValueC14n, Core.GetDigestAlgOid(_digestAlg), digestXslt,
                                                _ref.XslMediaDestinationTypeDescription, _ref.XslXSLTLanguage, _ref.XslTargetEnvironment,
                                                _ref.XdcIncludeRefs, _ref.XdcNamespaceURI
                                            );

                xdcObjStr = xdcObj.BuildXmlString();
                // The container string is canonicalized before hashing, so the DigestValue below
                // covers its canonical form.
                digestXdcb = Core.ComputeDigest(Core.Canonicalize(xdcObjStr), _digestAlg);
            }
            /******************************************************************************
            * если входящий объект создан с XdcXDCB64, то xdcObjStr используем XdcXDCB64
            * вычисляем дайджест для ssig.Signature.signedInfo.Reference
            ******************************************************************************/
            else
            {
                // A value that is not valid Base64 throws FormatException, which ends in
                // ProcessData's catch.
                xdcObjStr = Encoding.UTF8.GetString(Convert.FromBase64String(_ref.XdcXDCB64));
                // Only the digest input goes through XmlNormalizer; _objectData below still takes
                // the decoded text unchanged.
                digestXdcb = Core.ComputeDigest(Core.Canonicalize(XmlNormalizer.Normalize(xdcObjStr)), _digestAlg);
            }

            /******************************************
             * Создаем XadesDataObjectFormats и добавляем в List<string> XadesDataObjectFormats
             ******************************************/
            StringWriter xadesDataObjFormatSW = new StringWriter();
            // No WriteStartDocument call, so the fragment has no XML declaration.
            XmlTextWriter xtwXadesDataObjFormat = new XmlTextWriter(xadesDataObjFormatSW);
            xtwXadesDataObjFormat.WriteStartElement(Constants.TagNameXadesDataObjectFormat);
            // The attribute value is the constant followed directly by ReferenceId, with no
            // separator added.
            xtwXadesDataObjFormat.WriteAttributeString(Constants.AttributeNameObjectReference, Constants.AttributeValueObjectReference + _ref.ReferenceId);
            // The description and the format identifier are omitted when blank, while MimeType is
            // always written.
            if (!string.IsNullOrWhiteSpace(_ref.ObjectDescription))
                xtwXadesDataObjFormat.WriteElementString(Constants.TagNameObjectDescription, _ref.ObjectDescription);
            if (!string.IsNullOrWhiteSpace(_ref.ObjectFormatIdentifier))
            {
                xtwXadesDataObjFormat.WriteStartElement(Constants.TagNameObjectFormatIdentifier);
                xtwXadesDataObjFormat.WriteElementString(Constants.TagNameIdentifier, _ref.ObjectFormatIdentifier);
                xtwXadesDataObjFormat.WriteEndElement();
            }
            xtwXadesDataObjFormat.WriteElementString(Constants.TagNameMimeType, XmlDataContainer.MimeType);
            xtwXadesDataObjFormat.WriteEndElement();
            // Closing flushes the writer, so the StringWriter holds the complete element before
            // ToString.
            xtwXadesDataObjFormat.Close();
            xadesObj = xadesDataObjFormatSW.ToString();


            /************************************
             * Создаем ds:Reference и добавляем в DSReferences
             ************************************/
            StringWriter refStringWriter = new StringWriter();

            // Writes a ds:Reference with Id = ReferenceId and a URI-encoded ObjectId. It holds one
            // C14N transform, the chosen DigestMethod and the container digest; the bare braces
            // only mirror the nesting.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(refStringWriter);
            xmlTextWriter.WriteStartElement(Constants.TagNameReference);
            xmlTextWriter.WriteAttributeString(Constants.AttributeNameId, _ref.ReferenceId);
            xmlTextWriter.WriteAttributeString(Constants.AttributeNameURI, Core.UriEncode(_ref.ObjectId));
            {
                xmlTextWriter.WriteStartElement(Constants.TagNameTransforms);
                {

                    xmlTextWriter.WriteStartElement(Constants.TagNameTransform);
                    xmlTextWriter.WriteAttributeString(Constants.AttributeNameAlgorithm, Constants.AttributeValueC14n);
                    xmlTextWriter.WriteEndElement();

                }
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(Constants.TagNameDigestMethod);
                xmlTextWriter.WriteAttributeString(Constants.AttributeNameAlgorithm, _DigestUri);
                xmlTextWriter.WriteEndElement();

                // Same digest that the log prints for both the reference and the object.
                xmlTextWriter.WriteElementString(Constants.TagNameDigestValue, digestXdcb);
            }
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.Close();

            string dsiDataReferenceStr = refStringWriter.ToString();

            // Outputs are assigned only after every element has been built, so an earlier
            // exception leaves them empty.
            _objectData = Encoding.UTF8.GetBytes(xdcObjStr);
            _objectFormats.Add(xadesObj);
            _objectReferences.Add(dsiDataReferenceStr);

            // Writes the digests and inputs to the log; this changes none of the outputs.
            CheckData(digestXdcb, digestXsd, digestXslt);
        }

        // Запись в журнал описания подписываемых данных и дайджестов
        private void CheckData(string digestXdcb, string digestXsd, string digestXslt)
        {
            // Builds one log text that mirrors the reference, the container's XSD and XSLT digests
            // and the object entry. It then appends the three inputs, and it returns nothing and
            // makes no decision.
            string buf = "Signature value description" + _ref.ObjectId + Environment.NewLine;

            buf += LabelFormatter.Format(Constants.TagNameReference) + Environment.NewLine;
            buf += "    " + LabelFormatter.Format(Constants.TagNameTransform) + ":" + Environment.NewLine;
            buf += "    " + LabelFormatter.Format(Constants.TagNameDigestMethod) + ": " + _DigestUri + Environment.NewLine;
            buf += "    " + LabelFormatter.Format(Constants.TagNameDigestValue) + ": " + digestXdcb + Environment.NewLine;

            // ds:Object[xdcb:XMLDataContainer[xdcb:XSD]]
            buf += "    " + LabelFormatter.Format(Constants.TagNameXSD) + Environment.NewLine;
            buf += "        " + LabelFormatter.Format(Constants.TagNameReference) + _ref.XsdReferenceURI + Environment.NewLine;
            buf += "        " + LabelFormatter.Format(Constants.TagNameDigest) + ":" + Environment.NewLine;
            buf += "        " + LabelFormatter.Format(Constants.TagNameDigestAlg) + ": " + _DigestUri + Environment.NewLine;
            buf += "        " + LabelFormatter.Format(Constants.TagNameDigestVal) + ": " + digestXsd + Environment.NewLine;

            // ds:Object[xdcb:XMLDataContainer[xdcb:XSLT]]
            buf += "    " + LabelFormatter.Format(Constants.TagNameXSLT) + Environment.NewLine;
            buf += "        " + LabelFormatter.Format(Constants.TagNameReference) + _ref.XslReferenceURI + Environment.NewLine;
            buf += "        " + LabelFormatter.Format(Constants.TagNameDigest) + ":" + Environment.NewLine;
            buf += "        " + LabelFormatter.Format(Constants.TagNameDigestAlg) + ": " + _DigestUri + Environment.NewLine;
            buf += "        " + LabelFormatter.Format(Constants.TagNameDigestVal) + ": " + digestXslt + Environment.NewLine;

            buf += LabelFormatter.Format(Constants.TagNameObject) + Environment.NewLine;
            buf += "    " + LabelFormatter.Format(Constants.TagNameTransforms) + ":" + Environment.NewLine;
            buf += "    " + LabelFormatter.Format(Constants.TagNameDigestMethod) + ": " + _DigestUri + Environment.NewLine;
            buf += "    " + LabelFormatter.Format(Constants.TagNameDigestValue) + ": " + digestXdcb + Environment.NewLine;

            // Данные XML
            XmlDocument xmlSourceDoc = new XmlDocument();
            // OuterXml re-serializes each parsed document, so the log shows the parsed form, not
            // the raw input string.
            xmlSourceDoc.LoadXml(_ref.XdcXMLData);
            buf += Constants.NameOriginalXmlData + xmlSourceDoc.OuterXml + Environment.NewLine;

            // Данные XSD
            XmlDocument xsdSourceDoc = new XmlDocument();
            xsdSourceDoc.LoadXml(_ref.XdcUsedXSD);
            buf += Constants.NameSchemeXML + xsdSourceDoc.OuterXml + Environment.NewLine;

            // Данные XSLT
            XmlDocument xsltSourceDoc = new XmlDocument();
            xsltSourceDoc.LoadXml(_ref.XdcUsedXSLT);
            buf += Constants.NameTransformationXML + xsltSourceDoc.OuterXml + Environment.NewLine;

            // Written as a single Info entry, containing the full XML, XSD and XSLT text.
            LOG.Info(buf);
        }
    }
}
