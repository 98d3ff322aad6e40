// Stand-in for pdftron.PDF.ColorPt, ColorSpace and GState of the pdftron PDF SDK (not served):
// colour values and the graphics state of a content element.
namespace pdftron.PDF
{
    public class ColorPt
    {
        internal readonly double[] c;

        public ColorPt(double x)
        {
            c = new[] { x };
        }

        public ColorPt(double x, double y, double z)
        {
            c = new[] { x, y, z };
        }

        public ColorPt(double x, double y, double z, double w)
        {
            c = new[] { x, y, z, w };
        }

        public double Get(int colorant_index)
        {
            return colorant_index < c.Length ? c[colorant_index] : 0;
        }
    }

    public class ColorSpace
    {
        internal readonly int Components;

        private ColorSpace(int components)
        {
            Components = components;
        }

        public static ColorSpace CreateDeviceGray()
        {
            return new ColorSpace(1);
        }

        public static ColorSpace CreateDeviceRGB()
        {
            return new ColorSpace(3);
        }

        public static ColorSpace CreateDeviceCMYK()
        {
            return new ColorSpace(4);
        }
    }

    public class GState
    {
        internal ColorSpace FillSpace = ColorSpace.CreateDeviceGray();
        internal ColorPt Fill = new ColorPt(0);
        internal ColorSpace StrokeSpace = ColorSpace.CreateDeviceGray();
        internal ColorPt Stroke = new ColorPt(0);
        internal double LineWidth = 1;

        public void SetFillColorSpace(ColorSpace cs)
        {
            FillSpace = cs;
        }

        public void SetFillColor(ColorPt c)
        {
            Fill = c;
        }

        public void SetStrokeColorSpace(ColorSpace cs)
        {
            StrokeSpace = cs;
        }

        public void SetStrokeColor(ColorPt c)
        {
            Stroke = c;
        }

        public void SetLineWidth(double width)
        {
            LineWidth = width;
        }

        internal GState Copy()
        {
            return (GState)MemberwiseClone();
        }

        /// <summary>The colour operator for the space: g, rg or k (upper case for stroking).</summary>
        internal static string ColorOp(ColorSpace cs, ColorPt c, bool stroke)
        {
            int n = cs == null ? c.c.Length : cs.Components;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < n; i++)
            {
                sb.Append(PdfUtil.Num(c.Get(i))).Append(' ');
            }
            string op = n == 1 ? "g" : n == 4 ? "k" : "rg";
            return sb.Append(stroke ? op.ToUpperInvariant() : op).ToString();
        }
    }
}
