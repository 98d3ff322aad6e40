// Stand-in for pdftron.PDF.Annots.Square of the pdftron PDF SDK (not served): a new square
// annotation; it joins its document when a page takes it (Page.AnnotPushBack).
using PdfSharp.Pdf;
using pdftron.SDF;

namespace pdftron.PDF.Annots
{
    public class Square : Annot
    {
        public Square(Obj d) : base(d) { }

        public static Square Create(SDFDoc doc, Rect pos)
        {
            PdfDictionary d = new PdfDictionary();
            d.Elements["/Type"] = new PdfName("/Annot");
            d.Elements["/Subtype"] = new PdfName("/Square");
            d.Elements["/Rect"] = pos.ToArray(null);
            return new Square(new Obj(d));
        }
    }
}
