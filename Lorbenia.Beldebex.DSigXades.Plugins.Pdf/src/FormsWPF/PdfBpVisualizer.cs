/*
 * Validates a PDF supplied as base64 in a PdfBpObject, builds XML fragments that describe and
 * reference its bytes by digest, and shows the PDF in a PDFNet WPF viewer with paging, zoom,
 * rotate and fit controls. ProcessData drives a fixed order: initialize PDFNet, reset outputs,
 * LoadSourcePdf, CreateReferences, ShowPdf. LoadSourcePdf may replace m_bSourcePdf with
 * PDF/A-converted bytes, so the digest and the viewer both use the final bytes. Callers read
 * ObjectData, XadesDataObjectFormats, DSReferences and ErrorMessage after the call. The Grid key
 * handlers set ctrlDown, which turns mouse-wheel events on the viewer into zoom steps.
 */
namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    using System.Xml;
    using Lorbenia.Beldebex.DSigner;
    using pdftron;
    using pdftron.Common;
    using pdftron.PDF;
    using pdftron.PDF.PDFA;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class PdfBpVisualizer : UserControl
    {
        /// <summary>
        /// Input of the last ProcessData call; null until then, and read by every later step.
        /// </summary>
        PdfBpObject m_Data;
        /// <summary>
        /// Fixed when the control is constructed; written into the format fragment and returned by
        /// MimeType.
        /// </summary>
        string m_sMimeType = StringLookup.LoadString(2045717552);
        /// <summary>
        /// Set by whichever step fails; ProcessData does not reset it, so text from an earlier
        /// failed call stays until a later failure overwrites it.
        /// </summary>
        string m_sErrorMessage = string.Empty;
        Core.DigestAlgs m_DigestAlg;
        /// <summary>
        /// Digest algorithm URI written into the reference fragment; derived from m_DigestAlg in
        /// ProcessData.
        /// </summary>
        string m_sDigestAlg = string.Empty;
        /// <summary>
        /// Cleared on each ProcessData call and given one entry by CreateReferences, so it is empty
        /// if loading failed and holds one fragment otherwise.
        /// </summary>
        readonly List<string> m_ObjectDataFormats = new List<string>();
        readonly List<string> m_DsReferences = new List<string>();
        static readonly ILogger logger = LoggerFactory.GetLogger(typeof(PdfBpVisualizer).FullName);
        /// <summary>
        /// Null until CreateReferences runs, then the same array as m_bSourcePdf, including any
        /// converted bytes.
        /// </summary>
        byte[] m_bObjectData;
        /// <summary>
        /// Viewer and the document it shows; both are created in ShowPdf and released in
        /// DisposeViewer.
        /// </summary>
        PDFViewWPF mPDFViewWin;
        PDFDoc mPDFDoc;
        /// <summary>
        /// Decoded input bytes, replaced by the PDF/A output when conversion is requested.
        /// </summary>
        byte[] m_bSourcePdf;
        /// <summary>
        /// True while a Ctrl key is held, as tracked by the Grid preview key handlers.
        /// </summary>
        bool ctrlDown;
        // live PdfBpVisualizer and PdfVisualizer instances; the last finalized terminates PDFNet
        internal static int s_InstanceCount;

        public PdfBpVisualizer()
        {
            // Incremented before InitializeComponent so that the finalizer's decrement, which runs
            // even if construction later throws, always has a matching increment.
            System.Threading.Interlocked.Increment(ref s_InstanceCount);
            InitializeComponent();
            InitializeToolTips();
        }

        public byte[] ObjectData
        {
            // Returns the internal array, not a copy.
            get { return m_bObjectData; }
        }

        public List<string> XadesDataObjectFormats
        {
            // Returns the live list, so a reference kept by a caller sees it cleared and refilled
            // by the next ProcessData.
            get { return m_ObjectDataFormats; }
        }

        public List<string> DSReferences
        {
            get { return m_DsReferences; }
        }

        public string MimeType
        {
            get { return m_sMimeType; }
        }

        public string ErrorMessage
        {
            get { return m_sErrorMessage; }
        }

        /// <summary>
        /// The finalizer of the last live instance terminates PDFNet and swallows any exception, because it runs on the
        /// finalizer thread.
        /// </summary>
        ~PdfBpVisualizer()
        {
            try
            {
                // Decrement returns the new count; with two instances the first finalizer leaves 1
                // and the second reaches 0 and terminates PDFNet.
                if (System.Threading.Interlocked.Decrement(ref s_InstanceCount) == 0)
                {
                    PDFNet.Terminate();
                }
            }
            catch {; }
        }

        /// <summary>
        /// Empty handler; loading work happens in ProcessData, not on Loaded.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
         }

        /// <summary>
        /// Returns false with ErrorMessage set when PDFNet fails to start, the PDF is rejected, or
        /// the viewer cannot be built; the outputs are filled before ShowPdf, so a false result
        /// from ShowPdf still leaves ObjectData and both lists set.
        /// </summary>
        public bool ProcessData(PdfBpObject data, Core.DigestAlgs digestAlg)
        {
            string error;
            if (!PdfSetup.TryInitializePdfNet(out error))
            {
                m_sErrorMessage = StringLookup.LoadString(2045717518) + error;
                return false;
            }

            // Stored before loading because CreateReferences digests with it.
            m_DigestAlg = digestAlg;
            m_sDigestAlg = Lorbenia.Beldebex.DSigner.Core.GetDigestAlgUri(m_DigestAlg);

            m_Data = data;
            // Reset so a call that fails early exposes no data from a previous call.
            m_bObjectData = null;
            m_ObjectDataFormats.Clear();
            m_DsReferences.Clear();

            // Global PDFNet setting, applied before any document of this call is opened.
            PDFNet.SetColorManagement(PDFNet.CMSType.e_lcms);

            
            // Must come before CreateReferences, which digests m_bSourcePdf as left by this step.
            if (!LoadSourcePdf())
            {
                return false;
            }

            CreateReferences();

            return ShowPdf();
        }
        
        /// <summary>
        /// Writes two XML fragments to strings: a format description holding an id attribute built
        /// from ReferenceId, optional description, optional format identifier and the MIME type;
        /// and a reference holding ReferenceId, the URI-encoded ObjectId, the digest algorithm and
        /// the base64 digest of the PDF bytes.
        /// </summary>
        private void CreateReferences()
        {
            XmlTextWriter xwtr;
            var strDataObjectFormat = string.Empty;
            var strDsReference = string.Empty;
            // Used only for the log message.
            var reqLevel = PdfSetup.GetConformanceDescription(m_Data.ReqLevel, true);
            // Digest over the final bytes, so any PDF/A conversion in LoadSourcePdf is what gets
            // referenced.
            var strDataDigest = Lorbenia.Beldebex.DSigner.Core.FormatBase64(Lorbenia.Beldebex.DSigner.Core.ComputeDigest(m_bSourcePdf, m_DigestAlg));
            
            var stringWriter = new System.IO.StringWriter();
            xwtr = new XmlTextWriter(stringWriter);
            xwtr.WriteStartElement(StringLookup.LoadString(2045717622));
            xwtr.WriteAttributeString(StringLookup.LoadString(2045717589), StringLookup.LoadString(2045718435) + m_Data.ReferenceId);

            // Null, empty or whitespace-only descriptions are left out of the fragment.
            if (!string.IsNullOrWhiteSpace(m_Data.ObjectDescription))
            {
                xwtr.WriteElementString(StringLookup.LoadString(2045718443), m_Data.ObjectDescription);
            }

            // The identifier element is nested inside its own wrapper element and written only
            // when an identifier is present.
            if (!string.IsNullOrWhiteSpace(m_Data.ObjectFormatIdentifier))
            {
                xwtr.WriteStartElement(StringLookup.LoadString(2045718403));
                xwtr.WriteElementString(StringLookup.LoadString(2045718502), m_Data.ObjectFormatIdentifier);
                xwtr.WriteEndElement();
            }

            xwtr.WriteElementString(StringLookup.LoadString(2045718527), m_sMimeType);

            xwtr.WriteEndElement();
            // No WriteStartDocument is called, so the fragment has no XML declaration; Close
            // flushes the writer before ToString reads the text.
            xwtr.Close();
            strDataObjectFormat = stringWriter.ToString();

            var stringWriter2 = new System.IO.StringWriter();
            xwtr = new XmlTextWriter(stringWriter2);
            xwtr.WriteStartElement(StringLookup.LoadString(2045718474));
            xwtr.WriteAttributeString(StringLookup.LoadString(2045718311), m_Data.ReferenceId);
            // ObjectId is URI-encoded here, while ReferenceId is written unchanged.
            xwtr.WriteAttributeString(StringLookup.LoadString(2045718318), Lorbenia.Beldebex.DSigner.Core.UriEncode(m_Data.ObjectId));
            xwtr.WriteStartElement(StringLookup.LoadString(2045718320));
            xwtr.WriteAttributeString(StringLookup.LoadString(2045718286), m_sDigestAlg);
            xwtr.WriteEndElement();
            xwtr.WriteElementString(StringLookup.LoadString(2045718302), strDataDigest);
            xwtr.WriteEndElement();
            xwtr.Close();

            strDsReference = stringWriter2.ToString();

            // Outputs are published only after both fragments are built.
            m_bObjectData = m_bSourcePdf;
            m_ObjectDataFormats.Add(strDataObjectFormat);
            m_DsReferences.Add(strDsReference);
            
            LogObjectInfo(reqLevel);
        }

        /// <summary>
        /// Logs at Info level a multi-line message containing the ObjectId, two localized texts and
        /// the conformance description.
        /// </summary>
        private void LogObjectInfo(string reqLevel)
        {
            string message = StringLookup.LoadString(2045718389) + m_Data.ObjectId + Environment.NewLine;
            message += LocalizationSettings.GetText(StringLookup.LoadString(2045718188)) + Environment.NewLine;
            message += StringLookup.LoadString(2045718168) + LocalizationSettings.GetText(StringLookup.LoadString(2045718243))+StringLookup.LoadString(2045718236)+reqLevel+ Environment.NewLine;
            logger.Info(message);
        }


        /// <summary>
        /// Returns false with ErrorMessage set on rejection; with no required level only the header
        /// is checked, otherwise the level is mapped, the password checked, the file optionally
        /// converted, the header checked and the PDF/A validation run. Any exception, from bad
        /// base64 or a PDF that cannot be opened, ends in the catch with the full exception text.
        /// </summary>
        private bool LoadSourcePdf()
        {
            try
            {
                // Throws on null or malformed base64; the catch below turns that into an error
                // message.
                m_bSourcePdf = System.Convert.FromBase64String(m_Data.SourcePdfBase64);
                PDFDoc pdfTmp = null;

                if (m_Data.ReqLevel == RequiredConformanceLevel.e_None)
                {
                    pdfTmp = new PDFDoc(m_bSourcePdf, m_bSourcePdf.Length); // may throw
                    // The document is rejected unless its header string is found in
                    // PdfBpPlugin.gt.
                    if (!PdfBpPlugin.gt.Contains(pdfTmp.GetSDFDoc().GetHeader()))
                    {
                        m_sErrorMessage = StringLookup.LoadString(2045718052) + pdfTmp.GetSDFDoc().GetHeader();
                        return false;
                    }
                }
                else
                {
                    PDFACompliance.Conformance confLvl;
                    // Fails when the requested level has no matching PDFACompliance conformance.
                    if (!PdfSetup.TryGetConformance(m_Data.ReqLevel, true, out confLvl))
                    {
                        m_sErrorMessage = StringLookup.LoadString(2045718041) + m_Data.ReqLevel.ToString();
                        return false;
                    }

                    PDFACompliance pdfCompliance = null;
                    pdfTmp = new PDFDoc(m_bSourcePdf, m_bSourcePdf.Length); // may throw

                    // The password is checked only when one is supplied; a wrong password rejects
                    // the document.
                    if (!string.IsNullOrEmpty(m_Data.Password) &&
                        !pdfTmp.InitStdSecurityHandler(m_Data.Password))
                    {
                        m_sErrorMessage = StringLookup.LoadString(2045716901);
                        return false;
                    }

                    if (m_Data.Convert)
                    {
                        // The first argument true asks PDFACompliance to convert; SaveAs output
                        // replaces m_bSourcePdf so the digest and viewer use the converted file.
                        pdfCompliance = new PDFACompliance(true, m_bSourcePdf, m_Data.Password, confLvl, null, 0, false);
                        m_bSourcePdf = pdfCompliance.SaveAs(true);
                        pdfCompliance.Dispose();

                        // Reopened so the header check below inspects the converted bytes, not the
                        // input.
                        pdfTmp = new PDFDoc(m_bSourcePdf, m_bSourcePdf.Length); // may throw
                    }

                    if (!PdfBpPlugin.gt.Contains(pdfTmp.GetSDFDoc().GetHeader()))
                    {
                        m_sErrorMessage = StringLookup.LoadString(2045716980) + pdfTmp.GetSDFDoc().GetHeader();
                        return false;
                    }

                    // Second pass with conversion off only validates the current bytes and reports
                    // errors.
                    pdfCompliance = new PDFACompliance(false, m_bSourcePdf, m_Data.Password, confLvl, null, 0, false);
                    int errCount = pdfCompliance.GetErrorCount();
                    if (errCount > 0)
                    {
                        var sb = new StringBuilder();
                        sb.Append(StringLookup.LoadString(2045716783) + confLvl.ToString());
                        sb.Append(Environment.NewLine);
                        // With two errors the message is a header line naming the level followed
                        // by two lines, each formatted from one error code and its PDFNet message.
                        for (int i1 = 0; i1 < errCount; ++i1)
                        {
                            var errorCode = pdfCompliance.GetError(i1);
                            sb.AppendFormat(StringLookup.LoadString(2045716833), errorCode, PDFACompliance.GetPDFAErrorMessage(errorCode));
                            sb.Append(Environment.NewLine);
                        }

                        m_sErrorMessage = StringLookup.LoadString(2045716856) + sb.ToString();
                    }

                    // Disposed on both outcomes before the error count decides the result.
                    pdfCompliance.Dispose();
                    if (errCount > 0)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                m_sErrorMessage = StringLookup.LoadString(2045716645) + e.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens a separate PDFDoc from m_bSourcePdf for display, builds the viewer and adds it to
        /// viewHost; the toolbar is disabled while building and enabled only on success, so it
        /// stays disabled after a failure.
        /// </summary>
        private bool ShowPdf()
        {
            try
            {
                this.toolbarPanel.IsEnabled = false;
                mPDFDoc = new PDFDoc(m_bSourcePdf, m_bSourcePdf.Length); // may throw
                if (!string.IsNullOrEmpty(m_Data.Password) &&
                    !mPDFDoc.InitStdSecurityHandler(m_Data.Password))
                {
                    m_sErrorMessage = StringLookup.LoadString(2045716667);
                    return false;
                }

                mPDFViewWin = new PDFViewWPF();
                this.mPDFViewWin.FocusVisualStyle = this.FindResource(StringLookup.LoadString(2045716681)) as Style;
                // Subscribed before SetDoc so any page change raised during loading already
                // reaches UpdateNavigation.
                this.mPDFViewWin.CurrentPageNumberChanged += OnCurrentPageNumberChanged;
                this.mPDFViewWin.PreviewMouseWheel += OnPreviewMouseWheel;
                this.mPDFViewWin.SetDoc(mPDFDoc);
                this.mPDFViewWin.SetPageViewMode(PDFViewWPF.PageViewMode.e_fit_width);

                // Fit-width zoom is read and then fixed at 90 percent in zoom mode; a fit-width
                // zoom of 1.2 becomes 1.08, leaving a margin around the page.
                var zoom = mPDFViewWin.GetZoom();

                this.mPDFViewWin.SetPageViewMode(PDFViewWPF.PageViewMode.e_zoom);
                this.mPDFViewWin.SetZoom(0, 0, zoom * 0.9);
                this.mPDFViewWin.Background = new SolidColorBrush(Color.FromRgb(190, 190, 190));

                this.viewHost.Children.Add(this.mPDFViewWin);
            }
            catch (PDFNetException e)
            {
                m_sErrorMessage = StringLookup.LoadString(2045716514) +e.Message;
                return false;
            }
            catch (Exception e)
            {
                m_sErrorMessage = StringLookup.LoadString(2045716495) + e.ToString();
                return false;
            }

            this.toolbarPanel.IsEnabled = true;
            UpdateNavigation();

            // Called directly with null arguments; the handler ignores them and sets single
            // continuous mode.
            ApplyPresentationMode(null, null);
            return true;
        }

        /// <summary>
        /// Closes the viewer's document, removes and disposes the viewer, then closes and disposes
        /// the PDFDoc; each close has its own catch so a failing close still lets the dispose run,
        /// and the outer catch drops any other exception.
        /// </summary>
        internal void DisposeViewer()
        {
            try
            {
                if (this.mPDFViewWin != null)
                {
                    try
                    {
                        this.mPDFViewWin.CloseDoc();
                        this.mPDFViewWin.CurrentDocument = null;
                    }
                    catch
                    {
                        ;
                    }

                    this.viewHost.Children.Remove(this.mPDFViewWin);
                    this.mPDFViewWin.Dispose();
                }

                if (this.mPDFDoc != null)
                {
                    try
                    {
                        this.mPDFDoc.Close();
                    }
                    catch
                    {
                        ;
                    }

                    this.mPDFDoc.Dispose();
                    this.mPDFDoc = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Page buttons act only when a viewer exists and refresh the controls after moving.
        /// </summary>
        private void PreviousPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.mPDFViewWin != null)
            {
                this.mPDFViewWin.GotoPreviousPage();
                UpdateNavigation();
            }
        }

        private void NextPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.mPDFViewWin != null)
            {
                this.mPDFViewWin.GotoNextPage();
                UpdateNavigation();
            }
        }

        private void ApplyPresentationMode(object sender, EventArgs e)
        {
            if (this.mPDFViewWin != null)
            {
                this.mPDFViewWin.SetPagePresentationMode(PDFViewWPF.PagePresentationMode.e_single_continuous);
                UpdateNavigation();
            }
        }

        private void ZoomInButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.mPDFViewWin != null)
            {
                // Zoom in and out use the same 1.3 factor, so one step each returns to the start:
                // 1.0 to 1.3 and back to 1.0.
                this.mPDFViewWin.SetZoom(this.mPDFViewWin.GetZoom() * 1.3);
                UpdateNavigation();
            }
        }

        private void ZoomOutButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.mPDFViewWin != null)
            {
                this.mPDFViewWin.SetZoom(this.mPDFViewWin.GetZoom() / 1.3);
                UpdateNavigation();
            }
        }

        /// <summary>
        /// Toggles between fit-width and fit-page using the string kept in presentationButton.Tag;
        /// each branch sets the mode, then swaps the icon, Tag and tooltip so the next click takes
        /// the other branch.
        /// </summary>
        private void ZoomFitButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.mPDFViewWin != null)
            {
                if ((string)this.presentationButton.Tag == StringLookup.LoadString(2045716584))
                {
                    this.mPDFViewWin.SetPageViewMode(PDFViewWPF.PageViewMode.e_fit_width);
                    UpdateNavigation();
                    presentationIcon.Source = presentationButton.FindResource(StringLookup.LoadString(2045716604)) as DrawingImage;
                    this.presentationButton.Tag = StringLookup.LoadString(2045716566);
                    this.presentationButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045716571));
                }
                else
                {
                    this.mPDFViewWin.SetPageViewMode(PDFViewWPF.PageViewMode.e_fit_page);
                    UpdateNavigation();
                    presentationIcon.Source = presentationButton.FindResource(StringLookup.LoadString(2045717394)) as DrawingImage;
                    this.presentationButton.Tag = StringLookup.LoadString(2045716584);
                    this.presentationButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717495));
                }
            }
        }

        private void RotateButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.mPDFViewWin != null)
            {
                this.mPDFViewWin.RotateClockwise();
                UpdateNavigation();
            }
        }

        /// <summary>
        /// Syncs page text, page box and button states with the viewer. With 5 pages on page 1,
        /// previous is disabled and next enabled; on page 5 next is disabled; a single-page
        /// document disables both buttons and the page box.
        /// </summary>
        private void UpdateNavigation()
        {
            if (this.mPDFViewWin != null && this.mPDFDoc != null)
            {
                pageCountText.Text = string.Format(StringLookup.LoadString(2045717289), this.mPDFViewWin.GetDoc().GetPageCount());
                pageNumberBox.Text = this.mPDFViewWin.GetCurrentPage().ToString();
                pageNumberBox.ToolTip = string.Format(LocalizationSettings.GetText(StringLookup.LoadString(2045717309)), this.mPDFViewWin.GetCurrentPage(), this.mPDFViewWin.GetDoc().GetPageCount());

                // Page 0 means no current page and disables both buttons; the checks below then
                // turn off whichever button would step past an end.
                if (this.mPDFViewWin.GetCurrentPage() > 0)
                {
                    this.previousPageButton.IsEnabled = true;
                    this.nextPageButton.IsEnabled = true;
                }
                else
                {
                    this.previousPageButton.IsEnabled = false;
                    this.nextPageButton.IsEnabled = false;
                }

                if (this.mPDFViewWin.GetCurrentPage() == 1)
                {
                    this.previousPageButton.IsEnabled = false;
                }

                if (this.mPDFViewWin.GetCurrentPage() == this.mPDFViewWin.GetDoc().GetPageCount())
                {
                    this.nextPageButton.IsEnabled = false;
                }

                if (this.mPDFViewWin.GetDoc().GetPageCount() > 1)
                {
                    this.pageNumberBox.IsEnabled = true;
                }
                else
                {
                    this.pageNumberBox.IsEnabled = false;
                }
            }
            else
            {
                // Without a viewer or document, all paging controls show an empty state and are
                // disabled.
                pageCountText.Text = string.Format(StringLookup.LoadString(2045717351));
                pageNumberBox.Text = StringLookup.LoadString(2045717353);
                pageCountText.ToolTip = string.Format(LocalizationSettings.GetText(StringLookup.LoadString(2045717309)), 0, 0);
                this.previousPageButton.IsEnabled = false;
                this.nextPageButton.IsEnabled = false;
                this.pageNumberBox.IsEnabled = false;
            }
        }

        /// <summary>
        /// Lets digit keys through; Return commits the entry through the LostFocus handler; the
        /// listed navigation, editing and modifier keys pass unchanged; every other key is marked
        /// handled so it never reaches the text box.
        /// </summary>
        private void tbPageNumber_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (this.mPDFViewWin != null)
            {
                if (((e.Key < Key.D0 || e.Key > Key.D9) &&
                     (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)))
                {
                    if (e.Key == Key.Return)
                    {
                        tbPageNumber_LostFocus(null, null);
                        e.Handled = true;
                        return;
                    }

                    if (e.Key != Key.Escape &&
                        e.Key != Key.Tab &&
                        e.Key != Key.CapsLock &&
                        e.Key != Key.LeftShift &&
                        e.Key != Key.LeftCtrl &&
                        e.Key != Key.LWin &&
                        e.Key != Key.LeftAlt &&
                        e.Key != Key.RightAlt &&
                        e.Key != Key.RightCtrl &&
                        e.Key != Key.RightShift &&
                        e.Key != Key.Left &&
                        e.Key != Key.Up &&
                        e.Key != Key.Down &&
                        e.Key != Key.Right &&
                        e.Key != Key.Return &&
                        e.Key != Key.Delete &&
                        e.Key != Key.Back &&
                        e.Key != Key.System)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            else
            {
                // Without a viewer every key passes through.
                e.Handled = false;
            }
        }

        /// <summary>
        /// Commits the typed page: empty text or a number outside 1 to the page count restores the
        /// current page; with 10 pages, 12 restores the current page, while 03 is rewritten as 3
        /// and opens page 3.
        /// </summary>
        private void tbPageNumber_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.mPDFViewWin != null)
            {
                if (string.IsNullOrWhiteSpace(this.pageNumberBox.Text))
                {
                    this.pageNumberBox.Text = this.mPDFViewWin.GetCurrentPage().ToString();
                }
                else
                {
                    int page;
                    var res = int.TryParse(this.pageNumberBox.Text, out page);
                    if (res && page <= this.mPDFDoc.GetPageCount() && page > 0)
                    {
                        this.pageNumberBox.Text = page.ToString();
                        this.mPDFViewWin.SetCurrentPage(page);
                        this.mPDFViewWin.Focus();
                    }
                    else
                    {
                        this.pageNumberBox.Text = this.mPDFViewWin.GetCurrentPage().ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the controls in step when the viewer changes page by scrolling or keys.
        /// </summary>
        private void OnCurrentPageNumberChanged(PDFViewWPF sender, int oldPageNumber, int newPageNumber)
        {
            UpdateNavigation();
        }

        /// <summary>
        /// While Ctrl is held, each wheel notch zooms around the mouse position, multiplying by 1.1
        /// up or 0.9 down, so 1.0 goes to 1.1 or 0.9; the event is marked handled so the page does
        /// not also scroll.
        /// </summary>
        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (ctrlDown)
            {
                // The viewer is non-null here because this handler is attached only in ShowPdf,
                // after the viewer is created.
                var oldZoom = this.mPDFViewWin.GetZoom();
                this.mPDFViewWin.SetPageViewMode(PDFViewWPF.PageViewMode.e_zoom);
                System.Windows.Point mousePoint = e.GetPosition(this.mPDFViewWin);
                this.mPDFViewWin.SetZoom(
                    System.Convert.ToInt32(mousePoint.X),
                    System.Convert.ToInt32(mousePoint.Y),
                    oldZoom * ((e.Delta > 0) ? 1.1 : 0.9));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Ctrl state comes only from key events that reach the Grid; a release that happens
        /// elsewhere leaves ctrlDown set.
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftCtrl ||
                e.Key == Key.RightCtrl)
            {
                ctrlDown = true;
            }
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftCtrl ||
                e.Key == Key.RightCtrl)
            {
                ctrlDown = false;
            }
        }

        /// <summary>
        /// Called from the constructor; ZoomFitButton_Click later replaces the presentation
        /// button's tooltip on each toggle.
        /// </summary>
        private void InitializeToolTips()
        {
            previousPageButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717361));
            nextPageButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717159));
            zoomInButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717243));
            rotateButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717141));
            zoomOutButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717039));
            presentationButton.ToolTip = LocalizationSettings.GetText(StringLookup.LoadString(2045717010));
        }
    }
}
