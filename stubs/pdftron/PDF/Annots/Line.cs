// Stand-in for pdftron.PDF.Annots.Line of the pdftron PDF SDK (not served): a new line annotation
// across the given rectangle (its /L runs from corner to corner); it joins its document when a page
// takes it (Page.AnnotPushBack).
using PdfSharp.Pdf;
using pdftron.SDF;

namespace pdftron.PDF.Annots
{
    public class Line : Annot
    {
        public Line(Obj d) : base(d) { }

        public static Line Create(SDFDoc doc, Rect pos)
        {
            PdfDictionary d = new PdfDictionary();
            d.Elements["/Type"] = new PdfName("/Annot");
            d.Elements["/Subtype"] = new PdfName("/Line");
            d.Elements["/Rect"] = pos.ToArray(null);
            d.Elements["/L"] = new PdfArray(null, new PdfReal(pos.x1), new PdfReal(pos.y1), new PdfReal(pos.x2), new PdfReal(pos.y2));
            return new Line(new Obj(d));
        }
    }
}
