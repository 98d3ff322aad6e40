// Stand-in for pdftron.PDF.PDFViewCtrl of the pdftron PDF SDK (not served): the viewer control. It
// holds the document and the view settings the caller makes and draws the first page as a blank
// sheet of the page's size, with the outlines of its square annotations (a visible-signature
// position); it renders no page content.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace pdftron.PDF
{
    public class PDFViewCtrl : Control
    {
        public enum PageViewMode
        {
            e_fit_page,
            e_single_page
        }

        public enum ToolMode
        {
            e_pan,
            e_annot_edit,
            e_rect_create
        }

        public delegate bool AnnotationEditPermissionHandler(Annot annot, object data);

        private PDFDoc doc;
        private PageViewMode pageViewMode = PageViewMode.e_fit_page;
        private double zoom = 1.0;

        public PDFViewCtrl()
        {
            DoubleBuffered = true;
            BackColor = Color.Gray;
        }

        public ToolMode CurrentToolMode { get; private set; }
        public bool NavToolbarVisible { get; private set; }
        public AnnotationEditPermissionHandler EditPermissionHandler { get; private set; }

        public PDFDoc GetDoc()
        {
            return doc;
        }

        public void SetDoc(PDFDoc doc)
        {
            this.doc = doc;
            Invalidate();
        }

        public void CloseDoc()
        {
            doc = null;
            Invalidate();
        }

        public void SetPageViewMode(PageViewMode mode)
        {
            pageViewMode = mode;
            Invalidate();
        }

        public double GetZoom()
        {
            return zoom;
        }

        public void SetZoom(int x, int y, double zoom)
        {
            // The x and y are ignored here; the SDK zooms about that point of the control.
            this.zoom = zoom;
            Invalidate();
        }

        public void ShowNavToolbar(bool show)
        {
            NavToolbarVisible = show;
        }

        public void SetAnnotationEditPermissionHandler(AnnotationEditPermissionHandler handler, object data)
        {
            // The data is dropped here, unlike the SDK, which passes it back to the handler.
            EditPermissionHandler = handler;
        }

        public void SetToolMode(ToolMode mode)
        {
            CurrentToolMode = mode;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Page page = doc == null ? null : doc.GetPage(1);
            if (page == null)
            {
                return;
            }
            Rect box = page.GetCropBox();
            double scale = pageViewMode == PageViewMode.e_fit_page
                ? Math.Min(ClientSize.Width / box.Width(), ClientSize.Height / box.Height()) * zoom
                : zoom;
            RectangleF sheet = new RectangleF(0, 0, (float)(box.Width() * scale), (float)(box.Height() * scale));
            e.Graphics.FillRectangle(Brushes.White, sheet);
            for (int i = 0; i < page.GetNumAnnots(); i++)
            {
                Annot annot = page.GetAnnot(i);
                if (annot != null && annot.IsValid() && annot.GetType() == Annot.Type.e_Square)
                {
                    Rect r = annot.GetRect();
                    r.Normalize();
                    e.Graphics.DrawRectangle(Pens.Red, (float)((r.x1 - box.x1) * scale), (float)((box.y2 - r.y2) * scale),
                        (float)(r.Width() * scale), (float)(r.Height() * scale));
                }
            }
        }
    }
}
