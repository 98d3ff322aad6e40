/*
 * Validates an XmlBP object's XML against its XSD schema, transforms it with its XSLT, shows the
 * result read-only, and builds the XAdES signing pieces for it. Callers must run ProcessData
 * first: it checks that all three documents are well-formed and that the XML and schema namespaces
 * match, then validates, transforms and checks the output. Only after all of that succeeds does
 * createObjects build or decode the XML data container, digest it, and emit one
 * xades:DataObjectFormat and one ds:Reference fragment plus the bytes to sign. It then calls
 * prepareVerificationData, which fills the strings the two dialog buttons show. ProcessData and
 * the schema validation handler share validationResult and errorMessage, and the button handlers
 * read fields set by ProcessData.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.IO;

using Lorbenia.Beldebex.DSigXades.Plugins.Utils;
using Lorbenia.Beldebex.DSigXades;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// Predstavuje XmlBP vizualizer
    /// </summary>
    internal class XmlBpVisualizer : UserControl
    {
        // Indikátor správnosti validácie dát
        private bool validationResult;

        // Chybová správa
        private string errorMessage = "";
        /// <summary>
        /// Read this when ProcessData returns false; settings_ValidationEventHandler appends schema
        /// errors to the same field during validation.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
        }

        // Odkazy
        private XmlBpObject data;
        /// <summary>
        /// The chosen digest algorithm, used for every hash in createObjects; digestAlgUri is
        /// derived from it in ProcessData.
        /// </summary>
        private Core.DigestAlgs digestAlg;

        // Data na podpisovanie alebo na overenie podpisu
        private byte[] objectData;
        /// <summary>
        /// UTF-8 bytes of the XML data container, set at the end of createObjects; ProcessData sets
        /// it to null first, so it stays null when ProcessData fails.
        /// </summary>
        public byte[] ObjectData
        {
            get
            {
                return this.objectData;
            }
        }

        // Data na overenie pre dialógové okno "Verifikačné dáta"
        private string vdSigParams = "";
        /// <summary>
        /// vdXsd and vdXsl get the re-serialized schema and stylesheet text from
        /// prepareVerificationData.
        /// </summary>
        private string vdXsd = "";
        private string vdXsl = "";

        // Data na overenie transformácie pre dialógové okno "Xml dáta"
        private string xdSigParams = "";
        /// <summary>
        /// Re-serialized source XML for the "Xml data" dialog, set in prepareVerificationData.
        /// </summary>
        private string xdXml = "";

        // Identifikátor hašovacieho algoritmu
        private string digestAlgUri = "";

        // Zoznam nezakódovaných <xades:DataObjectFormat> dátových elementov
        private List<string> xadesDataObjectFormats = new List<string>();
        /// <summary>
        /// Returns the list itself, so callers see it cleared and refilled by each ProcessData
        /// call.
        /// </summary>
        public List<string> XadesDataObjectFormats
        {
            get
            {
                return this.xadesDataObjectFormats;
            }
        }

        // Zoznam nezakódovaných <ds:Reference> dátových elementov
        private List<string> dsReferences = new List<string>();
        public List<string> DSReferences
        {
            get
            {
                return this.dsReferences;
            }
        }

        /// <summary>
        /// Delegates to the static value on XmlDataContainer, the same value written into
        /// xades:MimeType.
        /// </summary>
        public string MimeType { get { return XmlDataContainer.MimeType; } }

        // Ovládacie prvky
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox tbData;
        private System.Windows.Forms.CheckBox cbWrapData;
        private System.Windows.Forms.Button btnVerificationData;
        private System.Windows.Forms.Label lblDataDescription;
        private System.Windows.Forms.Button btnXmlData;
        private System.Windows.Forms.ToolTip ttXmlVisualizer;

        // Konštruktor
        public XmlBpVisualizer()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because it replaces the designer's fixed texts with
            // LanguageReader strings; a missing key makes GetString throw, and that aborts
            // construction.
            this.setText();
            // Calls the handler directly so tbData.WordWrap matches the checkbox's initial
            // unchecked state; the CheckedChanged event does not fire for that initial state.
            this.cbWrapData_CheckedChanged(null, null);
        }

        // Kliknutie na zalamovanie
        private void cbWrapData_CheckedChanged(object sender, System.EventArgs e)
        {
            this.tbData.WordWrap = this.cbWrapData.Checked;
        }

        // Kliknutie na overenie dát
        private void btnVerificationData_Click(object sender, EventArgs e)
        {
            // Uses the data field set by ProcessData, so this handler needs a prior ProcessData
            // call; a blank description falls back to ObjectId.
            string objDescription = data.ObjectDescription;
            if (string.IsNullOrWhiteSpace(objDescription))
            {
                objDescription = data.ObjectId;
            }

            // The dialog gets the parameter text, schema and stylesheet prepared in
            // prepareVerificationData, plus a localized title.
            frmValidationData frm = new frmValidationData(this.vdSigParams, this.vdXsd, this.vdXsl, LanguageReader.GetString("XmlVisualizer.Code.VerificationData") + " " + objDescription);
            frm.ShowDialog();
        }

        // Kliknutie na xml dáta
        private void btnXmlData_Click(object sender, EventArgs e)
        {
            // Passes the signed-document parameters and the re-serialized source XML; these stay
            // empty until a successful ProcessData.
            frmXmlData frm = new frmXmlData(this.xdSigParams, this.xdXml, this.data.ObjectDescription);
            frm.ShowDialog();
        }

        // Spracovanie údajov
        public bool ProcessData(XmlBpObject data, Core.DigestAlgs digestAlg)
        {
            this.digestAlg = digestAlg;
            // Resolved once here and reused in the ds:Reference and the verification texts.
            this.digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);
            this.data = data;

            // Shows the description, or ObjectId when the description is blank or whitespace.
            if (!string.IsNullOrWhiteSpace(this.data.ObjectDescription))
            {
                lblDataDescription.Text = this.data.ObjectDescription;
            }
            else
            {
                lblDataDescription.Text = this.data.ObjectId;
            }

            // zmazanie objectData
            objectData = null;
            // zmazanie zoznamu nezakódovaných <xades:DataObjectFormat> dátových elementov
            this.xadesDataObjectFormats.Clear();
            // zmazanie zoznamu nezakódovaných <ds:Reference> dátových elementov
            this.dsReferences.Clear();

            // overenie korektnosti formy xml, xsd a xsl dokumentov
            string targetNS = null;
            // Records which document is being parsed, so the catch can name the failing one; for
            // example, a malformed XSD leaves "sourceXsd" in the message.
            string testName = "sourceXml";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(data.XdcXMLData);
                // Keeps the root namespace of the XML for the comparison with the schema's target
                // namespace.
                targetNS = doc.DocumentElement.NamespaceURI;

                testName = "sourceXsd";
                doc = new XmlDocument();
                doc.LoadXml(data.XdcUsedXSD);

                testName = "sourceXsl";
                doc = new XmlDocument();
                doc.LoadXml(data.XdcUsedXSLT);
            }
            catch (Exception ex)
            {
                this.errorMessage = "XmlVisualizer.ProcessData 1: " + testName + " is incorrect xml document. Error=" + ex.ToString();
                return false;
            }

            // Every failure after this point, other than the ones checked explicitly, ends up in
            // the catch with code 100.
            try
            {
                // príprava objektov pre validáciu a transformáciu
                this.validationResult = true;   // predvolený stav je "validné"

                // zdroj xml dokument
                System.Xml.XmlTextReader xmlSource = new System.Xml.XmlTextReader(data.XdcXMLData, XmlNodeType.Element, null);
                // This constructor form parses the string as an element fragment rather than as a
                // full document.
                xmlSource.Normalization = true; // na normalizáciu EOL a prázdnych znakov by mali byť nastavené na true pri vstupnom xml treba nastaviť normalizáciu xml reader-a na true

                // zdroj schéma XSD                
                System.Xml.XmlTextReader xsdSource = new System.Xml.XmlTextReader(data.XdcUsedXSD, System.Xml.XmlNodeType.Element, null);
                xsdSource.Normalization = true;

                // zdroj dokument XSLT                
                System.Xml.XmlTextReader xslSource = new System.Xml.XmlTextReader(data.XdcUsedXSLT, System.Xml.XmlNodeType.Element, null);
                xslSource.Normalization = true;

                // načítanie schémy
                XmlSchema schema = XmlSchema.Read(xsdSource, null);
                // Formatting with "{0}" turns null into an empty string, so a root with no
                // namespace ("") matches a schema with no targetNamespace (null); any other
                // difference rejects the object.
                if (string.Format("{0}", targetNS) != string.Format("{0}", schema.TargetNamespace))
                {
                    this.errorMessage = "XmlBpVisualizer.ProcessData 4: Different namespaces: XML document namespace '" + targetNS + "' != XSD schema namespace '" + schema.TargetNamespace + "'";
                    return false;
                }

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                settings.ValidationEventHandler += new ValidationEventHandler(this.settings_ValidationEventHandler);
                // With no resolver, external includes or imports named in the schema are not
                // fetched.
                settings.Schemas.XmlResolver = null;    // vypnutie validácie online
                settings.Schemas.Add(schema);

                // vykonanie validácie
                using (XmlReader reader = XmlReader.Create(xmlSource, settings))
                {
                    // Reading to the end drives validation; schema errors arrive through the
                    // handler and do not throw, while malformed input throws into the outer catch.
                    while (reader.Read())
                    {
                    }
                }

                // overenie validácie
                if (!this.validationResult)
                {
                    // The handler's collected messages are already in errorMessage, so they end up
                    // after the prefix and the object dump.
                    this.errorMessage = "XmlBpVisualizer.ProcessData 5: validation error. " + Environment.NewLine + data.ToString() + Environment.NewLine + this.errorMessage;
                    return false;
                }

                // vykonanie transformácie
                xmlSource = new System.Xml.XmlTextReader(data.XdcXMLData, XmlNodeType.Element, null);
                // The first reader was consumed by validation, so the transform needs a fresh
                // reader over the same string.
                xmlSource.Normalization = true;
                StringWriter resultTransformation = new StringWriter();

                XslCompiledTransform xslt = new XslCompiledTransform();
                xslt.Load(xslSource);
                // vytvorenie objektu writer
                XmlWriterSettings settingsWriter = xslt.OutputSettings.Clone();
                // OutputSettings is read-only, so a clone is changed instead; the output has no
                // XML declaration.
                settingsWriter.Encoding = Encoding.UTF8;
                settingsWriter.OmitXmlDeclaration = true;

                xslt.Transform(xmlSource, System.Xml.XmlWriter.Create(resultTransformation, settingsWriter));
                // The transform output is kept as plain text, which is what tbData shows.
                string strResult = resultTransformation.GetStringBuilder().ToString();

                // overenie xml dokumentu transformovaných dát
                try
                {
                    StringWriter rsw = new StringWriter();
                    XmlTextWriter rw = new XmlTextWriter(rsw);
                    // WriteString escapes markup, so the result becomes one text node and only its
                    // characters are tested, not its structure.
                    rw.WriteStartElement("test");
                    rw.WriteString(strResult);
                    rw.WriteEndElement();
                    rw.Close();

                    XmlTextReader tmpReader = new XmlTextReader(rsw.ToString(), System.Xml.XmlNodeType.Element, null);
                    tmpReader.Normalization = true;
                    XmlDocument test = new XmlDocument();
                    test.PreserveWhitespace = true; // preserve whitspaces v novom xml dokumente
                    // Loading fails when the text holds characters that XML does not allow, which
                    // sends control to the catch with code 6.
                    test.Load(tmpReader);
                }
                catch (Exception ex)
                {
                    this.errorMessage = "XmlBpVisualizer.ProcessData 6: transformed xml contains invalid characters. Error=" + ex.ToString();
                    return false;
                }

                // výpis konečného dokumentu
                this.tbData.Text = strResult;

                // príprava xades:DataObjectFormat a ds:Reference elementov
                this.createObjects();
            }
            catch (Exception ex)
            {
                // Also catches failures thrown from createObjects and prepareVerificationData, so
                // errors there still give false rather than an exception.
                this.errorMessage = "XmlBpVisualizer.ProcessData 100: " + ex.ToString();
                return false;
            }

            return true;
        }

        // Eventhandler validácie xml dokumentov
        private void settings_ValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            // Warnings are reported because of ReportValidationWarnings, but only errors clear
            // validationResult and add to errorMessage.
            if (e.Severity == XmlSeverityType.Error)
            {
                this.validationResult = false;
                this.errorMessage += e.Message + Environment.NewLine;
            }
        }

        // Vytvorenie xades:DataObjectFormat a ds:Reference dátových elementov
        private void createObjects()
        {
            string strXMLDataContainer = "";

            string strXadesDataObjectFormat = "";
            string strDSReference = "";

            // vytvorenie ds:Reference reprezentujúci referenciu na dáto v xml kontajneri
            string referencedObjectId = string.Format("Reference_{0}", Guid.NewGuid().ToString());

            // tvorba dataObjectContainer na podopisovanie
            string hashUsedXsd = Core.ComputeDigest(Core.Canonicalize(data.XdcUsedXSD), this.digestAlg);
            // The schema and stylesheet are canonicalized and then hashed with the same algorithm;
            // both hashes go into the built container and the verification text.
            string hashUsedXslt = Core.ComputeDigest(Core.Canonicalize(data.XdcUsedXSLT), this.digestAlg);

            string tmp;

            // With no Base64 container supplied, a container is built from the object's parts;
            // otherwise the supplied one is decoded and used as is.
            if (string.IsNullOrWhiteSpace(data.XdcXDCB64))
            {
                // The schema and stylesheet entries both name Canonical XML 1.0 and the algorithm
                // OID, matching how their hashes were computed above.
                XmlDataContainer containerHelper = new XmlDataContainer(
                    data.XdcXMLData,
                    data.XdcIdentifier, data.XdcVersion,
                    data.XdcUsedXSD, data.XsdReferenceURI, "http://www.w3.org/TR/2001/REC-xml-c14n-20010315", Core.GetDigestAlgOid(this.digestAlg), hashUsedXsd,
                    data.XdcUsedXSLT, data.XslReferenceURI, "http://www.w3.org/TR/2001/REC-xml-c14n-20010315", Core.GetDigestAlgOid(this.digestAlg), hashUsedXslt,
                    data.XslMediaDestinationTypeDescription, data.XslXSLTLanguage, data.XslTargetEnvironment,
                    data.XdcIncludeRefs,
                    data.XdcNamespaceURI
                    );
                strXMLDataContainer = containerHelper.GetXmlDataContainer();

                // This digest of the canonicalized container becomes the ds:DigestValue and is
                // shown as the data digest in both dialogs.
                tmp = Core.ComputeDigest(Core.Canonicalize(strXMLDataContainer), this.digestAlg);
            }
            else
            //  XMLDataContainer = Base64-Dekódovanie(ds:Object)
            {
                strXMLDataContainer = Encoding.UTF8.GetString(Convert.FromBase64String(data.XdcXDCB64));

                // Decoded UTF-8 may begin with a byte order mark, which GetString keeps as a
                // character, so it is stripped before canonicalizing.
                tmp = Core.ComputeDigest(Core.Canonicalize(Utils.Tools.RemoveBOM(strXMLDataContainer)), this.digestAlg);
            }

            // ---------------------------------- <xades:DataObjectFormat element> ----------------------------------
            StringWriter sw = new StringWriter();
            XmlTextWriter w = new XmlTextWriter(sw);

            w.WriteStartElement("xades:DataObjectFormat");
            // The "#" plus the generated Id ties this element to the ds:Reference, which gets the
            // same value as its Id.
            w.WriteAttributeString("ObjectReference", "#" + referencedObjectId);
            // Description and ObjectIdentifier are written only when present, while MimeType is
            // always written.
            if (!string.IsNullOrWhiteSpace(data.ObjectDescription))
            {
                w.WriteElementString("xades:Description", data.ObjectDescription);
            }
            if (!string.IsNullOrWhiteSpace(data.ObjectFormatIdentifier))
            {
                w.WriteStartElement("xades:ObjectIdentifier");
                w.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
                w.WriteEndElement();
            }
            w.WriteElementString("xades:MimeType", XmlDataContainer.MimeType);
            w.WriteEndElement(); // xades:DataObjectFormat

            w.Close();

            strXadesDataObjectFormat = sw.ToString();
            // --------------------------------------- <ds:Reference element> ----------------------------------------
            sw = new StringWriter();
            w = new XmlTextWriter(sw);
            w.WriteStartElement("ds:Reference");
            w.WriteAttributeString("Id", referencedObjectId);
            // The reference points at the object by its ObjectId, encoded through Core.UriEncode.
            w.WriteAttributeString("URI", Core.UriEncode(data.ObjectId));
            w.WriteStartElement("ds:Transforms");
            w.WriteStartElement("ds:Transform");
            // Canonical XML 1.0 is declared because that is the method used to canonicalize the
            // container before the digest in tmp.
            w.WriteAttributeString("Algorithm", "http://www.w3.org/TR/2001/REC-xml-c14n-20010315");  // Implicitná transformácia
            w.WriteEndElement();    // ds:Transform
            w.WriteEndElement();    // ds:Transforms
            w.WriteStartElement("ds:DigestMethod");
            w.WriteAttributeString("Algorithm", this.digestAlgUri);
            w.WriteEndElement();    // ds:DigestMethod
            // The same digest that prepareVerificationData shows, so the dialogs and the signed
            // reference agree.
            w.WriteElementString("ds:DigestValue", tmp);
            w.WriteEndElement();    // ds:Reference

            w.Close();

            // Both fragments are kept as standalone strings, with prefixes but no namespace
            // declarations.
            strDSReference = sw.ToString();

            // hodnota do objectData
            this.objectData = Encoding.UTF8.GetBytes(strXMLDataContainer);

            // zápis ds:Reference a xades:DataObjectFormat
            this.xadesDataObjectFormats.Add(strXadesDataObjectFormat);
            // ProcessData clears both lists first, so after a successful call each holds exactly
            // one entry.
            this.dsReferences.Add(strDSReference);

            // vytvorenie verifikačných dát
            this.prepareVerificationData(tmp, hashUsedXsd, hashUsedXslt);
        }  // createObjects()

        // Vytvorenie verifikačných dát pre dialógové okná "Verifikačné dáta" a "Xml dáta"
        private void prepareVerificationData(string hashDataXmlObject, string hashXsd, string hashXsl)
        {
            // tvorba vmačných dát pre dialógové okno "Verifikačné dáta"
            // Parametre overenia
            this.vdSigParams = LanguageReader.GetString("XmlVisualizer.Code.VerifData.VerificationData") + Environment.NewLine;
            // Each line is a localized label followed by its value; two-space and four-space
            // indents nest the schema and stylesheet details under the data entry.
            this.vdSigParams += "  " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.TransformAlgId") + " http://www.w3.org/TR/2001/REC-xml-c14n-20010315" + Environment.NewLine;
            this.vdSigParams += "  " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.DigestAlgId") + " " + this.digestAlgUri + Environment.NewLine;
            this.vdSigParams += "  " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.DigestValue") + " " + hashDataXmlObject + Environment.NewLine;
            this.vdSigParams += "  " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.Xsd") + Environment.NewLine;
            // These labels are joined to their URI without a separating space, unlike the other
            // lines.
            this.vdSigParams += "    " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.XsdReference") + data.XsdReferenceURI + Environment.NewLine;
            this.vdSigParams += "    " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.XsdTransformAlgId") + " http://www.w3.org/TR/2001/REC-xml-c14n-20010315" + Environment.NewLine;
            this.vdSigParams += "    " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.XsdDigestAlgId") + " " + this.digestAlgUri + Environment.NewLine;
            this.vdSigParams += "    " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.XsdDigestValue") + " " + hashXsd + Environment.NewLine;
            this.vdSigParams += "  " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.Xsl") + Environment.NewLine;
            this.vdSigParams += "    " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.XslReference") + data.XslReferenceURI + Environment.NewLine;
            this.vdSigParams += "    " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.XslTransformAlgId") + " http://www.w3.org/TR/2001/REC-xml-c14n-20010315" + Environment.NewLine;
            this.vdSigParams += "    " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.XslDigestAlgId") + " " + this.digestAlgUri + Environment.NewLine;
            this.vdSigParams += "    " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.XslDigestValue") + " " + hashXsl + Environment.NewLine;

            // tvorba vmačných dát pre dialógové okno "Xml dáta"
            // Parametre overenia
            this.xdSigParams = LanguageReader.GetString("XmlVisualizer.Code.VerifData.SignedXmlDocument") + Environment.NewLine;
            // Text for the "Xml data" dialog, reusing the container digest under the
            // signed-document heading.
            this.xdSigParams += "  " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.XmlTransformAlgId") + " http://www.w3.org/TR/2001/REC-xml-c14n-20010315" + Environment.NewLine;
            this.xdSigParams += "  " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.XmlDigestAlgId") + " " + this.digestAlgUri + Environment.NewLine;
            this.xdSigParams += "  " + LanguageReader.GetString("XmlVisualizer.Code.VerifData.XmlDigestValue") + " " + hashDataXmlObject + Environment.NewLine;
            XmlDocument doc = new XmlDocument();
            // XmlDocument drops whitespace-only text nodes by default, so the dialogs show a
            // compacted re-serialization rather than the original text.
            doc.LoadXml(data.XdcXMLData);
            this.xdXml = doc.OuterXml;
            doc = new XmlDocument();
            doc.LoadXml(data.XdcUsedXSD);
            this.vdXsd = doc.OuterXml;
            doc = new XmlDocument();
            doc.LoadXml(data.XdcUsedXSLT);
            this.vdXsl = doc.OuterXml;
        }

        // Nastavenie textov podľa jazyka
        private void setText()
        {
            // Replaces the designer's default texts and tooltips with strings for the current
            // LanguageReader language.
            this.cbWrapData.Text = LanguageReader.GetString("XmlVisualizer.cbWrapData.Text");
            this.btnVerificationData.Text = LanguageReader.GetString("XmlVisualizer.btnVerificationData.Text");
            this.ttXmlVisualizer.SetToolTip(this.btnVerificationData, LanguageReader.GetString("XmlVisualizer.btnVerificationData.ToolTip"));
            this.btnXmlData.Text = LanguageReader.GetString("XmlVisualizer.btnXmlData.Text");
            this.ttXmlVisualizer.SetToolTip(this.btnXmlData, LanguageReader.GetString("XmlVisualizer.btnXmlData.ToolTip"));
        }

        // Uvoľnenie prostriedkov
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; the controls are released through
            // base.Dispose.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Inicializácia ovládacích prvkov
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tbData = new System.Windows.Forms.TextBox();
            this.cbWrapData = new System.Windows.Forms.CheckBox();
            this.btnVerificationData = new System.Windows.Forms.Button();
            this.lblDataDescription = new System.Windows.Forms.Label();
            this.btnXmlData = new System.Windows.Forms.Button();
            this.ttXmlVisualizer = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // tbData
            // 
            this.tbData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbData.Location = new System.Drawing.Point(3, 22);
            this.tbData.MaxLength = 999932767;
            this.tbData.Multiline = true;
            this.tbData.Name = "tbData";
            this.tbData.ReadOnly = true;
            this.tbData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbData.Size = new System.Drawing.Size(450, 183);
            this.tbData.TabIndex = 3;
            // 
            // cbWrapData
            // 
            this.cbWrapData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbWrapData.AutoSize = true;
            this.cbWrapData.Location = new System.Drawing.Point(3, 215);
            this.cbWrapData.Name = "cbWrapData";
            this.cbWrapData.Size = new System.Drawing.Size(81, 17);
            this.cbWrapData.TabIndex = 2;
            this.cbWrapData.Text = "Zalomiť text";
            this.cbWrapData.UseVisualStyleBackColor = true;
            this.cbWrapData.CheckedChanged += new System.EventHandler(this.cbWrapData_CheckedChanged);
            // 
            // btnVerificationData
            // 
            this.btnVerificationData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVerificationData.Location = new System.Drawing.Point(344, 211);
            this.btnVerificationData.Name = "btnVerificationData";
            this.btnVerificationData.Size = new System.Drawing.Size(109, 23);
            this.btnVerificationData.TabIndex = 1;
            this.btnVerificationData.Text = "Verifikačné dáta";
            this.ttXmlVisualizer.SetToolTip(this.btnVerificationData, "Zobraziť verifikačné dáta vstupného dokumentu.");
            this.btnVerificationData.UseVisualStyleBackColor = true;
            this.btnVerificationData.Click += new System.EventHandler(this.btnVerificationData_Click);
            // 
            // lblDataDescription
            // 
            this.lblDataDescription.AutoSize = true;
            this.lblDataDescription.Location = new System.Drawing.Point(3, 3);
            this.lblDataDescription.Name = "lblDataDescription";
            this.lblDataDescription.Size = new System.Drawing.Size(81, 13);
            this.lblDataDescription.TabIndex = 3;
            this.lblDataDescription.Text = "dataDescription";
            // 
            // btnXmlData
            // 
            this.btnXmlData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnXmlData.Location = new System.Drawing.Point(265, 211);
            this.btnXmlData.Name = "btnXmlData";
            this.btnXmlData.Size = new System.Drawing.Size(75, 23);
            this.btnXmlData.TabIndex = 0;
            this.btnXmlData.Text = "Xml dáta";
            this.ttXmlVisualizer.SetToolTip(this.btnXmlData, "Zobraziť xml dáta vstupného dokumentu.");
            this.btnXmlData.UseVisualStyleBackColor = true;
            this.btnXmlData.Click += new System.EventHandler(this.btnXmlData_Click);
            // 
            // XmlVisualizer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnXmlData);
            this.Controls.Add(this.lblDataDescription);
            this.Controls.Add(this.btnVerificationData);
            this.Controls.Add(this.cbWrapData);
            this.Controls.Add(this.tbData);
            this.Name = "XmlVisualizer";
            this.Size = new System.Drawing.Size(456, 237);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    } // XmlBpVisualizer
} // namespace Lorbenia.Beldebex.DSigXades.Plugins
