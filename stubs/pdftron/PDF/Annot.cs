// Stand-in for pdftron.PDF.Annot of the pdftron PDF SDK (not served): an annotation dictionary.
using PdfSharp.Pdf;
using pdftron.SDF;

namespace pdftron.PDF
{
    public partial class Annot
    {
        protected readonly Obj obj;

        public Annot(Obj d)
        {
            obj = d;
        }

        public Obj GetSDFObj()
        {
            return obj;
        }

        public bool IsValid()
        {
            return obj != null && obj.IsDict();
        }

        public Rect GetRect()
        {
            Obj r = obj.FindObj("Rect");
            return r == null ? new Rect(0, 0, 0, 0) : new Rect(r);
        }

        public void SetRect(Rect pos)
        {
            PdfDictionary d = obj.Dict;
            d.Elements["/Rect"] = pos.ToArray(d.Owner);
        }

        /// <summary>Sets the normal appearance (/AP /N) to the given form XObject.</summary>
        public void SetAppearance(Obj app_stream)
        {
            PdfDictionary d = obj.Dict;
            PdfDictionary stream = app_stream.Dict;
            PdfUtil.Indirect(d.Owner, stream);
            PdfDictionary ap = new PdfDictionary(d.Owner);
            PdfUtil.SetRef(ap, "N", stream);
            d.Elements["/AP"] = ap;
        }

        public Obj GetAppearance()
        {
            Obj ap = obj.FindObj("AP");
            return ap == null ? null : ap.FindObj("N");
        }
    }
}
