/*
 * Turns one XmlBpObject into the pieces a XAdES signature needs. SetData casts its input and runs
 * processData, which checks required fields, parses the XML, validates it against the supplied
 * XSD, parses the XSLT, transforms the XML and screens the result by its media destination type.
 * Only after every check passes does createObjects build or decode the XML data container, digest
 * its canonical form and emit one xades:DataObjectFormat and one ds:Reference, linked by a fresh
 * Id. Results stay in instance fields read back through GetObjectData, GetXadesDataObjectFormats
 * and GetDSReferences, which processData resets, so they reflect the latest run; failures return
 * false with text in ErrorMessage.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Xml.XPath;
using Lorbenia.Beldebex.DSignerSvrXades.Plugin;
using Lorbenia.Beldebex.DSignerSvrXades.Plugins.Utils;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    /// <summary>
    /// Instance fields carry state between processData, validationCallBack, createObjects and the
    /// getters, so calls on one instance must not overlap.
    /// </summary>
    [PluginDescription("DSignerSvrXades Xml plugin.")]
    public class XmlBpMain : IPluginBp
    {
        /// <summary>
        /// URI form of the chosen digest algorithm, set by processData and written as the
        /// ds:DigestMethod Algorithm in createObjects.
        /// </summary>
        private string digestAlgUri = "";
        /// <summary>
        /// Cleared by SetData and set by the first failing step of processData, so it stays empty
        /// after a successful call.
        /// </summary>
        private string errorMessage = "";
        /// <summary>
        /// After a successful run this holds exactly one serialized xades:DataObjectFormat;
        /// processData clears it before any check, so a failed run leaves it empty.
        /// </summary>
        private StringCollection xadesDataObjectFormats = new StringCollection();
        /// <summary>
        /// Holds the matching ds:Reference, one entry after success, cleared together with the
        /// formats.
        /// </summary>
        private StringCollection dsReferences = new StringCollection();

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }

        /// <summary>
        /// The cast happens before processData's try block, so a non-XmlBpObject argument throws
        /// InvalidCastException here instead of returning false, while a null argument passes the
        /// cast and fails inside the try with the processData 100 message.
        /// </summary>
        public bool SetData(Object data, Core.DigestAlgs digestAlg)
        {
            // Cleared first so a message from an earlier failed call does not survive a successful
            // one.
            errorMessage = "";

            if (processData((XmlBpObject)data, digestAlg))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Full name of XmlBpObject, the only type SetData and the Get methods can cast their
        /// argument to.
        /// </summary>
        public string TypeName
        {
            get
            {
                return typeof(XmlBpObject).FullName;
            }
        }

        public string PluginVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Uses the same cast as SetData, so any other argument type throws.
        /// </summary>
        public string GetObjectId(Object data)
        {
            return ((XmlBpObject)data).ObjectId;
        }

        public string GetObjectDescription(Object data)
        {
            return ((XmlBpObject)data).ObjectDescription;
        }

        /// <summary>
        /// Null until a processData run reaches the end of createObjects, and reset to null at the
        /// start of each run, so it is null after any failure.
        /// </summary>
        public byte[] GetObjectData()
        {
            return objectData;
        }

        public StringCollection GetXadesDataObjectFormats()
        {
            return xadesDataObjectFormats;
        }

        public StringCollection GetDSReferences()
        {
            return dsReferences;
        }

        /// <summary>
        /// Same value that createObjects writes into xades:MimeType.
        /// </summary>
        public string GetMimeType()
        {
            return XmlDataContainer.MimeType;
        }

        //------------------------------------
        private bool schemaValidationFlag;
        /// <summary>
        /// Reset by xsdValidation right before reading and updated by validationCallBack during the
        /// read, together with schemaValidationFlag.
        /// </summary>
        private StringBuilder schemaValidationMessage;
        private Core.DigestAlgs digestAlg;
        /// <summary>
        /// Input and digest choice of the current processData run, stored because createObjects
        /// reads them from fields rather than parameters.
        /// </summary>
        private XmlBpObject data;
        private byte[] objectData = null;

        /// <summary>
        /// The root namespace of the XML must equal the schema's target namespace before validation
        /// starts; String.Format turns a null TargetNamespace into an empty string, so a root
        /// without a namespace matches a schema without targetNamespace. Validation errors are
        /// gathered during one full read and reported together, and any exception, including a
        /// parse error in either input, becomes false with its text in the out parameter.
        /// </summary>
        private bool xsdValidation(string sourceXML, string sourceXSD, out string errorMessage)
        {
            errorMessage = "";

            try
            {
                // Both readers parse their text as an element fragment, and their resolvers are
                // null so external references are not resolved.
                XmlTextReader xmlFile = new XmlTextReader(sourceXML, System.Xml.XmlNodeType.Element, null);
                xmlFile.Normalization = true;
                xmlFile.XmlResolver = null;

                XmlTextReader xsdFile = new XmlTextReader(sourceXSD, System.Xml.XmlNodeType.Element, null);
                xsdFile.Normalization = true;
                xsdFile.XmlResolver = null;
                // No event handler is given, so a schema with errors throws here and ends in the
                // catch.
                System.Xml.Schema.XmlSchema schema = System.Xml.Schema.XmlSchema.Read(xsdFile, null);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(sourceXML);
                // Example: a root declared with xmlns "urn:a" against a schema with
                // targetNamespace "urn:b" fails here without running the validator.
                if (String.Format("{0}", xmlDoc.DocumentElement.NamespaceURI) != String.Format("{0}", schema.TargetNamespace))
                {
                    throw new Exception("different namespaces: XML document namespace '" + xmlDoc.DocumentElement.NamespaceURI + "' != XSD schema namespace '" + schema.TargetNamespace + "'");
                }

                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ValidationType = ValidationType.Schema;
                xrs.ConformanceLevel = ConformanceLevel.Auto;
                // Warnings reach the callback but are ignored there; only errors change the
                // result.
                xrs.ValidationFlags = xrs.ValidationFlags | XmlSchemaValidationFlags.ReportValidationWarnings;
                xrs.ValidationEventHandler += new ValidationEventHandler(validationCallBack);
                xrs.Schemas.XmlResolver = null;
                xrs.Schemas.Add(schema);

                schemaValidationFlag = true;
                schemaValidationMessage = new StringBuilder();
                // Reading to the end drives validation, since the callback fires during Read; the
                // using disposes the validating reader.
                using (System.Xml.XmlReader xread = System.Xml.XmlReader.Create(xmlFile, xrs))
                {
                    while (xread.Read()) ;
                }

                if (!schemaValidationFlag)
                {
                    throw new Exception(schemaValidationMessage.ToString());
                }

                return true;
            }
            catch (Exception e)
            {
                // The out parameter shadows the errorMessage field here; processData copies it
                // into the field.
                errorMessage = "XmlBpMain.xsdValidation 10 exception: " + e.ToString();
                return false;
            }
        }

        /// <summary>
        /// Messages are appended without separators, so several errors run together in one string.
        /// </summary>
        private void validationCallBack(Object sender, ValidationEventArgs args)
        {
            if (args.Severity == XmlSeverityType.Error)
            {
                schemaValidationFlag = false;
                schemaValidationMessage.Append(args.Message);
            }
        }

        /// <summary>
        /// Checks only that the stylesheet is well-formed XML; whether it compiles as XSLT shows up
        /// later in transform, whose exceptions reach processData's catch.
        /// </summary>
        private bool xslValidation(String sourceXSL, out string errMsg)
        {
            errMsg = "";

            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.PreserveWhitespace = true;
                xmldoc.LoadXml(sourceXSL);
                return true;
            }
            catch (XmlException)
            {
                errMsg = "XmlBpMain.xslValidation 1: source xsl file is not xml.";
            }

            return false;
        }

        private bool uriValidation(String sourceURI)
        {
            try
            {
                Uri uri = new Uri(sourceURI);
                return true;
            }
            catch (UriFormatException)
            {
            }

            return false;
        }

        /// <summary>
        /// Succeeds when sourceXML parses as a well-formed document; an XmlException yields false
        /// with a fixed message.
        /// </summary>
        private bool xmlValidation(String sourceXML, out string errMsg)
        {
            errMsg = "";

            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.PreserveWhitespace = true;
                xmldoc.LoadXml(sourceXML);

                //kontrola, ci ma root element napojenie sa na jmenny priestor...do root elementu sa prida: xmlns=""
                if (xmldoc.DocumentElement.Attributes.GetNamedItem("xmlns") == null)
                {
                    XmlAttribute emptyNameSpace = xmldoc.CreateAttribute("xmlns");
                    emptyNameSpace.InnerText = "";
                    if (xmldoc.DocumentElement.Attributes.Count == 0)
                    {
                        xmldoc.DocumentElement.Attributes.Append(emptyNameSpace);
                    }
                    else
                    {
                        xmldoc.DocumentElement.Attributes.InsertBefore(emptyNameSpace, xmldoc.DocumentElement.Attributes[0]);
                    }

                    sourceXML = xmldoc.DocumentElement.OuterXml;
                }

                return true;
            }
            catch (XmlException)
            {
                errMsg = "XmlBpMain.xmlValidation 1: source xml file is not xml.";
            }

            return false;
        }

        /// <summary>
        /// Writes the transformed text as the content of a test element and parses it back; markup
        /// characters such as '&lt;' are escaped and pass, so only characters that XML cannot hold
        /// make the round trip fail, and any exception is reported as invalid characters.
        /// </summary>
        private bool checkForValidCharacters(String transformedData, out string errMsg)
        {
            errMsg = "";

            try
            {
                StringWriter stringWriter = new StringWriter();
                XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
                xmlWriter.WriteStartElement("test");
                xmlWriter.WriteString(transformedData);
                xmlWriter.WriteEndElement();
                xmlWriter.Close();

                // With Normalization on, the reader rejects character references to characters
                // outside the XML range.
                XmlTextReader reader = new XmlTextReader(stringWriter.ToString(), System.Xml.XmlNodeType.Element, null);
                reader.Normalization = true;

                XmlDocument doc = new XmlDocument();
                doc.PreserveWhitespace = true;
                doc.Load(reader);
                return true;
            }
            catch (Exception e)
            {
                errMsg = "XmlBpMain.checkForValidCharacters 1: transformed xml contains invalid characters. Error=" + e.ToString();
                return false;
            }
        }

        /// <summary>
        /// Rejects HTML output containing an applet, object, script, iframe, link or embed tag,
        /// checked in that order, and then output for which HtmlParser.HasActiveContent returns
        /// true; each while returns on its first match, so the first tag found decides the numbered
        /// message.
        /// </summary>
        private bool checkForValidHtml(String transformedData, out string errMsg)
        {
            errMsg = "";

            //kontrola applet tag
            HtmlTag tag;
            HtmlParser parser = new HtmlParser(transformedData);
            while (parser.ParseNext("applet", out tag))
            {
                errMsg = "XmlBpMain.checkForValidHtml 1: transformedData contains applet tag.";
                return false;
            }

            //kontrola object tag
            parser = new HtmlParser(transformedData);
            while (parser.ParseNext("object", out tag))
            {
                errMsg = "XmlBpMain.checkForValidHtml 2: transformedData contains object tag.";
                return false;
            }

            //kontrola script tag
            parser = new HtmlParser(transformedData);
            while (parser.ParseNext("script", out tag))
            {
                errMsg = "XmlBpMain.checkForValidHtml 3: transformedData contains script tag.";
                return false;
            }

            //kontrola iframe tag
            parser = new HtmlParser(transformedData);
            while (parser.ParseNext("iframe", out tag))
            {
                errMsg = "XmlBpMain.checkForValidHtml 4: transformedData contains iframe tag.";
                return false;
            }

            //kontrola link tag
            parser = new HtmlParser(transformedData);
            while (parser.ParseNext("link", out tag))
            {
                errMsg = "XmlBpMain.checkForValidHtml 5: transformedData contains link tag.";
                return false;
            }

            //kontrola embed tag
            parser = new HtmlParser(transformedData);
            while (parser.ParseNext("embed", out tag))
            {
                errMsg = "XmlBpMain.checkForValidHtml 6: transformedData contains embed tag.";
                return false;
            }

            //kontrola event handler atributov a javascript odkazov
            if (HtmlParser.HasActiveContent(transformedData))
            {
                errMsg = "XmlBpMain.checkForValidHtml 7: transformedData contains event handler attribute or javascript url.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compiles the stylesheet and applies it to the XML, returning the whole output as one
        /// string; the stylesheet reader prohibits DTDs and has no resolver, and
        /// XsltSettings.Default leaves the document() function and embedded scripts disabled.
        /// </summary>
        private String transform(String xslt, String xml)
        {
            if (String.IsNullOrEmpty(xslt))
            {
                throw new ArgumentNullException("xslt is null or empty.");
            }

            if (String.IsNullOrEmpty(xml))
            {
                throw new ArgumentNullException("xml is null or empty.");
            }

            XmlReaderSettings xrs = new XmlReaderSettings();
            xrs.ProhibitDtd = true;
            xrs.XmlResolver = null;
            XmlReader reader = XmlReader.Create(new StringReader(xslt), xrs);
            XslCompiledTransform xsltrans = new XslCompiledTransform();
            xsltrans.Load(reader, XsltSettings.Default, new XmlUrlResolver());
            XPathDocument xpathdoc = new XPathDocument(new StringReader(xml));
            StringBuilder stringBuilder = new StringBuilder();
            StringWriter swriter = new StringWriter(stringBuilder);

            // No argument list is passed, so the stylesheet sees only the source document.
            xsltrans.Transform(xpathdoc, null, swriter);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Runs a fixed order: reset outputs, check required fields, well-formedness, XSD
        /// validation, XSLT well-formedness, transformation, output screening, then createObjects.
        /// Each failing step stores one message and returns false, any exception inside the try
        /// becomes the processData 100 message, and true is returned only when createObjects runs
        /// to its end.
        /// </summary>
        internal bool processData(XmlBpObject data, Core.DigestAlgs digestAlg)
        {
            this.digestAlg = digestAlg;
            this.digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);

            this.data = data;
            // Outputs are reset before the try so that no failure path leaves results from an
            // earlier run.
            this.objectData = null;
            this.xadesDataObjectFormats.Clear();
            this.dsReferences.Clear();

            try
            {
                // A null property makes Length throw inside the try, so a null field fails with
                // the processData 100 message rather than with its own code.
                if (data.XdcXMLData.Length == 0)
                {
                    errorMessage = "XmlBpMain.processData 10 - empty input parameter: XdcXMLData";
                    return false;
                }

                if (data.XdcUsedXSD.Length == 0)
                {
                    errorMessage = "XmlBpMain.processData 20 - empty input parameter: XdcUsedXSD";
                    return false;
                }

                if (data.XdcUsedXSLT.Length == 0)
                {
                    errorMessage = "XmlBpMain.processData 30 - empty input parameter: XdcUsedXSLT";
                    return false;
                }

                // The reference URIs are required only when XdcXDCB64 is empty, because only then
                // does createObjects build a container from them; example: empty XdcXDCB64 with an
                // empty XslReferenceURI fails with code 50.
                if (data.XdcXDCB64.Length == 0)
                {
                    if (data.XsdReferenceURI.Length == 0)
                    {
                        errorMessage = "XmlBpMain.processData 40 - empty input parameter: XsdReferenceURI";
                        return false;
                    }

                    if (data.XslReferenceURI.Length == 0)
                    {
                        errorMessage = "XmlBpMain.processData 50 - empty input parameter: XslReferenceURI";
                        return false;
                    }
                }

                string errMsg = "";
                if (!xmlValidation(data.XdcXMLData, out errMsg))
                {
                    errorMessage = errMsg;
                    return false;
                }

                if (!xsdValidation(data.XdcXMLData, data.XdcUsedXSD, out errMsg))
                {
                    errorMessage = errMsg;
                    return false;
                }

                if (!xslValidation(data.XdcUsedXSLT, out errMsg))
                {
                    errorMessage = errMsg;
                    return false;
                }

                // The transformed text is used only for the screening below; it is neither stored
                // nor digested.
                String transformedData = transform(data.XdcUsedXSLT, data.XdcXMLData);

                // TXT output gets the character check and HTML output the active content check;
                // any other description fails with code 80.
                if (data.XslMediaDestinationTypeDescription == XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_TXT)
                {
                    if (!checkForValidCharacters(transformedData, out errMsg))
                    {
                        errorMessage = errMsg;
                        return false;
                    }
                }
                else if (data.XslMediaDestinationTypeDescription == XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_HTML)
                {
                    if (!checkForValidHtml(transformedData, out errMsg))
                    {
                        errorMessage = errMsg;
                        return false;
                    }
                }
                else
                {
                    errorMessage = "XmlBpMain.processData 80: XslMediaDestinationTypeDescription '" + data.XslMediaDestinationTypeDescription + "' is unknown.";
                    return false;
                }

                createObjects();

            }
            catch (Exception e)
            {
                errorMessage = "XmlBpMain.processData 100: " + e.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// When XdcXDCB64 is empty, builds an XmlDataContainer from the input fields, naming
        /// Canonical XML 1.0 and the digest of the canonicalized XSD and XSLT; otherwise it decodes
        /// the Base64 as UTF-8 and takes that container as given. Either way the canonicalized
        /// container is digested for ds:DigestValue, and the container text becomes objectData.
        /// </summary>
        private void createObjects()
        {
            string xdcStr = "";

            string xadesDataObjectFormat = "";
            string dsReference = "";

            // The same Id ties both fragments: ds:Reference carries Reference_<guid> as its Id and
            // DataObjectFormat points to it as #Reference_<guid>.
            string referenceId = String.Format("Reference_{0}", Guid.NewGuid().ToString());

            String transformedXSD = Core.ComputeDigest(Core.Canonicalize(data.XdcUsedXSD), digestAlg);
            String transformedXSLT = Core.ComputeDigest(Core.Canonicalize(data.XdcUsedXSLT), digestAlg);

            string transformedIOOBJ;
            if (string.IsNullOrEmpty(data.XdcXDCB64))
            {
                XmlDataContainer xdc = new XmlDataContainer(
                        data.XdcXMLData,
                        data.XdcIdentifier,
                        data.XdcVersion,
                        data.XdcUsedXSD,
                        data.XsdReferenceURI,
                        "http://www.w3.org/TR/2001/REC-xml-c14n-20010315",
                        Core.GetDigestAlgOid(digestAlg),
                        transformedXSD,
                        data.XdcUsedXSLT,
                        data.XslReferenceURI,
                        "http://www.w3.org/TR/2001/REC-xml-c14n-20010315",
                        Core.GetDigestAlgOid(digestAlg),
                        transformedXSLT,
                        data.XslMediaDestinationTypeDescription,
                        data.XslXSLTLanguage,
                        data.XslTargetEnvironment,
                        data.XdcIncludeRefs,
                        data.XdcNamespaceURI);

                // The byte order mark is removed before the container text is canonicalized,
                // digested and later stored as objectData.
                xdcStr = XmlBpPlugin.RemoveBOM(xdc.GetXmlDataContainer());

                transformedIOOBJ = Core.ComputeDigest(Core.Canonicalize(xdcStr), digestAlg);
            }
            else
            {
                // The Base64 is read as UTF-8 bytes; invalid Base64 throws FormatException, which
                // processData catches.
                xdcStr = Encoding.UTF8.GetString(Convert.FromBase64String(data.XdcXDCB64));
                transformedIOOBJ = Core.ComputeDigest(Core.Canonicalize(XmlBpPlugin.RemoveBOM(xdcStr)), digestAlg);
            }

            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
            xmlWriter.WriteStartElement("xades:DataObjectFormat");
            xmlWriter.WriteAttributeString("ObjectReference", "#" + referenceId);
            // Description and ObjectIdentifier are written only when non-empty; MimeType is always
            // written.
            if (!String.IsNullOrEmpty(data.ObjectDescription))
            {
                xmlWriter.WriteElementString("xades:Description", data.ObjectDescription);
            }
            if (!String.IsNullOrEmpty(data.ObjectFormatIdentifier))
            {
                xmlWriter.WriteStartElement("xades:ObjectIdentifier");
                xmlWriter.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteElementString("xades:MimeType", XmlDataContainer.MimeType);
            xmlWriter.WriteEndElement();
            xmlWriter.Close();
            xadesDataObjectFormat = stringWriter.ToString();

            StringWriter stringWriter2 = new StringWriter();
            XmlTextWriter xmlWriter2 = new XmlTextWriter(stringWriter2);
            xmlWriter2.WriteStartElement("ds:Reference");
            xmlWriter2.WriteAttributeString("Id", referenceId);
            // The reference URI is the encoded ObjectId, with one Canonical XML 1.0 transform.
            xmlWriter2.WriteAttributeString("URI", Core.UriEncode(data.ObjectId));
            xmlWriter2.WriteStartElement("ds:Transforms");
            xmlWriter2.WriteStartElement("ds:Transform");
            xmlWriter2.WriteAttributeString("Algorithm", "http://www.w3.org/TR/2001/REC-xml-c14n-20010315");
            xmlWriter2.WriteEndElement();
            xmlWriter2.WriteEndElement();
            xmlWriter2.WriteStartElement("ds:DigestMethod");
            xmlWriter2.WriteAttributeString("Algorithm", digestAlgUri);
            xmlWriter2.WriteEndElement();
            xmlWriter2.WriteElementString("ds:DigestValue", transformedIOOBJ);
            xmlWriter2.WriteEndElement();
            xmlWriter2.Close();
            dsReference = stringWriter2.ToString();

            objectData = Encoding.UTF8.GetBytes(xdcStr);

            // Both collections were cleared by processData, so each now holds exactly one entry.
            xadesDataObjectFormats.Add(xadesDataObjectFormat);
            dsReferences.Add(dsReference);
        }
    }
}
