/*
 * Validates an XML data object against the schema and stylesheet it carries, shows the transformed
 * text in a WPF text box, and prepares signing material: the object bytes, one format fragment and
 * one reference fragment carrying a digest. ProcessData drives the flow: it checks that the three
 * inputs parse, compares the XML root namespace with the schema's target namespace, then validates
 * and transforms. FillReferences then computes digests through Core and builds the fragments, and
 * Visualize logs a summary. ValidationXMLEventHandler reports schema errors back through
 * mProcessOK and mErrorMessage. Callers call ProcessData first and then read ObjectData,
 * XadesDataObjectFormats, DSReferences or ErrorMessage.
 */
using Lorbenia.Beldebex.DSigner;
using Lorbenia.Beldebex.DSigXades.Plugins.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;

namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    public partial class XmlTxtBpVisualizer
    {
        #region Member variables

        /// <summary>
        /// One logger is shared by all instances and keyed by the full type name; only Visualize
        /// writes to it.
        /// </summary>
        private static readonly ILogger logger = LoggerFactory.GetLogger(typeof(XmlTxtBpVisualizer).FullName);

        /// <summary>
        /// ProcessData sets this to true before validation, and the validation handler clears it on
        /// any error-severity event, so after the read loop it shows whether the whole document
        /// passed.
        /// </summary>
        private bool mProcessOK = false;
        private string mErrorMessage = String.Empty;
        /// <summary>
        /// The input of the last ProcessData call. FillReferences and Visualize read the XML, XSD,
        /// XSLT and reference fields from it.
        /// </summary>
        private XmlBpObject oXadesDataObjectPolicy = null;
        /// <summary>
        /// DigestAlg and DigestUri are set together at the start of ProcessData; FillReferences
        /// uses the algorithm for every digest and writes the URI into the reference fragment.
        /// </summary>
        private Core.DigestAlgs DigestAlg;
        private string DigestUri = string.Empty;
        /// <summary>
        /// Stays null until FillReferences finishes its fragments; ProcessData resets it on every
        /// call.
        /// </summary>
        private byte[] bObjectData = null;
        private List<string> mXadesDataObjectFormats = new List<string>();
        private List<string> mDSReferences = new List<string>();
        #endregion


        #region Interface

        /// <summary>
        /// The two lists below are the instance's own lists, not copies, so their contents change
        /// when ProcessData runs again.
        /// </summary>
        public byte[] ObjectData { get { return bObjectData; } }
        public List<string> XadesDataObjectFormats { get { return mXadesDataObjectFormats; } }
        public List<string> DSReferences { get { return mDSReferences; } }

        public string MimeType { get { return XmlDataContainer.MimeType; } }
        public string ErrorMessage { get { return mErrorMessage; } }
        #endregion

        #region EventHandlers

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The Tag holds the toggle state between clicks. When it equals the value the else
            // branch stores, wrapping is turned on; any other Tag value, including the one stored
            // here, turns wrapping off on the next click.
            if (WrapToggle.Tag.ToString() == StringDecoder.bh(2014070323))
            {
                ContentBox.TextWrapping = TextWrapping.Wrap;

                WrapToggle.Tag = StringDecoder.bh(2014070724);
                WrapToggle.Content = LabelFormatter.al(StringDecoder.bh(2014070731));
            }
            else
            {
                ContentBox.TextWrapping = TextWrapping.NoWrap;

                WrapToggle.Tag = StringDecoder.bh(2014070323);
                WrapToggle.Content = LabelFormatter.al(StringDecoder.bh(2014070768));
            }
        }
        #endregion

        /// <summary>
        /// InitializeComponent has to run before ApplyL10N, because ApplyL10N sets properties on
        /// the named controls that it creates.
        /// </summary>
        public XmlTxtBpVisualizer()
        {
            InitializeComponent();
            ApplyL10N();
        }

        /// <summary>
        /// Returns true only when every step succeeds; on false, ErrorMessage holds the reason. The
        /// input is stored and the output fields are cleared before any check runs.
        /// </summary>
        public bool ProcessData(XmlBpObject data, Core.DigestAlgs digestAlg)
        {

            DigestAlg = digestAlg;
            DigestUri = Core.GetDigestAlgUri(DigestAlg);

            oXadesDataObjectPolicy = data;

            bObjectData = null;
            mXadesDataObjectFormats.Clear();
            mDSReferences.Clear();

            string targetNamespace = null;
            {
                // The caption is advanced before each load, so a failure names the stage that
                // could not be parsed: the data, the XSD or the XSLT.
                string caption = StringDecoder.bh(2014075265);

                try
                {
                    XmlDocument xProbe = new XmlDocument();
                    xProbe.LoadXml(data.XdcXMLData);
                    // Kept for the comparison with the schema's target namespace after the schema
                    // is read.
                    targetNamespace = xProbe.DocumentElement.NamespaceURI;

                    caption = StringDecoder.bh(2014075281);
                    XmlDocument xsdProbe = new XmlDocument();
                    xsdProbe.LoadXml(data.XdcUsedXSD);

                    caption = StringDecoder.bh(2014075297);
                    XmlDocument xsltProbe = new XmlDocument();
                    xsltProbe.LoadXml(data.XdcUsedXSLT);
                }
                catch (Exception exception)
                {
                    mErrorMessage = StringDecoder.bh(2014070687) + caption + StringDecoder.bh(2014075227) + exception.ToString();
                    return false;
                }
            }


            try
            {
                // The flag is reset here so that only errors from this run's validation can clear
                // it.
                mProcessOK = true;
                // Each input is parsed as an element fragment. A null resolver keeps external
                // entities and DTDs from being fetched, and normalization makes attribute and
                // line-end handling consistent.
                XmlTextReader oReaderXML = new XmlTextReader(data.XdcXMLData, XmlNodeType.Element, null);
                oReaderXML.Normalization = true;
                oReaderXML.XmlResolver = null;

                XmlTextReader oReaderXSD = new XmlTextReader(data.XdcUsedXSD, XmlNodeType.Element, null);
                oReaderXSD.Normalization = true;
                oReaderXSD.XmlResolver = null;

                XmlTextReader oReaderXSLT = new XmlTextReader(data.XdcUsedXSLT, XmlNodeType.Element, null);
                oReaderXSLT.Normalization = true;
                oReaderXSLT.XmlResolver = null;
                //
                // Validate the XML against its schema
                //
                XmlSchema oSchema = XmlSchema.Read(oReaderXSD, null);

                // Both namespaces go through the same format string before they are compared. A
                // mismatch rejects the data before any validation runs.
                if (String.Format(StringDecoder.bh(2014075138), @targetNamespace) != String.Format(StringDecoder.bh(2014075138), oSchema.TargetNamespace))
                {
                    mErrorMessage = StringDecoder.bh(2014070598) + targetNamespace + StringDecoder.bh(2014076652) + oSchema.TargetNamespace + StringDecoder.bh(2014076558);
                    return false;
                }

                XmlReaderSettings oXmlSettings = new XmlReaderSettings();
                oXmlSettings.ValidationType = ValidationType.Schema;
                // Auto conformance lets the wrapping reader take its conformance level from the
                // fragment reader underneath it.
                oXmlSettings.ConformanceLevel = ConformanceLevel.Auto;
                // Warnings are routed to the handler as well, but the handler acts only on errors,
                // so a warning never fails processing.
                oXmlSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                oXmlSettings.ValidationEventHandler += new ValidationEventHandler(ValidationXMLEventHandler);
                // With a null resolver, includes and imports inside the schema are not resolved,
                // so the supplied XSD must be self-contained.
                oXmlSettings.Schemas.XmlResolver = null;
                oXmlSettings.Schemas.Add(oSchema);

                // Create the validating reader.
                using (XmlReader oReaderValidate = XmlReader.Create(oReaderXML, oXmlSettings))
                {
                    // Rozparsujem vstup, nijak ho nespracovam, len zvalidujem
                    while (oReaderValidate.Read()) ;
                }

                if (!mProcessOK)
                {
                    // The prefix, the input's text form and the accumulated validation messages
                    // are combined into one error.
                    mErrorMessage = StringDecoder.bh(2014070559) + Environment.NewLine + data.ToString() + Environment.NewLine + mErrorMessage;
                    return false;
                }

                // The first reader was used up by the validation loop, so a fresh reader over the
                // same text is needed as the transform input.
                oReaderXML = new XmlTextReader(data.XdcXMLData, XmlNodeType.Element, null);
                oReaderXML.Normalization = true;
                oReaderXML.XmlResolver = null;
                //
                // Transform
                //
                StringWriter oStringWriterXSLT = new StringWriter();

                XslCompiledTransform m_oTransformXSLT = new XslCompiledTransform();
                m_oTransformXSLT.Load(oReaderXSLT);

                // The clone keeps the stylesheet's own output options while the encoding is set to
                // UTF-8 and the XML declaration is left out of the result.
                XmlWriterSettings oSettingsXSLT = m_oTransformXSLT.OutputSettings.Clone();
                oSettingsXSLT.Encoding = System.Text.Encoding.UTF8;
                oSettingsXSLT.OmitXmlDeclaration = true;

                m_oTransformXSLT.Transform(oReaderXML, XmlWriter.Create(oStringWriterXSLT, oSettingsXSLT));

                string m_TransformedContent = oStringWriterXSLT.GetStringBuilder().ToString();

                // Overím si, že som dostal XML
                try
                {
                    // The transformed text is written as the escaped text content of one element
                    // and read back. Any exception while writing or loading it is reported as a
                    // failed result check.
                    StringWriter oStringWriter = new StringWriter();
                    XmlTextWriter xtw = new XmlTextWriter(oStringWriter);

                    xtw.WriteStartElement(StringDecoder.bh(2014069968));
                    xtw.WriteString(m_TransformedContent);
                    xtw.WriteEndElement();
                    xtw.Close();

                    oReaderXML = new XmlTextReader(oStringWriter.ToString(), XmlNodeType.Element, null);
                    oReaderXML.Normalization = true;

                    XmlDocument xmlDoc = new XmlDocument() { PreserveWhitespace = true };
                    xmlDoc.Load(oReaderXML);
                }
                catch (Exception exception)
                {
                    mErrorMessage = StringDecoder.bh(2014069989) + exception.ToString();
                    return false;
                }

                //
                // Present Body
                //
                ContentBox.Text = m_TransformedContent;

                // Runs only after validation and the transform succeed. An exception in it is
                // caught by the outer handler, and ProcessData returns false.
                this.FillReferences();
            }
            catch (Exception exception)
            {
                mErrorMessage = StringDecoder.bh(2014069945) + exception.ToString();
                return false;
            }
            return true;
        }
        #region XSD Validation event handlers

        /// <summary>
        /// Appends each error message on its own line to mErrorMessage, which ProcessData later
        /// prefixes with a header.
        /// </summary>
        private void ValidationXMLEventHandler(object sender, ValidationEventArgs e)
        {
            if (e.Severity == XmlSeverityType.Error)
            {
                mProcessOK = false;
                mErrorMessage = mErrorMessage + e.Message + Environment.NewLine;
            }
        }
        #endregion

        /// <summary>
        /// Builds the signing material from the stored input. It computes digests of the XSD, the
        /// XSLT and the container, then fills ObjectData and adds one entry to each list. Because
        /// ProcessData clears the lists first, each list holds a single entry after a successful
        /// run.
        /// </summary>
        private void FillReferences()
        {
            XmlTextWriter inputXmlWriter;

            string temp_str = String.Empty;
            string XadesDataObjectFormat = String.Empty;
            string RefSignedProps = String.Empty;

            string XdcXMLDocumentDigest;
            // Despite its name, this variable holds the digest of the canonicalized XSD; it is
            // passed to the container and to Visualize as the XSD digest.
            string dataCanonicalized = Core.ComputeDigest(Core.Canonicalize(oXadesDataObjectPolicy.XdcUsedXSD), DigestAlg);
            string XsltDocumentDigest = Core.ComputeDigest(Core.Canonicalize(oXadesDataObjectPolicy.XdcUsedXSLT), DigestAlg);

            // With no Base64 container supplied, a container is built from the separate fields,
            // and its XML string becomes both the digested text and the object data.
            if (String.IsNullOrWhiteSpace(oXadesDataObjectPolicy.XdcXDCB64))
            {
                XmlDataContainer xdc = new XmlDataContainer(oXadesDataObjectPolicy.XdcXMLData,
                    oXadesDataObjectPolicy.XdcIdentifier,
                    oXadesDataObjectPolicy.XdcVersion,
                    oXadesDataObjectPolicy.XdcUsedXSD,
                    oXadesDataObjectPolicy.XsdReferenceURI,
                    StringDecoder.bh(2014074402),
                    Core.GetDigestAlgOid(DigestAlg),
                    dataCanonicalized,
                    oXadesDataObjectPolicy.XdcUsedXSLT,
                    oXadesDataObjectPolicy.XslReferenceURI,
                    StringDecoder.bh(2014074402),
                    Core.GetDigestAlgOid(DigestAlg),
                    XsltDocumentDigest,
                    oXadesDataObjectPolicy.XslMediaDestinationTypeDescription,
                    oXadesDataObjectPolicy.XslXSLTLanguage,
                    oXadesDataObjectPolicy.XslTargetEnvironment,
                    oXadesDataObjectPolicy.XdcIncludeRefs,
                    oXadesDataObjectPolicy.XdcNamespaceURI);

                temp_str = xdc.BuildXmlString();

                XdcXMLDocumentDigest = Core.ComputeDigest(Core.Canonicalize(temp_str), DigestAlg);
            }
            else
            {
                // A supplied container is decoded from Base64 as UTF-8. Its digest is taken over
                // the normalized, canonicalized form, while ObjectData below keeps the decoded
                // text as it is.
                temp_str = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(oXadesDataObjectPolicy.XdcXDCB64));
                XdcXMLDocumentDigest = Core.ComputeDigest(Core.Canonicalize(XmlNormalizer.Normalize(temp_str)), DigestAlg);
            }

            {
                StringWriter formatWriter = new StringWriter();
                inputXmlWriter = new XmlTextWriter(formatWriter);
                inputXmlWriter.WriteStartElement(StringDecoder.bh(2014074840));
                // The attribute value is a fixed prefix followed by ReferenceId, which ties the
                // format fragment to the reference fragment written below with the same id.
                inputXmlWriter.WriteAttributeString(StringDecoder.bh(2014074879), StringDecoder.bh(2014074773) + oXadesDataObjectPolicy.ReferenceId);
                // Description and format identifier are written only when they are non-blank; the
                // MIME type element is always written.
                if (!String.IsNullOrWhiteSpace(oXadesDataObjectPolicy.ObjectDescription))
                {
                    inputXmlWriter.WriteElementString(StringDecoder.bh(2014074781), oXadesDataObjectPolicy.ObjectDescription);
                }
                if (!String.IsNullOrWhiteSpace(oXadesDataObjectPolicy.ObjectFormatIdentifier))
                {
                    inputXmlWriter.WriteStartElement(StringDecoder.bh(2014074805));
                    inputXmlWriter.WriteElementString(StringDecoder.bh(2014074696), oXadesDataObjectPolicy.ObjectFormatIdentifier);
                    inputXmlWriter.WriteEndElement();
                }
                inputXmlWriter.WriteElementString(StringDecoder.bh(2014074721), XmlDataContainer.MimeType);
                inputXmlWriter.WriteEndElement();

                inputXmlWriter.Close();
                XadesDataObjectFormat = formatWriter.ToString();
            }


            {
                StringWriter referenceWriter = new StringWriter();
                inputXmlWriter = new XmlTextWriter(referenceWriter);
                inputXmlWriter.WriteStartElement(StringDecoder.bh(2014074748));
                // The reference carries ReferenceId as written and ObjectId URI-encoded through
                // Core.UriEncode.
                inputXmlWriter.WriteAttributeString(StringDecoder.bh(2014074633), oXadesDataObjectPolicy.ReferenceId);
                inputXmlWriter.WriteAttributeString(StringDecoder.bh(2014074640), Core.UriEncode(oXadesDataObjectPolicy.ObjectId));
                // The nested element gets one attribute set to the same value used for the
                // container's algorithm fields; the next element gets the digest URI of the chosen
                // algorithm.
                inputXmlWriter.WriteStartElement(StringDecoder.bh(2014074650));
                inputXmlWriter.WriteStartElement(StringDecoder.bh(2014074678));
                inputXmlWriter.WriteAttributeString(StringDecoder.bh(2014074051), StringDecoder.bh(2014074402));
                inputXmlWriter.WriteEndElement();
                inputXmlWriter.WriteEndElement();
                inputXmlWriter.WriteStartElement(StringDecoder.bh(2014074067));
                inputXmlWriter.WriteAttributeString(StringDecoder.bh(2014074051), DigestUri);
                inputXmlWriter.WriteEndElement();
                //Hash of data
                inputXmlWriter.WriteElementString(StringDecoder.bh(2014074089), XdcXMLDocumentDigest);
                inputXmlWriter.WriteEndElement();
                inputXmlWriter.Close();
                RefSignedProps = referenceWriter.ToString();
            }

            // The UTF-8 bytes of the container text become ObjectData.
            bObjectData = System.Text.Encoding.UTF8.GetBytes(temp_str);

            mXadesDataObjectFormats.Add(XadesDataObjectFormat);
            mDSReferences.Add(RefSignedProps);

            // Logging comes last, after all outputs are set.
            Visualize(XdcXMLDocumentDigest, dataCanonicalized, XsltDocumentDigest);
        }

        /// <summary>
        /// Builds a multi-line text with the object id, the digest URI and the three digests, plus
        /// the XSD and XSLT reference URIs. It then appends the data, schema and stylesheet, each
        /// reloaded and written out as OuterXml, and logs the whole text at Info level.
        /// </summary>
        private void Visualize(string aXdcXMLDocumentDigest, string aXsdDocumentDigest, string aXsltDocumentDigest)
        {
            string pResult = StringDecoder.bh(2014069858) + this.oXadesDataObjectPolicy.ObjectId + Environment.NewLine;
            pResult += LabelFormatter.al(StringDecoder.bh(2014069798)) + Environment.NewLine;

            pResult += StringDecoder.bh(2014073974) + LabelFormatter.al(StringDecoder.bh(2014070226)) + StringDecoder.bh(2014073898) + Environment.NewLine;
            pResult += StringDecoder.bh(2014073974) + LabelFormatter.al(StringDecoder.bh(2014070156)) + StringDecoder.bh(2014074259) + this.DigestUri + Environment.NewLine;
            // The container digest appears twice in the summary, here and again in the last block.
            pResult += StringDecoder.bh(2014073974) + LabelFormatter.al(StringDecoder.bh(2014070205)) + StringDecoder.bh(2014074259) + aXdcXMLDocumentDigest + Environment.NewLine;
            pResult += StringDecoder.bh(2014073974) + LabelFormatter.al(StringDecoder.bh(2014070114)) + Environment.NewLine;
            pResult += StringDecoder.bh(2014074227) + LabelFormatter.al(StringDecoder.bh(2014070027)) + this.oXadesDataObjectPolicy.XsdReferenceURI + Environment.NewLine;
            pResult += StringDecoder.bh(2014074227) + LabelFormatter.al(StringDecoder.bh(2014070075)) + StringDecoder.bh(2014073898) + Environment.NewLine;
            pResult += StringDecoder.bh(2014074227) + LabelFormatter.al(StringDecoder.bh(2014083830)) + StringDecoder.bh(2014074259) + this.DigestUri + Environment.NewLine;
            pResult += StringDecoder.bh(2014074227) + LabelFormatter.al(StringDecoder.bh(2014083744)) + StringDecoder.bh(2014074259) + aXsdDocumentDigest + Environment.NewLine;
            pResult += StringDecoder.bh(2014073974) + LabelFormatter.al(StringDecoder.bh(2014083666)) + Environment.NewLine;
            pResult += StringDecoder.bh(2014074227) + LabelFormatter.al(StringDecoder.bh(2014083707)) + this.oXadesDataObjectPolicy.XslReferenceURI + Environment.NewLine;
            pResult += StringDecoder.bh(2014074227) + LabelFormatter.al(StringDecoder.bh(2014083627)) + StringDecoder.bh(2014073898) + Environment.NewLine;
            pResult += StringDecoder.bh(2014074227) + LabelFormatter.al(StringDecoder.bh(2014084070)) + StringDecoder.bh(2014074259) + this.DigestUri + Environment.NewLine;
            pResult += StringDecoder.bh(2014074227) + LabelFormatter.al(StringDecoder.bh(2014083984)) + StringDecoder.bh(2014074259) + aXsltDocumentDigest + Environment.NewLine;
            pResult += LabelFormatter.al(StringDecoder.bh(2014083906)) + Environment.NewLine;
            pResult += StringDecoder.bh(2014073974) + LabelFormatter.al(StringDecoder.bh(2014083961)) + StringDecoder.bh(2014073898) + Environment.NewLine;
            pResult += StringDecoder.bh(2014073974) + LabelFormatter.al(StringDecoder.bh(2014083892)) + StringDecoder.bh(2014074259) + this.DigestUri + Environment.NewLine;
            pResult += StringDecoder.bh(2014073974) + LabelFormatter.al(StringDecoder.bh(2014083302)) + StringDecoder.bh(2014074259) + aXdcXMLDocumentDigest + Environment.NewLine;

            // Each document is parsed again here, so a load failure throws back into
            // FillReferences and then into ProcessData's outer catch.
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(this.oXadesDataObjectPolicy.XdcXMLData);
            pResult += StringDecoder.bh(2014070928) + xDoc.OuterXml + Environment.NewLine;

            xDoc = new XmlDocument();
            xDoc.LoadXml(this.oXadesDataObjectPolicy.XdcUsedXSD);
            pResult += StringDecoder.bh(2014070946) + xDoc.OuterXml + Environment.NewLine;

            xDoc = new XmlDocument();
            xDoc.LoadXml(this.oXadesDataObjectPolicy.XdcUsedXSLT);
            pResult += StringDecoder.bh(2014070972) + xDoc.OuterXml + Environment.NewLine;

            logger.Info(pResult);
        }
        /// <summary>
        /// Sets the initial toggle caption, the same text the no-wrap branch of Button_Click
        /// writes, and gives the text box the current UI language.
        /// </summary>
        private void ApplyL10N()
        {
            WrapToggle.Content = LabelFormatter.al(StringDecoder.bh(2014070768));
            ContentBox.Language = XmlLanguage.GetLanguage(LabelFormatter.GetCurrentLanguage());
        }
    }
}
