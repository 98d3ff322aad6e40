/*
 * Checks a data object's source XML against its XSD, runs its XSL to produce the text shown in
 * XmlTextBox, and builds the string fragments used later for an XML signature. ProcessData first
 * stores the envelope namespace, the digest choice and the data object in fields and clears the
 * four public lists. It then checks well-formedness, namespace agreement and schema validity, runs
 * the transform, and calls ConstructXadesSegments. That method reads those fields, computes
 * digests through Core, fills each list with an XML-data entry and a transform entry, and passes
 * the digests to DebugSections for logging. During validation, SchemaValidationHandler shares the
 * valid flag and errorMessage with ProcessData.
 */
namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Xsl;
    using Lorbenia.Beldebex.DSigner;

    /// <summary>
    /// Interaction logic for XmlTxtVisualizer.
    /// </summary>
    public partial class XmlTxtVisualizer
    {
        /// <summary>
        /// Shared logger for the current class.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(XmlTxtVisualizer).FullName);

        /// <summary>
        /// Indicates total valid state.
        /// </summary>
        private bool valid;

        /// <summary>
        /// Data object placed for signing.
        /// </summary>
        private XmlObject dataToSign;

        /// <summary>
        /// Digest algorithm for index files.
        /// </summary>
        private Core.DigestAlgs digestAlgIndex;

        /// <summary>
        /// Gets digest algorithm for index files.
        /// </summary>
        private string digestAlg = string.Empty;

        /// <summary>
        /// XAdES namespace for version 1.3.2.
        /// </summary>
        private string xmlnsXades132 = "http://uri.etsi.org/01903/v1.3.2#";

        /// <summary>
        /// XAdES namespace for version 1.1.1.
        /// </summary>
        private string xmlnsXades111 = "http://webscyber.com/sign/xml/xades";

        /// <summary>
        /// XAdES namespace for version 1.4.1.
        /// </summary>
        private string xmlnsXades141 = "http://uri.etsi.org/01903/v1.4.1#";

        /// <summary>
        /// XmlSignature envelope namespace.
        /// </summary>
        private string envelopeNS = string.Empty;

        /// <summary>
        /// Localized error message.
        /// </summary>
        private string errorMessage = string.Empty;

        /// <summary>
        /// Gets localized error message.
        /// </summary>
        public string ErrorMessage => this.errorMessage;

        /// <summary>
        /// Gets array of generated DSObject nodes.
        /// </summary>
        public List<string> DSObjects { get; } = new List<string>();

        /// <summary>
        /// Gets array of generated Manifest nodes.
        /// </summary>
        public List<string> DSManifests { get; } = new List<string>();

        /// <summary>
        /// Gets array of generated XadesObject/DataObjectFormat nodes.
        /// </summary>
        public List<string> XadesDataObjectFormats { get; } = new List<string>();

        /// <summary>
        /// Gets array of generated Signature/SignatureReference nodes.
        /// </summary>
        public List<string> DSReferences { get; } = new List<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlTxtVisualizer"/> class.
        /// </summary>
        public XmlTxtVisualizer()
        {
            // InitializeComponent must run first, because InitializeVisualizerTexts touches
            // WrapToggleButton and XmlTextBox, which it creates from the XAML.
            this.InitializeComponent();
            this.InitializeVisualizerTexts();
        }

        /// <summary>
        /// Event handler to wrap text in the XmlTextBox "on" and "off".
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void WrapClick(object sender, RoutedEventArgs e)
        {
            // The Tag holds the mode the next click switches to, so "Wrap" means the text is not
            // wrapped yet; each branch flips both the Tag and the label so the two stay paired.
            if (this.WrapToggleButton.Tag.ToString() == "Wrap")
            {
                // Turns wrapping on and stores "NoWrap" as the next mode; the label key is the one
                // used for the unwrap action.
                this.XmlTextBox.TextWrapping = TextWrapping.Wrap;
                this.WrapToggleButton.Tag = "NoWrap";
                this.WrapToggleButton.Content = LabelFormatter.GetText("ИскамВразмати");
            }
            else
            {
                // Turns wrapping off and stores "Wrap" as the next mode; this uses the same label
                // key as InitializeVisualizerTexts.
                this.XmlTextBox.TextWrapping = TextWrapping.NoWrap;
                this.WrapToggleButton.Tag = "Wrap";
                this.WrapToggleButton.Content = LabelFormatter.GetText("Вразмати");
            }
        }

        /// <summary>
        /// Processes XML document of the data object for validity verification. Generates the XAdES and XMLDSig sections and tree elements.
        /// </summary>
        /// <param name="data">Data object for process.</param>
        /// <param name="digestAlg">Digest algorithm.</param>
        /// <param name="envelopeNS">Envelope namespace.</param>
        /// <returns>True if the data object is valid or false if not.</returns>
        public bool ProcessData(XmlObject data, Core.DigestAlgs digestAlg, string envelopeNS)
        {
            // These four fields are set before any check because ConstructXadesSegments and
            // DebugSections take no parameters and read the state from here.
            this.envelopeNS = envelopeNS;
            this.digestAlgIndex = digestAlg;
            // The URI form of the digest is written into the fragments and the log, while
            // digestAlgIndex is kept for Core.ComputeDigest.
            this.digestAlg = Lorbenia.Beldebex.DSigner.Core.GetDigestAlgUri(this.digestAlgIndex);
            this.dataToSign = data;

            // The lists are cleared so repeated calls don't add to old entries; they are filled
            // only near the end of ConstructXadesSegments, so a failure in any earlier check
            // leaves them empty.
            this.DSObjects.Clear();
            this.DSManifests.Clear();
            this.XadesDataObjectFormats.Clear();
            this.DSReferences.Clear();

            XmlTextReader xmlTextReader;

            // Check well-formed of source XML, XSD and XSL and namespaces
            string eNS = null;
            // xmlElement tracks which document is being parsed, so the catch below names it; if
            // the XSD fails to parse, the message carries "XSD".
            string xmlElement = "XML";
            try
            {
                // Setting XmlResolver to null stops the document from fetching external DTDs or
                // entities; the root element's namespace is kept in eNS for comparison with the
                // schema.
                var xmlSourceDoc = new XmlDocument { XmlResolver = null };
                xmlSourceDoc.LoadXml(data.SourceXml);
                eNS = xmlSourceDoc.DocumentElement.NamespaceURI;

                xmlElement = "XSD";
                // The XSD and XSL documents are parsed only to prove they are well-formed; the
                // parsed objects are discarded.
                new XmlDocument { XmlResolver = null }.LoadXml(data.SourceXsd);

                xmlElement = "XSL";
                new XmlDocument { XmlResolver = null }.LoadXml(data.SourceXsl);
            }
            catch (Exception ex)
            {
                // errorMessage gets a message key, the failing document's name and the full
                // exception text, including the stack trace; the method returns false and does not
                // throw.
                this.errorMessage = "ГрешкаКоректностНаXMLДокумента" + xmlElement + ": " + ex.ToString();
                return false;
            }

            // Take XML document
            try
            {
                // valid must be reset to true before the validating read, because
                // SchemaValidationHandler only ever sets it to false.
                this.valid = true;
                // Passing XmlNodeType.Element makes each reader parse its string as an element
                // fragment; Normalization normalizes attribute values and line ends.
                xmlTextReader = new XmlTextReader(data.SourceXml, XmlNodeType.Element, null);
                xmlTextReader.Normalization = true;
                xmlTextReader.XmlResolver = null;
                // The XSD reader is read by XmlSchema.Read below, and the XSL reader is kept for
                // XslCompiledTransform.Load later in this method.
                var xmlTextReaderXsd = new XmlTextReader(data.SourceXsd, XmlNodeType.Element, null);
                xmlTextReaderXsd.Normalization = true;
                xmlTextReaderXsd.XmlResolver = null;
                var xmlTextReaderXsl = new XmlTextReader(data.SourceXsl, XmlNodeType.Element, null);
                xmlTextReaderXsl.Normalization = true;
                xmlTextReaderXsl.XmlResolver = null;

                // Takes the schema from XSD document
                XmlSchema schema = XmlSchema.Read(xmlTextReaderXsd, null);

                // Check Schema Namespace
                if (string.Format("{0}", this.dataToSign.NamespaceUri) != string.Format("{0}", schema.TargetNamespace))
                {
                    this.errorMessage = "НеСъвпаденаNamesapceXSD1" + this.dataToSign.NamespaceUri + "НеСъвпаденаNamesapceXSD2" + schema.TargetNamespace + "НеСъвпаденаNamesapceXSD3";
                    return false;
                }

                // This repeats the check for the namespace actually found on the source root
                // element; XmlDocument reports "" for an element with no namespace, which matches
                // a null TargetNamespace through the same formatting.
                if (string.Format("{0}", eNS) != string.Format("{0}", schema.TargetNamespace))
                {
                    this.errorMessage = "НеСъвпаденаNamesapceXML1" + eNS + "НеСъвпаденаNamesapceXML2" + schema.TargetNamespace + "НеСъвпаденаNamesapceXSD3";
                    return false;
                }

                // Validate XML against the schema
                var settings = new XmlReaderSettings();
                // Warnings are reported to the handler, but the handler only acts on errors, so
                // warnings never fail validation.
                settings.ValidationType = ValidationType.Schema;
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                settings.ValidationEventHandler += this.SchemaValidationHandler;
                settings.Schemas.XmlResolver = null;
                settings.Schemas.Add(schema);

                // The loop body is empty because reading the whole stream is what raises the
                // validation events; errors go to the handler instead of being thrown.
                using (XmlReader reader = XmlReader.Create(xmlTextReader, settings))
                {
                    while (reader.Read())
                    {
                    }
                }

                // errorMessage already holds one line per schema error from the handler; the key
                // and data.ToString() are put in front of them.
                if (!this.valid)
                {
                    this.errorMessage = "ГрешкаXMLВалидност" + Environment.NewLine + data.ToString() + Environment.NewLine + this.errorMessage;
                    return false;
                }

                // The first reader was used up by the validating read, so a fresh reader over the
                // same source is needed for the transform.
                xmlTextReader = new XmlTextReader(data.SourceXml, XmlNodeType.Element, null);
                xmlTextReader.Normalization = true;
                xmlTextReader.XmlResolver = null;

                // Transform
                StringWriter resultWriter = new StringWriter();
                // The XSL is compiled from its reader, and the transform output is collected as
                // text in resultWriter.
                XslCompiledTransform trans = new XslCompiledTransform();
                trans.Load(xmlTextReaderXsl);
                trans.Transform(xmlTextReader, null, resultWriter);
                string transformedData = resultWriter.GetStringBuilder().ToString();

                // Assure transformed data is well formed trust object
                try
                {
                    // The transformed text goes in with WriteString, so its markup characters are
                    // escaped and it becomes the text content of a TrustObject element; that
                    // wrapper is then reparsed into an XmlDocument.
                    var transformedDocSw = new StringWriter();
                    var transformedDocXmlTw = new XmlTextWriter(transformedDocSw);
                    transformedDocXmlTw.WriteStartElement("TrustObject");
                    transformedDocXmlTw.WriteString(transformedData);
                    transformedDocXmlTw.WriteEndElement();
                    transformedDocXmlTw.Close();

                    xmlTextReader = new XmlTextReader(transformedDocSw.ToString(), XmlNodeType.Element, null);
                    xmlTextReader.Normalization = true;
                    xmlTextReader.XmlResolver = null;
                    var transformedDoc = new XmlDocument() { PreserveWhitespace = true, XmlResolver = null };
                    transformedDoc.Load(xmlTextReader);
                }
                catch (Exception ex)
                {
                    // Any exception while wrapping or reloading the transformed output is reported
                    // under its own key, apart from the outer catch.
                    this.errorMessage = "ТрансформираниятXML1" + ex.ToString();
                    return false;
                }

                // Show transformed data
                this.XmlTextBox.Text = transformedData;
                // ConstructXadesSegments runs inside this try, so its exceptions also end up in
                // the message below and a false result.
                this.ConstructXadesSegments();
            }
            catch (Exception ex)
            {
                // This catch covers reader creation, schema reading, transformation and segment
                // construction; each case leaves a message and returns false.
                this.errorMessage = "ВалидностНаДанните" + ex.ToString();
                return false;
            }

            // True is returned only after the display text is set and ConstructXadesSegments has
            // completed without throwing.
            return true;
        }

        /// <summary>
        /// Performs validation against XML Schema.
        /// </summary>
        /// <param name="sender">Event handler parameter.</param>
        /// <param name="e">Validation argument.</param>
        private void SchemaValidationHandler(object sender, ValidationEventArgs e)
        {
            // Only errors count; the warnings enabled in ProcessData arrive here but change
            // nothing. Each message is appended on its own line, so several errors collect in one
            // text.
            if (e.Severity == XmlSeverityType.Error)
            {
                this.valid = false;
                this.errorMessage += e.Message + Environment.NewLine;
            }
        }

        /// <summary>
        /// Constructs DSObject, Manifest, XAdES DataObjectFormat and Signature and create XML segments for signing.
        /// </summary>
        private void ConstructXadesSegments()
        {
            // Construct references and nodes
            string uuid = Guid.NewGuid().ToString();
            // One uuid per call feeds both manifest ids, and through them or directly, both
            // reference ids, so all ids from one call share a suffix and differ from other calls.
            string retDSObject = string.Empty;
            // Formatting with "{0}" turns a null ObjectId into an empty string; the id patterns
            // come from StringDecoder.
            string xadesObjectId = string.Format("{0}", this.dataToSign.ObjectId);
            string retTransformObject = string.Empty;
            string transformObjectId = string.Format(StringDecoder.Decode(2014072193), this.dataToSign.ObjectId);
            string retManifestData = string.Empty;
            string xmlManifestId = string.Format(StringDecoder.Decode(2014072229), xadesObjectId, uuid);
            string retManifestData2 = string.Empty;
            string transformManifestId = string.Format(StringDecoder.Decode(2014072229), transformObjectId, uuid);

            string retXsdDataObjectFormat = string.Empty;
            string retXslDataObjectFormat = string.Empty;
            string retSignatureReferenceData = string.Empty;
            string xmlReferenceId = string.Empty;
            string retSignatureReferenceTransform = string.Empty;
            string transformReferenceId = string.Empty;

            // envelopeNS is cut as name, '=', one opening character, value, one closing character.
            // For x="abc", IndexOf gives 1, so the start is 3 and the length is 7-1-3=3, which
            // yields abc. With no '=', the start is 1 and the length is Length-2, so only the
            // first and last characters are dropped.
            int len = this.envelopeNS.IndexOf('=');
            string xmlns = this.envelopeNS.Substring(len + 2, this.envelopeNS.Length - len - 3);

            // The default XAdES namespace depends on the extracted value; a data object Version of
            // "1.1.1" or "1.4.1" then overrides it, and any other Version keeps the default.
            // xmlnsXades132 is never chosen here and is only written into the fragment text.
            string xadesVersion = xmlns == StringDecoder.Decode(2014072243) ? this.xmlnsXades141 : this.xmlnsXades111;

            if (this.dataToSign.Version == "1.1.1")
            {
                xadesVersion = this.xmlnsXades111;
            }
            else if (this.dataToSign.Version == "1.4.1")
            {
                xadesVersion = this.xmlnsXades141;
            }

            // The same comparison decides the layout throughout this method. When it matches,
            // references point straight at the objects and no manifests are built. Otherwise each
            // reference id is formed from a manifest id, and the manifests reference the objects.
            if (xmlns == StringDecoder.Decode(2014072243))
            {
                xmlReferenceId = string.Format(StringDecoder.Decode(2014072077), xadesObjectId, uuid);
                transformReferenceId = string.Format(StringDecoder.Decode(2014072077), transformObjectId, uuid);
            }
            else
            {
                xmlReferenceId = string.Format(StringDecoder.Decode(2014072090), xmlManifestId);
                transformReferenceId = string.Format(StringDecoder.Decode(2014072090), transformManifestId);
            }

            // Load source XML and check the namespace declaration of its root element
            var sourceReader = new XmlTextReader(this.dataToSign.SourceXml, XmlNodeType.Element, null);
            // The source is reparsed with PreserveWhitespace, so the root's OuterXml keeps its
            // whitespace for the object text and its digest.
            sourceReader.Normalization = true;
            sourceReader.XmlResolver = null;
            var sourceDoc = new XmlDocument();
            sourceDoc.XmlResolver = null;
            sourceDoc.PreserveWhitespace = true;
            sourceDoc.Load(sourceReader);

            // The root is checked for an attribute whose name is one decoded string (unprefixed
            // root) or another decoded string joined with the prefix; if none is found, an
            // attribute with the first name and no value is appended to the root.
            bool addNamespaceAttribute = true;
            string rootPrefix = sourceDoc.DocumentElement.Prefix;
            if (rootPrefix == string.Empty)
            {
                foreach (XmlAttribute attribute in sourceDoc.DocumentElement.Attributes)
                {
                    if (attribute.Name == StringDecoder.Decode(2014072119))
                    {
                        addNamespaceAttribute = false;
                        break;
                    }
                }
            }
            else
            {
                foreach (XmlAttribute attribute in sourceDoc.DocumentElement.Attributes)
                {
                    if (attribute.Name == StringDecoder.Decode(2014072123) + rootPrefix)
                    {
                        addNamespaceAttribute = false;
                        break;
                    }
                }
            }

            if (addNamespaceAttribute)
            {
                XmlAttribute namespaceAttribute = sourceDoc.CreateAttribute(StringDecoder.Decode(2014072119));
                sourceDoc.DocumentElement.Attributes.Append(namespaceAttribute);
            }

            // Both digests are taken over canonicalized text with the chosen algorithm; they are
            // written into the transform object and passed to DebugSections.
            string xsdDigest = Core.ComputeDigest(Core.Canonicalize(this.dataToSign.SourceXsd), this.digestAlgIndex);
            string xslDigest = Core.ComputeDigest(Core.Canonicalize(this.dataToSign.SourceXsl), this.digestAlgIndex);

            // Objects
            retDSObject = StringDecoder.Decode(2014069454) + xadesObjectId + StringDecoder.Decode(2014069476) + this.xmlnsXades132 + StringDecoder.Decode(2014069489) + this.envelopeNS + StringDecoder.Decode(2014069496) + sourceDoc.DocumentElement.OuterXml.TrimEnd('\r', '\n') + StringDecoder.Decode(2014069376);

            // The XML object built above wraps the root's OuterXml with trailing line breaks
            // trimmed. The transform object uses the same opening pieces under its own id, then
            // adds the XAdES namespace, the XML object id, the XsdReference with its digest, and
            // the XslReference with its digest.
            retTransformObject = StringDecoder.Decode(2014069454) + transformObjectId + StringDecoder.Decode(2014069476) + this.xmlnsXades132 + StringDecoder.Decode(2014069489) + this.envelopeNS + StringDecoder.Decode(2014069496);
            retTransformObject += StringDecoder.Decode(2014069405) + xadesVersion + StringDecoder.Decode(2014069312) + xadesObjectId + StringDecoder.Decode(2014069342);
            retTransformObject += StringDecoder.Decode(2014069345) + this.dataToSign.XsdReference + StringDecoder.Decode(2014069342);
            retTransformObject += StringDecoder.Decode(2014069258);
            retTransformObject += StringDecoder.Decode(2014069636) + this.digestAlg + StringDecoder.Decode(2014069665) + xsdDigest + StringDecoder.Decode(2014069690);
            retTransformObject += StringDecoder.Decode(2014069629);
            // The TransformType entry, in upper case, appears only when the 1.4.1 namespace was
            // chosen, so the same data gives different transform-object text, and a different
            // digest, for other versions.
            if (xadesVersion == this.xmlnsXades141)
            {
                retTransformObject += StringDecoder.Decode(2014069532) + this.dataToSign.TransformType.ToUpper() + StringDecoder.Decode(2014069552);
            }

            retTransformObject += StringDecoder.Decode(2014068951) + this.dataToSign.XslReference + StringDecoder.Decode(2014069342);
            retTransformObject += StringDecoder.Decode(2014069258);
            retTransformObject += StringDecoder.Decode(2014069636) + this.digestAlg + StringDecoder.Decode(2014069665) + xslDigest + StringDecoder.Decode(2014068969);

            // These digests cover the finished fragment strings, so any change to the text built
            // above changes them, along with the manifests or references that embed them.
            string xmlObjectDigest = Core.ComputeDigest(Core.Canonicalize(retDSObject), this.digestAlgIndex);
            string transformObjectDigest = Core.ComputeDigest(Core.Canonicalize(retTransformObject), this.digestAlgIndex);

            // Manifests
            if (xmlns != StringDecoder.Decode(2014072243))
            {
                // Each manifest has its own id, names one object by id, and carries that object's
                // digest, built above.
                retManifestData = StringDecoder.Decode(2014068831) + xmlManifestId + StringDecoder.Decode(2014069476) + this.xmlnsXades132 + StringDecoder.Decode(2014069489) + this.envelopeNS + StringDecoder.Decode(2014069496);
                retManifestData += StringDecoder.Decode(2014068855) + xadesObjectId + StringDecoder.Decode(2014069342);
                retManifestData += StringDecoder.Decode(2014069258);
                retManifestData += StringDecoder.Decode(2014069636) + this.digestAlg + StringDecoder.Decode(2014069665) + xmlObjectDigest + StringDecoder.Decode(2014068792);

                retManifestData2 = StringDecoder.Decode(2014068831) + transformManifestId + StringDecoder.Decode(2014069476) + this.xmlnsXades132 + StringDecoder.Decode(2014069489) + this.envelopeNS + StringDecoder.Decode(2014069496);
                retManifestData2 += StringDecoder.Decode(2014068855) + transformObjectId + StringDecoder.Decode(2014069342);
                retManifestData2 += StringDecoder.Decode(2014069258);
                retManifestData2 += StringDecoder.Decode(2014069636) + this.digestAlg + StringDecoder.Decode(2014069665) + transformObjectDigest + StringDecoder.Decode(2014068792);
            }

            // Data object formats
            var xsdFormatWriter = new StringWriter();
            var xsdFormatXmlTw = new XmlTextWriter(xsdFormatWriter);
            xsdFormatXmlTw.WriteStartElement(StringDecoder.Decode(2014074840));
            xsdFormatXmlTw.WriteAttributeString(StringDecoder.Decode(2014074879), StringDecoder.Decode(2014074773) + xmlReferenceId);
            xsdFormatXmlTw.WriteElementString(StringDecoder.Decode(2014074781), this.dataToSign.ObjectDescription);
            xsdFormatXmlTw.WriteStartElement(StringDecoder.Decode(2014074805));
            xsdFormatXmlTw.WriteElementString(StringDecoder.Decode(2014074696), this.dataToSign.XsdReference);
            xsdFormatXmlTw.WriteEndElement();
            xsdFormatXmlTw.WriteElementString(StringDecoder.Decode(2014074721), StringDecoder.Decode(2014069239));
            xsdFormatXmlTw.WriteEndElement();
            xsdFormatXmlTw.Close();
            retXsdDataObjectFormat = xsdFormatWriter.ToString();

            // The second format element points at transformReferenceId, puts a decoded prefix
            // before the description, and holds xadesVersion where the first holds the XSD
            // reference.
            var xslFormatWriter = new StringWriter();
            var xslFormatXmlTw = new XmlTextWriter(xslFormatWriter);
            xslFormatXmlTw.WriteStartElement(StringDecoder.Decode(2014074840));
            xslFormatXmlTw.WriteAttributeString(StringDecoder.Decode(2014074879), StringDecoder.Decode(2014074773) + transformReferenceId);
            xslFormatXmlTw.WriteElementString(StringDecoder.Decode(2014074781), StringDecoder.Decode(2014069133) + this.dataToSign.ObjectDescription);
            xslFormatXmlTw.WriteStartElement(StringDecoder.Decode(2014074805));
            xslFormatXmlTw.WriteElementString(StringDecoder.Decode(2014074696), xadesVersion);
            xslFormatXmlTw.WriteEndElement();
            xslFormatXmlTw.WriteElementString(StringDecoder.Decode(2014074721), StringDecoder.Decode(2014069239));
            xslFormatXmlTw.WriteEndElement();
            xslFormatXmlTw.Close();
            retXslDataObjectFormat = xslFormatWriter.ToString();

            // Signature references
            if (xmlns != StringDecoder.Decode(2014072243))
            {
                // In the manifest layout, each reference carries its manifest id and the digest of
                // that manifest's canonicalized text, computed inline rather than kept in a
                // variable.
                retSignatureReferenceData = StringDecoder.Decode(2014069180) + xmlReferenceId + StringDecoder.Decode(2014069079) + xmlManifestId + StringDecoder.Decode(2014069342);
                retSignatureReferenceData += StringDecoder.Decode(2014069258);
                retSignatureReferenceData += StringDecoder.Decode(2014069636) + this.digestAlg + StringDecoder.Decode(2014069665) + Core.ComputeDigest(Core.Canonicalize(retManifestData), this.digestAlgIndex) + StringDecoder.Decode(2014069014);

                retSignatureReferenceTransform = StringDecoder.Decode(2014069180) + transformReferenceId + StringDecoder.Decode(2014069079) + transformManifestId + StringDecoder.Decode(2014069342);
                retSignatureReferenceTransform += StringDecoder.Decode(2014069258);
                retSignatureReferenceTransform += StringDecoder.Decode(2014069636) + this.digestAlg + StringDecoder.Decode(2014069665) + Core.ComputeDigest(Core.Canonicalize(retManifestData2), this.digestAlgIndex) + StringDecoder.Decode(2014069014);
            }
            else
            {
                // In the direct layout, each reference names its object id and reuses the object
                // digest computed earlier.
                retSignatureReferenceData = StringDecoder.Decode(2014069180) + xmlReferenceId + StringDecoder.Decode(2014069055) + xadesObjectId + StringDecoder.Decode(2014069342);
                retSignatureReferenceData += StringDecoder.Decode(2014069258);
                retSignatureReferenceData += StringDecoder.Decode(2014069636) + this.digestAlg + StringDecoder.Decode(2014069665) + xmlObjectDigest + StringDecoder.Decode(2014069014);

                retSignatureReferenceTransform = StringDecoder.Decode(2014069180) + transformReferenceId + StringDecoder.Decode(2014069055) + transformObjectId + StringDecoder.Decode(2014069342);
                retSignatureReferenceTransform += StringDecoder.Decode(2014069258);
                retSignatureReferenceTransform += StringDecoder.Decode(2014069636) + this.digestAlg + StringDecoder.Decode(2014069665) + transformObjectDigest + StringDecoder.Decode(2014069014);
            }

            // In each list the XML-data entry is added before the transform entry, so index 0 and
            // index 1 pair up across the lists; DSManifests stays empty in the direct layout.
            this.DSObjects.Add(retDSObject);
            this.DSObjects.Add(retTransformObject);

            if (xmlns != StringDecoder.Decode(2014072243))
            {
                this.DSManifests.Add(retManifestData);
                this.DSManifests.Add(retManifestData2);
            }

            this.XadesDataObjectFormats.Add(retXsdDataObjectFormat);
            this.XadesDataObjectFormats.Add(retXslDataObjectFormat);

            this.DSReferences.Add(retSignatureReferenceData);
            this.DSReferences.Add(retSignatureReferenceTransform);
            // Logging happens after the lists are filled, so an exception in DebugSections leaves
            // the lists populated while ProcessData still returns false.
            this.DebugSections(xmlObjectDigest, transformObjectDigest, xsdDigest, xslDigest);
        }

        /// <summary>
        /// Debug sections.
        /// </summary>
        /// <param name="xmlObjectDigest">Digest of the object holding the XML data.</param>
        /// <param name="transformObjectDigest">Digest of the object describing the XSD and XSL.</param>
        /// <param name="xsdDigest">Digest of the XSD document.</param>
        /// <param name="xslDigest">Digest of the XSL document.</param>
        private void DebugSections(string xmlObjectDigest, string transformObjectDigest, string xsdDigest, string xslDigest)
        {
            // Builds an indented multi-line summary: each label comes from LabelFormatter using a
            // decoded key, followed by the digest URI and the relevant digest values.
            string retDebug = "Подписване с идентификатор: " + this.dataToSign.ObjectId + Environment.NewLine;
            retDebug += LabelFormatter.GetText("Секция") + Environment.NewLine;
            retDebug += "    " + LabelFormatter.GetText(StringDecoder.Decode(2014070226)) + StringDecoder.Decode(2014073898) + Environment.NewLine;
            retDebug += "    " + LabelFormatter.GetText(StringDecoder.Decode(2014070156)) + ": " + this.digestAlg + Environment.NewLine;
            retDebug += "    " + LabelFormatter.GetText(StringDecoder.Decode(2014070205)) + ": " + transformObjectDigest + Environment.NewLine;
            retDebug += "    " + LabelFormatter.GetText(StringDecoder.Decode(2014070114)) + Environment.NewLine;
            retDebug += "        " + LabelFormatter.GetText(StringDecoder.Decode(2014070027)) + this.dataToSign.XsdReference + Environment.NewLine;
            retDebug += "        " + LabelFormatter.GetText(StringDecoder.Decode(2014070075)) + StringDecoder.Decode(2014073898) + Environment.NewLine;
            retDebug += "        " + LabelFormatter.GetText(StringDecoder.Decode(2014083830)) + ": " + this.digestAlg + Environment.NewLine;
            retDebug += "        " + LabelFormatter.GetText(StringDecoder.Decode(2014083744)) + ": " + xsdDigest + Environment.NewLine;
            retDebug += "    " + LabelFormatter.GetText(StringDecoder.Decode(2014083666)) + Environment.NewLine;
            retDebug += "        " + LabelFormatter.GetText(StringDecoder.Decode(2014083707)) + this.dataToSign.XslReference + Environment.NewLine;
            retDebug += "        " + LabelFormatter.GetText(StringDecoder.Decode(2014083627)) + StringDecoder.Decode(2014073898) + Environment.NewLine;
            retDebug += "        " + LabelFormatter.GetText(StringDecoder.Decode(2014084070)) + ": " + this.digestAlg + Environment.NewLine;
            retDebug += "        " + LabelFormatter.GetText(StringDecoder.Decode(2014083984)) + ": " + xslDigest + Environment.NewLine;
            retDebug += LabelFormatter.GetText(StringDecoder.Decode(2014083906)) + Environment.NewLine;
            retDebug += "    " + LabelFormatter.GetText(StringDecoder.Decode(2014083961)) + StringDecoder.Decode(2014073898) + Environment.NewLine;
            retDebug += "    " + LabelFormatter.GetText(StringDecoder.Decode(2014083892)) + ": " + this.digestAlg + Environment.NewLine;
            retDebug += "    " + LabelFormatter.GetText(StringDecoder.Decode(2014083302)) + ": " + xmlObjectDigest + Environment.NewLine;

            // Each source is reparsed without PreserveWhitespace before its OuterXml is appended,
            // so whitespace-only text nodes may be missing from the logged copies; the whole text
            // is written in one Info call.
            var debugDoc = new XmlDocument { XmlResolver = null };
            debugDoc.LoadXml(this.dataToSign.SourceXml);
            retDebug += "XML Документ" + debugDoc.OuterXml + Environment.NewLine;
            debugDoc = new XmlDocument { XmlResolver = null };
            debugDoc.LoadXml(this.dataToSign.SourceXsd);
            retDebug += "XSD Документ" + debugDoc.OuterXml + Environment.NewLine;
            debugDoc = new XmlDocument { XmlResolver = null };
            debugDoc.LoadXml(this.dataToSign.SourceXsl);
            retDebug += "XSL Документ" + debugDoc.OuterXml + Environment.NewLine;
            Logger.Info(retDebug);
        }

        /// <summary>
        /// Initializes the texts.
        /// </summary>
        private void InitializeVisualizerTexts()
        {
            // The initial label uses the same key that WrapClick sets when switching back to no
            // wrapping.
            this.WrapToggleButton.Content = LabelFormatter.GetText("Вразмати");
            // The text box's Language is set from LabelFormatter's current language, which WPF
            // uses for language-dependent text handling.
            this.XmlTextBox.Language = XmlLanguage.GetLanguage(LabelFormatter.GetCurrentLanguage());
        }
    }
}
