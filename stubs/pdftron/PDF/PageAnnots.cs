// Stand-in for pdftron.PDF.Page of the pdftron PDF SDK (not served), continued: an annotation of
// the page by its index in /Annots.
using PdfSharp.Pdf;
using pdftron.SDF;

namespace pdftron.PDF
{
    public static class PageAnnots
    {
        public static Annot GetAnnot(this Page page, int index)
        {
            PdfArray annots = PdfUtil.GetArray(page.PdfPage, "Annots");
            return annots == null || index < 0 || index >= annots.Elements.Count ? null : new Annot(new Obj(annots.Elements[index]));
        }
    }
}
