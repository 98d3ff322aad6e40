// Stand-in for pdftron.PDF.PDFViewWPF of the pdftron PDF SDK (not served): the WPF viewer control.
// It holds the document and the view settings the caller makes (page, zoom, view and presentation
// mode, rotation) and draws the current page as a blank sheet of the page's size; it renders no
// page content.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace pdftron.PDF
{
    public class PDFViewWPF : Control, IDisposable
    {
        public enum PageViewMode
        {
            e_fit_page,
            e_fit_width,
            e_zoom,
            // the names the DViewerCore viewer uses
            FitPage = e_fit_page,
            FitWidth = e_fit_width,
            Zoom = e_zoom
        }

        public enum PagePresentationMode
        {
            e_single_page,
            e_single_continuous,
            SinglePage = e_single_page,
            SingleContinuous = e_single_continuous
        }

        public delegate void CurrentPageNumberChangedHandler(PDFViewWPF viewer, int oldPageNumber, int newPageNumber);

        public event CurrentPageNumberChangedHandler CurrentPageNumberChanged;

        private PDFDoc doc;
        private PageViewMode viewMode = PageViewMode.e_fit_width;
        private PagePresentationMode presentationMode = PagePresentationMode.e_single_page;
        private double zoom = 1.0;
        private int rotation;
        private int currentPage;

        public PDFViewWPF()
        {
            Focusable = true;
        }

        public PDFDoc CurrentDocument
        {
            get { return doc; }
            set { SetDoc(value); }
        }

        public PDFDoc GetDoc()
        {
            return doc;
        }

        public void SetDoc(PDFDoc doc)
        {
            this.doc = doc;
            SetCurrentPage(doc != null && doc.GetPageCount() > 0 ? 1 : 0);
            InvalidateVisual();
        }

        public void CloseDoc()
        {
            SetDoc(null);
        }

        public int GetCurrentPage()
        {
            return currentPage;
        }

        public int CurrentPageNumber
        {
            get { return currentPage; }
        }

        /// <summary>Goes to the page, counted from 1; a page outside the document is refused.</summary>
        public bool SetCurrentPage(int page_num)
        {
            int count = doc == null ? 0 : doc.GetPageCount();
            if (page_num < 0 || page_num > count || (page_num == 0 && count > 0))
            {
                return false;
            }
            int old = currentPage;
            currentPage = page_num;
            if (old != page_num && CurrentPageNumberChanged != null)
            {
                CurrentPageNumberChanged(this, old, page_num);
            }
            InvalidateVisual();
            return true;
        }

        public bool GotoPreviousPage()
        {
            return SetCurrentPage(currentPage - 1);
        }

        public bool GotoNextPage()
        {
            return SetCurrentPage(currentPage + 1);
        }

        public void SetPageViewMode(PageViewMode mode)
        {
            viewMode = mode;
            Page page = doc == null || currentPage < 1 ? null : doc.GetPage(currentPage);
            if (page != null && mode != PageViewMode.e_zoom && ActualWidth > 0 && ActualHeight > 0)
            {
                double w = page.GetPageWidth(), h = page.GetPageHeight();
                zoom = mode == PageViewMode.e_fit_width ? ActualWidth / w : Math.Min(ActualWidth / w, ActualHeight / h);
            }
            InvalidateVisual();
        }

        /// <summary>
        /// The mode is only stored, because the stub draws just the current page, unlike the SDK
        /// viewer in continuous mode.
        /// </summary>
        public void SetPagePresentationMode(PagePresentationMode mode)
        {
            presentationMode = mode;
            InvalidateVisual();
        }

        public double GetZoom()
        {
            return zoom;
        }

        public void SetZoom(double zoom)
        {
            this.zoom = zoom;
            InvalidateVisual();
        }

        /// <summary>
        /// x and y are ignored here, whereas the SDK viewer zooms about that point.
        /// </summary>
        public void SetZoom(int x, int y, double zoom)
        {
            SetZoom(zoom);
        }

        public void RotateClockwise()
        {
            rotation = (rotation + 90) % 360;
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Background ?? Brushes.Gray, null, new System.Windows.Rect(0, 0, ActualWidth, ActualHeight));
            Page page = doc == null || currentPage < 1 ? null : doc.GetPage(currentPage);
            if (page == null)
            {
                return;
            }
            double w = page.GetPageWidth() * zoom, h = page.GetPageHeight() * zoom;
            if (rotation % 180 != 0)
            {
                double t = w; w = h; h = t;
            }
            dc.DrawRectangle(Brushes.White, new Pen(Brushes.Black, 1), new System.Windows.Rect(Math.Max(0, (ActualWidth - w) / 2), 0, w, h));
        }

        public void Dispose()
        {
            doc = null;
        }
    }
}
