/*
 * Validates an XML document against its XSD, turns it into HTML with its XSL, shows that HTML in a
 * WebView2 control (or a WebBrowser when WebView2 cannot start), and builds the XML fragment
 * strings used in a XAdES signature. ProcessData runs the checks in a fixed order: well-formedness
 * of all three sources, namespace agreement, schema validation, transformation, then a scan of the
 * HTML for active content. Only after these pass does it start the browser and call
 * ProcessMessage, which fills the four read-only lists with paired 1.x and 1.3.2 fragments.
 * WebView2 starts asynchronously: the init-completed event chains NavigateToHtmlTaskMethod onto
 * the stored init task, which loads xslHtml on the dispatcher thread. State shared across these
 * steps is errMsg, isValidDocument, xslHtml and the digest settings.
 */
namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Threading;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Xsl;
    using Lorbenia.Beldebex.DSigner;
    using static Lorbenia.Beldebex.DSigner.Core;
    using Microsoft.Web.WebView2.Core;

    public partial class XmlHtmlVisualizer
    {
        /// <summary>
        /// Appended after each object and manifest Id in every fragment ProcessMessage builds, for
        /// both the 1.x and the 1.3.2 variants.
        /// </summary>
        private readonly string LOCATION_KEY_XADES_1_XPATH = "#xadesXPath1xObject";
        /// <summary>
        /// Namespace used in the schema-references object unless the envelope version or the data's
        /// Version selects the 1.3.2 one below.
        /// </summary>
        private readonly string LOCATION_KEY_XADES_1_XPATH_NAMESPACE = "http://uri.etsi.org/01903/v1.1.1#";

        /// <summary>
        /// When this namespace is chosen, ProcessMessage also writes the upper-cased TransformType
        /// attribute into the XSL transform reference.
        /// </summary>
        private readonly string LOCATION_KEY_XADES_132_XPATH_NAMESPACE = "http://uri.etsi.org/01903/v1.3.2#";

        private static readonly ILogger logger = LoggerFactory.GetLogger(typeof(XmlHtmlVisualizer).FullName);

        /// <summary>
        /// Set to true just before schema validation and cleared by ValidationCallback on any error
        /// event; it is read only after the reader has consumed the whole document.
        /// </summary>
        private bool isValidDocument;
        private XmlObject xmlData;
        private DigestAlgs digestAlg;
        private System.Windows.Controls.WebBrowser browser;
        /// <summary>
        /// Task of the asynchronous WebView2 setup; the init-completed handler chains navigation
        /// onto it so the HTML is loaded only after setup ends.
        /// </summary>
        private Task CoreWebView2InitializationTask;
        /// <summary>
        /// HTML produced by the XSL transform; ContainsScript scans it, then either browser path
        /// loads it.
        /// </summary>
        private string xslHtml;
        /// <summary>
        /// Exposed through ErrorMessage; ValidationCallback appends to it, ContainsScript
        /// overwrites it through its out parameter, and each failure path in ProcessData replaces
        /// it.
        /// </summary>
        private string errMsg = string.Empty;
        private string digestAlgUri = string.Empty;
        /// <summary>
        /// Declaration text passed to ProcessData; inserted verbatim into object and manifest start
        /// tags, and parsed in ProcessMessage for the version between its quotes.
        /// </summary>
        private string envelopeNamespaceDeclaration = string.Empty;
        /// <summary>
        /// These four lists are cleared at the start of each ProcessData call and filled by
        /// ProcessMessage in pairs, the 1.x variant first and the 1.3.2 variant second.
        /// </summary>
        private List<string> dsObjects = new List<string>();
        private List<string> dsManifests = new List<string>();
        private List<string> xadesDataObjectFormats = new List<string>();
        private List<string> dsReferences = new List<string>();

        public XmlHtmlVisualizer()
        {
            this.InitializeComponent();
        }

        // Property otvorena za citanje DSObjects niza
        public List<string> DSObjects
        {
            // Each property returns the live list instance, so a caller holding it sees it cleared
            // and refilled by the next ProcessData call.
            get { return this.dsObjects; }
        }

        // Property otvorena za citanje DSManifests niza
        public List<string> DSManifests
        {
            get { return this.dsManifests; }
        }

        // Property otvorena za citanje XadesDataObjectFormats niza
        public List<string> XadesDataObjectFormats
        {
            get { return this.xadesDataObjectFormats; }
        }

        // Property otvorena za citanje DSReferences niza
        public List<string> DSReferences
        {
            get { return this.dsReferences; }
        }

        // Property otvorena za citanje errMsg polja
        public string ErrorMessage
        {
            get { return this.errMsg; }
        }

        // Destruktor
        ~XmlHtmlVisualizer()
        {
            // Only drops the reference to webView; exceptions are swallowed because an exception
            // escaping a finalizer terminates the process.
            try
            {
                if (this.webView != null)
                {
                    this.webView = null;
                }
            }
            catch
            {
            };
        }

        // Metoda za generisanje HTML prikaza XML-a za XAdES
        public bool ProcessData(
            XmlObject data,
            DigestAlgs digestAlg,
            string envelopeNS)
        {
            // Stored before any check so ProcessMessage can later parse the envelope version out
            // of it.
            this.envelopeNamespaceDeclaration = envelopeNS;

            this.digestAlg = digestAlg;
            // URI form of the chosen digest algorithm, written into every DigestMethod part that
            // ProcessMessage builds.
            this.digestAlgUri = GetDigestAlgUri(this.digestAlg);

            this.xmlData = data;

            // Inicijalizacija nizova
            this.dsObjects.Clear();
            // Lists are emptied before any validation, so a call that fails early leaves them
            // empty rather than holding the previous result.
            this.dsManifests.Clear();
            this.xadesDataObjectFormats.Clear();
            this.dsReferences.Clear();

            // Stays null only when the XML fails to parse, and that path returns before the
            // namespace checks use it.
            string targetNamespace = null;

            // Names the source being parsed for the error message: it stays "manifest" if the XML
            // fails, becomes "xsd" once the XML loads and "xsl" once the XSD loads.
            string documentName = "manifest";

            // Provera da li se kreira validan dokument
            // ako se ne kreira validan dokument bacice se objasnjavajuci izuzetak
            try
            {
                // Parsing here only proves that each source is well-formed; the parsed documents
                // are dropped except for the root element's namespace.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(data.SourceXml);

                // Namespace xml dokumenta koji se potpisuje, koristi se za proveru sa namespace-om xsd-a
                targetNamespace = doc.DocumentElement.NamespaceURI;

                documentName = "xsd";

                XmlDocument schemaDoc = new XmlDocument();
                schemaDoc.LoadXml(data.SourceXsd);

                documentName = "xsl";

                XmlDocument xslDoc = new XmlDocument();
                xslDoc.LoadXml(data.SourceXsl);
            }
            catch (Exception ex)
            {
                // The message embeds the full exception text after the name of the failing source,
                // e.g. a malformed XSD yields "...neispravan xsd dokument: " followed by the
                // exception.
                this.errMsg = "Svojstvo <XmlObject> argument sadrzi neispravan " + documentName +
                    " dokument: " + ex.ToString();
                return false;
            }

            // Provera da li je ispravan format
            try
            {
                // Inicijalizacija vrednosti provere uz pretpostavku da je validan dokument
                this.isValidDocument = true;

                // Inicijalizacija XmlTextReader-a sa xml tekstom
                XmlTextReader xmlReader = new XmlTextReader(data.SourceXml, XmlNodeType.Element, null);
                // Readers are created in fragment mode (XmlNodeType.Element) with normalization
                // on; TransformXMLDocument and ProcessMessage read the XML the same way.
                xmlReader.Normalization = true;

                // Inicijalizacija XmlTextReader-a sa xsd tekstom
                XmlTextReader xsdReader = new XmlTextReader(data.SourceXsd, XmlNodeType.Element, null);
                xsdReader.Normalization = true;

                // Inicijalizacija XmlTextReader-a sa xsl tekstom
                XmlTextReader xslReader = new XmlTextReader(data.SourceXsl, XmlNodeType.Element, null);
                xslReader.Normalization = true;

                // Kreiranje XmlReader-a
                XmlReaderSettings settings = new XmlReaderSettings();
                // Validation reports warnings too, but ValidationCallback acts only on errors, so
                // warnings never fail the document.
                settings.ValidationType = ValidationType.Schema;
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                settings.ValidationEventHandler += new ValidationEventHandler(this.ValidationCallback);
                // With no resolver on the schema set, include or import locations named inside the
                // XSD are not fetched.
                settings.Schemas.XmlResolver = null;

                // Citanje vrednosti namespace-a iz xsd dokumenta
                XmlSchema schema = XmlSchema.Read(xsdReader, null);

                // Ispitivanje da li xml dokument i xsd dokument koriste isti namespace                
                if (string.Format(StringConstants.Format1, this.xmlData.NamespaceUri)
                    != string.Format(StringConstants.Format1, schema.TargetNamespace))
                {
                    // Both sides go through the same format string before comparison, so the
                    // formatted values are compared; a null namespace formats as an empty
                    // argument.
                    this.errMsg = "Namespace koji je prosledjen u argumentu <manifest> preko polja <manifest.namespace> (" +
                        this.xmlData.NamespaceUri + ") ne odgovara namespace-u <xsd> schema dokumenta (" + schema.TargetNamespace + ").";
                    return false;
                }

                // Second check compares the namespace actually found on the XML root with the
                // schema's target namespace, independent of the NamespaceUri the caller declared.
                if (string.Format(StringConstants.Format1, targetNamespace)
                    != string.Format(StringConstants.Format1, schema.TargetNamespace))
                {
                    this.errMsg = "Namespace <xml> dokumenta (" + targetNamespace +
                        ") ne odgovara namespace-u <xsd> schema dokumenta (" + schema.TargetNamespace + ").";
                    return false;
                }

                // The schema joins the settings only after both namespace checks pass.
                settings.Schemas.Add(schema);

                // Kreiranje XmlTextReader-a za rad sa zadatim xml dokumentom
                XmlReader reader = XmlReader.Create(xmlReader, settings);

                // Izvrsavanje poziva Read metode koji vrsi kompletnu validaciju xml dokumenta
                try
                {
                    // Reading to the end drives validation; because a handler is attached, each
                    // error goes to ValidationCallback instead of throwing, so all errors are
                    // collected in one pass.
                    while (reader.Read())
                    {
                    }
                }
                finally
                {
                    // Disposed in finally so the reader is released even when reading throws on
                    // malformed input.
                    reader.Dispose();
                }

                // Ispitivanje da li je sadrzaj <XmlObject> parametra validan
                if (this.isValidDocument == false)
                {
                    // Collected validation messages follow a generic invalid-data message and the
                    // data object's text.
                    this.errMsg = StringConstants.InvalidDataErrMessage + Environment.NewLine + data.ToString() + Environment.NewLine + this.errMsg;
                    return false;
                }

                // Transformacija xml dokumenta
                this.xslHtml = this.TransformXMLDocument(data.SourceXsl, data.SourceXml);

                // Provera da li xslHtml sadrzi <script> blok ili drugi aktivni sadrzaj
                if (!this.ContainsScript(this.xslHtml, out this.errMsg))
                {
                    // ContainsScript returns false when a pattern matches; its out argument writes
                    // straight into errMsg, leaving it empty when nothing matched.
                    return false;
                }

                // Inicijalizacija brauzera
                if (!this.LoadWebView())
                {
                    // A browser start failure ends processing before any signature fragment is
                    // built.
                    return false;
                }

                // Obrada prosledjenih podataka
                this.ProcessMessage();
            }
            catch (Exception ex)
            {
                // Any exception from validation, transformation, browser start or ProcessMessage
                // is reported here; list entries added before the failure stay in place.
                this.errMsg = "Nastala je greska prilikom obrade podataka: " + ex.ToString();
                return false;
            }

            // Obrada podataka zavrsena uspesno
            return true;
        }

        // Metoda za inicijalizaciju WebView Controlle
        private bool LoadWebView()
        {
            // Returns true as soon as WebView2 setup has been started, since its outcome arrives
            // later through the init-completed event; if starting it throws, the WebBrowser
            // fallback is tried and only its failure returns false.
            try
            {
                logger.Info("Pokreni WebView");
                this.webView.AllowDrop = false;
                this.webView.AllowExternalDrop = false;

                // Handlers are attached before initialization begins so the completion event
                // cannot be raised before anyone listens.
                this.webView.CoreWebView2InitializationCompleted += this.WebViewer_CoreWebView2InitializationCompleted;
                this.webView.NavigationStarting += this.WebViewer_NavigationStarting;

                var options = new CoreWebView2EnvironmentOptions("--allow-file-access-from-files", null, null, false, null);
                // Called for its exception: it throws WebView2RuntimeNotFoundException when no
                // runtime is installed, which sends control to the fallback below.
                CoreWebView2Environment.GetAvailableBrowserVersionString();
                // Not awaited; the task is kept so the completion handler can continue from it.
                this.CoreWebView2InitializationTask = this.InitializeCoreWebView2Async(options);
                return true;
            }
            catch (DllNotFoundException e)
            {
                logger.Error("DllNotFoundException: " + e.ToString());
            }
            catch (TargetInvocationException e)
            {
                logger.Error("TargetInvocationException: " + e.ToString());
            }
            catch (WebView2RuntimeNotFoundException e)
            {
                logger.Error("WebView2RuntimeNotFoundException: " + e.ToString());
            }
            catch (Exception e)
            {
                logger.Error("Exception: " + e.ToString());
            }

            // Reached only after one of the catches above, so WebView2 and the WebBrowser are
            // never both set up by this method.
            try
            {
                // Inicijalizacija WebBrowser-a
                this.InitializeWebBrowser();
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Could not initialize WebBrowser: " + ex.ToString());
                this.errMsg = "Nastala je greska prilikom inicijalizacije WebBrowser objekta: " + ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Creates the WebView2 environment with its user data in the application's data folder and
        /// attaches it to webView; if creating the environment fails, the WebBrowser fallback is
        /// loaded instead and the exception is not rethrown, while an exception from the fallback
        /// itself faults the returned task.
        /// </summary>
        private async Task InitializeCoreWebView2Async(CoreWebView2EnvironmentOptions options)
        {
            CoreWebView2Environment env;
            try
            {
                env = await CoreWebView2Environment.CreateAsync(null, AppEnvironment.UserAppDataFolder, options);
            }
            catch (Exception e)
            {
                logger.Error("Exception: " + e.ToString());
                this.InitializeWebBrowser();
                return;
            }
            // On success this raises CoreWebView2InitializationCompleted, whose handler starts
            // navigation.
            await this.webView.EnsureCoreWebView2Async(env);
        }

        /// <summary>
        /// Cancels each navigation whose URI IsValidUri rejects; if the check itself throws, the
        /// exception is logged and the navigation is left uncancelled.
        /// </summary>
        private void WebViewer_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            try
            {
                logger.Info("Navigating to uri: ");
                if (this.IsValidUri(e.Uri))
                {
                    return;
                }
                e.Cancel = true;
            }
            catch (Exception ex)
            {
                logger.Error("WebViewer_NavigationStarting: " + ex.ToString());
            }
        }

        /// <summary>
        /// Accepts only URIs starting with "xades-wv2res:" or "data:" (case-sensitive prefix
        /// match); every other URI, tel: and mailto: included, yields false, and a null uri throws
        /// to the caller's catch.
        /// </summary>
        private bool IsValidUri(string uri)
        {
            if (uri.StartsWith("xades-wv2res:") || uri.StartsWith("data:"))
            {
                return true;
            }
            else if (uri.StartsWith("tel:") || uri.StartsWith("mailto:"))
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Navigation is chained onto the initialization task rather than done here; the
        /// continuation runs whatever the task's outcome and may run off the UI thread, which
        /// NavigateToHtmlTaskMethod handles.
        /// </summary>
        private void WebViewer_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            try
            {
                this.CoreWebView2InitializationTask.ContinueWith(this.NavigateToHtmlTaskMethod);
            }
            catch (Exception ex)
            {
                logger.Error("WebViewer_CoreWebView2InitializationCompleted: " + ex.ToString());
            }
        }

        // Handler for schema validation events
        private void ValidationCallback(object sender, ValidationEventArgs args)
        {
            // Only errors mark the document invalid; each message is appended with a line break,
            // so several errors give a multi-line errMsg.
            if (args.Severity == XmlSeverityType.Error)
            {
                this.isValidDocument = false;
                this.errMsg = this.errMsg + args.Message + Environment.NewLine;
            }

            return;
        }

        // Metoda koja transformise xml dokument
        // zadat u obliku stringa koristeci xsl transformaciju prosledjenu u obliku stringa
        // nakon cega se vraca string sa html dokumentom
        private string TransformXMLDocument(string xslBuffer, string xmlBuffer)
        {
            // Testing parameters
            if (string.IsNullOrEmpty(xslBuffer))
            {
                // Both empty and null inputs are rejected before any parsing starts.
                throw new ArgumentNullException("xslBuffer");
            }

            if (string.IsNullOrEmpty(xmlBuffer))
            {
                throw new ArgumentNullException("xmlBuffer");
            }

            XmlReaderSettings xslSettings = new XmlReaderSettings();
            // DTDs in the stylesheet are skipped instead of rejected, which the default reader
            // settings would do by throwing.
            xslSettings.DtdProcessing = DtdProcessing.Ignore;
            // The stylesheet is loaded with the default XSLT settings, under which the document()
            // function and embedded script blocks are disabled.
            XmlReader reader = XmlReader.Create(new StringReader(xslBuffer), xslSettings);

            // Kreiranje kompajlera transformacija
            XslCompiledTransform xslTransform = new XslCompiledTransform();

            // Ucitavanje transformacija
            xslTransform.Load(reader);

            // Kreiranje XmlTextReader-a sa zadatim xml tekstom
            XmlTextReader xmlReader = new XmlTextReader(xmlBuffer, XmlNodeType.Element, null);
            // The XML is read as a fragment with normalization, matching the reader used during
            // schema validation.
            xmlReader.Normalization = true;

            // Inicijalizacija string objekta koji sadrzi html tekst
            StringBuilder htmlBuffer = new StringBuilder();
            // Output collects in the StringBuilder; the transform gets no argument list, so
            // stylesheet parameters keep their defaults.
            StringWriter htmlWriter = new StringWriter(htmlBuffer);

            // Transformacija zadatog xml-a
            xslTransform.Transform(xmlReader, null, htmlWriter);

            // Vracanje stringa sa html kodom
            return htmlBuffer.ToString();
        }

        // Metoda koja proverava da li html sadrzi <script> tag ili drugi aktivni sadrzaj (applet, object, iframe, link, embed, on... atribut, javascript: link)
        // Ako ga sadrzi vraca se false, u suprotnom true
        private bool ContainsScript(string xmlBuffer, out string errorMessage)
        {
            // Each check rescans the whole buffer with a new PatternScanner; every loop exits on
            // its first match, so the first pattern found decides the message and the result. Only
            // whether a match was found is used, never the match itself.
            errorMessage = string.Empty;

            MatchResult match;

            PatternScanner checker = null;

            checker = new PatternScanner(xmlBuffer);
            while (checker.Find(ScriptConstants.ScriptOpenND, out match))
            {
                errorMessage = StringConstants.InvalidDataErrScriptMessage;
                return false;
            }

            checker = new PatternScanner(xmlBuffer);
            while (checker.Find(ScriptConstants.ScriptOpenD, out match))
            {
                errorMessage = StringConstants.InvalidDataErrScriptDMessage;
                return false;
            }

            checker = new PatternScanner(xmlBuffer);
            while (checker.Find(ScriptConstants.OnClickD, out match))
            {
                errorMessage = StringConstants.InvalidDataErrClickDMessage;
                return false;
            }

            checker = new PatternScanner(xmlBuffer);
            while (checker.Find(ScriptConstants.OnLoadD, out match))
            {
                errorMessage = StringConstants.InvalidDataErrLoadDMessage;
                return false;
            }

            checker = new PatternScanner(xmlBuffer);
            while (checker.Find(ScriptConstants.OnUnloadD, out match))
            {
                errorMessage = StringConstants.InvalidDataErrUnloadDMessage;
                return false;
            }

            checker = new PatternScanner(xmlBuffer);
            // The last two checks use regular expression constants through NextMatch and share one
            // active-content message.
            while (checker.NextMatch(Constants.RegExpPingHtmlExtraValidator, out match))
            {
                errorMessage = StringConstants.InvalidDataErrActiveContentMessage;
                return false;
            }

            checker = new PatternScanner(xmlBuffer);
            while (checker.NextMatch(Constants.RegExpPingActiveContentValidator, out match))
            {
                errorMessage = StringConstants.InvalidDataErrActiveContentMessage;
                return false;
            }

            // True only when none of the seven patterns matched.
            return true;
        }

        // Metoda koja pokupi podatke za izracunavanje hash-a manifest dokumenta
        private void ProcessMessage()
        {
            // Kreiranje Guid-a koji se koristi za cuvanje jedinstvenosti ID-a
            string resourceGuid = Guid.NewGuid().ToString();

            // Below, each fragment is built twice from parallel variables: the plain names for the
            // 1.x variant and the 132 names for the 1.3.2 variant.
            string xadesData = string.Empty;

            // Object Ids come from the data's ObjectId through two formats; the _1 Ids add the
            // per-call GUID and serve as manifest Ids, so repeated calls produce distinct manifest
            // Ids.
            string xadesSchemaId = string.Format(StringConstants.Format1, this.xmlData.ObjectId);
            string xadesData132 = string.Empty;

            string xadesSchemaId132 = string.Format(StringConstants.Format132, this.xmlData.ObjectId);
            string xadesSchemaLocation = string.Empty;

            string xadesSchemaId_1 = string.Format(StringConstants.Format8, xadesSchemaId, resourceGuid);
            string xadesSchemaLocation132 = string.Empty;

            string xadesSchemaId_1_32 = string.Format(StringConstants.Format8, xadesSchemaId132, resourceGuid);

            string xadesObjectsVersion = string.Empty, xadesObjectsVersion132 = string.Empty;

            string xSchemaLocation = string.Empty, xSchemaLocation132 = string.Empty;
            string dsReference = string.Empty, dsReference132 = string.Empty;

            // Takes the text after the first '=' minus one character at each end: for a="xyz"
            // (length 7) '=' is at 1, so Substring starts at 3 with length 7-1-3=3, giving xyz.
            // With no '=' IndexOf gives -1 and the result is the text minus its first and last
            // characters.
            int lastSymbol = this.envelopeNamespaceDeclaration.IndexOf('=');
            string envelopeVersion = this.envelopeNamespaceDeclaration.Substring(
                lastSymbol + 2,
                this.envelopeNamespaceDeclaration.Length - lastSymbol - 3);

            // Podesavanje Xades namespace-a
            string xAdESNamespace = envelopeVersion == StringConstants.XmlEnvelopeNamespace132 ?
                this.LOCATION_KEY_XADES_132_XPATH_NAMESPACE : this.LOCATION_KEY_XADES_1_XPATH_NAMESPACE;

            // A Version equal to one of the two known constants overrides the namespace chosen
            // from the envelope version; any other Version keeps the envelope-based choice.
            if (this.xmlData.Version == StringConstants.XadesVersion123)
            {
                xAdESNamespace = this.LOCATION_KEY_XADES_1_XPATH_NAMESPACE;
            }
            else if (this.xmlData.Version == StringConstants.XadesVersion132)
            {
                xAdESNamespace = this.LOCATION_KEY_XADES_132_XPATH_NAMESPACE;
            }

            // Definisanje identifikatora Xades objekata
            if (envelopeVersion == StringConstants.XmlEnvelopeNamespace132)
            {
                // Under the 1.3.2 envelope, reference Ids derive from the plain object Ids;
                // otherwise from the GUID-bearing manifest Ids through another format. Both
                // variants include the GUID.
                xSchemaLocation = string.Format(StringConstants.Format17, xadesSchemaId, resourceGuid);
                xSchemaLocation132 = string.Format(StringConstants.Format17, xadesSchemaId132, resourceGuid);
            }
            else
            {
                xSchemaLocation = string.Format(StringConstants.Format2, xadesSchemaId_1, resourceGuid);
                xSchemaLocation132 = string.Format(StringConstants.Format2, xadesSchemaId_1_32, resourceGuid);
            }

            // Provera da li xml dokument sadrzi elemnat koji definise default xml namespace
            XmlTextReader xmlInput = new XmlTextReader(this.xmlData.SourceXml, XmlNodeType.Element, null);
            // Loaded with whitespace preserved so the root's OuterXml embedded below keeps the
            // original formatting, which flows into the object's digest.
            xmlInput.Normalization = true;
            XmlDocument xsdDoc = new XmlDocument();
            xsdDoc.PreserveWhitespace = true;
            xsdDoc.Load(xmlInput);

            // Stays true unless the root declares its own namespace: an unprefixed root is checked
            // for the attribute named XmlnsAttributeName, a prefixed root for
            // XmlnsPrefixAttributeName followed by its prefix.
            bool isValidDefaultXmlNS = true;

            string documentPrefix = xsdDoc.DocumentElement.Prefix;
            if (documentPrefix == string.Empty)
            {
                foreach (XmlAttribute item in xsdDoc.DocumentElement.Attributes)
                {
                    if (item.Name == StringConstants.XmlnsAttributeName)
                    {
                        isValidDefaultXmlNS = false;
                        break;
                    }
                }
            }
            else
            {
                foreach (XmlAttribute item in xsdDoc.DocumentElement.Attributes)
                {
                    if (item.Name == (StringConstants.XmlnsPrefixAttributeName + documentPrefix))
                    {
                        isValidDefaultXmlNS = false;
                        break;
                    }
                }
            }

            if (isValidDefaultXmlNS)
            {
                // Priprama xml Xades podatka koji se formira
                XmlAttribute schemaAttrib = xsdDoc.CreateAttribute(StringConstants.XmlnsAttributeName);
                // With no declaration found, an attribute with that name and an empty value is
                // appended to the root before its OuterXml is embedded in the first object.
                xsdDoc.DocumentElement.Attributes.Append(schemaAttrib);
            }

            // Izracunavanje hash-a xsd dokumenta
            string xadesXSDHashValue = ComputeDigest(Canonicalize(this.xmlData.SourceXsd), this.digestAlg);

            // Izracunavanje hash-a xsl dokumenta
            string xadesXSLHashValue = ComputeDigest(Canonicalize(this.xmlData.SourceXsl), this.digestAlg);

            // Priprema xml Xades podatka koji se formira
            xadesData = StringConstants.XmlObjectStart + xadesSchemaId + StringConstants.XmlObjectIdEnd + this.LOCATION_KEY_XADES_1_XPATH
                + StringConstants.XmlObjectAttributeEnd + this.envelopeNamespaceDeclaration + StringConstants.XmlObjectStartEnd
                + xsdDoc.DocumentElement.OuterXml.TrimEnd(new char[] { '\r', '\n' })
                + StringConstants.XmlObjectEnd;

            // Priprema objekta sa referencama na xsd i xsl dokumente
            xadesData132 = StringConstants.XmlObjectStart + xadesSchemaId132 + StringConstants.XmlObjectIdEnd + this.LOCATION_KEY_XADES_1_XPATH
                + StringConstants.XmlObjectAttributeEnd + this.envelopeNamespaceDeclaration + StringConstants.XmlObjectStartEnd;
            // The second object is built in steps: its start tag as for the first, an opening
            // schema-references element carrying xAdESNamespace with xadesSchemaId as its Id, a
            // reference to XsdReference with the XSD digest, then one to XslReference with the XSL
            // digest.
            xadesData132 = xadesData132 + StringConstants.XmlSchemaReferencesStart + xAdESNamespace
                + StringConstants.XmlSchemaReferencesIdAttribute + xadesSchemaId + StringConstants.XmlAttributeEndTag;
            xadesData132 = xadesData132 + StringConstants.XmlSchemaReferenceStart + this.xmlData.XsdReference + StringConstants.XmlAttributeEndTag;
            xadesData132 += StringConstants.XmlReferenceTransforms;
            xadesData132 = xadesData132 + StringConstants.XmlDigestMethodStart + this.digestAlgUri
                + StringConstants.XmlDigestValueStart + xadesXSDHashValue + StringConstants.XmlSchemaReferenceEnd;
            xadesData132 += StringConstants.XmlTransformReferenceStart;
            // For the 1.1.1 namespace the XSL transform reference carries only its URI and no
            // TransformType attribute.
            if (xAdESNamespace == this.LOCATION_KEY_XADES_132_XPATH_NAMESPACE)
            {
                xadesData132 = xadesData132 + StringConstants.XmlTransformTypeAttributeStart
                    + this.xmlData.TransformType.ToUpper() + StringConstants.XmlTransformTypeAttributeEnd;
            }
            xadesData132 = xadesData132 + StringConstants.XmlTransformReferenceUriAttribute + this.xmlData.XslReference + StringConstants.XmlAttributeEndTag;
            xadesData132 += StringConstants.XmlReferenceTransforms;
            xadesData132 = xadesData132 + StringConstants.XmlDigestMethodStart + this.digestAlgUri
                + StringConstants.XmlDigestValueStart + xadesXSLHashValue + StringConstants.XmlTransformReferenceEnd;

            // Izracunavanje hash-a podataka koji se formiraju
            string xadesDataHashValue = ComputeDigest(Canonicalize(xadesData), this.digestAlg);
            // Each object string is canonicalized and hashed whole; these digests go into the
            // manifests, or straight into the references under the 1.3.2 envelope.
            string xadesDataHashValue132 = ComputeDigest(Canonicalize(xadesData132), this.digestAlg);

            // Priprema manifesta
            if (envelopeVersion != StringConstants.XmlEnvelopeNamespace132)
            {
                // Manifests are built only outside the 1.3.2 envelope: each has a GUID-bearing Id
                // and one reference to its object's Id carrying that object's digest.
                xadesSchemaLocation = StringConstants.XmlManifestStart + xadesSchemaId_1 + StringConstants.XmlObjectIdEnd + this.LOCATION_KEY_XADES_1_XPATH
                    + StringConstants.XmlObjectAttributeEnd + this.envelopeNamespaceDeclaration + StringConstants.XmlObjectStartEnd;
                xadesSchemaLocation = xadesSchemaLocation + StringConstants.XmlManifestReferenceStart + xadesSchemaId + StringConstants.XmlAttributeEndTag;
                xadesSchemaLocation += StringConstants.XmlReferenceTransforms;
                xadesSchemaLocation = xadesSchemaLocation + StringConstants.XmlDigestMethodStart + this.digestAlgUri
                    + StringConstants.XmlDigestValueStart + xadesDataHashValue + StringConstants.XmlManifestEnd;

                xadesSchemaLocation132 = StringConstants.XmlManifestStart + xadesSchemaId_1_32 + StringConstants.XmlObjectIdEnd + this.LOCATION_KEY_XADES_1_XPATH
                    + StringConstants.XmlObjectAttributeEnd + this.envelopeNamespaceDeclaration + StringConstants.XmlObjectStartEnd;
                xadesSchemaLocation132 = xadesSchemaLocation132 + StringConstants.XmlManifestReferenceStart + xadesSchemaId132 + StringConstants.XmlAttributeEndTag;
                xadesSchemaLocation132 += StringConstants.XmlReferenceTransforms;
                xadesSchemaLocation132 = xadesSchemaLocation132 + StringConstants.XmlDigestMethodStart + this.digestAlgUri
                    + StringConstants.XmlDigestValueStart + xadesDataHashValue132 + StringConstants.XmlManifestEnd;
            }

            {
                // Priprema xml Xades objekta koji se formira
                StringWriter xadesObjectsVersionWriter = new StringWriter();
                // No XML declaration is written since WriteStartDocument is never called; Close
                // flushes the writer before the StringWriter's text is taken.
                XmlTextWriter xadesObjectsVersionXmlWriter = new XmlTextWriter(xadesObjectsVersionWriter);
                xadesObjectsVersionXmlWriter.WriteStartElement(StringConstants.XmlNameXadesObjectXml);
                // The Id is IdReferencePrefix followed by the same xSchemaLocation value that
                // becomes the matching ds reference's Id below, which ties the format to that
                // reference.
                xadesObjectsVersionXmlWriter.WriteAttributeString(
                    StringConstants.AttributeID, StringConstants.IdReferencePrefix + xSchemaLocation);
                xadesObjectsVersionXmlWriter.WriteElementString(
                    StringConstants.XmlNameXadesObjectDescription, this.xmlData.ObjectDescription);
                xadesObjectsVersionXmlWriter.WriteStartElement(StringConstants.XmlNameXadesSchema);
                // The first variant names XsdReference in its schema element; the second block
                // writes xAdESNamespace there and prefixes the description with Attribute1.
                xadesObjectsVersionXmlWriter.WriteElementString(
                    StringConstants.XmlElementNameXadesSchema, this.xmlData.XsdReference);
                xadesObjectsVersionXmlWriter.WriteEndElement();
                xadesObjectsVersionXmlWriter.WriteElementString(
                    StringConstants.XmlElementNameXadesObject, StringConstants.XmlValueNameXadesObject);
                xadesObjectsVersionXmlWriter.WriteEndElement();
                xadesObjectsVersionXmlWriter.Close();
                xadesObjectsVersion = xadesObjectsVersionWriter.ToString();
            }

            {
                // Podatak koji se prosledjuje je prefiksovan
                StringWriter xadesObjectsVersionWriter = new StringWriter();
                XmlTextWriter xadesObjectsVersionXmlWriter = new XmlTextWriter(xadesObjectsVersionWriter);
                xadesObjectsVersionXmlWriter.WriteStartElement(StringConstants.XmlNameXadesObjectXml);
                xadesObjectsVersionXmlWriter.WriteAttributeString(
                    StringConstants.AttributeID, StringConstants.IdReferencePrefix + xSchemaLocation132);
                xadesObjectsVersionXmlWriter.WriteElementString(
                    StringConstants.XmlNameXadesObjectDescription, StringConstants.Attribute1 + this.xmlData.ObjectDescription);
                xadesObjectsVersionXmlWriter.WriteStartElement(StringConstants.XmlNameXadesSchema);
                xadesObjectsVersionXmlWriter.WriteElementString(
                    StringConstants.XmlElementNameXadesSchema, xAdESNamespace);
                xadesObjectsVersionXmlWriter.WriteEndElement();
                xadesObjectsVersionXmlWriter.WriteElementString(
                    StringConstants.XmlElementNameXadesObject, StringConstants.XmlValueNameXadesObject);
                xadesObjectsVersionXmlWriter.WriteEndElement();
                xadesObjectsVersionXmlWriter.Close();
                xadesObjectsVersion132 = xadesObjectsVersionWriter.ToString();
            }

            // Referenciranje podatka koji se formira
            if (envelopeVersion != StringConstants.XmlEnvelopeNamespace132)
            {
                // Reference pokazuju na manifeste
                dsReference = StringConstants.XmlReferenceStart + xSchemaLocation
                    + StringConstants.XmlReferenceManifestUriAttribute + xadesSchemaId_1 + StringConstants.XmlAttributeEndTag;
                dsReference += StringConstants.XmlReferenceTransforms;
                // Outside 1.3.2 the reference digest is computed from the canonicalized manifest
                // string, so any change to the manifest text above changes this value.
                dsReference = dsReference + StringConstants.XmlDigestMethodStart + this.digestAlgUri
                    + StringConstants.XmlDigestValueStart + ComputeDigest(Canonicalize(xadesSchemaLocation), this.digestAlg)
                    + StringConstants.XmlReferenceEnd;

                dsReference132 = StringConstants.XmlReferenceStart + xSchemaLocation132
                    + StringConstants.XmlReferenceManifestUriAttribute + xadesSchemaId_1_32 + StringConstants.XmlAttributeEndTag;
                dsReference132 += StringConstants.XmlReferenceTransforms;
                dsReference132 = dsReference132 + StringConstants.XmlDigestMethodStart + this.digestAlgUri
                    + StringConstants.XmlDigestValueStart + ComputeDigest(Canonicalize(xadesSchemaLocation132), this.digestAlg)
                    + StringConstants.XmlReferenceEnd;
            }
            else
            {
                // Reference pokazuju direktno na objekte
                dsReference = StringConstants.XmlReferenceStart + xSchemaLocation
                    + StringConstants.XmlReferenceObjectUriAttribute + xadesSchemaId + StringConstants.XmlAttributeEndTag;
                dsReference += StringConstants.XmlReferenceTransforms;
                // Under the 1.3.2 envelope the references point at the objects directly, so the
                // object digests computed earlier are reused.
                dsReference = dsReference + StringConstants.XmlDigestMethodStart + this.digestAlgUri
                    + StringConstants.XmlDigestValueStart + xadesDataHashValue + StringConstants.XmlReferenceEnd;

                dsReference132 = StringConstants.XmlReferenceStart + xSchemaLocation132
                    + StringConstants.XmlReferenceObjectUriAttribute + xadesSchemaId132 + StringConstants.XmlAttributeEndTag;
                dsReference132 += StringConstants.XmlReferenceTransforms;
                dsReference132 = dsReference132 + StringConstants.XmlDigestMethodStart + this.digestAlgUri
                    + StringConstants.XmlDigestValueStart + xadesDataHashValue132 + StringConstants.XmlReferenceEnd;
            }

            // Dodavanje novog objekta u niz objekata
            this.dsObjects.Add(xadesData);
            // Within each list index 0 holds the 1.x variant and index 1 the 1.3.2 variant, so
            // callers can pair entries across lists by index.
            this.dsObjects.Add(xadesData132);

            // Dodavanje novog manifesta u niz manifesta
            if (envelopeVersion != StringConstants.XmlEnvelopeNamespace132)
            {
                // Under the 1.3.2 envelope DSManifests stays empty while the other three lists
                // still get two entries each.
                this.dsManifests.Add(xadesSchemaLocation);
                this.dsManifests.Add(xadesSchemaLocation132);
            }

            this.xadesDataObjectFormats.Add(xadesObjectsVersion);
            this.xadesDataObjectFormats.Add(xadesObjectsVersion132);

            // Dodavanje nove reference u niz referenci
            this.dsReferences.Add(dsReference);
            this.dsReferences.Add(dsReference132);

            // Logging runs last; an exception here reaches ProcessData's handler after all lists
            // are already filled.
            this.LogCreatedElements(
                xadesDataHashValue, xadesDataHashValue132, xadesXSDHashValue, xadesXSLHashValue);
        }

        // Metoda koja loguje sve kreirane elemente xml dokumenta
        private void LogCreatedElements(string sha1DataSourceXml132Object,
            string sha1XmlSchemeSourceXml132Object, string sha1XsdContent, string sha1XslContent)
        {
            // Receives the first object's digest, the 1.3.2 object's digest, then the XSD and XSL
            // digests; the 1.3.2 object's digest is logged under the first reference and the first
            // object's digest under the second.
            string manifestLog = StringConstants.LogManifestElement + this.xmlData.ObjectId + Environment.NewLine;
            manifestLog = manifestLog + LabelFormatter.GetLogForString(StringConstants.LogFirstReference) + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogIndent
                + LabelFormatter.GetLogForString(StringConstants.LogReferenceURIAttribute)
                + StringConstants.LogReferenceURIValue + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogIndent
                + LabelFormatter.GetLogForString(StringConstants.LogReferenceAttributeLogMethod)
                + StringConstants.LogReferenceAttributeValue + this.digestAlgUri + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogIndent
                + LabelFormatter.GetLogForString(StringConstants.LogReferenceAttributeDigestValue)
                + StringConstants.LogReferenceAttributeValue + sha1XmlSchemeSourceXml132Object + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogIndent
                + LabelFormatter.GetLogForString(StringConstants.LogReferenceSigProps) + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogNestedIndent
                + LabelFormatter.GetLogForString(StringConstants.LogXMLSchemaLocation)
                + this.xmlData.XsdReference + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogNestedIndent
                + LabelFormatter.GetLogForString(StringConstants.LogSchemaReferenceURIAttribute)
                + StringConstants.LogReferenceURIValue + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogNestedIndent
                + LabelFormatter.GetLogForString(StringConstants.LogSchemaReferenceLogMethod)
                + StringConstants.LogReferenceAttributeValue + this.digestAlgUri + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogNestedIndent
                + LabelFormatter.GetLogForString(StringConstants.LogSchemaReferenceDigestValue)
                + StringConstants.LogReferenceAttributeValue + sha1XsdContent + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogIndent
                + LabelFormatter.GetLogForString(StringConstants.LogReferenceTransformProps) + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogNestedIndent
                + LabelFormatter.GetLogForString(StringConstants.LogXMLXSLTransformLocation)
                + this.xmlData.XslReference + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogNestedIndent
                + LabelFormatter.GetLogForString(StringConstants.LogTransformReferenceURIAttribute)
                + StringConstants.LogReferenceURIValue + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogNestedIndent
                + LabelFormatter.GetLogForString(StringConstants.LogTransformReferenceLogMethod)
                + StringConstants.LogReferenceAttributeValue + this.digestAlgUri + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogNestedIndent
                + LabelFormatter.GetLogForString(StringConstants.LogTransformReferenceDigestValue)
                + StringConstants.LogReferenceAttributeValue + sha1XslContent + Environment.NewLine;
            manifestLog = manifestLog + LabelFormatter.GetLogForString(StringConstants.LogSecondReference) + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogIndent
                + LabelFormatter.GetLogForString(StringConstants.LogSecondReferenceURIAttribute)
                + StringConstants.LogReferenceURIValue + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogIndent
                + LabelFormatter.GetLogForString(StringConstants.LogSecondReferenceLogMethod)
                + StringConstants.LogReferenceAttributeValue + this.digestAlgUri + Environment.NewLine;
            manifestLog = manifestLog + StringConstants.LogIndent
                + LabelFormatter.GetLogForString(StringConstants.LogSecondReferenceDigestValue)
                + StringConstants.LogReferenceAttributeValue + sha1DataSourceXml132Object + Environment.NewLine;
            // Each source is parsed again and logged through OuterXml, so the log shows the parsed
            // form rather than the raw input text.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(this.xmlData.SourceXml);
            manifestLog = manifestLog + StringConstants.LogXMLManifstExampleSource + xmlDoc.OuterXml + Environment.NewLine;
            xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(this.xmlData.SourceXsd);
            manifestLog = manifestLog + StringConstants.LogXMLManifstExampleSchema + xmlDoc.OuterXml + Environment.NewLine;
            xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(this.xmlData.SourceXsl);
            manifestLog = manifestLog + StringConstants.LogXMLManifstExampleStyle + xmlDoc.OuterXml + Environment.NewLine;
            // The whole summary goes out in one Info call.
            logger.Info(manifestLog);
        }

        // ...wait for async stuff to complete...
        private void NavigateToHtmlTaskMethod(Task v)
        {
            // Marshal to main thread
            Dispatcher.Invoke((Action)delegate ()
            {
                // Dispatcher.Invoke blocks the continuation's thread until this body has run on
                // the UI thread, where CoreWebView2 is accessed; if initialization produced no
                // CoreWebView2, the first access throws and is logged below.
                try
                {
                    // Allow all resource requests only for local files
                    try
                    {
                        // Filter failures are swallowed so the settings and navigation below still
                        // run.
                        this.webView.CoreWebView2.AddWebResourceRequestedFilter(
                            "xades-wv2res://*",
                            CoreWebView2WebResourceContext.All,
                            CoreWebView2WebResourceRequestSourceKinds.All);
                    }
                    catch
                    {
                    }

                    // Accelerator keys, context menus and DevTools are turned off, and the light
                    // color scheme is set, before any content loads.
                    this.webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    this.webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    this.webView.CoreWebView2.Settings.AreDevToolsEnabled = false;
                    this.webView.CoreWebView2.Profile.PreferredColorScheme = CoreWebView2PreferredColorScheme.Light;

                    // Loads the transformed HTML, which ContainsScript has already passed.
                    this.webView.NavigateToString(this.xslHtml);
                    logger.Info("WebViewer.NavigateToString");
                }
                catch (Exception ex)
                {
                    logger.Error("NavigateToHtmlTaskMethod: " + ex.ToString());
                }
            });
        }

        // Metoda koja inicijalizuje WebBrowser objekat i ucitava html sadrzaj
        private void InitializeWebBrowser()
        {
            try
            {
                logger.Info("bla1");
                // Kreiranje WebBrowser instance i zamena sadrzaja webViewHost objekta
                this.browser = new System.Windows.Controls.WebBrowser();
                this.browser.AllowDrop = false;
                this.webViewHost.Child = null;
                this.webViewHost.Child = this.browser;

                // Ucitavanje sadrzaja htmlBuffer stringa u objekat WebBrowser (browser)
                this.browser.NavigateToString(this.xslHtml);
            }
            catch (Exception ex)
            {
                // Logged and rethrown: LoadWebView turns the exception into errMsg, while a call
                // from InitializeCoreWebView2Async faults the initialization task.
                logger.Error("InitializeWebBrowser: " + ex.ToString());
                throw ex;
            }
        }
    }
}
