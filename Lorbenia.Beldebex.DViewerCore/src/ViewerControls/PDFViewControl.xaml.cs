/*
 * Hosts a PDFNet PDFViewWPF viewer inside a WPF user control and connects the toolbar buttons, the
 * page-number box and Ctrl+wheel zoom to it. OpenDocument initializes PDFNet and checks the
 * password on a throwaway PDFDoc. CreateViewer then builds the real document and view from the
 * same byte array. Failures are stored in errorMessage instead of being thrown, so a caller reads
 * GetErrorMessage after a false return. UpdatePageTextAndButtons keeps the page text, tooltip and
 * button states in step with the view, and the navigation and zoom handlers call it after they act
 * and do nothing while no view exists. PrintDocument rasterizes the selected pages into a
 * FixedDocument for a WPF PrintDialog, while the bgw1 handlers run a PDFNet print job described by
 * a PrintJobArgs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using pdftron;
using pdftron.PDF;
using pdftron.Common;
using System.IO;
using pdftron.PDF.OCG;
using System.Drawing.Imaging;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using System.Data;
using System.Windows.Media;
using Lorbenia.Beldebex.DViewerCore.WPF.Theme;
using Lorbenia.Beldebex.DViewerCore.Utils;



namespace ViewerControls
{
    /// <summary>
    /// Interaction logic for PDFViewControl.xaml
    /// </summary>
    internal sealed partial class PdfViewerControl : UserControl
    {
         /// <summary>
         /// Set by OpenDocument, validatePassword and CreateViewer when they fail, and returned by
         /// GetErrorMessage; nothing in this class resets it, so it holds the most recent failure.
         /// </summary>
         string errorMessage = string.Empty;
        /// <summary>
        /// Number of live instances across the process. Each constructor increments it and the
        /// finalizer decrements it through Interlocked, because the finalizer runs on a different
        /// thread.
        /// </summary>
        private static int instanceCount;
        public PdfViewerControl()
        {
            System.Threading.Interlocked.Increment(ref instanceCount);
            InitializeComponent();
            // Must follow InitializeComponent, because SetToolTips writes to the named XAML
            // buttons that it creates.
            SetToolTips();
        }

        /// <summary>
        /// Meaningful after OpenDocument has returned false. Otherwise it may still hold the text
        /// of an earlier failure or be empty.
        /// </summary>
        public string GetErrorMessage()
        {
            return errorMessage;
        }

        // Destructor
        ~PdfViewerControl()
        {
            // The finalizer runs on the finalizer thread whenever the GC collects this control; the
            // library is shut down process-wide only when no other instance remains.
            if (System.Threading.Interlocked.Decrement(ref instanceCount) == 0)
                PDFNet.Terminate();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private PDFViewWPF _pdfView;
        private PDFDoc _pdfDoc;
        /// <summary>
        /// The bytes and the password are kept so that validatePassword and CreateViewer can each
        /// build their own PDFDoc from the same input.
        /// </summary>
        private byte[] document;
        private string Password;
        /// <summary>
        /// Steps run in a fixed order: initialize PDFNet, set color management, check the password,
        /// then build the viewer. The first failure returns false with errorMessage filled in.
        /// PDFNet.Initialize runs on every call.
        /// </summary>
        public bool OpenDocument(byte[] aDocument, string aPassword)
        {
            document = aDocument;
            
            Password = aPassword;
            try
            {
                // GetLicenseKey runs inside this try, so a bad base64 value or a failed
                // initialization both end here before any document is parsed.
                PDFNet.Initialize(GetLicenseKey());
            }catch(Exception ex)
            {
                errorMessage = StringResources.frz(1964075125) + ex.ToString();
                return false;
            }
            
            // Chooses PDFNet's lcms color management mode before any page is rendered.
            PDFNet.SetColorManagement(PDFNet.CMSType.e_lcms);

            if (!validatePassword())
                return false;
            return CreateViewer();
        }
  


        /// <summary>
        /// Opens the bytes only to test the password. A null or empty Password skips
        /// InitStdSecurityHandler, and a false result from it fails the check. A null document
        /// throws at document.Length, and that exception is caught and reported below.
        /// </summary>
        private bool validatePassword()
        {
            try
            {
                PDFDoc doc = null;
                doc = new PDFDoc(document, document.Length);
                if (!string.IsNullOrEmpty(Password) && !doc.InitStdSecurityHandler(Password))
                {
                    this.errorMessage = StringResources.frz(1964075055);
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorMessage = StringResources.frz(1964075256) + ex.ToString();
                return false;
            }
            return true;
        }
        /// <summary>
        /// mainPanel is disabled while the viewer is built and is re-enabled only on success, so
        /// after any failure path the toolbar stays disabled.
        /// </summary>
        private bool CreateViewer()
        {
            try
            {
                this.mainPanel.IsEnabled = false;
                // This PDFDoc is the one the view displays and CloseDocument closes. It is
                // separate from the one validatePassword opened.
                _pdfDoc = new PDFDoc(document, document.Length);
                if (!string.IsNullOrEmpty(Password) && !_pdfDoc.InitStdSecurityHandler(Password))
                {
                    this.errorMessage = StringResources.frz(1964075166);
                    return false;
                }
                this._pdfView = new PDFViewWPF();
                _pdfView.TabIndex = 10;
                
                // Keeps the toolbar in sync when the page changes through scrolling or navigation
                // inside the view.
                _pdfView.CurrentPageNumberChanged +=
                    new PDFViewWPF.CurrentPageNumberChangedHandler(this._pdfView_CurrentPageNumberChanged);
                // Routes wheel events through the Ctrl+wheel zoom handler before the view scrolls.
                _pdfView.PreviewMouseWheel += new MouseWheelEventHandler(_pdfView_PreviewMouseWheel);
                _pdfView.SetDoc(_pdfDoc);
                // FitWidth is applied only to learn the zoom that fits the page width. Switching
                // to Zoom mode at 90% of that value starts the page slightly narrower than the
                // view, for example a fit zoom of 1.5 gives 1.35, anchored at point 0,0.
                _pdfView.SetPageViewMode(PDFViewWPF.PageViewMode.FitWidth);
                double zoom = _pdfView.GetZoom();
                _pdfView.SetPageViewMode(PDFViewWPF.PageViewMode.Zoom);
                _pdfView.SetZoom(0, 0, zoom * 0.9);

                _pdfView.Background = new SolidColorBrush(Color.FromRgb(190, 190, 190));
                // The view appears only once it is a child of viewerGrid; CloseDocument removes it
                // from there.
                this.viewerGrid.Children.Add(this._pdfView);
            }
            catch (PDFNetException ex)
            {
                // PDFNet errors report only their Message, while other exceptions report the full
                // ToString text.
                errorMessage = StringResources.frz(1964075370) + ex.Message;
                return false;
            }
            catch (Exception ex)
            {
                errorMessage = StringResources.frz(1964075273) + ex.ToString();
                return false;
            }

            this.mainPanel.IsEnabled = true;
            UpdatePageTextAndButtons();
            // Called directly with null arguments to set the SingleContinuous presentation and
            // refresh the toolbar once more after opening.
            CurrentPageNumberChanged(null, null);
            return true;
        }

        /// <summary>
        /// Closes the view and then the document. Exceptions from either close are swallowed so
        /// that removing the view from the grid and closing the document still happen. _pdfView and
        /// _pdfDoc keep their references after this call.
        /// </summary>
        internal void CloseDocument()
        {
            if (_pdfView != null)
            {
                try
                {
                    _pdfView.CloseDoc();
                }
                catch
                {

                }
                viewerGrid.Children.Remove(_pdfView);
            }
            if (_pdfDoc != null)
            {
                try
                {
                    _pdfDoc.Close();
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Decodes the text from StringResources.frz as base64 and reads the resulting bytes as
        /// UTF-8. Invalid base64 throws FormatException, which OpenDocument reports as an
        /// initialization failure.
        /// </summary>
        internal static string GetLicenseKey()
        {
            return System.Text.Encoding.UTF8.GetString(
                   System.Convert.FromBase64String(StringResources.frz(1964075304)));
        }

        private void OnPreviousPage(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                _pdfView.GotoPreviousPage();
                UpdatePageTextAndButtons();
            }
        }

        private void OnNextPage(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                _pdfView.GotoNextPage();
                UpdatePageTextAndButtons();
            }
        }

        /// <summary>
        /// Forces the SingleContinuous presentation, so pages scroll as one continuous column, and
        /// then refreshes the toolbar.
        /// </summary>
        private void CurrentPageNumberChanged(object sender, EventArgs e)
        {
            if (_pdfView != null)
            {
                _pdfView.SetPagePresentationMode(PDFViewWPF.PagePresentationMode.SingleContinuous);
                UpdatePageTextAndButtons();
            }
        }


        private void OnZoomIn(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                // Zoom in multiplies by 1.3 and zoom out divides by 1.3, so one step in and one
                // step out return to the same zoom, for example 1.0 to 1.3 and back to 1.0.
                _pdfView.SetZoom(_pdfView.GetZoom() * 1.3);
                UpdatePageTextAndButtons();
            }
        }

        private void OnZoomOut(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                _pdfView.SetZoom(_pdfView.GetZoom() / 1.3);
                UpdatePageTextAndButtons();
            }
        }

        private void OnChangePageView(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                // The button Tag toggles between two values and decides which mode this click
                // applies. When it equals the value stored after FitPage, the click switches to
                // FitWidth; any other value selects FitPage. The icon, Tag and tooltip are updated
                // each time, so the button alternates.
                if (viewModeButton.Tag as string == StringResources.frz(1964075453))
                {
                    _pdfView.SetPageViewMode(PDFViewWPF.PageViewMode.FitWidth);
                    UpdatePageTextAndButtons();
                    viewModeIcon.Source = viewModeButton.FindResource(StringResources.frz(1964075593)) as DrawingImage;
                    viewModeButton.Tag = StringResources.frz(1964075607);
                    viewModeButton.ToolTip = Localizer.upb(StringResources.frz(1964075628));
                }
                else
                {
                    _pdfView.SetPageViewMode(PDFViewWPF.PageViewMode.FitPage);
                    UpdatePageTextAndButtons();
                    viewModeIcon.Source = viewModeButton.FindResource(StringResources.frz(1964075551)) as DrawingImage;
                    viewModeButton.Tag = StringResources.frz(1964075453);
                    viewModeButton.ToolTip = Localizer.upb(StringResources.frz(1964075556));
                }
            }
        }

        private void OnRotate90(object sender, RoutedEventArgs e)
        {
            if (_pdfView != null)
            {
                _pdfView.RotateClockwise();
                UpdatePageTextAndButtons();
            }
        }

        /// <summary>
        /// Both navigation buttons are first enabled for any page above 0. Previous is then
        /// disabled on page 1 and next on the last page. For example, page 1 of 5 leaves only next
        /// enabled, and a one-page document disables both buttons and the page box.
        /// </summary>
        private void UpdatePageTextAndButtons()
        {
            if (_pdfView != null && _pdfDoc != null)
            {
                pageCountText.Text = string.Format(StringResources.frz(1964075734), _pdfView.GetDoc().GetPageCount());
                pageNumberBox.Text = _pdfView.GetCurrentPage().ToString();
                pageNumberBox.ToolTip = string.Format(
                    Localizer.upb(StringResources.frz(1964075746)),
                    _pdfView.GetCurrentPage(), _pdfView.GetDoc().GetPageCount());
                if (_pdfView.GetCurrentPage() > 0)
                {
                    previousPageButton.IsEnabled = true;
                    nextPageButton.IsEnabled = true;
                }
                else
                {
                    previousPageButton.IsEnabled = false;
                    nextPageButton.IsEnabled = false;
                }
                if (_pdfView.GetCurrentPage() == 1)
                {
                    previousPageButton.IsEnabled = false;
                }
                if (_pdfView.GetCurrentPage() == _pdfView.GetDoc().GetPageCount())
                {
                    nextPageButton.IsEnabled = false;
                }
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
                // Runs when no document is shown: placeholder texts are set and all navigation
                // controls are disabled.
                pageCountText.Text = string.Format(StringResources.frz(1964075668));
                pageNumberBox.Text = StringResources.frz(1964148270);
                pageCountText.ToolTip = string.Format(Localizer.upb(StringResources.frz(1964075682)), 0, 0);
                previousPageButton.IsEnabled = false;
                nextPageButton.IsEnabled = false;
                pageNumberBox.IsEnabled = false;

            }
        }
        /// <summary>
        /// Filters typing in the page box. Digit keys pass through. Enter commits through
        /// ChangePageNumber and is consumed. Listed navigation, editing and modifier keys pass
        /// through, and any other key is marked handled so it never reaches the text box. Without a
        /// view nothing is filtered.
        /// </summary>
        private void PageNumberBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (_pdfView != null)
            {
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                { }
                else if (e.Key == Key.Enter)
                {
                    this.ChangePageNumber(null, null);
                    e.Handled = true;
                }
                else if (e.Key != Key.Escape && e.Key != Key.Tab && e.Key != Key.CapsLock &&
                    e.Key != Key.LeftShift && e.Key != Key.LeftCtrl && e.Key != Key.LWin &&
                    e.Key != Key.LeftAlt && e.Key != Key.RightAlt && e.Key != Key.RightCtrl &&
                    e.Key != Key.RightShift && e.Key != Key.Left && e.Key != Key.Up &&
                    e.Key != Key.Down && e.Key != Key.Right && e.Key != Key.Enter &&
                    e.Key != Key.Delete && e.Key != Key.Back && e.Key != Key.System)
                    e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Blank text restores the current page number. A parsed value is accepted only when it is
        /// between 1 and the page count; otherwise the box reverts. For example, 7 in a 5-page
        /// document reverts to the current page. After a jump, focus moves to the view.
        /// </summary>
        private void ChangePageNumber(object sender, RoutedEventArgs e)
        {
            if (this._pdfView != null)
            {
                if (String.IsNullOrWhiteSpace(this.pageNumberBox.Text))
                {
                    this.pageNumberBox.Text = this._pdfView.GetCurrentPage().ToString();
                }
                else
                {
                    int newPage;
                    if (int.TryParse(this.pageNumberBox.Text, out newPage) && newPage <= this._pdfDoc.GetPageCount() && newPage > 0)
                    {
                        this.pageNumberBox.Text = newPage.ToString();
                        this._pdfView.SetCurrentPage(newPage);
                        this._pdfView.Focus();
                    }
                    else
                    {
                        this.pageNumberBox.Text = this._pdfView.GetCurrentPage().ToString();
                    }
                }
            }
            return;
        }


        private void _pdfView_CurrentPageNumberChanged(PDFViewWPF viewer, int new_page, int old_page)
        {
            UpdatePageTextAndButtons();
        }

        /// <summary>
        /// Zooms only while Ctrl is held, around the mouse position, by 1.1 per upward notch and
        /// 0.9 per downward notch. One notch up then one down gives 0.99 of the start value.
        /// Without Ctrl the event is left unhandled so the view scrolls normally.
        /// </summary>
        void _pdfView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (m_cmdUsed)
            {
                //if it's wheel event then do the zooming 
                double zoom = _pdfView.GetZoom();
                // The current zoom is read first, and the switch to Zoom mode makes the explicit
                // factor set next the one the view uses.
                _pdfView.SetPageViewMode(PDFViewWPF.PageViewMode.Zoom);

                System.Windows.Point pt = e.GetPosition(_pdfView);
                _pdfView.SetZoom(System.Convert.ToInt32(pt.X), System.Convert.ToInt32(pt.Y), zoom * (e.Delta > 0 ? 1.1 : 0.9));
                e.Handled = true;
            }
        }


        /// <summary>
        /// True while a Ctrl key is down, as seen by this control's preview key handlers. Read by
        /// the wheel handler.
        /// </summary>
        bool m_cmdUsed = false;
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
                m_cmdUsed = true;

        }

        private void UserControl_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
                m_cmdUsed = false;
        }

        private void SetToolTips()
        {
            previousPageButton.ToolTip = Localizer.upb(StringResources.frz(1964075864));
            nextPageButton.ToolTip = Localizer.upb(StringResources.frz(1964075782));
            rotateButton.ToolTip = Localizer.upb(StringResources.frz(1964075980));
            zoomInButton.ToolTip = Localizer.upb(StringResources.frz(1964075914));
            zoomOutButton.ToolTip = Localizer.upb(StringResources.frz(1964075954));
            viewModeButton.ToolTip = Localizer.upb(StringResources.frz(1964076153));
        }

        /// <summary>
        /// Shows the print dialog and walks pages 1 to the page count. A page is skipped when the
        /// dialog asks for the current page and it is not the current one, or for a user range and
        /// it falls outside that range; for example, range 2 to 3 of 5 renders pages 2 and 3. Each
        /// kept page is rendered at 300 DPI and placed as one image per FixedPage. Any exception is
        /// shown in a message box.
        /// </summary>
        public void PrintDocument()
        {
            try
            {
                PrintDialog p = new PrintDialog();
                p.CurrentPageEnabled = true;
                p.UserPageRangeEnabled = true;

                if (p.ShowDialog() == true)
                {
                    var lstImgs = new List<System.Windows.Controls.Image>();
                    var draw = new pdftron.PDF.PDFDraw();

                    using (draw)
                    {
                        draw.SetDPI(300);
                        for (int x = 1; x <= _pdfDoc.GetPageCount(); x++)
                        {
                            if (p.PageRangeSelection == PageRangeSelection.CurrentPage && _pdfView.CurrentPageNumber != x)
                                continue;

                            if (p.PageRangeSelection == PageRangeSelection.UserPages && !(p.PageRange.PageFrom <= x && p.PageRange.PageTo >= x))
                                continue;


                            var subsetpdfpage = _pdfDoc.GetPage(x);

                            var bitmapData = draw.GetBitmap(subsetpdfpage);
                            using (System.Drawing.Bitmap bm = bitmapData)
                            {
                                using (var ms = new MemoryStream())
                                {
                                    bm.Save(ms, ImageFormat.Png);
                                    ms.Position = 0;
                                    BitmapImage bi = new BitmapImage();
                                    bi.BeginInit();
                                    bi.StreamSource = ms;
                                    // OnLoad makes EndInit read the whole stream, so the
                                    // MemoryStream can be disposed when its using block ends.
                                    bi.CacheOption = BitmapCacheOption.OnLoad;
                                    bi.EndInit();
                                    System.Windows.Controls.Image img = new System.Windows.Controls.Image
                                    {
                                        Source = bi,
                                        Width = 800,
                                        Stretch = Stretch.Uniform
                                    };
                                    lstImgs.Add(img);
                                }
                            }
                        }
                    }

                    var fd = new FixedDocument();
                    foreach (var sImg in lstImgs)
                    {
                        var fp = new FixedPage();
                        // Each FixedPage takes the printer's printable area, and the 800-wide
                        // uniformly stretched image is placed inside it.
                        fp.Width = p.PrintableAreaWidth;
                        fp.Height = p.PrintableAreaHeight;
                        fp.Children.Add(sImg);
                        var pc = new PageContent();
                        ((IAddChild)pc).AddChild(fp);
                        fd.Pages.Add(pc);
                    }
                    p.PrintDocument(fd.DocumentPaginator, _pdfDoc.GetFileName());
                                       
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(StringResources.frz(1964076071) + ex.Message);
            }
        }

        private void bgw1_RunWorkerCompleted(object argsender, RunWorkerCompletedEventArgs p)
        {

            if (p.Error != null)
            {
                MessageBox.Show(string.Format(StringResources.frz(1964076246), Environment.NewLine, p.Error.Message));
            }
        }

        /// <summary>
        /// BackgroundWorker body. It holds the document's read lock around PDFNet's
        /// Print.StartPrintJob, and the finally block releases the lock even when printing throws.
        /// The exception is rethrown carrying only its message, which the worker passes to
        /// bgw1_RunWorkerCompleted as Error.
        /// </summary>
        private void bgw1_DoWork(object argsender, DoWorkEventArgs p)
        {
            PdfViewerControl.PrintJobArgs t = (PdfViewerControl.PrintJobArgs)p.Argument;

            try
            {
                t.document.LockRead();

                Print.StartPrintJob(t.document, t.outputPath, t.document.GetFileName(), string.Empty, t.pageSet, t.printerMode, t.ocgContext);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                t.document.UnlockRead();
            }
        }

        /// <summary>
        /// Bundles the inputs that bgw1_DoWork reads from DoWorkEventArgs.Argument. As a struct it
        /// is boxed into Argument and unboxed by the cast.
        /// </summary>
        public struct PrintJobArgs
        {
            public PDFDoc document;
            public string outputPath;
            public string printerName;
            public PageSet pageSet;
            public PrinterMode printerMode;
            public Context ocgContext;

            public PrintJobArgs(PDFDoc document, string outputPath, string printerName, PageSet pageSet, PrinterMode printerMode, Context ocgContext)
            {
                this.document = document;
                this.outputPath = outputPath;
                this.printerName = printerName;
                this.pageSet = pageSet;
                this.printerMode = printerMode;
                this.ocgContext = ocgContext;
            }
        }


    }
}
