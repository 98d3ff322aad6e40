// Stand-in for pdftron.PDF.Annot of the pdftron PDF SDK (not served), continued: the annotation's
// type, flags (/F), border style (/BS) and colour (/C), as a viewer caller reads and sets them.
using PdfSharp.Pdf;

namespace pdftron.PDF
{
    public partial class Annot
    {
        public enum Type
        {
            e_Square,
            e_Unknown
        }

        /// <summary>Bit positions of the annotation flags (ISO 32000-1, 12.5.3).</summary>
        public enum Flag
        {
            e_read_only = 6
        }

        public class BorderStyle
        {
            public enum Style
            {
                e_solid
            }

            internal readonly Style style;
            internal readonly double width;

            public BorderStyle(Style s, double b_width)
            {
                style = s;
                width = b_width;
            }
        }

        /// <summary>The annotation's /Subtype.</summary>
        public new Type GetType()
        {
            return PdfUtil.GetName(obj.Dict, "Subtype") == "/Square" ? Type.e_Square : Type.e_Unknown;
        }

        public bool GetFlag(Flag flag)
        {
            PdfItem f = PdfUtil.Deref(obj.Dict.Elements["/F"]);
            return f != null && (((int)PdfUtil.Number(f) >> (int)flag) & 1) == 1;
        }

        public void SetFlag(Flag flag, bool value)
        {
            PdfItem f = PdfUtil.Deref(obj.Dict.Elements["/F"]);
            int flags = f == null ? 0 : (int)PdfUtil.Number(f);
            flags = value ? flags | (1 << (int)flag) : flags & ~(1 << (int)flag);
            obj.Dict.Elements["/F"] = new PdfInteger(flags);
        }

        public void SetBorderStyle(BorderStyle bs)
        {
            PdfDictionary d = new PdfDictionary();
            d.Elements["/S"] = new PdfName("/S");
            d.Elements["/W"] = PdfUtil.MakeNumber(bs.width);
            obj.Dict.Elements["/BS"] = d;
        }

        /// <summary>The colour as an RGB array.</summary>
        public void SetColor(ColorPt c)
        {
            PdfArray a = new PdfArray();
            for (int i = 0; i < 3; i++)
            {
                a.Elements.Add(new PdfReal(c.Get(i)));
            }
            obj.Dict.Elements["/C"] = a;
        }
    }
}
