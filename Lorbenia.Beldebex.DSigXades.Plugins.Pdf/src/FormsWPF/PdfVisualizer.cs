/*
 * A WPF user control that takes one PDF data object, checks or converts it to PDF/A with PDFNet,
 * builds the XAdES fragments for signing it, and then shows the PDF in a viewer with paging, zoom
 * and rotation. ProcessData runs the steps in a fixed order: ConvertProcess decodes the base64
 * source into _inputPdfData and may replace it with converted bytes, CreateXadesData digests those
 * bytes into ds:Object, ds:Manifest, data object format and reference strings, and ShowPdfFile
 * opens the same bytes in the viewer. Each step reports failure by returning false with the reason
 * left in _errorMessage. The PDFNet lifetime is tied to an instance counter: the constructor
 * increments it, and the finalizer decrements it and terminates PDFNet when it reaches zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using pdftron;
using pdftron.Common;
using pdftron.PDF;
using pdftron.PDF.PDFA;
using System.Diagnostics;
using System.Xml;
using Lorbenia.Beldebex.DSigner;
using static Lorbenia.Beldebex.DSigner.Core;
using Lorbenia.Beldebex.DSigXades.Plugins;


namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    /// <summary>
    /// Interaction logic for PdfVisualizer.xaml
    /// </summary>
    public partial class PdfVisualizer : UserControl
    {


        #region Fileds

        // namespaces and format identifiers used in the created xades data
        private string _dataObjectNs = StringLookup.LoadString(2045715863);
        /// <summary>
        /// CreateXadesData picks one of these two as etsiNs, depending on the envelope namespace.
        /// Picking the XAdES one also selects _formatNs as the format identifier of the PDF
        /// ds:Object.
        /// </summary>
        private string _certHashEndpointNs = StringLookup.LoadString(2045715966);
        private string _certHashXadesEndpointNs = StringLookup.LoadString(2045715768);
        private string _formatNs = StringLookup.LoadString(2045715834);

        /// <summary>
        /// Only written on failure paths, and nothing in this class resets it to empty.
        /// </summary>
        private string _errorMessage = string.Empty;

        /// <summary>
        /// Input of the current ProcessData call; ConvertProcess, CreateXadesData and ShowPdfFile
        /// all read its ObjectId, ReqLevel, Password and other values, so it must be set before
        /// they run.
        /// </summary>
        private PdfObject _pdfData;

        /// <summary>
        /// Digest algorithm for every digest computed in CreateXadesData.
        /// </summary>
        private DigestAlgs _digest;

        /// <summary>
        /// URI of _digest, written into every DigestMethod of the manifests and references.
        /// </summary>
        private string _digestAlgUri = string.Empty;

        /// <summary>
        /// True while a Ctrl key is held, as tracked by userKey_KeyDown and userKey_KeyUp;
        /// PdfView_PreviewMouseWheel zooms instead of scrolling only while it is set.
        /// </summary>
        private bool _isCtrlKeyPressed = false;

        // PDF Viewer inatance
        private PDFViewWPF _pdfView = null;
        // PDF Docuemnt instance
        private PDFDoc _pdfDocument = null;

        // PDF bytes
        private byte[] _inputPdfData;

        /// <summary>
        /// Namespace declaration text in the form prefix="uri"; it is copied into every generated
        /// element, and CreateXadesData also extracts the bare URI from it.
        /// </summary>
        private string _envelopeNS = string.Empty;
        // for xades
        private List<string> _formats = new List<string>();
        /// <summary>
        /// These output lists hold XML strings with two entries each per ProcessData run, manifests
        /// only outside the webupvs branch, and they are cleared at the start of every run.
        /// </summary>
        private List<string> _dsObjects = new List<string>();
        private List<string> _dsManifests = new List<string>();
        private List<string> _dsReferences = new List<string>();


        /// <summary>
        /// Shared by all instances; LogXadesData writes the computed digests through it.
        /// </summary>
        private static readonly ILogger _logger = LoggerFactory.GetLogger(typeof(PdfVisualizer).FullName);

        #endregion


        #region Public properies

        /// <summary>
        /// Returns list of ds:Object elements in string format. For use in web service.
        /// </summary> 
        public List<string> DSObjects
        {
            // Each list property returns the field itself, not a copy, so a caller keeping the
            // reference sees it cleared and refilled by the next ProcessData call.
            get
            {
                return _dsObjects;
            }
        }

        /// <summary>
        /// Returns list of ds:Manifest elements in string format. For use in web service.
        /// </summary> 
        public List<string> DSManifests
        {
            get
            {
                return _dsManifests;
            }
        }

        /// <summary>
        /// Returns list of data object format elements.
        /// </summary>
        public List<string> XadesDataObjectFormats
        {
            get
            {
                return _formats;
            }
        }

        /// <summary>
        /// Returns list element of Signature/SignedInfo/Reference in string format.
        /// </summary> 
        public List<string> DSReferences
        {
            get
            {
                return _dsReferences;
            }
        }

        /// <summary>
        /// Error message
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
        }
        #endregion

        #region Destructor
        /// <summary>
        /// The finalizer runs on the finalizer thread at some unpredictable time; the last live
        /// visualizer terminates PDFNet for the whole process. Any error during that is ignored.
        /// </summary>
        ~PdfVisualizer()
        {
            // Interlocked keeps the shared count correct when finalizers and constructors run on
            // different threads at the same time; only the decrement that reaches zero calls
            // Terminate.
            try
            {
                // Release PDFNet instance
                if (System.Threading.Interlocked.Decrement(ref PdfBpVisualizer.s_InstanceCount) == 0)
                {
                    PDFNet.Terminate();
                }
            }
            catch { }
        }
        #endregion

        #region Constructors
        public PdfVisualizer()
        {
            // The counter is a static field of PdfBpVisualizer, not of this class, so this control
            // and that type share one PDFNet lifetime count; it is incremented before
            // InitializeComponent so the finalizer's decrement stays balanced even if setup
            // throws.
            System.Threading.Interlocked.Increment(ref PdfBpVisualizer.s_InstanceCount);
            InitializeComponent();
            // Only sets tooltips; the viewer itself is created later by ShowPdfFile.
            InitializeControls();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Process data object for PDF/A
        /// </summary>
        /// <param name="data">Input data object</param>
        /// <param name="digestAlg">digest algorithm</param>
        /// <param name="envelopeNS">Beldebex envelope namespace XML string</param>
        /// <returns>True if success, else False</returns>
        public bool ProcessData(PdfObject data, DigestAlgs digestAlg, string envelopeNS)
        {
            string initError;
            // PDFNet must be ready before any PDFDoc is created; on failure nothing else here runs
            // and the output lists keep the content of the previous run.
            if (!PdfSetup.TryInitializePdfNet(out initError))
            {
                _errorMessage = StringLookup.LoadString(2045715627) + initError;
                return false;
            }

     
            _envelopeNS = envelopeNS;

            // select suitable default sig alg
            _digest = digestAlg;
            // The URI is resolved once here and reused for every DigestMethod built in
            // CreateXadesData.
            _digestAlgUri = GetDigestAlgUri(_digest);

            // set dso
            _pdfData = data;

            // clear xades format
            _dsObjects.Clear();
            _dsManifests.Clear();
            _formats.Clear();
            _dsReferences.Clear();

            // ConvertProcess must come first: it fills _inputPdfData, possibly with converted
            // PDF/A bytes, and both later steps read that array. A conversion failure leaves all
            // four lists empty.
            if (!ConvertProcess())
                return false;

            // The fragments are built before the viewer is shown, so the lists are already filled
            // even when ShowPdfFile then fails and this method returns false.
            CreateXadesData();

            return ShowPdfFile();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Create xades part of data respresentation.
        /// </summary>
        private void CreateXadesData()
        {
            // A fresh GUID per call goes into every manifest and reference id, so two runs with
            // the same ObjectId still get distinct ids.
            var dsRefHash = Guid.NewGuid().ToString();

            // uris of both ds:Object elements
            string objectUri = string.Format(StringLookup.LoadString(2045715601), _pdfData.ObjectId);
            // Two ds:Object elements are made per PDF, one carrying the PDF bytes (objectUri) and
            // one describing its conformance level (dataUri), and both URIs derive from the same
            // ObjectId.
            string dataUri = string.Format(StringLookup.LoadString(2045715611), _pdfData.ObjectId);

            // manifest ids
            string objManifestId = string.Format(StringLookup.LoadString(2045715711), objectUri, dsRefHash);
            string dataManifestId = string.Format(StringLookup.LoadString(2045715711), dataUri, dsRefHash);

            string objManifestElement = string.Empty;
            string dataManifestElement = string.Empty;

            string referenceElementString, dataReferenceString;
            string objReferenceId, dataReferenceId;

            // The envelope namespace is expected as prefix="uri": the URI starts two characters
            // after '=', skipping the opening quote, and the closing quote is dropped. Example:
            // for xmlns:b="urn:a" (15 characters, '=' at index 7) the substring starts at 9 with
            // length 15-7-3=5, giving urn:a.
            int dsReferenceStart = _envelopeNS.IndexOf('=');
            string nsUri = _envelopeNS.Substring(dsReferenceStart + 2, (_envelopeNS.Length - dsReferenceStart - 3));

            // This comparison decides the output structure. When it matches, the references point
            // straight at the ds:Object elements and no manifests are made; otherwise each
            // ds:Object gets its own ds:Manifest and the references point at those.
            bool isWebupvs = nsUri == StringLookup.LoadString(2045715669);

            string etsiNs = isWebupvs ? _certHashXadesEndpointNs : _certHashEndpointNs;

            if (isWebupvs)
            {
                objReferenceId = string.Format(StringLookup.LoadString(2045715467), objectUri, dsRefHash);
                dataReferenceId = string.Format(StringLookup.LoadString(2045715467), dataUri, dsRefHash);
            }
            else
            {
                objReferenceId = string.Format(StringLookup.LoadString(2045715552), objManifestId, dsRefHash);
                dataReferenceId = string.Format(StringLookup.LoadString(2045715552), dataManifestId, dsRefHash);
            }

            // etsiNs equals _certHashXadesEndpointNs exactly when isWebupvs is true, so this picks
            // _formatNs in that branch and a fixed lookup string in the other.
            string formatIdentifier = etsiNs == _certHashXadesEndpointNs ? _formatNs : StringLookup.LoadString(2045715537);

            // ds:Object with base64 encoded pdf file
            string objElementData = StringLookup.LoadString(2045715581) + formatIdentifier
                + StringLookup.LoadString(2045716388) + objectUri
                + StringLookup.LoadString(2045716395) + _dataObjectNs
                + StringLookup.LoadString(2045716356) + _envelopeNS
                + StringLookup.LoadString(2045716367) + FormatBase64(_inputPdfData)
                + StringLookup.LoadString(2045716375);

            // The description is embedded in the second ds:Object and is also passed on to the
            // log.
            string conformanceDescription = PdfSetup.GetConformanceDescription(_pdfData.ReqLevel, false);

            // ds:Object with conformance level information
            string dataElementString = StringLookup.LoadString(2045716448) + dataUri
                + StringLookup.LoadString(2045716395) + _dataObjectNs
                + StringLookup.LoadString(2045716356) + _envelopeNS
                + StringLookup.LoadString(2045716367)
                + StringLookup.LoadString(2045716478) + etsiNs
                + StringLookup.LoadString(2045716443) + objectUri
                + StringLookup.LoadString(2045716273)
                + StringLookup.LoadString(2045716280) + conformanceDescription
                + StringLookup.LoadString(2045716255)
                + StringLookup.LoadString(2045716349);

            // base64 digest
            string dataElementDigest = FormatBase64(ComputeDigest(_inputPdfData, _digest));

            // ds:DataObject digest
            string objectElementDigest = ComputeDigest(Canonicalize(dataElementString), _digest);

            // Despite their names, dataElementDigest is the base64 digest of the raw PDF bytes and
            // objectElementDigest the digest of the canonicalized conformance ds:Object. The
            // manifests below pair each digest with the matching URI.
            if (!isWebupvs)
            {
                // ds:Manifest of the pdf object
                objManifestElement = StringLookup.LoadString(2045716132) + objManifestId
                    + StringLookup.LoadString(2045716395) + _dataObjectNs
                    + StringLookup.LoadString(2045716356) + _envelopeNS
                    + StringLookup.LoadString(2045716367)
                    + StringLookup.LoadString(2045716156) + objectUri
                    + StringLookup.LoadString(2045716273)
                    + StringLookup.LoadString(2045716161) + _formatNs
                    + StringLookup.LoadString(2045716022)
                    + StringLookup.LoadString(2045715979) + _digestAlgUri
                    + StringLookup.LoadString(2045716084) + dataElementDigest
                    + StringLookup.LoadString(2045716041);

                // ds:Manifest of the conformance object
                dataManifestElement = StringLookup.LoadString(2045716132) + dataManifestId
                    + StringLookup.LoadString(2045716395) + _dataObjectNs
                    + StringLookup.LoadString(2045716356) + _envelopeNS
                    + StringLookup.LoadString(2045716367)
                    + StringLookup.LoadString(2045716156) + dataUri
                    + StringLookup.LoadString(2045716273)
                    + StringLookup.LoadString(2045714820)
                    + StringLookup.LoadString(2045715979) + _digestAlgUri
                    + StringLookup.LoadString(2045716084) + objectElementDigest
                    + StringLookup.LoadString(2045716041);
            }

            // data object format of the pdf object
            StringWriter formatWriter = new StringWriter();
            // The writer escapes ObjectDescription and the identifiers as XML element text.
            XmlTextWriter formatXml = new XmlTextWriter(formatWriter);
            formatXml.WriteStartElement(StringLookup.LoadString(2045717622));
            // The attribute value is a lookup prefix plus objReferenceId, which ties this format
            // to the reference built further down for the PDF object.
            formatXml.WriteAttributeString(StringLookup.LoadString(2045717589), StringLookup.LoadString(2045718435) + objReferenceId);
            formatXml.WriteElementString(StringLookup.LoadString(2045718443), _pdfData.ObjectDescription);
            formatXml.WriteStartElement(StringLookup.LoadString(2045718403));
            formatXml.WriteElementString(StringLookup.LoadString(2045718502), _pdfData.ObjectFormatIdentifier);
            formatXml.WriteEndElement();
            formatXml.WriteElementString(StringLookup.LoadString(2045718527), StringLookup.LoadString(2045717552));
            formatXml.WriteElementString(StringLookup.LoadString(2045714742), formatIdentifier);
            formatXml.WriteEndElement();
            // Close flushes the writer into the StringWriter; reading formatWriter before that
            // could return an incomplete element.
            formatXml.Close();
            string format = formatWriter.ToString();

            // data object format of the conformance object
            StringWriter dataFormatWriter = new StringWriter();
            // Same shape as the first format, but tied to dataReferenceId, described by a prefixed
            // ObjectDescription and identified by etsiNs. It lacks the last element that carries
            // formatIdentifier.
            XmlTextWriter dataFormatXml = new XmlTextWriter(dataFormatWriter);
            dataFormatXml.WriteStartElement(StringLookup.LoadString(2045717622));
            dataFormatXml.WriteAttributeString(StringLookup.LoadString(2045717589), StringLookup.LoadString(2045718435) + dataReferenceId);
            dataFormatXml.WriteElementString(StringLookup.LoadString(2045718443), StringLookup.LoadString(2045714701) + _pdfData.ObjectDescription);
            dataFormatXml.WriteStartElement(StringLookup.LoadString(2045718403));
            dataFormatXml.WriteElementString(StringLookup.LoadString(2045718502), etsiNs);
            dataFormatXml.WriteEndElement();
            dataFormatXml.WriteElementString(StringLookup.LoadString(2045718527), StringLookup.LoadString(2045714812));
            dataFormatXml.WriteEndElement();
            dataFormatXml.Close();
            string dataFormat = dataFormatWriter.ToString();

            // The non-webupvs references digest the canonicalized manifest strings, so the
            // manifests must be complete before this point; the webupvs references reuse the two
            // object digests computed earlier.
            if (!isWebupvs)
            {
                // references to the manifests
                referenceElementString = StringLookup.LoadString(2045714762) + objReferenceId
                    + StringLookup.LoadString(2045714605) + objManifestId
                    + StringLookup.LoadString(2045716273)
                    + StringLookup.LoadString(2045714820)
                    + StringLookup.LoadString(2045715979) + _digestAlgUri
                    + StringLookup.LoadString(2045716084) + ComputeDigest(Canonicalize(objManifestElement), _digest)
                    + StringLookup.LoadString(2045714668);

                dataReferenceString = StringLookup.LoadString(2045714762) + dataReferenceId
                    + StringLookup.LoadString(2045714605) + dataManifestId
                    + StringLookup.LoadString(2045716273)
                    + StringLookup.LoadString(2045714820)
                    + StringLookup.LoadString(2045715979) + _digestAlgUri
                    + StringLookup.LoadString(2045716084) + ComputeDigest(Canonicalize(dataManifestElement), _digest)
                    + StringLookup.LoadString(2045714668);
            }
            else
            {
                // references to the ds:Object elements
                referenceElementString = StringLookup.LoadString(2045714762) + objReferenceId
                    + StringLookup.LoadString(2045714645) + objectUri
                    + StringLookup.LoadString(2045716273)
                    + StringLookup.LoadString(2045716161) + _formatNs
                    + StringLookup.LoadString(2045716022)
                    + StringLookup.LoadString(2045715979) + _digestAlgUri
                    + StringLookup.LoadString(2045716084) + dataElementDigest
                    + StringLookup.LoadString(2045714668);

                dataReferenceString = StringLookup.LoadString(2045714762) + dataReferenceId
                    + StringLookup.LoadString(2045714645) + dataUri
                    + StringLookup.LoadString(2045716273)
                    + StringLookup.LoadString(2045714820)
                    + StringLookup.LoadString(2045715979) + _digestAlgUri
                    + StringLookup.LoadString(2045716084) + objectElementDigest
                    + StringLookup.LoadString(2045714668);
            }

            // Each list receives the PDF object entry first and the conformance entry second, so
            // index 0 and index 1 correspond across DSObjects, XadesDataObjectFormats and
            // DSReferences.
            _dsObjects.Add(objElementData);
            _dsObjects.Add(dataElementString);

            if (!isWebupvs)
            {
                _dsManifests.Add(objManifestElement);
                _dsManifests.Add(dataManifestElement);
            }

            _formats.Add(format);
            _formats.Add(dataFormat);

            // DSReferences
            _dsReferences.Add(referenceElementString);
            _dsReferences.Add(dataReferenceString);

            // Logging runs last, after every list has been filled.
            LogXadesData(dataElementDigest, objectElementDigest, conformanceDescription);
        }

        /// <summary>
        /// Builds one multi-line Info entry with labels localized through LocalizationSettings. It
        /// holds the conformance object's digest method, digest and conformance description, then
        /// the digest method and digest of the PDF data.
        /// </summary>
        private void LogXadesData(string dataElementDigest, string objectElementDigest, string conformanceDescription)
        {
            string logData = "PDFObject data digest" + _pdfData.ObjectId + Environment.NewLine;

            logData += LocalizationSettings.GetText(StringLookup.LoadString(2045718188)) + Environment.NewLine;
            logData += "\t" + LocalizationSettings.GetText(StringLookup.LoadString(2045714499)) + StringLookup.LoadString(2045715389) + Environment.NewLine;
            logData += "\t" + LocalizationSettings.GetText(StringLookup.LoadString(2045715434)) + StringLookup.LoadString(2045718236) + _digestAlgUri + Environment.NewLine;
            logData += "\t" + LocalizationSettings.GetText(StringLookup.LoadString(2045715419)) + StringLookup.LoadString(2045718236) + objectElementDigest + Environment.NewLine;
            logData += "\t" + LocalizationSettings.GetText(StringLookup.LoadString(2045718243)) + StringLookup.LoadString(2045718236) + conformanceDescription + Environment.NewLine;

            logData += LocalizationSettings.GetText(StringLookup.LoadString(2045715208)) + Environment.NewLine;
            logData += "\t" + LocalizationSettings.GetText(StringLookup.LoadString(2045715271)) + StringLookup.LoadString(2045718236) + _digestAlgUri + Environment.NewLine;
            logData += "\t" + LocalizationSettings.GetText(StringLookup.LoadString(2045715121)) + StringLookup.LoadString(2045718236) + dataElementDigest + Environment.NewLine;

            _logger.Info(logData);
        }

        /// <summary>
        /// Converts pdfdata to PDFA
        /// </summary>
        /// <returns></returns>
        private bool ConvertProcess()
        {
            // Every exception in decoding, opening, converting or validating becomes a false
            // return, with the full exception text in _errorMessage.
            try
            {
                // convert to bytes
                _inputPdfData = System.Convert.FromBase64String(_pdfData.SourcePdfBase64);

                PDFDoc pdfDocument = null;
                PDFACompliance c1 = null;

                // With no required level the document is only opened and its header checked. Both
                // PDF 1.4 and 1.7 are accepted, and no password check, conversion or PDF/A
                // validation happens.
                if (_pdfData.ReqLevel == RequiredConformanceLevel.e_None)
                {
                    // create document from bytes
                    pdfDocument = new PDFDoc(_inputPdfData, _inputPdfData.Length);

                    // check pdf header
                    if (pdfDocument.GetSDFDoc().GetHeader() != "%PDF-1.4"
                        && pdfDocument.GetSDFDoc().GetHeader() != "%PDF-1.7")
                    {
                        _errorMessage = StringLookup.LoadString(2045715137) + pdfDocument.GetSDFDoc().GetHeader();
                        return false;
                    }
                    else
                        return true;

                }

                PDFACompliance.Conformance pdfALevel;
                // convert
                if (!PdfSetup.TryGetConformance(_pdfData.ReqLevel, false, out pdfALevel))
                {
                    _errorMessage = StringLookup.LoadString(2045715000) + _pdfData.ReqLevel.ToString();
                    return false;
                }

                c1 = null;

                // Open a PDF document
                pdfDocument = new PDFDoc(_inputPdfData, _inputPdfData.Length);

                // A password is tried only when one was given, and a wrong one fails here before
                // any conversion.
                if (!string.IsNullOrEmpty(_pdfData.Password))
                {
                    if (!pdfDocument.InitStdSecurityHandler(_pdfData.Password))
                    {
                        _errorMessage = StringLookup.LoadString(2045715066);
                        return false;
                    }
                }


                // convert it
                if (_pdfData.Convert)
                {
                    // Built with true, the compliance object converts the bytes. SaveAs returns
                    // the converted file, which replaces _inputPdfData, so the digests and the
                    // viewer use the PDF/A bytes rather than the original.
                    c1 = new PDFACompliance(true, _inputPdfData, _pdfData.Password, pdfALevel, null, 0, false);
                    _inputPdfData = c1.SaveAs(true);
                    c1.Dispose();

                    // open converted document
                    pdfDocument = new PDFDoc(_inputPdfData, _inputPdfData.Length);
                }

                // verfiy if pdf version is 1.7
                if (pdfDocument.GetSDFDoc().GetHeader() != "%PDF-1.7")
                {
                    // A PDF/A level requires a 1.7 header, and this check runs after any
                    // conversion, so a converted file is judged by its new header.
                    _errorMessage = StringLookup.LoadString(2045716980) + pdfDocument.GetSDFDoc().GetHeader();
                    return false;
                }


                // check compliance
                c1 = new PDFACompliance(false, _inputPdfData, _pdfData.Password, pdfALevel, null, 0, false);

                // Built with false, the compliance object only validates; each error code is
                // listed with its PDFNet message under a line naming the level.
                int count = c1.GetErrorCount();

                if (count != 0)
                {
                    StringBuilder buf = new StringBuilder();

                    buf.Append("PDFA level " + pdfALevel.ToString());
                    buf.Append(Environment.NewLine);

                    for (int i = 0; i < count; ++i)
                    {
                        var errorCode = c1.GetError(i);
                        buf.AppendFormat("{0}: {1}", errorCode, PDFACompliance.GetPDFAErrorMessage(errorCode));

                        buf.Append(Environment.NewLine);
                    }

                    _errorMessage = StringLookup.LoadString(2045721995) + buf.ToString();
           
                }

                // The validator is disposed before the error count decides the result, which is
                // why count is tested a second time.
                c1.Dispose();

                if (count != 0)
                    return false;
            }
            catch (System.Exception ex)
            {
                _errorMessage = StringLookup.LoadString(2045722090) + ex.ToString();
                return false;
            }


            return true;
        }

        /// <summary>
        /// Display PDF file to user
        /// </summary>
        /// <returns>Returns True if success, else False</returns>
        private bool ShowPdfFile()
        {
            // If loading fails, the navigation panel stays disabled because the line that enables
            // it after the try block is not reached.
            try
            {
                // disable control 

                navigationPanel.IsEnabled = false;

                // create document from bytes
                _pdfDocument = new PDFDoc(_inputPdfData, _inputPdfData.Length);

                // The viewer's document is rebuilt from _inputPdfData, so after a conversion it
                // shows the PDF/A version. It is kept in _pdfDocument for paging and for
                // UnloadDocument.
                if (!string.IsNullOrEmpty(_pdfData.Password))
                {
                    if (!_pdfDocument.InitStdSecurityHandler(_pdfData.Password))
                    {
                        _errorMessage = StringLookup.LoadString(2045722068);
                        return false;
                    }
                }


                // A new viewer is created on every call. FocusVisual must be a resource reachable
                // from this control, or FindResource throws and the call fails.
                _pdfView = new PDFViewWPF();
                _pdfView.FocusVisualStyle = this.FindResource("FocusVisual") as Style;

                // add event handler to know when a page gets shown
                _pdfView.CurrentPageNumberChanged += PageNumberUpdatedEventHandler;

                // Handled in the preview phase so that Ctrl+wheel zoom can mark the event handled
                // before the viewer scrolls.
                _pdfView.PreviewMouseWheel += new MouseWheelEventHandler(PdfView_PreviewMouseWheel);


                // open the pdfdoc
                _pdfView.SetDoc(_pdfDocument);

                // Fit-width is set only to read the zoom it produces; the view then switches to
                // free zoom at 90% of that value. Example: a fit-width zoom of 1.2 becomes 1.08.
                _pdfView.SetPageViewMode(PDFViewWPF.PageViewMode.e_fit_width);

                double zoom = _pdfView.GetZoom();

                _pdfView.SetPageViewMode(PDFViewWPF.PageViewMode.e_zoom);
                _pdfView.SetZoom(0, 0, zoom * 0.9);

                _pdfView.Background = new SolidColorBrush(Color.FromRgb(190, 190, 190));


                viewerGrid.Children.Add(_pdfView);
            }
            catch (PDFNetException ex)
            {
                // PDFNet errors report only their message, while other exceptions report their
                // full text.
                _errorMessage = StringLookup.LoadString(2045721880) + ex.Message;
                return false;
            }
            catch (System.Exception ex)
            {
                _errorMessage = StringLookup.LoadString(2045721979) + ex.ToString();
                return false;
            }

            //enable controls
            navigationPanel.IsEnabled = true;

            // UpdatePageNumberControl needs both _pdfView and _pdfDocument to be set, which holds
            // only from this point on.
            UpdatePageNumberControl();

            // set continuous page presentation
            InitPdf_Click(null, null);
            return true;
        }

        // CleanUp properites
        internal void UnloadDocument()
        {
            // Each close step has its own catch, so removal from the grid and Dispose still run if
            // closing throws, and the outer catch keeps the whole method from throwing.
            try
            {
                // Clean PDFNET
                if (_pdfView != null)
                {
                    try
                    {
                        _pdfView.CloseDoc();
                        _pdfView.CurrentDocument = null;
                    }
                    catch { }

                    viewerGrid.Children.Remove(_pdfView);
                    _pdfView.Dispose();
                }
                if (_pdfDocument != null)
                {
                    try 
                    {
                        _pdfDocument.Close();
                    }
                    catch { }

                    // With _pdfDocument nulled, a later UpdatePageNumberControl falls into its
                    // empty-state branch.
                    _pdfDocument.Dispose();
                    _pdfDocument = null;
                }
            }
            catch { }
        }

        #endregion


        #region PDF Utils

        // Show previous page
        void PrevPageButton_Click(object sender, RoutedEventArgs e)
        {
            // Every viewer handler does nothing until ShowPdfFile has created _pdfView.
            if (_pdfView != null)
            {
                _pdfView.GotoPreviousPage();


                UpdatePageNumberControl();
            }
        }

        // Show next apge
        void NextPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                _pdfView.GotoNextPage();

                UpdatePageNumberControl();
            }
        }

        // initialize pdf with
        void InitPdf_Click(object sender, EventArgs e)
        {
            if (_pdfView != null)
            {
                // Shows the pages as one continuous column. This is also the last step of
                // ShowPdfFile, which calls it with null arguments that are never read.
                _pdfView.SetPagePresentationMode(PDFViewWPF.PagePresentationMode.e_single_continuous);
                UpdatePageNumberControl();
            }
        }

        // Zoom in
        void ZoomInButton_Click(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                // Zoom buttons multiply or divide by 1.3, so one zoom-in followed by one zoom-out
                // gives back the same value, e.g. 1.0 to 1.3 to 1.0.
                _pdfView.SetZoom(_pdfView.GetZoom() * 1.3);

                UpdatePageNumberControl();
            }

        }

        // Zoom out
        void ZoomOutButton_Click(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                _pdfView.SetZoom(_pdfView.GetZoom() / 1.3);

                UpdatePageNumberControl();
            }
        }

        // Toggle page view mode
        void FitWidthButton_Click(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                // The Tag records the mode. From "Zoom" the view goes to fit-width and the tag
                // becomes "FitWidth"; from any other value it goes to fit-page and the tag becomes
                // "Zoom", so clicks alternate between the two fit modes.
                if ((string)viewModeButton.Tag == "Zoom")
                {
                    _pdfView.SetPageViewMode(PDFViewWPF.PageViewMode.e_fit_width);

                    UpdatePageNumberControl();

                    viewModeIcon.Source = viewModeButton.FindResource("fit_width_icon") as DrawingImage;
                    viewModeButton.Tag = "FitWidth";
                    viewModeButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045721946));
                }
                else
                {
                    _pdfView.SetPageViewMode(PDFViewWPF.PageViewMode.e_fit_page);

                    UpdatePageNumberControl();

                    viewModeIcon.Source = viewModeButton.FindResource("zoom_icon") as DrawingImage;
                    viewModeButton.Tag = "Zoom";
                    viewModeButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717010));
                }
            }
        }


        // Rotate to right
        void RotateRightButton_Click(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                _pdfView.RotateClockwise();

                UpdatePageNumberControl();
            }
        }

        /// <summary>
        /// Update control with current page information
        /// </summary>
        private void UpdatePageNumberControl()
        {
            // Both the viewer and the document are required; before ShowPdfFile or after
            // UnloadDocument the else branch blanks the page text and disables all navigation.
            if (_pdfView != null && _pdfDocument != null)
            {
                //set the total page number and the current page number
                pageCountText.Text = string.Format(StringLookup.LoadString(2045717289), _pdfView.GetDoc().GetPageCount());
                pageNumberBox.Text = _pdfView.GetCurrentPage().ToString();
                pageNumberBox.ToolTip = string.Format(LocalizationSettings.GetText(StringLookup.LoadString(2045717309)), _pdfView.GetCurrentPage(), _pdfView.GetDoc().GetPageCount());

                //We can always go the previous page if the current page is not the first page
                if (_pdfView.GetCurrentPage() > 0)
                {
                    // The three checks run in order and the later ones override the first. Any
                    // page above 0 enables both buttons, page 1 then disables previous, and the
                    // last page disables next. Example: page 1 of 3 leaves only next enabled, page
                    // 3 of 3 only previous, and page 1 of 1 neither.
                    previousPageButton.IsEnabled = true;
                    nextPageButton.IsEnabled = true;
                }
                else
                {
                    previousPageButton.IsEnabled = false;
                    nextPageButton.IsEnabled = false;
                }

                //We can no longer go back if the current page is the first page
                if (_pdfView.GetCurrentPage() == 1)
                {
                    previousPageButton.IsEnabled = false;
                }

                // and we can no longer go forward if it's the last page of te document

                if (_pdfView.GetCurrentPage() == _pdfView.GetDoc().GetPageCount())
                {
                    nextPageButton.IsEnabled = false;
                }

                // The page box is editable only for documents with more than one page.
                if (_pdfView.GetDoc().GetPageCount() > 1)
                {
                    pageNumberBox.IsEnabled = true;
                }
                else
                {
                    pageNumberBox.IsEnabled = false;
                }
            }
            else
            {
                pageCountText.Text = string.Format(StringLookup.LoadString(2045717351));
                pageNumberBox.Text = string.Empty;
                pageCountText.ToolTip = string.Format(LocalizationSettings.GetText(StringLookup.LoadString(2045717309)), 0, 0);
                previousPageButton.IsEnabled = false;
                nextPageButton.IsEnabled = false;
                pageNumberBox.IsEnabled = false;
            }

        }

        // Prevent to enter charakters other than numbers
        private void pageNumberTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (_pdfView != null)
            {
                // Main-row and keypad digits pass into the box, Return runs the go-to logic and is
                // consumed, and editing, navigation and modifier keys pass. Every other key is
                // marked handled and never reaches the box.
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                {
                    return;
                }
                else if (e.Key == Key.Return)
                {
                    // The null arguments are never read by GoToPageButton_Click.
                    GoToPageButton_Click(null, null);
                    e.Handled = true;
                    return;
                }
                else if (
                    (e.Key == Key.Escape)
                || (e.Key == Key.Tab)
                || (e.Key == Key.CapsLock) || (e.Key == Key.LeftShift)
                || (e.Key == Key.LeftCtrl) || (e.Key == Key.LWin)
                || (e.Key == Key.LeftAlt) || (e.Key == Key.RightAlt)
                || (e.Key == Key.RightCtrl) || (e.Key == Key.RightShift)
                || (e.Key == Key.Left) || (e.Key == Key.Up)
                || (e.Key == Key.Down) || (e.Key == Key.Right)
                || (e.Key == Key.Return) || (e.Key == Key.Delete) || (e.Key == Key.Back)
                || (e.Key == Key.System))
                {
                    return;
                }
                else
                {
                    e.Handled = true;
                    return;
                }

            }
            else
                e.Handled = false;
        }

        // Go to page
        private void GoToPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                // An empty or blank box is reset to the current page instead of navigating.
                if (string.IsNullOrWhiteSpace(pageNumberBox.Text))
                {
                    pageNumberBox.Text = _pdfView.GetCurrentPage().ToString();
                    return;
                }

                int page_num = 0;
                if (int.TryParse(pageNumberBox.Text, out page_num))
                {
                    // Only values from 1 to the page count are accepted; anything else, including
                    // text that does not parse, falls through and the box is reset. Example: 5 in
                    // a 3-page document shows the current page again.
                    if (page_num <= this._pdfDocument.GetPageCount() && page_num > 0)
                    {
                        pageNumberBox.Text = page_num.ToString();
                        _pdfView.SetCurrentPage(page_num);
                        // Focus moves to the viewer, so later key presses go to the document
                        // rather than to the box.
                        _pdfView.Focus();
                        return;
                    }
                }
                
                pageNumberBox.Text = _pdfView.GetCurrentPage().ToString();
                
            }
        }

        // Change current apge
        private void PageNumberUpdatedEventHandler(PDFViewWPF pdfViewCtrl, int old_page_num, int page_num)
        {
            // Called by the viewer whenever its current page changes, keeping the page box and the
            // buttons in step.
            UpdatePageNumberControl();
        }

        // Process mous scroll event for pdf document
        private void PdfView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Without Ctrl the event is left unhandled and the viewer scrolls normally.
            if (_isCtrlKeyPressed)
            {
                // zoom in or out
                var oldZoom = _pdfView.GetZoom();

                // set view to zoom to enable changing zoom
                _pdfView.SetPageViewMode(PDFViewWPF.PageViewMode.e_zoom);

                // The view is first put into free zoom mode, because a fit mode would not hold a
                // new zoom. Zoom is then anchored at the pointer, rounded to whole pixels, and
                // each notch multiplies by 1.1 or 0.9, so in and out do not cancel: 1.0 × 1.1 ×
                // 0.9 = 0.99.
                var point = e.GetPosition(_pdfView);
                _pdfView.SetZoom((int)Math.Round(point.X), (int)Math.Round(point.Y), oldZoom * ((e.Delta > 0) ? 1.1 : 0.9));

                // Marking the event handled stops the viewer from scrolling as well.
                e.Handled = true;
            }
        }

        #endregion

        #region PDF File processing

        // Initialize tooltips
        private void InitializeControls()
        {
            // Tooltips
            previousPageButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717361));
            nextPageButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717159));
            rotateButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717141));
            zoomInButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717243));
            zoomOutButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717039));
            // This starting tooltip uses the same text that FitWidthButton_Click sets when the tag
            // becomes "Zoom".
            viewModeButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717010));
            
        }

        /// <summary>
        /// Keydown key handler
        /// </summary>
        private void userKey_KeyDown(object sender, KeyEventArgs e)
        {
            // Either Ctrl key sets the flag, and other keys leave it unchanged.
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                _isCtrlKeyPressed = true;
            }
        }

        /// <summary>
        /// KeyUp key handler
        /// </summary>
        private void userKey_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                _isCtrlKeyPressed = false;
            }
        }

        // User control loaded
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
