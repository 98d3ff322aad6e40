// Stand-in for pdftron.PDF.PDFDraw of the pdftron PDF SDK (not served): rasterizes a page. Like the viewer stand-in it
// renders no page content: the bitmap is a white sheet of the page's size at the set resolution.
using System;
using System.Drawing;

namespace pdftron.PDF
{
    public class PDFDraw : IDisposable
    {
        private double dpi = 92;

        public void SetDPI(double dpi)
        {
            this.dpi = dpi;
        }

        public Bitmap GetBitmap(Page page)
        {
            // page sizes are in points (1/72 inch)
            int width = Math.Max(1, (int)Math.Round(page.GetPageWidth() * dpi / 72));
            int height = Math.Max(1, (int)Math.Round(page.GetPageHeight() * dpi / 72));
            var bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
            }
            return bitmap;
        }

        public void Dispose()
        {
        }
    }
}
