/*
 * Displays a signed document in one of three stacked views: an HTML browser, a PDF viewer or a
 * picture box. An Update call picks a visualizer from the document's MIME type, shows a waiting
 * page and runs the visualizer on a background worker. When the worker completes, the result
 * decides which view becomes visible. The visualizer field and the document data field are shared
 * between the UI thread and the worker, and a new request is ignored while the worker is busy. For
 * PDFs, a signature rectangle set beforehand is drawn as an editable red square that can later be
 * read back.
 */
using Lorbenia.Commerce.SignatureDetail.BOC;
using Lorbenia.Commerce.SignatureDetail.Forms;
using Lorbenia.Commerce.SignatureDetail.Logging;
using Lorbenia.Commerce.SignatureDetail.WinForm.DataVisualizer;
using Lorbenia.Commerce.SignatureDetail.WinForm.Popup;
using pdftron;
using pdftron.PDF;
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Image = System.Drawing.Image;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.UserControls
{
    public partial class FileBrowser : UserControl, IObserver
    {
        private UPVSForms _upvsForms;
        /// <summary>
        /// Filled by reference from the worker thread inside visualizer.GetData and exposed through
        /// DocumentData; it holds whatever the last visualizer run wrote.
        /// </summary>
        private string _documentData;
        /// <summary>
        /// Set by ShowData before the worker starts and read again in the completion handler to
        /// choose the PNG or other-types branch, so it must not change while the worker runs.
        /// </summary>
        private IDataVisualizer visualizer;

        /// <summary>
        /// Stays null when the parameterless constructor is used, in which case documents of
        /// unsupported types only show the info page.
        /// </summary>
        private IOpenFilePopUpDialog _fileOpenPopUp;

        public string FileUrl
        {
            get { return browser.Url.ToString(); }
            private set { browser.Url = new Uri(@"file:///" + value , UriKind.Absolute); }
        }

        public string DocumentData
        {
            get { return _documentData; }
        }

        /// <summary>
        /// One-shot flag consumed by the completion handler: it is reset after the next PDF is
        /// shown, so the square is drawn only for that document.
        /// </summary>
        private bool showPadesSignatureVisualisation = false;
        private PadesVisualisation padesVisualData;
        /// <summary>
        /// Both constructors hide the browser and the PDF viewer; the picture box is already hidden
        /// by the designer, so nothing is visible until ShowData runs.
        /// </summary>
        public FileBrowser()
        {
            InitializeComponent();
            _upvsForms = new UPVSForms();
            browser.Visible = false;
            pdfViewer.Visible = false;

            try
            {
                // A licensing failure does not stop construction; the browser gets a text message
                // instead and the control stays usable for non-PDF content.
                PDFNet.Initialize(GetLK());
            }
            catch (Exception)
            {
                browser.DocumentText = "Licensing Error";
            }
        }


        public FileBrowser(IOpenFilePopUpDialog fileOpenPopUp)
        {
            InitializeComponent();
            _upvsForms = new UPVSForms();
            browser.Visible = false;
            pdfViewer.Visible = false;
            _fileOpenPopUp = fileOpenPopUp;

            try
            {
                PDFNet.Initialize(GetLK());
            }
            catch (Exception)
            {
                browser.DocumentText = "Licensing Error";
            }
        }

        /// <summary>
        /// Observer entry point; the argument must be a Document, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public void Update(object signedDoc)
        {
            ShowData((Document)signedDoc);
        }

        public void Update(object signedDoc, string customXSLT)
        {
            ShowData((Document)signedDoc, customXSLT);
        }

        /// <summary>
        /// Volaj pred Update metodou 
        /// </summary>
        public void ShowPadesSignatureVisualisation(PadesVisualisation padesVisualData)
        {
            showPadesSignatureVisualisation = true;
            this.padesVisualData = padesVisualData;
        }

        /// <summary>
        /// Reads back the last annotation on the page chosen in padesVisualData, which is where
        /// ShowSquareAnnotation appends its square; if the user moved it in the viewer, the new
        /// corners are returned. Returns null when no PDF is loaded or that annotation is not a
        /// square.
        /// </summary>
        public PadesVisualisation GetSquareAnnotation()
        {
            PadesVisualisation visualisation = null;

            if (pdfViewer.GetDoc() != null)
            {
                Page page = pdfViewer.GetDoc().GetPage(padesVisualData.PageNumber);
                Annot annotation = page.GetAnnot(page.GetNumAnnots()-1);

                if (annotation.GetType() == Annot.Type.e_Square)
                {
                    Rect rect = annotation.GetRect();
                    visualisation = new PadesVisualisation(padesVisualData.PageNumber, rect.x1, rect.y1, rect.x2, rect.y2);
                }
            }

            return visualisation;
        }

        /// <summary>
        /// Donesie 'jedustu' instanciu PDFDoc objektu do aplikacie
        /// </summary>
        public PDFDoc GetActualPDFDocument()
        {
            if (pdfViewer != null)
                return pdfViewer.GetDoc();

            return null;
        }

        /// <summary>
        /// Runs on the worker thread; any exception is logged and turned into an unsuccessful
        /// VisualizerOutput, so the completion handler always receives a result.
        /// </summary>
        private void bgWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                var result = visualizer.GetData(e.Argument as Document, ref _documentData);
                // Delays every result by 1.5 seconds, so the waiting page stays visible at least
                // that long.
                Thread.Sleep(1500);
                e.Result = result;
            }
            catch (Exception ex)
            {
                e.Result = new VisualizerOutput
                               {
                                   Success = false
                               };
                WriteToTraceLog.Exception(ex);
            }
        }

        private void bgWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on the UI thread and checks the output in a fixed order: failure message, HTML
        /// text, PNG image, other types, then PDF bytes. The first branch that applies returns, and
        /// each one first checks that the browser is not disposed.
        /// </summary>
        private void bgWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            var output = e.Result as VisualizerOutput;

            if (output.Success == false)
            {
                if (browser.IsDisposed == false)
                {
                    browser.DocumentText = "Nastala chyba pri zobrazovaní dokumentu.";
                    return;
                }
            }

            if (output == null) return;

            // Any non-empty HTML text wins over byte data, even for PNG or PDF visualizers.
            if (!string.IsNullOrEmpty(output.DocumentData))
            {
                if (browser.IsDisposed == false)
                {
                    browser.Visible = true;
                    pdfViewer.Visible = false;
                    imageBox.Visible = false;
                    browser.DocumentText = output.DocumentData;
                    return;
                }
            }

            if ((visualizer.GetType() == typeof(PNGVisualizer)) && (browser.IsDisposed == false))
            {
                //Show png image
                imageBox.Image = (Image)PNGVisualizer.ByteToImage(output.DocumentByteData);
                imageBox.Visible = true;
                browser.Visible = false;
                pdfViewer.Visible = false;
                return;
            }

            if ((visualizer.GetType() == typeof(OtherTypesVisualizer)) && (browser.IsDisposed == false))
            {
                // open directly with file associated with system; a browser made without a popup keeps its info page
                if (_fileOpenPopUp != null)
                {
                    // The popup receives the file path the visualizer produced and is then asked
                    // to open it.
                    _fileOpenPopUp.FullFilePath = output.DocumentPath;
                    _fileOpenPopUp.ShowPopUp();
                }
                return;
            }

            if ((output.DocumentByteData != null) && (browser.IsDisposed == false))
            {
                //Show pdf inside PDFViewer
                browser.Visible = false;
                pdfViewer.Visible = true;
                imageBox.Visible = false;

                // The PDF is loaded from the in-memory bytes; no file is written.
                var doc = new PDFDoc(output.DocumentByteData, output.DocumentByteData.Length);
                pdfViewer.SetDoc(doc);
                pdfViewer.SetPageViewMode(PDFViewCtrl.PageViewMode.e_single_page);
                // The zoom is measured in single-page mode before switching to fit-page, then 80
                // percent of it is applied; for example, a measured zoom of 1.25 becomes 1.0.
                var zoom = pdfViewer.GetZoom();
                pdfViewer.SetPageViewMode(PDFViewCtrl.PageViewMode.e_fit_page);
                pdfViewer.SetZoom(0, 0, zoom * 0.8);
                pdfViewer.ShowNavToolbar(true);
                // Routes edit requests through edit_annot_proc, which blocks read-only
                // annotations.
                pdfViewer.SetAnnotationEditPermissionHandler(edit_annot_proc, null);

                if (showPadesSignatureVisualisation == true)
                    ShowSquareAnnotation(padesVisualData);

                showPadesSignatureVisualisation = false;
            }
        }

        /// <summary>
        /// Returns the key passed to PDFNet.Initialize, decoded from Base64 as UTF-8 text.
        /// </summary>
        internal static string GetLK()
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String("OEhKSkYyTSxFU1RSSUNUTFk6TkEsSEVBUlQsMjAxNSN+aDY0dys5RXJiKzRPUHgzRGhzWmpabTIxd3h5ZWFMb3BzZ05rbzJqVGhqNyt3YVBSRHNFQSs/+n0=:Y2RoAVLt63mfVNmHVpUJJI/uI+ubClrn4ksj1+siNKoJhiWyzSliPb8="));
        }


        /// <summary>
        /// Zmaze zobrazeny obsah.
        /// </summary>
        public void Clear()
        {
            // Empties all three views; the PDF document is closed only if one is loaded.
            browser.DocumentText = string.Empty;
            imageBox.Image = null;

            if (pdfViewer.GetDoc() != null)
                pdfViewer.CloseDoc();
        }
        private void ShowData(Document signedDoc)
        {
            ShowData(signedDoc, null);
        }


        /// <summary>
        /// A call made while the worker is busy is dropped without notice, so the document passed
        /// then is never shown.
        /// </summary>
        private void ShowData(Document signedDoc, string customXSLT)
        {
            if (bgWorker.IsBusy)
            {
                return;
            }

            browser.Visible = true;
            pdfViewer.Visible = false;
            imageBox.Visible = false;

            // The waiting page stays in the browser until the completion handler replaces it or
            // switches to another view.
            browser.DocumentText = this.GetSpinner();

            // A null visualizer means the MIME type is not handled; the info page is shown and no
            // worker starts.
            visualizer = Factory.CreateVisualizer(signedDoc.MimeType, customXSLT);
            if (visualizer == null)
            {
                browser.DocumentText = this.GetInfoPage(signedDoc.MimeType);
                return;
            }

            if (visualizer.GetType() == typeof(OtherTypesVisualizer))
            {
                //Show info about unable to display such document and
                browser.DocumentText = this.GetInfoPage(signedDoc.MimeType);
            }

            // The other-types visualizer still runs on the worker, so its output path can be
            // passed to the popup after the info page is shown.
            bgWorker.RunWorkerAsync(signedDoc);
        }

        /// <summary>
        /// Prefers the waiting page from an external resource assembly next to this one and falls
        /// back to the page embedded in this assembly.
        /// </summary>
        private string GetSpinner()
        {
            Assembly assembly = null;
            if (File.Exists(Path.Combine(AssemblyDirectory(), "DCommerce.Resources.dll")))
            {
                assembly = Assembly.LoadFile(Path.Combine(AssemblyDirectory(), "DCommerce.Resources.dll"));
            }

            if (assembly != null)
            {
                using (Stream stream = assembly.GetManifestResourceStream("DCommerce.Resources.SpinnerPages.WaitingPage.html"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }

            using (Stream stream = this.GetType().Assembly.GetManifestResourceStream("Lorbenia.Commerce.SignatureDetail.WinForm.SpinnerPages.WaitingPage.html"))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The external resource page is returned unchanged; the MIME type is substituted only into
        /// the embedded fallback page.
        /// </summary>
        private string GetInfoPage(string mimeType)
        {
            string output;
            Assembly assembly = null;
            if (File.Exists(Path.Combine(AssemblyDirectory(), "DCommerce.Resources.dll")))
            {
                assembly = Assembly.LoadFrom(Path.Combine(AssemblyDirectory(), "DCommerce.Resources.dll"));
            }

            if (assembly != null)
            {
                using (Stream stream = assembly.GetManifestResourceStream("DCommerce.Resources.InfoPage.InfoPage.html"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }

            using (Stream stream = this.GetType().Assembly.GetManifestResourceStream("Lorbenia.Commerce.SignatureDetail.WinForm.InfoPage.InfoPage.html"))
            using (StreamReader reader = new StreamReader(stream))
            {
                output = reader.ReadToEnd();
            }

            // The MIME type is HTML-encoded before insertion, so text/x<y> appears as
            // text/x&lt;y&gt; rather than as markup.
            return output.Replace("{mime_type}", WebUtility.HtmlEncode(mimeType));
        }


        /// <summary>
        /// When the loaded page is wider than the browser window, the browser and this control are
        /// resized to the page's full scroll size. For example, a body 900 pixels wide in a
        /// 588-pixel window makes both 900 wide, so the scrolling panels show the whole page.
        /// </summary>
        private void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (IsHorizontalScrollbarPresent)
            {
                this.browser.Size = new Size(browser.Document.Body.ScrollRectangle.Width, browser.Document.Body.ScrollRectangle.Height);
                this.Size = new Size(browser.Document.Body.ScrollRectangle.Width, browser.Document.Body.ScrollRectangle.Height);
            }
        }
        // Checks whether a horizontal scrollbar is present
        private bool IsHorizontalScrollbarPresent
        {
            get
            {
                int width = this.browser.Document.Body.ScrollRectangle.Width;
                int viewableWidth = this.browser.Document.Window.Size.Width;
                // if the width is greater than the viewable width, the scrollbar is present
                return (width > viewableWidth);
            }
        }


        /// <summary>
        /// Derives the folder of the executing assembly from its CodeBase URI; unescaping turns
        /// sequences such as %20 back into spaces before the directory is taken.
        /// </summary>
        private string AssemblyDirectory()
        {
            var codeBase = Assembly.GetExecutingAssembly().CodeBase;
            var uri = new UriBuilder(codeBase);
            return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
        }

        /// <summary>
        /// Marks every annotation already on the page read-only, then appends a red, 1-point solid
        /// square at the given corners. Because the square is appended last and not read-only, the
        /// user can move or resize it, and GetSquareAnnotation can find it again.
        /// </summary>
        private void ShowSquareAnnotation(PadesVisualisation padesVisualisationData)
        {
            if (pdfViewer.GetDoc() != null)
            {
                Page page = pdfViewer.GetDoc().GetPage(padesVisualisationData.PageNumber);
                // The page number is 1-based, as PDFNet's GetPage expects, and the corners are
                // page coordinates passed straight into the rectangle.
                Rect square = new Rect(padesVisualisationData.TopLeftX, padesVisualisationData.TopLeftY, padesVisualisationData.BottomRightX, padesVisualisationData.BottomRightY);

                //make all existing annotations read-only
                int count = page.GetNumAnnots();
                for (int i = 0; i < count; ++i)
                {
                    page.GetAnnot(i).SetFlag(Annot.Flag.e_read_only, true);
                }

                pdftron.PDF.Annots.Square s = pdftron.PDF.Annots.Square.Create(pdfViewer.GetDoc().GetSDFDoc(), square);
                s.SetBorderStyle(new Annot.BorderStyle(Annot.BorderStyle.Style.e_solid, 1.0));
                s.SetColor(new ColorPt(1.0, 0.0, 0.0));
                page.AnnotPushBack(s);

                // Annotation edit mode lets the user drag the square; edit_annot_proc keeps the
                // other annotations fixed.
                pdfViewer.SetToolMode(PDFViewCtrl.ToolMode.e_annot_edit);
            }
        }

        /// Edit annotation call-back.
        /// <returns> true iff annotation editing is possible. </returns>
        public bool edit_annot_proc(Annot annot, object obj)
        {            
            // Returns false for read-only annotations, so they cannot be moved or deleted; only
            // the square added by ShowSquareAnnotation stays editable.
            return !annot.GetFlag(Annot.Flag.e_read_only);// don't move/delete 
        }
    }

    /// <summary>
    /// Carries a page number and two corner points. It is the input for drawing the signature
    /// square and also the value GetSquareAnnotation returns, filled from the rectangle's x1, y1,
    /// x2 and y2.
    /// </summary>
    public class PadesVisualisation
    {
        public int PageNumber;
        public double TopLeftX;
        public double TopLeftY;
        public double BottomRightX;
        public double BottomRightY;

        public PadesVisualisation(int pageNumber, double topLeftX, double topLeftY, double bottomRightX, double bottomRightY)
        {
            PageNumber = pageNumber;
            TopLeftX = topLeftX;
            TopLeftY = topLeftY;
            BottomRightX = bottomRightX;
            BottomRightY = bottomRightY;
        }
    }
}
