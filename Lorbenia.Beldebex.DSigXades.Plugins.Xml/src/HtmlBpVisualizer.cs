/*
 * Validates an XML object against its XSD, renders it through its XSLT into an embedded browser,
 * and builds the signing fragments that describe it. ProcessData is the entry point. It checks
 * that all three inputs parse, compares the XML root namespace with the schema's target namespace,
 * and validates against the schema. It then transforms, rejects HTML with certain tags or
 * attributes, shows the page, and calls createObjects. createObjects hashes the XSD, XSLT and data
 * container, writes one DataObjectFormat and one Reference, then calls prepareVerificationData,
 * which fills the texts for the two button dialogs. Failures come back as false plus ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using Lorbenia.Beldebex.DSigXades.Plugins.Utils;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// Holds the results of the last ProcessData call. Each call clears objectData and both lists,
    /// and a successful run adds exactly one entry to each list.
    /// </summary>
    internal class HtmlBpVisualizer : UserControl
    {
        /// <summary>
        /// Set by the failing paths of ProcessData. The validation handler appends one line per
        /// error to whatever it already holds.
        /// </summary>
        string errorMessage = "";
        /// <summary>
        /// Reset to true just before schema validation and cleared by the event handler on any
        /// error-severity event.
        /// </summary>
        bool validationResult;

        /// <summary>
        /// Texts for the verification-data dialog. They are filled by prepareVerificationData, so
        /// they stay empty until a ProcessData call gets through createObjects.
        /// </summary>
        string vdSigParams = "";
        string vdXsd = "";
        string vdXsl = "";

        /// <summary>
        /// Texts for the XML-data dialog, filled by prepareVerificationData at the same point as
        /// the vd fields.
        /// </summary>
        string xdSigParams = "";
        string xdXml = "";

        /// <summary>
        /// URI form of digestAlg, written into ds:DigestMethod and into every digest line of the
        /// dialog texts.
        /// </summary>
        string digestAlgUri = "";

        XmlBpObject data;
        Core.DigestAlgs digestAlg;

        /// <summary>
        /// UTF-8 bytes of the data container XML whose digest goes into ds:Reference. It is null
        /// after a call that failed before createObjects finished.
        /// </summary>
        byte[] objectData;
        public byte[] ObjectData
        {
            get { return objectData; }
        }

        /// <summary>
        /// Cleared at the start of ProcessData and given one DataObjectFormat string by
        /// createObjects.
        /// </summary>
        List<string> xadesDataObjectFormats = new List<string>();
        public List<string> XadesDataObjectFormats
        {
            get { return xadesDataObjectFormats; }
        }

        /// <summary>
        /// Cleared at the start of ProcessData and given one ds:Reference string by createObjects,
        /// whose refId pairs it with the DataObjectFormat entry.
        /// </summary>
        List<string> dsReferences = new List<string>();
        public List<string> DSReferences
        {
            get { return dsReferences; }
        }

        /// <summary>
        /// The same value that createObjects writes into xades:MimeType.
        /// </summary>
        public string MimeType
        {
            get { return XmlDataContainer.MimeType; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        private System.ComponentModel.IContainer components;
        private ToolTip ttXmlVisualizer;
        private Button btnXmlData;
        private Button btnVerificationData;
        private Panel pnlPdf;
        private Label lblDataDescription;
        private WebBrowser webBrowser;

        public HtmlBpVisualizer()
        {
            InitializeComponent();
            setText();
        }

        ~HtmlBpVisualizer()
        {
            if (webBrowser != null)
            {
                webBrowser.Dispose();
                webBrowser = null;
            }
        }

        /// <summary>
        /// The dialog title uses ObjectDescription, or ObjectId when that is blank, the same rule
        /// as the label in ProcessData. This reads data, so ProcessData must have run before a
        /// click.
        /// </summary>
        private void btnVerificationData_Click(object sender, EventArgs e)
        {
            string verDataDesc = data.ObjectDescription;
            if (string.IsNullOrWhiteSpace(verDataDesc))
                verDataDesc = data.ObjectId;
            frmValidationData frmValidationData = new frmValidationData(vdSigParams, vdXsd, vdXsl, LanguageReader.GetString("HtmlVisualizer.Code.VerificationData") + " " + verDataDesc);
            frmValidationData.ShowDialog();
        }

        /// <summary>
        /// Passes ObjectDescription as it is, even when blank, unlike the verification dialog.
        /// </summary>
        private void btnXmlData_Click(object sender, EventArgs e)
        {
            frmXmlData frmXmlData = new frmXmlData(xdSigParams, xdXml, data.ObjectDescription);
            frmXmlData.ShowDialog();
        }

        /// <summary>
        /// Returns true only when every stage succeeds. On false, ErrorMessage carries a tagged
        /// message and the outputs may be partly reset.
        /// </summary>
        public bool ProcessData(XmlBpObject data, Core.DigestAlgs digestAlg)
        {
            this.digestAlg = digestAlg;
            digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);
            
            this.data = data;
            if (!string.IsNullOrWhiteSpace(this.data.ObjectDescription))
            {
                lblDataDescription.Text = this.data.ObjectDescription;
            }
            else
            {
                lblDataDescription.Text = this.data.ObjectId;
            }
            objectData = null;
            xadesDataObjectFormats.Clear();
            dsReferences.Clear();
            // Keeps the XML root namespace for the later comparison with the schema's target
            // namespace.
            string opParName = null;
            // Names the input being parsed, so the first error message says which of the three
            // strings failed. It is advanced before each LoadXml.
            string readedP = "sourceXml";
            XmlDocument xmlDocument;
            // This block only checks that each string is well-formed. The parsed documents are
            // thrown away.
            try
            {
                xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(data.XdcXMLData);
                opParName = xmlDocument.DocumentElement.NamespaceURI;

                readedP = "sourceXsd";
                xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(data.XdcUsedXSD);

                readedP = "sourceXsl";
                xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(data.XdcUsedXSLT);
            }
            catch (Exception exc)
            {
                errorMessage = "XmlVisualizer.ProcessData 1: " + readedP + " is incorrect xml document. Error=" + exc.ToString();
                return false;
            }
            try
            {
                validationResult = true;

                

                // Each reader parses its string as an element fragment with whitespace
                // normalization on.
                XmlTextReader source1Data = new XmlTextReader(data.XdcXMLData, XmlNodeType.Element, null);
                source1Data.Normalization = true;

                XmlTextReader source2Data = new XmlTextReader(data.XdcUsedXSD, XmlNodeType.Element, null);
                source2Data.Normalization = true;

                XmlTextReader source3Data = new XmlTextReader(data.XdcUsedXSLT, XmlNodeType.Element, null);
                source3Data.Normalization = true;

                XmlSchema schema = XmlSchema.Read(source2Data, null);

                //test if XSD schema namespace equals xml document namespace
                if (string.Format("{0}", opParName) != string.Format("{0}", schema.TargetNamespace))
                {
                    // Both namespaces went through string.Format, which turns null into an empty
                    // string. A root without xmlns therefore matches a schema without
                    // targetNamespace, and in that case the check passes.
                    errorMessage = "XmlBpVisualizer.ProcessData 4: Different namespaces: XML document namespace '" + opParName + "' != XSD schema namespace '" + schema.TargetNamespace + "'";
                    return false;
                }

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                settings.ValidationEventHandler += new ValidationEventHandler(settings_ValidationEventHandler);
                // With no resolver on the schema set, external schema locations are not fetched.
                settings.Schemas.XmlResolver = null;
                settings.Schemas.Add(schema);
                XmlReader validationReaderProcessing = XmlReader.Create(source1Data, settings);
                using (validationReaderProcessing)
                {
                    // Reading to the end is what drives validation. Schema errors arrive through
                    // settings_ValidationEventHandler instead of stopping the loop.
                    while (validationReaderProcessing.Read()) { }
                }
                if (!validationResult)
                {
                    errorMessage = "HtmlVisualizer.ProcessData 5: validation error. " + Environment.NewLine + data.ToString() + Environment.NewLine + errorMessage;
                    return false;
                }

                // Runs only after validation succeeds, so the stylesheet is always applied to
                // schema-valid XML.
                string decodedData = this.transform(data.XdcUsedXSLT, data.XdcXMLData);

                //check for valid html
                //applet, object, script, iframe, link, embed; event handlers, javascript: links
                if (!this.checkForValidHtml(decodedData, out errorMessage))
                {
                    // checkForValidHtml has already written its message into errorMessage through
                    // the out parameter.
                    return false;
                }

                // The browser is configured before the HTML is assigned. createObjects runs after
                // the page text is set, so an exception there still leaves the page shown while
                // the method returns false.
                webBrowser.AllowNavigation = false;
                webBrowser.AllowWebBrowserDrop = false;
                webBrowser.ScriptErrorsSuppressed = true;
                webBrowser.ScrollBarsEnabled = true;
                webBrowser.WebBrowserShortcutsEnabled = false;
                webBrowser.IsWebBrowserContextMenuEnabled = false;
                webBrowser.DocumentText = decodedData;
                createObjects();
            }
            catch (Exception exc)
            {
                // Any exception from validation, transform, display or createObjects ends up here
                // as a false result.
                errorMessage = "HtmlVisualizer.ProcessData 100: " + exc.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only error severity changes the result. Warnings, reported because of
        /// ReportValidationWarnings, pass through without effect.
        /// </summary>
        void settings_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            if (e.Severity == XmlSeverityType.Error)
            {
                validationResult = false;
                errorMessage += e.Message + Environment.NewLine;
            }
        }

        /// <summary>
        /// XsltSettings(false, false) turns off the document() function and embedded script. The
        /// null resolver leaves external stylesheet references unresolved.
        /// </summary>
        string transform(string xslt, string xml)
        {
            if (String.IsNullOrEmpty(xslt))
                throw new System.ArgumentNullException("xslt is null or empty.");

            if (String.IsNullOrEmpty(xml))
                throw new System.ArgumentNullException("xml is null or empty.");

            // Set Ignore for DtdProcessing Property on xslDoc to handle HTML encoded characters
            XmlReaderSettings xslSettings = new XmlReaderSettings();
            // Ignore skips a DOCTYPE in the stylesheet, where the default setting would throw on
            // it.
            xslSettings.DtdProcessing = DtdProcessing.Ignore;

            XmlReader xslReader = XmlReader.Create(new StringReader(xslt), xslSettings);
            XslCompiledTransform xslDoc = new XslCompiledTransform();
            xslDoc.Load(xslReader, new XsltSettings(false, false), null);

            // create xpathdocument and stringbuilder
            XPathDocument xmlDoc = new XPathDocument(new StringReader(xml));

            StringBuilder builder = new StringBuilder();
            TextWriter writer = new StringWriter(builder);

            // transform and save output to stringbuilder.
            xslDoc.Transform(xmlDoc, null, writer);

            return builder.ToString();
        }

        /// <summary>
        /// Returns true only when none of the six tag names is found and neither regex matches.
        /// Each loop returns on its first hit, so it acts as an if. A fresh parser over the whole
        /// text is made for each tag, so the checks do not depend on one another.
        /// </summary>
        bool checkForValidHtml(string transformedData, out string errMsg)
        {
            errMsg = "";
            //applet, object, script, iframe, link, embed; event handlers, javascript: links
            HtmlTag ht;
            HtmlParser p = new HtmlParser(transformedData);
            while (p.ParseNext("applet", out ht))
            {
                errMsg = "HtmlVisualizer.checkForValidHtml 1: transformedData contains applet tag.";
                return false;
            }

            p = new HtmlParser(transformedData);
            while (p.ParseNext("object", out ht))
            {
                errMsg = "HtmlVisualizer.checkForValidHtml 2: transformedData contains object tag.";
                return false;
            }

            p = new HtmlParser(transformedData);
            while (p.ParseNext("script", out ht))
            {
                errMsg = "HtmlVisualizer.checkForValidHtml 3: transformedData contains script tag.";
                return false;
            }

            p = new HtmlParser(transformedData);
            while (p.ParseNext("iframe", out ht))
            {
                errMsg = "HtmlVisualizer.checkForValidHtml 4: transformedData contains iframe tag.";
                return false;
            }

            p = new HtmlParser(transformedData);
            while (p.ParseNext("link", out ht))
            {
                errMsg = "HtmlVisualizer.checkForValidHtml 5: transformedData contains link tag.";
                return false;
            }

            p = new HtmlParser(transformedData);
            while (p.ParseNext("embed", out ht))
            {
                errMsg = "HtmlVisualizer.checkForValidHtml 6: transformedData contains embed tag.";
                return false;
            }

            // The first pattern finds an attribute named on plus letters inside an opening tag, as
            // in <img src=x onerror=...>. The second finds an attribute value that starts with
            // javascript: after an optional quote and spaces, as in <a href=" javascript:...">.
            // Both ignore case.
            if (Regex.IsMatch(transformedData, @"<[a-zA-Z][^>]*\son[a-zA-Z]+\s*=", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(transformedData, @"<[a-zA-Z][^>]*=\s*[""']?\s*javascript\s*:", RegexOptions.IgnoreCase))
            {
                errMsg = "HtmlVisualizer.checkForValidHtml 7: transformedData contains event handler attribute or javascript url.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the signing fragments for data and stores them in the outputs. It needs data and
        /// digestAlg set by ProcessData.
        /// </summary>
        void createObjects()
        {
            string xmlDataObjectFormat = "";
            string dsReference = "";

            // A fresh GUID on each call. DataObjectFormat points to it as "#"+refId, and
            // ds:Reference carries it as its Id, which links the two fragments.
            string refId = string.Format("Reference_{0}", Guid.NewGuid().ToString());

            //Calculate hashes
            string hashXsd = Core.ComputeDigest(Core.Canonicalize(data.XdcUsedXSD), digestAlg);
            // The XSD and XSLT hashes are built into a new container and shown again in the
            // verification text.
            string hashXsl = Core.ComputeDigest(Core.Canonicalize(data.XdcUsedXSLT), digestAlg);

            string xdcXml;
            string hashXmlDataContainer;
            // With no prebuilt container, one is assembled from the object fields. Otherwise the
            // Base64 text is decoded as UTF-8. Only the digest input goes through Tools.RemoveBOM,
            // while objectData takes xdcXml as decoded.
            if (string.IsNullOrWhiteSpace(data.XdcXDCB64))
            {
                XmlDataContainer sigXmlDataContainer = new XmlDataContainer(data.XdcXMLData, data.XdcIdentifier, data.XdcVersion, 
                    data.XdcUsedXSD, data.XsdReferenceURI, 
                    "http://www.w3.org/TR/2001/REC-xml-c14n-20010315", Core.GetDigestAlgOid(this.digestAlg), hashXsd,
                    data.XdcUsedXSLT, data.XslReferenceURI, 
                    "http://www.w3.org/TR/2001/REC-xml-c14n-20010315", Core.GetDigestAlgOid(this.digestAlg), hashXsl,
                    data.XslMediaDestinationTypeDescription, data.XslXSLTLanguage, data.XslTargetEnvironment,
                    data.XdcIncludeRefs, data.XdcNamespaceURI);
                
                xdcXml = sigXmlDataContainer.GetXmlDataContainer();
                hashXmlDataContainer = Core.ComputeDigest(Core.Canonicalize(xdcXml), digestAlg); 
            }
            else
            {
                xdcXml = Encoding.UTF8.GetString(Convert.FromBase64String(data.XdcXDCB64));
                hashXmlDataContainer = Core.ComputeDigest(Core.Canonicalize(Tools.RemoveBOM(xdcXml)), digestAlg);
            }

            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);

            // Fragments are written with literal prefixed element names and no namespace
            // declarations.
            xmlWriter.WriteStartElement("xades:DataObjectFormat");
            xmlWriter.WriteAttributeString("ObjectReference", "#" + refId);

            // Description and ObjectIdentifier are written only when non-blank. MimeType is always
            // written.
            if (!string.IsNullOrWhiteSpace(data.ObjectDescription))
            {
                xmlWriter.WriteElementString("xades:Description", data.ObjectDescription);
            }
            if (!string.IsNullOrWhiteSpace(data.ObjectFormatIdentifier))
            {
                xmlWriter.WriteStartElement("xades:ObjectIdentifier");
                xmlWriter.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteElementString("xades:MimeType", XmlDataContainer.MimeType);

            xmlWriter.WriteEndElement();

            // Closing flushes the writer into stringWriter before its text is taken.
            xmlWriter.Close();
            xmlDataObjectFormat = stringWriter.ToString();

            stringWriter = new StringWriter();
            xmlWriter = new XmlTextWriter(stringWriter);
            xmlWriter.WriteStartElement("ds:Reference");
            xmlWriter.WriteAttributeString("Id", refId);

            // The URI attribute is the URI-encoded ObjectId, with no leading "#".
            string escapedObjId = Core.UriEncode(data.ObjectId);
            xmlWriter.WriteAttributeString("URI", escapedObjId); 

            // A single transform is declared, with the same canonicalization URI that is named for
            // the XSD and XSLT hashes.
            xmlWriter.WriteStartElement("ds:Transforms");
            xmlWriter.WriteStartElement("ds:Transform");
            xmlWriter.WriteAttributeString("Algorithm", "http://www.w3.org/TR/2001/REC-xml-c14n-20010315");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("ds:DigestMethod");
            xmlWriter.WriteAttributeString("Algorithm", digestAlgUri);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteElementString("ds:DigestValue", hashXmlDataContainer);

            xmlWriter.WriteEndElement();

            xmlWriter.Close();
            dsReference = stringWriter.ToString();
            // The outputs are set only here, after both fragments are complete, so an exception
            // above leaves them empty.
            objectData = Encoding.UTF8.GetBytes(xdcXml);
            xadesDataObjectFormats.Add(xmlDataObjectFormat);
            dsReferences.Add(dsReference);

            // Runs last so the dialogs show the same hashes that went into the fragments.
            prepareVerificationData(hashXmlDataContainer, hashXsd, hashXsl);
        }

        /// <summary>
        /// Builds localized, indented text for the two dialogs. The container hash appears both as
        /// the verification digest and as the signed XML document digest.
        /// </summary>
        void prepareVerificationData(string hashDataXmlObject, string hashXsd, string hashXsl)
        {
            vdSigParams = LanguageReader.GetString("HtmlVisualizer.Code.VerifData.VerificationData") + Environment.NewLine;
            vdSigParams += "  " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.TransformAlgId") + " http://www.w3.org/TR/2001/REC-xml-c14n-20010315" + Environment.NewLine;
            vdSigParams += "  " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.DigestAlgId") + " " + digestAlgUri + Environment.NewLine;
            vdSigParams += "  " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.DigestValue") + " " + hashDataXmlObject + Environment.NewLine;

            vdSigParams += "  " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.Xsd") + Environment.NewLine;
            vdSigParams += "    " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.XsdReference") + data.XsdReferenceURI + Environment.NewLine;
            vdSigParams += "    " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.XsdTransformAlgId") + " http://www.w3.org/TR/2001/REC-xml-c14n-20010315" + Environment.NewLine;
            vdSigParams += "    " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.XsdDigestAlgId") + " " + digestAlgUri + Environment.NewLine;
            vdSigParams += "    " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.XsdDigestValue") + " " + hashXsd + Environment.NewLine;

            vdSigParams += "  " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.Xsl") + Environment.NewLine;
            vdSigParams += "    " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.XslReference") + data.XslReferenceURI + Environment.NewLine;
            vdSigParams += "    " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.XslTransformAlgId") + " http://www.w3.org/TR/2001/REC-xml-c14n-20010315" + Environment.NewLine;
            vdSigParams += "    " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.XslDigestAlgId") + " " + digestAlgUri +  Environment.NewLine;
            vdSigParams += "    " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.XslDigestValue") + " " + hashXsl + Environment.NewLine;

            xdSigParams = LanguageReader.GetString("HtmlVisualizer.Code.VerifData.SignedXmlDocument") + Environment.NewLine;
            xdSigParams += "  " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.XmlTransformAlgId") + " http://www.w3.org/TR/2001/REC-xml-c14n-20010315" + Environment.NewLine;
            xdSigParams += "  " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.XmlDigestAlgId") + " " + digestAlgUri +  Environment.NewLine;
            xdSigParams += "  " + LanguageReader.GetString("HtmlVisualizer.Code.VerifData.XmlDigestValue") + " " + hashDataXmlObject + Environment.NewLine;


            // Reloading through XmlDocument and taking OuterXml gives the dialogs a re-serialized
            // copy rather than the raw input text.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(data.XdcXMLData);
            xdXml = xmlDocument.OuterXml;

            xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(data.XdcUsedXSD);
            vdXsd = xmlDocument.OuterXml;

            xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(data.XdcUsedXSLT);
            vdXsl = xmlDocument.OuterXml;
        }

        /// <summary>
        /// Replaces the designer texts and tooltips with localized strings. The constructor calls
        /// it after InitializeComponent, because the controls must exist first.
        /// </summary>
        void setText()
        {
            btnVerificationData.Text = LanguageReader.GetString("HtmlVisualizer.btnVerificationData.Text");
            ttXmlVisualizer.SetToolTip(btnVerificationData, LanguageReader.GetString("HtmlVisualizer.btnVerificationData.ToolTip"));

            btnXmlData.Text = LanguageReader.GetString("HtmlVisualizer.btnXmlData.Text");
            ttXmlVisualizer.SetToolTip(btnXmlData, LanguageReader.GetString("HtmlVisualizer.btnXmlData.ToolTip"));
        }

        /// <summary>
        /// Only the components container, which owns the tooltip, is disposed here. Child controls,
        /// including the browser in pnlPdf, are disposed by base.Dispose through the control tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the browser fills pnlPdf, the buttons are anchored bottom-right, and
        /// the label sits at the top. The hard-coded texts are overwritten by setText.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ttXmlVisualizer = new ToolTip(this.components);
            this.btnXmlData = new Button();
            this.btnVerificationData = new Button();
            this.pnlPdf = new Panel();
            this.webBrowser = new WebBrowser();
            this.lblDataDescription = new Label();
            this.pnlPdf.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnXmlData
            // 
            this.btnXmlData.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnXmlData.Location = new Point(265, 211);
            this.btnXmlData.Name = "btnXmlData";
            this.btnXmlData.Size = new Size(75, 23);
            this.btnXmlData.TabIndex = 10;
            this.btnXmlData.Text = "Xml dáta";
            this.ttXmlVisualizer.SetToolTip(this.btnXmlData, "Zobraziť xml dáta vstupného dokumentu.");
            this.btnXmlData.UseVisualStyleBackColor = true;
            this.btnXmlData.Click += new EventHandler(this.btnXmlData_Click);
            // 
            // btnVerificationData
            // 
            this.btnVerificationData.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnVerificationData.Location = new Point(344, 211);
            this.btnVerificationData.Name = "btnVerificationData";
            this.btnVerificationData.Size = new Size(109, 23);
            this.btnVerificationData.TabIndex = 11;
            this.btnVerificationData.Text = "Verifikačné dáta";
            this.ttXmlVisualizer.SetToolTip(this.btnVerificationData, "Zobraziť verifikačné dáta vstupného dokumentu.");
            this.btnVerificationData.UseVisualStyleBackColor = true;
            this.btnVerificationData.Click += new EventHandler(this.btnVerificationData_Click);
            // 
            // pnlPdf
            // 
            this.pnlPdf.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.pnlPdf.Controls.Add(this.webBrowser);
            this.pnlPdf.Location = new Point(3, 22);
            this.pnlPdf.Name = "pnlPdf";
            this.pnlPdf.Size = new Size(450, 183);
            this.pnlPdf.TabIndex = 13;
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.Location = new Point(0, 0);
            this.webBrowser.MinimumSize = new Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new Size(450, 183);
            this.webBrowser.TabIndex = 0;
            // 
            // lblDataDescription
            // 
            this.lblDataDescription.AutoSize = true;
            this.lblDataDescription.Location = new Point(3, 3);
            this.lblDataDescription.Name = "lblDataDescription";
            this.lblDataDescription.Size = new Size(81, 13);
            this.lblDataDescription.TabIndex = 12;
            this.lblDataDescription.Text = "dataDescription";
            // 
            // HtmlVisualizer
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlPdf);
            this.Controls.Add(this.btnXmlData);
            this.Controls.Add(this.lblDataDescription);
            this.Controls.Add(this.btnVerificationData);
            this.Name = "HtmlVisualizer";
            this.Size = new Size(456, 237);
            this.pnlPdf.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
