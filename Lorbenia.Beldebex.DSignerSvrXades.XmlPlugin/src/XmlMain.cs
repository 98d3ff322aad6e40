/*
 * Turns one XmlObject into the signed parts of an XAdES envelope. SetData runs processData, which
 * stores the digest algorithm and envelope namespace, clears the four output collections, checks
 * the inputs (non-empty, well-formed, schema-valid, absolute URIs, checked transform output) and
 * then calls createObjects. createObjects builds two ds:Object strings, the data and its
 * verification references, plus matching DataObjectFormats, References and, for non-2.0 envelopes,
 * Manifests. The getters return these collections after SetData returns true; on false,
 * ErrorMessage holds the reason. The schema validation flag and buffer are shared between
 * xsdValidation and its callback.
 */
using Lorbenia.Beldebex.DSignerSvrXades.Plugin;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Remoting.Lifetime;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    /// <summary>
    /// Class wrapping the XML.
    /// </summary>
    [PluginDescription("DSignerSvrXades Xml plugin.")]
    public class XmlMain : IPlugin
    {
        /// <summary>
        /// createObjects cuts the URI out of envelopeNS and compares it with EnvelopeNS20: a match
        /// selects the layout without ds:Manifest, where each ds:Reference points straight at its
        /// ds:Object; any other URI selects the manifest layout.
        /// </summary>
        internal class EnvelopeNamespaces
        {
            internal const string EnvelopeNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";

            internal const string EnvelopeNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";

            internal const string EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        }

        /// <summary>
        /// Bound to the ds prefix on every generated ds:Object and ds:Manifest, so each string
        /// carries its own declaration and can be canonicalized and digested on its own.
        /// </summary>
        string dsNS = "http://www.w3.org/2000/09/xmldsig#";

        /// <summary>
        /// One of the two namespaces createObjects can pick for XMLVerificationDataReferences and
        /// for the Identifier of the second DataObjectFormat; the choice follows data.Version,
        /// falling back to the envelope version.
        /// </summary>
        string verificationDataNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_xml/v1.0";

        string verificationDataNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_xml/v2.0";

        /// <summary>
        /// Set by processData from Core.GetDigestAlgUri and written into every ds:DigestMethod
        /// Algorithm attribute.
        /// </summary>
        string digestAlgUri = "";

        /// <summary>
        /// Not a bare URI but attribute text of the form name="uri", pasted verbatim into the start
        /// tag of each ds:Object and ds:Manifest; createObjects also cuts the URI out of it.
        /// </summary>
        string envelopeNS = "";

        /// <summary>
        /// Cleared by SetData and filled by processData when it returns false; read through
        /// ErrorMessage.
        /// </summary>
        string errorMessage = "";

        /// <summary>
        /// Shared with validationCallBack: xsdValidation sets it true before reading, and the
        /// callback clears it on any schema error.
        /// </summary>
        bool schemaValidationFlag;

        /// <summary>
        /// Collects error messages from validationCallBack, appended back to back with no
        /// separator; recreated for each xsdValidation run.
        /// </summary>
        StringBuilder schemaValidationMessage;

        Core.DigestAlgs digestAlg;

        /// <summary>
        /// The four output collections are cleared at the start of processData and filled only in
        /// the last lines of createObjects, so after a false return they are empty. On success each
        /// holds the data item at index 0 and the verification data item at index 1; dsManifests
        /// stays empty for 2.0 envelopes.
        /// </summary>
        StringCollection dsObjects = new StringCollection();

        StringCollection dsManifests = new StringCollection();

        StringCollection xadesDataObjectFormats = new StringCollection();

        StringCollection dsReferences = new StringCollection();

        /// <summary>
        /// Input of the latest processData call; createObjects reads every input value it needs
        /// from here.
        /// </summary>
        XmlObject data;

        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        /// <summary>
        /// Sets data, prepares data for signing. Transforms the source file
        /// to XMLDSig Object. Generates the source XML XMLDSig Manifest,
        /// visualy transformed source XML XMLDSig manifest,
        /// source XML Mime element, transformed XML Mime element
        /// and References for these elements.
        /// </summary>
        /// <param name="data">Input XML file data in XmlObject.</param>
        /// <param name="digestAlg">Core.DigestAlgs digest algorithm.</param>
        /// <param name="envelopeNS">Namespace of the envelope.</param>
        /// <returns>True if succesful. False if an error occured.</returns>
        public bool SetData(object data, Core.DigestAlgs digestAlg, string envelopeNS)
        {
            // Cleared first so a successful call does not report the message of an earlier
            // failure.
            errorMessage = "";
            // The cast sits outside processData's try block, so a data object of another type
            // throws InvalidCastException to the caller instead of returning false.
            if (this.processData((XmlObject)data, digestAlg, envelopeNS))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the type which SetData requires.
        /// </summary>
        public string TypeName
        {
            // Names the runtime type that SetData, GetObjectId and GetObjectDescription cast their
            // argument to.
            get { return typeof(XmlObject).FullName; }
        }

        /// <summary>
        /// Returns the version of the plugin.
        /// </summary>
        public string PluginVersion
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// From the input data returns the object ID which will be signed.
        /// </summary>
        /// <param name="data">Input data for SetData function.</param>
        /// <returns>
        /// Object ID from the input data.
        /// </returns>
        public string GetObjectId(object data)
        {
            return ((XmlObject)data).ObjectId;
        }

        /// <summary>
        /// From the input data returns the object description which will be signed.
        /// </summary>
        /// <param name="data">Input data for SetData function.</param>
        /// <returns>
        /// Object description from the input data.
        /// </returns>
        public string GetObjectDescription(object data)
        {
            return ((XmlObject)data).ObjectDescription;
        }

        /// <summary>
        /// Returns the transformed data Objects to be signed.
        /// </summary>
        /// <returns>Array of ds:Object elements.</returns>
        public StringCollection GetDSObjects()
        {
            // Returns the live collection, not a copy; the next SetData clears and refills it.
            return dsObjects;
        }

        /// <summary>
        /// Returns the XMLDSig Manifest elements generated for the data.
        /// </summary>
        /// <returns>Array of ds:Manifest elements.</returns>
        public StringCollection GetDSManifests()
        {
            return dsManifests;
        }

        /// <summary>
        /// Returns the XAdESDataObjectFormat element for the data.
        /// </summary>
        /// <returns>
        /// Array of xades:DataObjectFormat elements.
        /// </returns>
        public StringCollection GetXadesDataObjectFormats()
        {
            return this.xadesDataObjectFormats;
        }

        /// <summary>
        /// Returns the ds:Reference elements which references
        /// the XMLDSig:Manifest elements generated by this plugin.
        /// </summary>
        /// <returns>Array of ds:Reference elements.</returns>
        public StringCollection GetDSReferences()
        {
            return this.dsReferences;
        }

        /// <summary>
        /// XSD Validation of the input XML,
        /// if input XML does not conform to input XSD, throws an error.
        /// </summary>
        /// <param name="sourceXML">Input XML data.</param>
        /// <param name="sourceXSD">Input XSD data.</param>
        /// <param name="namespaceURI">Namespace of the XSD file.</param>
        /// <param name="errorMessage">String containing error message if function returns false.</param>
        /// <returns>
        /// Returns true if input XML conforms to input XSD, false otherwise.
        /// </returns>
        bool xsdValidation(string sourceXML, string sourceXSD, string namespaceURI, out string errorMessage)
        {
            errorMessage = "";

            try
            {
                // The string is parsed as a whole document; the null resolver keeps external DTDs
                // and entities in the XML from being fetched.
                XmlTextReader xmlReader = new XmlTextReader(sourceXML, XmlNodeType.Document, null);
                xmlReader.Normalization = true;
                xmlReader.XmlResolver = null;

                XmlTextReader xsdReader = new XmlTextReader(sourceXSD, XmlNodeType.Document, null);
                xsdReader.Normalization = true;
                xsdReader.XmlResolver = null;

                // No handler is passed, so a malformed schema throws and ends up as a false return
                // through the catch below.
                XmlSchema schema = XmlSchema.Read(xsdReader, null);

                // Formatting with {0} maps null to an empty string, so a null namespaceURI matches
                // a schema with no targetNamespace, while "urn:a" against "urn:b" throws.
                if (string.Format("{0}", namespaceURI) != string.Format("{0}", schema.TargetNamespace))
                {
                    throw new Exception("invalid namespaces. " + namespaceURI+" != "+ schema.TargetNamespace);
                }


                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(sourceXML);

                // The root element must be in the schema's target namespace too; a root with no
                // namespace yields "" and only matches a schema without targetNamespace.
                if (string.Format("{0}", xmlDoc.DocumentElement.NamespaceURI) != string.Format("{0}", schema.TargetNamespace))
                {
                    throw new Exception("different namespaces: XML document namespace '" + xmlDoc.DocumentElement.NamespaceURI +
                        "' != XSD schema namespace '" + schema.TargetNamespace + "'");
                }

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.ConformanceLevel = ConformanceLevel.Auto;
                // Warnings are reported to the callback as well, but only errors affect the
                // result.
                settings.ValidationFlags = settings.ValidationFlags | System.Xml.Schema.XmlSchemaValidationFlags.ReportValidationWarnings;
                // With a handler attached, schema errors do not throw; they are gathered through
                // validationCallBack and judged after the read loop.
                settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(this.validationCallBack);
                // The schema set gets no resolver, so schema locations referenced from the XSD are
                // not fetched.
                settings.Schemas.XmlResolver = null;
                settings.Schemas.Add(schema);

                // Reset right before reading because both fields live on the instance and keep
                // values from earlier runs.
                schemaValidationFlag = true;
                schemaValidationMessage = new StringBuilder();
                using (XmlReader validatingReader = XmlReader.Create(xmlReader, settings))
                {
                    // Reading to the end is what drives validation; every node passes the
                    // validator once.
                    while (validatingReader.Read())
                    { }
                }

                // Any error turns into an exception carrying all collected messages, which the
                // catch below returns as false.
                if (!schemaValidationFlag)
                {
                    throw new Exception(schemaValidationMessage.ToString());
                }

                return true;
            }
            catch (Exception ex)
            {
                // ex.ToString() adds the exception type and stack trace to the message.
                errorMessage = "XmlMain.xsdValidation 10 exception: " + ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Prints the validation error if input XML does not conform to input XSD
        /// in function xsdValidation.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event data.</param>
        void validationCallBack(object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            // Warnings reach this handler too but leave the flag and the message untouched.
            if (args.Severity == XmlSeverityType.Error)
            {
                schemaValidationFlag = false;
                schemaValidationMessage.Append(args.Message);
            }
        }

        /// <summary>
        /// Checks if input XSL is XML.
        /// </summary>
        /// <param name="sourceXSL">Input XSL data.</param>
        /// <param name="errMsg">String containing error message if function returns false.</param>
        /// <returns>Returns true is input XSL is XML, false otherwise.</returns>
        bool xslValidation(string sourceXSL, out string errMsg)
        {
            // Only well-formedness is checked here; an XSLT that is well-formed but not a valid
            // stylesheet fails later in transform, inside processData's try.
            errMsg = "";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.PreserveWhitespace = true;
                xmlDoc.LoadXml(sourceXSL);
                return true;
            }
            catch (XmlException)
            {
                errMsg = "XmlMain.xslValidation 1: source xsl file is not xml.";
            }

            return false;
        }

        /// <summary>
        /// Checks if input string is URI.
        /// </summary>
        /// <param name="sourceURI">Input string.</param>
        /// <returns>Returns true if string is URI, false otherwise.</returns>
        bool uriValidation(string sourceURI)
        {
            // new Uri(string) accepts absolute URIs only, so a relative reference such as
            // "schema.xsd" throws UriFormatException and returns false.
            try
            {
                Uri uri = new Uri(sourceURI);
                return true;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if input XML is valid XML, and adds xmlns attribute
        /// to the root element if xmlns attribute is empty.
        /// </summary>
        /// <param name="sourceXML">Input XML data.</param>
        /// <param name="errMsg">String containing error message if function returns false.</param>
        /// <returns>True if XML is valid.</returns>
        bool xmlValidation(string sourceXML, out string errMsg)
        {
            errMsg = "";

            try
            {
                // The result depends only on whether LoadXml parses the text; XmlException gives
                // false, other exceptions reach processData's catch.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.PreserveWhitespace = true;
                xmlDoc.LoadXml(sourceXML);

                XmlAttribute xmlnsAttribute = xmlDoc.DocumentElement.Attributes.GetNamedItem("xmlns") as XmlAttribute;
                if (xmlnsAttribute == null)
                {
                    xmlnsAttribute = xmlDoc.CreateAttribute("xmlns");
                    xmlnsAttribute.InnerText = "";

                    if (xmlDoc.DocumentElement.Attributes.Count == 0)
                    {
                        xmlDoc.DocumentElement.Attributes.Append(xmlnsAttribute);
                    }
                    else
                    {
                        xmlDoc.DocumentElement.Attributes.InsertBefore(xmlnsAttribute, xmlDoc.DocumentElement.Attributes[0]);
                    }

                    sourceXML = xmlDoc.DocumentElement.OuterXml;
                }

                return true;
            }
            catch (XmlException)
            {
                errMsg = "XmlMain.xmlValidation 1: source xml file is not xml.";
            }

            return false;
        }

        /// <summary>
        /// Checks if transformed data contains only valid characters.
        /// </summary>
        /// <param name="transformedData">Input transformed data.</param>
        /// <param name="errMsg">String containing error message if function returns false.</param>
        /// <returns>True if transformedData contains valid characters.</returns>
        bool checkForValidCharacters(string transformedData, out string errMsg)
        {
            errMsg = "";

            try
            {
                // The text is written as element content so markup characters are escaped, e.g. "a
                // < b" becomes "a &lt; b", then parsed back; characters XML cannot carry at all
                // make writing or parsing throw.
                StringWriter sw = new StringWriter();
                XmlTextWriter tr = new XmlTextWriter(sw);

                tr.WriteStartElement("test");
                tr.WriteString(transformedData);
                tr.WriteEndElement();
                tr.Close();

                // With Normalization on, the reader checks character references against the XML
                // character range, so a control character that reaches the output as a reference
                // such as &#x1; is rejected.
                XmlTextReader reader = new XmlTextReader(sw.ToString(), XmlNodeType.Element, null);
                reader.Normalization = true;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.PreserveWhitespace = true;
                xmlDoc.Load(reader);

                return true;
            }
            catch (Exception ex)
            {
                errMsg = "XmlMain.checkForValidCharacters 1: transformed xml contains invalid characters. Error=" + ex.ToString();
            }

            return false;
        }

        /// <summary>
        /// Checks if transformed data contains only allowed tags.
        /// </summary>
        /// <param name="transformedData">Input transformed data.</param>
        /// <param name="errMsg">String containing error message if function returns false.</param>
        /// <returns>True if transformedData contains only allowed tags.</returns>
        bool checkForValidHtml(string transformedData, out string errMsg)
        {
            errMsg = "";

            Utils.HtmlTag tag;

            // Each forbidden tag gets a fresh parser over the whole text; every while loop returns
            // on its first match, so the loops act as if-tests, and the first tag in this order
            // decides the message.
            Utils.HtmlParser parser = new Utils.HtmlParser(transformedData);
            while (parser.ParseNext("applet", out tag))
            {
                errMsg = "XmlMain.checkForValidHtml 1: transformedData contains applet tag.";
                return false;
            }

            parser = new Utils.HtmlParser(transformedData);
            while (parser.ParseNext("object", out tag))
            {
                errMsg = "XmlMain.checkForValidHtml 2: transformedData contains object tag.";
                return false;
            }

            parser = new Utils.HtmlParser(transformedData);
            while (parser.ParseNext("script", out tag))
            {
                errMsg = "XmlMain.checkForValidHtml 3: transformedData contains script tag.";
                return false;
            }

            parser = new Utils.HtmlParser(transformedData);
            while (parser.ParseNext("iframe", out tag))
            {
                errMsg = "XmlMain.checkForValidHtml 4: transformedData contains iframe tag.";
                return false;
            }

            parser = new Utils.HtmlParser(transformedData);
            while (parser.ParseNext("link", out tag))
            {
                errMsg = "XmlMain.checkForValidHtml 5: transformedData contains link tag.";
                return false;
            }

            parser = new Utils.HtmlParser(transformedData);
            while (parser.ParseNext("embed", out tag))
            {
                errMsg = "XmlMain.checkForValidHtml 6: transformedData contains embed tag.";
                return false;
            }

            // Runs only after none of the six tag names matched; a true result fails the check
            // with its own message.
            if (Utils.HtmlParser.HasActiveContent(transformedData))
            {
                errMsg = "XmlMain.checkForValidHtml 7: transformedData contains event handler attribute or javascript url.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Transforms XML data using XSLT.
        /// </summary>
        /// <param name="xslt">Input XSL data.</param>
        /// <param name="xml">Input XML data.</param>
        /// <returns>Transformed XML data.</returns>
        string transform(string xslt, string xml)
        {
            // Both inputs must be non-empty; the exceptions thrown here are caught by processData.
            if (String.IsNullOrEmpty(xslt))
            {
                throw new ArgumentNullException("xslt is null or empty.");
            }
            if (String.IsNullOrEmpty(xml))
            {
                throw new ArgumentNullException("xml is null or empty.");
            }

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // DTDs are allowed in the stylesheet, but with no resolver set, external DTDs and
            // entities are not fetched.
            readerSettings.ProhibitDtd = false;
            readerSettings.XmlResolver = null;

            XmlReader xslReader = XmlReader.Create(new StringReader(xslt), readerSettings);
            XslTransform transform = new XslTransform();
            // A null resolver at load means xsl:import and xsl:include targets are not resolved.
            transform.Load(xslReader, null, null);
            XPathDocument document = new XPathDocument(new StringReader(xml));
            StringBuilder htmlSource = new StringBuilder();
            StringWriter sw = new StringWriter(htmlSource);
            // Output goes into htmlSource through sw; transformation errors propagate to
            // processData's catch.
            transform.Transform(document, null, sw, null);

            return htmlSource.ToString();
        }

        /// <summary>
        /// Processes the data. See SetData for more info.
        /// </summary>
        /// <param name="data">Input file XML data in XMLObject.</param>
        /// <param name="digestAlg">Core.DigestAlgs digest algorithm.</param>
        /// <param name="envelopeNS">Namespace of the envelope.</param>
        /// <returns>True if succesful. False if an error occured.</returns>
        internal bool processData(XmlObject data, Core.DigestAlgs digestAlg, string envelopeNS)
        {
            // State is stored before validation because createObjects reads these fields rather
            // than parameters.
            this.envelopeNS = envelopeNS;
            this.digestAlg = digestAlg;
            this.digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);

            this.data = data;

            // Cleared before any check so a failed call never leaves outputs from a previous
            // successful call.
            this.dsObjects.Clear();
            this.dsManifests.Clear();
            this.xadesDataObjectFormats.Clear();
            this.dsReferences.Clear();

            try
            {
                // Empty inputs fail with a numbered message; a null property throws
                // NullReferenceException here, which the catch reports as processData 100.
                if (data.SourceXml.Length == 0)
                {
                    errorMessage = "XmlMain.processData 10 - empty input parameter: SourceXML";
                    return false;
                }
                if (data.SourceXsd.Length == 0)
                {
                    errorMessage = "XmlMain.processData 20 - empty input parameter: SourceXSD";
                    return false;
                }
                if (data.SourceXsl.Length == 0)
                {
                    errorMessage = "XmlMain.processData 30 - empty input parameter: SourceXSL";
                    return false;
                }
                if (data.XsdReference.Length == 0)
                {
                    errorMessage = "XmlMain.processData 40 - empty input parameter: XsdReference";
                    return false;
                }
                if (data.XslReference.Length == 0)
                {
                    errorMessage = "XmlMain.processData 50 - empty input parameter: XslReference";
                    return false;
                }

                string errMessage = "";


                // Checks run in a fixed order, XML, schema, stylesheet, then the two URIs, and the
                // first failure's message is the one kept.
                if (!xmlValidation(data.SourceXml, out errMessage))
                {
                    errorMessage = errMessage;
                    return false;
                }
                // NamespaceUri must equal both the schema's targetNamespace and the root element's
                // namespace.
                if (!xsdValidation(data.SourceXml, data.SourceXsd, data.NamespaceUri, out errMessage))
                {
                    errorMessage = errMessage;
                    return false;
                }
                if (!xslValidation(data.SourceXsl, out errMessage))
                {
                    errorMessage = errMessage;
                    return false;
                }
                if (!uriValidation(data.XsdReference))
                {
                    errorMessage = "XmlMain.processData 60: source xsd URI is not URI.";
                    return false;
                }
                if (!uriValidation(data.XslReference))
                {
                    errorMessage = "XmlMain.processData 70: source xsl URI is not URI.";
                    return false;
                }

                // The transform output is used only for the checks below and is not placed in any
                // generated object.
                string transformedData = transform(data.SourceXsl, data.SourceXml);

                // The comparison is exact: XmlPlugin passes "TXT" or "HTML", while any other
                // value, including lower-case "txt", skips both output checks.
                if (data.TransformType == "TXT")
                {
                    if (!checkForValidCharacters(transformedData, out errMessage))
                    {
                        errorMessage = errMessage;
                        return false;
                    }
                }
                else if (data.TransformType == "HTML")
                {
                    if (!checkForValidHtml(transformedData, out errMessage))
                    {
                        errorMessage = errMessage;
                        return false;
                    }
                }

                // Exceptions from createObjects, such as a malformed envelopeNS, are reported
                // through the catch below.
                createObjects();
            }
            catch (Exception ex)
            {
                errorMessage = "XmlMain.processData 100: " + ex.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Encodes a value for use inside an XML attribute.
        /// </summary>
        /// <param name="value">Attribute value.</param>
        /// <returns>Encoded attribute value.</returns>
        private static string escapeAttribute(string value)
        {
            // SecurityElement.Escape replaces &, <, >, " and ' with entities, e.g. "a&b" becomes
            // "a&amp;b"; it is applied to the reference URIs placed in URI attributes. ObjectId
            // values built by XmlPlugin.createObject match a regex of letters, digits, '.', '-'
            // and '_' and so contain none of these characters.
            return System.Security.SecurityElement.Escape(value);
        }

        /// <summary>
        /// Creates ds:Objects, ds:Manifests, xadesDataObjectFormats
        /// and ds:References and adds them to data in dasCollections.
        /// </summary>
        void createObjects()
        {
            // One GUID per call makes ids unique across calls; for ObjectId "Doc1" it gives
            // manifest ids "ManifestDoc1_<guid>" and "ManifestDoc1VerificationObject_<guid>".
            Guid g = Guid.NewGuid();
            string guid = g.ToString();

            string dsObject = "";
            // Formatting with {0} turns a null ObjectId into an empty string.
            string dsObjectId = string.Format("{0}", data.ObjectId);

            string verificationDataObject = "";
            string verificationDataObjectId = data.ObjectId + "VerificationObject";

            string manifest = "";
            string manifestId = "Manifest" + dsObjectId + "_" + guid;

            string verificationDataManifest = "";
            string verificationDataManifestId = "Manifest" + verificationDataObjectId + "_" + guid;

            string xadesDataObjectFormat = "";
            string verificationDataXadesDataObjectFormat = "";

            string manifestReference = "";
            string verificationDataManifestReference = "";

            string envelopeVersion;
            // envelopeNS is expected as name="uri": the URI starts two characters after the first
            // '=' and the last character is dropped. For xmlns="ab" (length 10), '=' is at 5, so
            // Substring(7, 2) gives "ab". An empty envelopeNS gives Substring(1, -2), which
            // throws.
            int equalsSignPosition = envelopeNS.IndexOf('=');
            envelopeVersion = envelopeNS.Substring(equalsSignPosition + 2, envelopeNS.Length - (equalsSignPosition + 3));
            // Default choice from the envelope: a 2.0 envelope gets the 2.0 verification
            // namespace, any other gets the 1.0 one.
            string verificationDataNS = envelopeVersion == EnvelopeNamespaces.EnvelopeNS20 ?
                                        verificationDataNS20 : verificationDataNS10;

            // data.Version, when "1.0" or "2.0", overrides the envelope-based choice;
            // XmlPlugin.CreateObject sets "1.0" and CreateObject2 sets "2.0", and other values
            // keep the default.
            if (data.Version == "1.0")
            {
                verificationDataNS = this.verificationDataNS10;
            }
            else if (data.Version == "2.0")
            {
                verificationDataNS = this.verificationDataNS20;
            }

            // These ids become the Id of each ds:Reference and the target of each DataObjectFormat
            // ObjectReference. For ObjectId "Doc1", 2.0 gives "ReferenceDoc1_<guid>"; other
            // envelopes give "ReferenceManifestDoc1_<guid>".
            if (envelopeVersion == EnvelopeNamespaces.EnvelopeNS20)
            {
                manifestReference = "Reference" + dsObjectId + "_" + guid;
                verificationDataManifestReference = "Reference" + verificationDataObjectId + "_" + guid;
            }
            else
            {
                manifestReference = "Reference" + manifestId;
                verificationDataManifestReference = "Reference" + verificationDataManifestId;
            }

            // The source is parsed again with no resolver and with whitespace kept, so the object
            // content reproduces the text nodes of the input.
            XmlTextReader reader = new XmlTextReader(data.SourceXml, XmlNodeType.Element, null);
            reader.Normalization = true;
            reader.XmlResolver = null;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.Load(reader);

            // isThereXmlns stays true while no declaration for the root's own prefix is found:
            // "xmlns" for an unprefixed root, "xmlns:p" for a root named p:Root.
            bool isThereXmlns = true;
            string prefix = xmlDoc.DocumentElement.Prefix;
            if (prefix == "")
            {
                foreach (object a in xmlDoc.DocumentElement.Attributes)
                {
                    if ((a as XmlAttribute).Name == "xmlns")
                    {
                        isThereXmlns = false;
                        break;
                    }
                }
            }
            else
            {
                foreach (object a in xmlDoc.DocumentElement.Attributes)
                {
                    if ((a as XmlAttribute).Name == "xmlns:" + prefix)
                    {
                        isThereXmlns = false;
                        break;
                    }
                }
            }
            // With no such declaration, an empty xmlns attribute is appended so that inside
            // ds:Object, where envelopeNS may declare a default namespace, unprefixed names are
            // reset to no namespace.
            if (isThereXmlns)
            {
                XmlAttribute xmlnsAttribute = xmlDoc.CreateAttribute("xmlns");
                xmlnsAttribute.InnerText = "";

                xmlDoc.DocumentElement.Attributes.Append(xmlnsAttribute);
            }

            // XSD and XSL are canonicalized and digested as text; these values go into the
            // SchemaReference and VisualTransformReference.
            string dataXsdDigest = Core.ComputeDigest(Core.Canonicalize(data.SourceXsd), digestAlg);
            string dataXslDigest = Core.ComputeDigest(Core.Canonicalize(data.SourceXsl), digestAlg);

            // The root's OuterXml carries no XML declaration; trailing CR and LF are trimmed, and
            // envelopeNS is pasted into the start tag as given.
            dsObject = "<ds:Object" + " Id=\"" + dsObjectId + "\" xmlns:ds=\"" + this.dsNS + "\" " + envelopeNS + ">" +
                        xmlDoc.DocumentElement.OuterXml.TrimEnd(new char[] { '\r', '\n' }) +
                       "</ds:Object>";

            verificationDataObject = "<ds:Object" + " Id=\"" + verificationDataObjectId + "\" xmlns:ds=\"" + this.dsNS + "\" " + envelopeNS + ">";
            // DataTarget="#" + dsObjectId ties the verification data to the first object; the
            // schema reference declares a Canonical XML 1.0 transform and carries the XSD digest.
            verificationDataObject += "<XMLVerificationDataReferences xmlns=\"" + verificationDataNS + "\" DataTarget=\"#" + dsObjectId + "\">" +
                                      "<SchemaReference><ds:Reference URI=\"" + escapeAttribute(data.XsdReference) + "\">";
            verificationDataObject += "<ds:Transforms>" +
                                        "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />" +
                                      "</ds:Transforms>";
            verificationDataObject += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />" +
                                      "<ds:DigestValue>" + dataXsdDigest + "</ds:DigestValue>" +
                                      "</ds:Reference></SchemaReference>";
            verificationDataObject += "<VisualTransformReference>";
            // VisualTransformType appears only under the 2.0 verification namespace, upper-cased,
            // e.g. "html" becomes "HTML".
            if (verificationDataNS == verificationDataNS20)
            {
                verificationDataObject += "<VisualTransformType>" + data.TransformType.ToUpper() + "</VisualTransformType>";
            }
            verificationDataObject += "<ds:Reference URI=\"" + escapeAttribute(data.XslReference) + "\">";
            verificationDataObject += "<ds:Transforms>" +
                                        "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />" +
                                      "</ds:Transforms>";
            verificationDataObject += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />" +
                                      "<ds:DigestValue>" + dataXslDigest + "</ds:DigestValue>" +
                                      "</ds:Reference></VisualTransformReference></XMLVerificationDataReferences></ds:Object>";

            // Computed after both object strings are complete; they feed the manifests for non-2.0
            // envelopes or the references directly for 2.0.
            string dsObjectDigest = Core.ComputeDigest(Core.Canonicalize(dsObject), digestAlg);
            string verificationDataObjectDigest = Core.ComputeDigest(Core.Canonicalize(verificationDataObject), digestAlg);

            // Manifest layout: each ds:Manifest holds one ds:Reference of type Object pointing at
            // its ds:Object by Id with that object's digest.
            if (envelopeVersion != EnvelopeNamespaces.EnvelopeNS20)
            {
                manifest = "<ds:Manifest Id=\"" + manifestId + "\"" + " xmlns:ds=\"" + this.dsNS + "\" " + envelopeNS + ">";
                manifest += "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dsObjectId + "\">" +
                            "<ds:Transforms>" +
                            "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />" +
                            "</ds:Transforms>";
                manifest += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />" +
                            "<ds:DigestValue>" + dsObjectDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";

                verificationDataManifest = "<ds:Manifest Id=\"" + verificationDataManifestId + "\"" + " xmlns:ds=\"" + this.dsNS + "\" " + envelopeNS + ">";
                verificationDataManifest += "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + verificationDataObjectId + "\">" +
                                            "<ds:Transforms>" +
                                            "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />" +
                                            "</ds:Transforms>";
                verificationDataManifest += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />" +
                                            "<ds:DigestValue>" + verificationDataObjectDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";
            }

            // Built while manifestReference still holds an id; the block below replaces it with
            // the Reference XML, so moving this after it would put markup into ObjectReference.
            // XmlTextWriter escapes ObjectDescription and XsdReference as text.
            StringWriter result = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(result);

            writer.WriteStartElement("xades:DataObjectFormat");
            writer.WriteAttributeString("ObjectReference", "#" + manifestReference);
            writer.WriteElementString("xades:Description", data.ObjectDescription);

            writer.WriteStartElement("xades:ObjectIdentifier");
            writer.WriteElementString("xades:Identifier", data.XsdReference);
            writer.WriteEndElement();
            writer.WriteElementString("xades:MimeType", "application/xml");

            writer.WriteEndElement();
            writer.Close();

            xadesDataObjectFormat = result.ToString();

            StringWriter result2 = new StringWriter();
            XmlTextWriter writer2 = new XmlTextWriter(result2);

            writer2.WriteStartElement("xades:DataObjectFormat");
            writer2.WriteAttributeString("ObjectReference", "#" + verificationDataManifestReference);
            // The description is a fixed prefix followed by ObjectDescription, and the identifier
            // is the verification namespace chosen above.
            writer2.WriteElementString("xades:Description", "Verifikačné dáta pre " + data.ObjectDescription);

            writer2.WriteStartElement("xades:ObjectIdentifier");
            writer2.WriteElementString("xades:Identifier", verificationDataNS);
            writer2.WriteEndElement();

            writer2.WriteElementString("xades:MimeType", "application/xml");

            writer2.WriteEndElement();
            writer2.Close();

            verificationDataXadesDataObjectFormat = result2.ToString();

            // Non-2.0: each ds:Reference points at a ds:Manifest by Id, with type Manifest and a
            // digest of the canonicalized manifest string, so manifest and object digests chain.
            if (envelopeVersion != EnvelopeNamespaces.EnvelopeNS20)
            {
                manifestReference = "<ds:Reference Id=\"" + manifestReference + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + manifestId + "\">" +
                                     "<ds:Transforms>" +
                                     "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />" +
                                     "</ds:Transforms>";
                manifestReference += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />" +
                                     "<ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(manifest), digestAlg) + "</ds:DigestValue></ds:Reference>";

                verificationDataManifestReference = "<ds:Reference Id=\"" + verificationDataManifestReference + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + verificationDataManifestId + "\">" +
                                                   "<ds:Transforms>" +
                                                   "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />" +
                                                   "</ds:Transforms>";
                verificationDataManifestReference += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />" +
                                                     "<ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(verificationDataManifest), digestAlg) + "</ds:DigestValue></ds:Reference>";
            }
            else
            {
                // 2.0: no manifests; each ds:Reference points straight at its ds:Object with type
                // Object and reuses the object digest computed above.
                manifestReference = "<ds:Reference Id=\"" + manifestReference + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dsObjectId + "\">" +
                                     "<ds:Transforms>" +
                                     "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />" +
                                     "</ds:Transforms>";
                manifestReference += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />" +
                                     "<ds:DigestValue>" + dsObjectDigest + "</ds:DigestValue></ds:Reference>";

                verificationDataManifestReference = "<ds:Reference Id=\"" + verificationDataManifestReference + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + verificationDataObjectId + "\">" +
                                                   "<ds:Transforms>" +
                                                   "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />" +
                                                   "</ds:Transforms>";
                verificationDataManifestReference += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />" +
                                                     "<ds:DigestValue>" + verificationDataObjectDigest + "</ds:DigestValue></ds:Reference>";
            }

            // Every collection lists the data item first and the verification item second;
            // dsManifests gets entries only for non-2.0 envelopes.
            dsObjects.Add(dsObject);
            dsObjects.Add(verificationDataObject);
            if (envelopeVersion != EnvelopeNamespaces.EnvelopeNS20)
            {
                dsManifests.Add(manifest);
                dsManifests.Add(verificationDataManifest);
            }
            xadesDataObjectFormats.Add(xadesDataObjectFormat);
            xadesDataObjectFormats.Add(verificationDataXadesDataObjectFormat);
            dsReferences.Add(manifestReference);
            dsReferences.Add(verificationDataManifestReference);
        }
    }
}
