/*
 * A WinForms control that takes a PdfBpObject, decodes its base64 PDF, checks the header version
 * and, when a PDF/A-1 level is required, validates it (after converting first if asked). It then
 * builds one xades:DataObjectFormat and one ds:Reference XML string over the digest of the final
 * bytes and shows the document in a PDFNet viewer. ProcessData drives the work: it initializes
 * PDFNet, resets the outputs, then runs parsePdf, createObjects and openPdf in that order, because
 * createObjects digests pdfData, which parsePdf may replace with converted bytes. Toolbar handlers
 * act only after openPdf has created the viewer. A static count of live instances lets the last
 * finalizer terminate the library.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorbenia.Beldebex.DSigXades.Core;
using pdftron;
using pdftron.PDF;
using pdftron.Common;
using pdftron.PDF.PDFA;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    internal partial class PdfBpVisualizer : UserControl
    {
        #region Fields
        /// <summary>
        /// Pdf data according to input object.
        /// </summary>
        private PdfBpObject data;
        /// <summary>
        /// Set by ProcessData. createObjects uses it to compute the digest, and digestAlgUri is
        /// derived from it.
        /// </summary>
        private DigestAlgs digestAlg;
        /// <summary>
        /// Input pdf object data.
        /// </summary>
        private byte[] objectData;
        /// <summary>
        /// Fixed value, written into every DataObjectFormat and returned by MimeType.
        /// </summary>
        private string mimeType = "application/pdf";
        /// <summary>
        /// XADES DataObjectFormat.
        /// </summary>
        private List<string> xadesDataObjectFormats = new List<string>();
        /// <summary>
        /// DSIG Reference.
        /// </summary>
        private List<string> dsReferences = new List<string>();
        /// <summary>
        /// Last failure text, tagged with method and step, e.g. "PdfVisualizer.parsePdf 0.6: ...".
        /// ProcessData does not clear it, so an earlier message remains after a later successful
        /// call.
        /// </summary>
        private string errorMessage = "";
        /// <summary>
        /// Verification text shown by the verification-data dialog. prepareVerificationData appends
        /// to it and nothing resets it, so each successful ProcessData call on one instance adds
        /// another line.
        /// </summary>
        private string vdSigParams = "";
        /// <summary>
        /// Digest algorithm URI written into ds:DigestMethod, obtained from Core.GetDigestAlgUri in
        /// ProcessData.
        /// </summary>
        private string digestAlgUri = "";
        /// <summary>
        /// Viewer created by openPdf. It stays null until then, and every toolbar handler tests for
        /// that.
        /// </summary>
        private pdftron.PDF.PDFViewCtrl pdfview = null;
        /// <summary>
        /// Document shown in the viewer. It is opened again from pdfData and is separate from the
        /// one used in parsePdf; CleanUp closes it.
        /// </summary>
        private pdftron.PDF.PDFDoc pdfdoc = null;
        /// <summary>
        /// Decoded source bytes, or the converted output when Convert is set. These same bytes are
        /// digested, exposed as ObjectData and opened in the viewer.
        /// </summary>
        private byte[] pdfData = null;
        /// <summary>
        /// Compared by exact string equality with the document header, so any other header text
        /// fails parsing.
        /// </summary>
        private const string pdfVersion1_3 = "%PDF-1.3";
        private const string pdfVersion1_4 = "%PDF-1.4";
        /// <summary>
        /// Number of visualizer instances not yet finalized; the library is terminated only when it reaches zero.
        /// </summary>
        private static int liveInstances = 0;

        #endregion Fields

        #region Properties
        /// <summary>
        /// Holds input object data.
        /// </summary>
        public byte[] ObjectData
        {
            // Null until createObjects runs, so after a failed ProcessData it stays null. Returns
            // the same array the control holds.
            get { return objectData; }
        }

        /// <summary>
        /// Gets the list of Xades DataObjectFormat objects related to the input object data.
        /// </summary>
        public List<string> XadesDataObjectFormats
        {
            // Returns the list itself, so a caller holding it sees it cleared and refilled by a
            // later ProcessData call. After success it holds one entry.
            get { return xadesDataObjectFormats; }
        }

        /// <summary>
        /// Gets the list of Dsig Reference objects related to the input object data.
        /// </summary>
        public List<string> DSReferences
        {
            // Same list instance across calls. Its single entry pairs with the DataObjectFormat
            // through the shared Reference Id.
            get { return dsReferences; }
        }

        /// <summary>
        /// Gets the mime type of the ObjectData.
        /// </summary>
        public string MimeType
        {
            get { return mimeType; }
        }

        /// <summary>
        /// Meaningful when ProcessData returns false.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
        }
        #endregion

        /// <summary>
        /// The instance count is raised first, then setText replaces the designer tooltips with
        /// LanguageReader strings.
        /// </summary>
        public PdfBpVisualizer()
        {
            System.Threading.Interlocked.Increment(ref liveInstances);
            InitializeComponent();
            this.setText();          
        }

        /// <summary>
        /// Each finalized instance lowers the count. Only the one that brings it to zero calls
        /// PDFNet.Terminate.
        /// </summary>
        ~PdfBpVisualizer()
        {
            if (System.Threading.Interlocked.Decrement(ref liveInstances) == 0)
            {
                PDFNet.Terminate();
            }
        }

        /// <summary>
        /// Returns true only when parsing and opening both succeed; on false, ErrorMessage holds
        /// the reason. The label shows the description, or ObjectId when the description is null,
        /// empty or whitespace.
        /// </summary>
        public bool ProcessData(PdfBpObject data, DigestAlgs digestAlg)
        {
            try
            {
                // Runs on every call with the key from PdfPlugin.GetLK. A failure returns before
                // any field is changed.
                PDFNet.Initialize(PdfPlugin.GetLK());
            }
            catch (Exception ex)
            {
                this.errorMessage = "PdfVisualizer.ProcessData 0.1: " + ex.ToString();
                return false;
            }

            this.digestAlg = digestAlg;
            this.digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);
            this.data = data;
            if(!string.IsNullOrWhiteSpace(this.data.ObjectDescription))
            {
                this.lblDataDescription.Text = this.data.ObjectDescription;
            }
            else
            {
                this.lblDataDescription.Text = this.data.ObjectId;
            }
            // Outputs are reset before parsing, so a failed call leaves ObjectData null and both
            // lists empty.
            this.objectData = null;
            this.xadesDataObjectFormats.Clear();
            this.dsReferences.Clear();
            // Color management is set before any document is opened or rendered here.
            PDFNet.SetColorManagement(PDFNet.CMSType.e_lcms); // enable Color Management Systems (CMS).
            // When parsing fails, createObjects and openPdf are skipped.
            if (!this.parsePdf()) return false;
            this.createObjects();
            return this.openPdf();
        }

        /// <summary>
        /// Prepares the Xades structures and Dsig ref structures.
        /// </summary>
        private void createObjects()
        {
            string xadesDataFoObj = "";
            string dsigRefObj = "";
            // A fresh GUID-based Id on each call, e.g. "Reference_" plus the GUID text. The
            // DataObjectFormat points to it as "#" plus the Id, tying the two XML fragments
            // together.
            string pdfRefId = String.Format("Reference_{0}", Guid.NewGuid().ToString());
            string conformance = "";
            // Label for the verification text only. For a ReqLevel other than these three it stays
            // empty.
            switch (this.data.ReqLevel)
            {
                case RequiredConformanceLevel.e_None:
                    conformance = "No_PDF/A-1_Conformance";
                    break;
                case RequiredConformanceLevel.e_Level1A:
                    conformance = "PDF/A-1_LevelAConformance";
                    break;
                case RequiredConformanceLevel.e_Level1B:
                    conformance = "PDF/A-1_LevelBConformance";
                    break;
            }
            // The digest covers pdfData as left by parsePdf. With Convert set, that means the
            // converted bytes, not the decoded source.
            string dataObjectHash = Core.FormatBase64(Core.ComputeDigest(this.pdfData, this.digestAlg));

            // WriteStartDocument is never called, so the fragment has no XML declaration.
            System.IO.StringWriter strWm = new System.IO.StringWriter();
            System.Xml.XmlTextWriter xmlTw = new System.Xml.XmlTextWriter(strWm);
            xmlTw.WriteStartElement("xades:DataObjectFormat");
            xmlTw.WriteAttributeString("ObjectReference", "#" + pdfRefId);
            // Description and ObjectIdentifier are written only when non-blank. MimeType is always
            // written.
            if (!string.IsNullOrWhiteSpace(this.data.ObjectDescription))
            {
                xmlTw.WriteElementString("xades:Description", this.data.ObjectDescription);
            }
            if (!string.IsNullOrWhiteSpace(this.data.ObjectFormatIdentifier))
            {
                xmlTw.WriteStartElement("xades:ObjectIdentifier");
                xmlTw.WriteElementString("xades:Identifier", this.data.ObjectFormatIdentifier);
                xmlTw.WriteEndElement();
            }
            xmlTw.WriteElementString("xades:MimeType", this.mimeType);
            xmlTw.WriteEndElement();
            xmlTw.Close();
            xadesDataFoObj = strWm.ToString();

            // A fresh writer builds ds:Reference: the Id, the ObjectId passed through
            // Core.UriEncode as URI, the algorithm URI and the base64 digest.
            strWm = new System.IO.StringWriter();
            xmlTw = new System.Xml.XmlTextWriter(strWm);
            xmlTw.WriteStartElement("ds:Reference");
            xmlTw.WriteAttributeString("Id", pdfRefId);
            xmlTw.WriteAttributeString("URI", Core.UriEncode(this.data.ObjectId));
            xmlTw.WriteStartElement("ds:DigestMethod");
            xmlTw.WriteAttributeString("Algorithm", this.digestAlgUri);
            xmlTw.WriteEndElement();
            xmlTw.WriteElementString("ds:DigestValue", dataObjectHash);
            xmlTw.WriteEndElement();
            xmlTw.Close();
            dsigRefObj = strWm.ToString();

            // Both lists were cleared in ProcessData, so after this each holds exactly one entry.
            objectData = pdfData;
            this.xadesDataObjectFormats.Add(xadesDataFoObj);
            this.dsReferences.Add(dsigRefObj);

            this.prepareVerificationData(conformance);
        }

        /// <summary>
        /// Appends one line: two spaces, the localized label, the conformance name and a newline.
        /// </summary>
        private void prepareVerificationData(string conf)
        {
            this.vdSigParams += "  " + LanguageReader.GetString("PdfVisualizer.Code.VerifData.PDFAConformance") + " " + conf + Environment.NewLine;
        }

        /// <summary>
        /// Returns false with errorMessage set on any rejection. Invalid base64 throws and is
        /// caught below as step 20.
        /// </summary>
        private bool parsePdf()
        {
            try
            {
                this.pdfData = Convert.FromBase64String(this.data.SourcePdfBase64);
                PDFDoc pdfDoc = null;

                // no conformance required
                if (this.data.ReqLevel == RequiredConformanceLevel.e_None)
                {
                    // With no conformance required, only the header is checked: "%PDF-1.3" or
                    // "%PDF-1.4" passes and "%PDF-1.7" fails as step 0.1. The password is not
                    // applied on this path.
                    pdfDoc = new PDFDoc(this.pdfData, this.pdfData.Length);
                    if (pdfDoc.GetSDFDoc().GetHeader() != PdfBpVisualizer.pdfVersion1_3 &&
                        pdfDoc.GetSDFDoc().GetHeader() != PdfBpVisualizer.pdfVersion1_4)
                    {
                        this.errorMessage = "PdfVisualizer.parsePdf 0.1: Invalid pdf version - " + pdfDoc.GetSDFDoc().GetHeader();
                        return false;
                    }
                    return true;
                }

                // Level1B is the starting value and stays for any ReqLevel other than 1A.
                PDFACompliance.Conformance conf = PDFACompliance.Conformance.e_Level1B;
                switch (this.data.ReqLevel)
                {
                    case RequiredConformanceLevel.e_Level1A:
                        conf = PDFACompliance.Conformance.e_Level1A;
                        break;
                    case RequiredConformanceLevel.e_Level1B:
                        conf = PDFACompliance.Conformance.e_Level1B;
                        break;
                }

                PDFACompliance pdfaComp = null;
                pdfDoc = new PDFDoc(this.pdfData, this.pdfData.Length);
                // When a password is given, the security handler must accept it, or parsing stops
                // at step 0.5.
                if (!string.IsNullOrEmpty(this.data.Password))
                {
                    if (!pdfDoc.InitStdSecurityHandler(this.data.Password))
                    {
                        this.errorMessage = "PdfVisualizer.parsePdf 0.5: InitStdSecurityHandler with password failed.";
                        return false;
                    }
                }

                if (this.data.Convert)
                {
                    // With true as the first argument the data is converted. The saved result
                    // replaces pdfData, and the document is reopened from it so the header check
                    // below sees the converted bytes.
                    pdfaComp = new PDFACompliance(true, this.pdfData, this.data.Password, conf, null, 0, false);
                    this.pdfData = pdfaComp.SaveAs(true);
                    pdfaComp.Dispose();

                    pdfDoc = new PDFDoc(this.pdfData, this.pdfData.Length);
                }

                // all PDFA-1 conformanc levels are only supported for PDF 1.4
                if (pdfDoc.GetSDFDoc().GetHeader() != PdfBpVisualizer.pdfVersion1_4)
                {
                    this.errorMessage = "PdfVisualizer.parsePdf 0.6: Invalid pdf version - " + pdfDoc.GetSDFDoc().GetHeader();
                    return false;
                }

                // A second pass with false validates pdfData, converted or original. Each error is
                // listed with its code and library message, one per line.
                pdfaComp = new PDFACompliance(false, this.pdfData, this.data.Password, conf, null, 0, false);
                int errorCount = pdfaComp.GetErrorCount();
                if (errorCount != 0)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append("Invalid pdf data according to PdfACompliance level " + conf.ToString());
                    sb.Append(Environment.NewLine);
                    for (int i = 0; i < errorCount; i++)
                    {
                        PDFACompliance.ErrorCode errorCode = pdfaComp.GetError(i);
                        sb.AppendFormat(" - e_PDFA{0}: {1}.", errorCode, PDFACompliance.GetPDFAErrorMessage(errorCode)); // get detailed description of error conforming to PDFA-1
                        sb.Append(Environment.NewLine);
                    }
                    this.errorMessage = "PdfVisualizer.parsePdf 1: " + sb.ToString();
                }
                // Disposed before the error check so the instance is released in both outcomes.
                pdfaComp.Dispose();

                if (errorCount != 0) return false;
            }
            catch (Exception ex)
            {
                // Any exception, including PDFNet errors and bad base64, becomes step 20 with the
                // full exception text.
                this.errorMessage = "PdfBpMain.parsePdf 20: " + ex.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the given pdf document into visualizer.
        /// </summary>
        private bool openPdf()
        {
            try
            {
                // The toolbar stays disabled on every failure path, since it is enabled again only
                // after a successful open.
                this.tsMain.Enabled = false;
                this.pdfdoc = new PDFDoc(this.pdfData, this.pdfData.Length);
                if (!string.IsNullOrEmpty(this.data.Password))
                {
                    // The password is applied again because this is a new document object.
                    if (!this.pdfdoc.InitStdSecurityHandler(this.data.Password))
                    {
                        this.errorMessage = "PdfVisualizer.openPdf 1: InitStdSecurityHandler with password failed.";
                        return false;
                    }
                }

                // The viewer fills the panel and uses the pan tool.
                this.pdfview = new PDFViewCtrl();
                this.pdfview.Location = new System.Drawing.Point(0, 0);
                this.pdfview.Dock = DockStyle.Fill;
                this.pdfview.SetDoc(this.pdfdoc);
                this.pdfview.SetToolMode(pdftron.PDF.PDFViewCtrl.ToolMode.e_pan);
                this.pnlPdf.Controls.Add(this.pdfview);
            }
            catch (PDFNetException ex)
            {
                this.errorMessage = "PdfVisualizer.openPdf 10: " + ex.Message;
                return false;
            }
            catch (Exception ex)
            {
                this.errorMessage = "PdfVisualizer.openPdf 20: " + ex.ToString();
                return false;
            }

            this.tsMain.Enabled = true;
            this.setPagesLabel();
            // Called with nulls to set the continuous mode and the check states, matching the
            // designer's initial check on that button.
            this.tsBtnContPage_Click(null, null);
            return true;
        }

        /// <summary>
        /// Closes the viewer's document and pdfdoc, ignoring exceptions, and removes the viewer
        /// from the panel. The fields are not set to null, so the handlers still see a viewer
        /// afterwards.
        /// </summary>
        internal void CleanUp()
        {
            if (this.pdfview != null)
            {
                try { pdfview.CloseDoc(); }
                catch { }
                this.pnlPdf.Controls.Remove(this.pdfview);
            }
            if (this.pdfdoc != null)
            {
                try { pdfdoc.Close(); }
                catch { }
            }
        }

        #region Toolstrip Event Handlers

        /// <summary>
        /// Page navigation handlers do nothing before openPdf. Each refreshes the page label after
        /// moving.
        /// </summary>
        private void tsBtnFirstPage_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                this.pdfview.GotoFirstPage();
                this.setPagesLabel();
            }
        }

        private void tsBtnPrevPage_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                this.pdfview.GotoPreviousPage();
                this.setPagesLabel();
            }
        }

        private void tsBtnNextPage_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                this.pdfview.GotoNextPage();
                this.setPagesLabel();
            }
        }

        private void tsBtnLastPage_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                this.pdfview.GotoLastPage();
                this.setPagesLabel();
            }
        }

        /// <summary>
        /// The four presentation-mode handlers each check exactly one of the four buttons, so
        /// together they act as a radio group.
        /// </summary>
        private void tsBtnSinglePage_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                this.pdfview.SetPagePresentationMode(pdftron.PDF.PDFViewCtrl.PagePresentationMode.e_single_page);
                this.setPagesLabel();
                this.tsBtnSinglePage.Checked = true;
                this.tsBtnContPage.Checked = false;
                this.tsBtnFacingContPage.Checked = false;
                this.tsBtnFacingPage.Checked = false;
            }
        }

        private void tsBtnContPage_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                this.pdfview.SetPagePresentationMode(pdftron.PDF.PDFViewCtrl.PagePresentationMode.e_single_continuous);
                this.setPagesLabel();
                this.tsBtnSinglePage.Checked = false;
                this.tsBtnContPage.Checked = true;
                this.tsBtnFacingContPage.Checked = false;
                this.tsBtnFacingPage.Checked = false;
            }
        }

        private void tsBtnFacingContPage_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                this.pdfview.SetPagePresentationMode(pdftron.PDF.PDFViewCtrl.PagePresentationMode.e_facing_continuous);
                this.setPagesLabel();
                this.tsBtnSinglePage.Checked = false;
                this.tsBtnContPage.Checked = false;
                this.tsBtnFacingContPage.Checked = true;
                this.tsBtnFacingPage.Checked = false;
            }
        }

        private void tsBtnFacingPage_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                this.pdfview.SetPagePresentationMode(pdftron.PDF.PDFViewCtrl.PagePresentationMode.e_facing);
                this.setPagesLabel();
                this.tsBtnSinglePage.Checked = false;
                this.tsBtnContPage.Checked = false;
                this.tsBtnFacingContPage.Checked = false;
                this.tsBtnFacingPage.Checked = true;
            }
        }

        private void tsBtnZoomIn_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                // Doubles the current zoom, e.g. 1.0 becomes 2.0. Zoom out halves it, so 2.0
                // returns to 1.0. This code sets no bound.
                this.pdfview.SetZoom(this.pdfview.GetZoom() * 2);
                this.setPagesLabel();
            }
        }

        private void tsBtnZoomOut_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                this.pdfview.SetZoom(this.pdfview.GetZoom() / 2);
                this.setPagesLabel();
            }
        }

        private void tsBtnFitPage_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                // Fit-page and fit-width change the view mode rather than the zoom factor.
                this.pdfview.SetPageViewMode(pdftron.PDF.PDFViewCtrl.PageViewMode.e_fit_page);
                this.setPagesLabel();
            }
        }

        private void tsBtnFitWidth_Click(object sender, EventArgs e)
        {
            if (this.pdfview != null)
            {
                this.pdfview.SetPageViewMode(pdftron.PDF.PDFViewCtrl.PageViewMode.e_fit_width);
                this.setPagesLabel();
            }
        }

        /// <summary>
        /// Shows "current/total", e.g. "3/12", with the total taken from the viewer's document.
        /// Shows "0/0" when either the viewer or the document is null.
        /// </summary>
        private void setPagesLabel()
        {
            if ((this.pdfview != null) && (this.pdfdoc != null))
            {
                this.tsLblPages.Text = String.Format("{0}/{1}", this.pdfview.GetCurrentPage(), this.pdfview.GetDoc().GetPageCount());
            }
            else
            {
                this.tsLblPages.Text = "0/0";
            }
        }

        #endregion

        #region More Controlls

        private void tsBtnVerificationData_Click(object sender, EventArgs e)
        {
            string objDataDescr = this.data.ObjectDescription;
            if (string.IsNullOrWhiteSpace(objDataDescr)) objDataDescr = this.data.ObjectId;
            // The dialog title is the localized label followed by the description, or ObjectId
            // when the description is blank. It shows vdSigParams modally.
            frmValidationData frmVD = new frmValidationData(this.vdSigParams, LanguageReader.GetString("PdfVisualizer.Code.VerificationData") + " " + objDataDescr);
            frmVD.ShowDialog();
        }

        /// <summary>
        /// Replaces designer tooltips with localized strings. Only the verification button also
        /// gets new button text.
        /// </summary>
        private void setText()
        {
            this.tsBtnFirstPage.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnFirstPage.ToolTipText");
            this.tsBtnPrevPage.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnPrevPage.ToolTipText");
            this.tsBtnNextPage.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnNextPage.ToolTipText");
            this.tsBtnLastPage.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnLastPage.ToolTipText");
            this.tsBtnSinglePage.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnSinglePage.ToolTipText");
            this.tsBtnContPage.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnContPage.ToolTipText");
            this.tsBtnFacingContPage.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnFacingContPage.ToolTipText");
            this.tsBtnFacingPage.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnFacingPage.ToolTipText");
            this.tsBtnZoomIn.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnZoomIn.ToolTipText");
            this.tsBtnZoomOut.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnZoomOut.ToolTipText");
            this.tsBtnFitPage.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnFitPage.ToolTipText");
            this.tsBtnFitWidth.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnFitWidth.ToolTipText");
            this.tsBtnVerificationData.Text = LanguageReader.GetString("PdfVisualizer.tsBtnVerificationData.Text");
            this.tsBtnVerificationData.ToolTipText = LanguageReader.GetString("PdfVisualizer.tsBtnVerificationData.ToolTipText");
        }

        #endregion
    }
}
