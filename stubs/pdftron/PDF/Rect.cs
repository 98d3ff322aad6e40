// Stand-in for pdftron.PDF.Rect of the pdftron PDF SDK (not served): a rectangle in PDF user space.
using pdftron.Common;
using pdftron.SDF;
using PdfSharp.Pdf;

namespace pdftron.PDF
{
    public class Rect
    {
        public double x1;
        public double y1;
        public double x2;
        public double y2;

        public Rect() { }

        public Rect(double x1, double y1, double x2, double y2)
        {
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
        }

        /// <summary>A rectangle from a PDF array of four numbers.</summary>
        public Rect(Obj rect)
        {
            double[] v = rect == null ? null : PdfUtil.RectValues(rect.Item);
            if (v == null)
            {
                throw new PDFNetException("The object is not a rectangle.");
            }
            x1 = v[0];
            y1 = v[1];
            x2 = v[2];
            y2 = v[3];
        }

        public double Width()
        {
            return System.Math.Abs(x2 - x1);
        }

        public double Height()
        {
            return System.Math.Abs(y2 - y1);
        }

        /// <summary>Orders the corners so that x1 &lt;= x2 and y1 &lt;= y2.</summary>
        public void Normalize()
        {
            double a = System.Math.Min(x1, x2), b = System.Math.Max(x1, x2);
            double c = System.Math.Min(y1, y2), d = System.Math.Max(y1, y2);
            x1 = a; x2 = b; y1 = c; y2 = d;
        }

        public bool Contains(double x, double y)
        {
            return x >= System.Math.Min(x1, x2) && x <= System.Math.Max(x1, x2) && y >= System.Math.Min(y1, y2) && y <= System.Math.Max(y1, y2);
        }

        internal PdfArray ToArray(PdfDocument doc)
        {
            return PdfUtil.MakeRect(doc, System.Math.Min(x1, x2), System.Math.Min(y1, y2), System.Math.Max(x1, x2), System.Math.Max(y1, y2));
        }
    }
}
