// Stand-in for pdftron.PDF.Page of the pdftron PDF SDK (not served): a page of a PDFDoc, over a
// PDFsharp page.
using System;
using PdfSharp.Pdf;
using pdftron.SDF;

namespace pdftron.PDF
{
    public class Page
    {
        private readonly PDFDoc owner;
        private readonly PdfPage page;

        internal Page(PDFDoc owner, PdfPage page)
        {
            this.owner = owner;
            this.page = page;
        }

        internal PdfPage PdfPage
        {
            get { return page; }
        }

        public Obj GetSDFObj()
        {
            return new Obj(page);
        }

        public int GetIndex()
        {
            for (int i = 0; i < owner.Doc.PageCount; i++)
            {
                if (owner.Doc.Pages[i] == page)
                {
                    return i + 1;
                }
            }
            return 0;
        }

        /// <summary>The crop box (the media box when there is none), inherited from the page tree.</summary>
        public Rect GetCropBox()
        {
            PdfItem box = inherited("CropBox") ?? inherited("MediaBox");
            return box == null ? new Rect(0, 0, 612, 792) : new Rect(new Obj(box));
        }

        public Rect GetMediaBox()
        {
            PdfItem box = inherited("MediaBox");
            return box == null ? new Rect(0, 0, 612, 792) : new Rect(new Obj(box));
        }

        private PdfItem inherited(string key)
        {
            PdfDictionary d = page;
            for (int depth = 0; d != null && depth < 64; depth++)
            {
                PdfItem a = PdfUtil.Deref(d.Elements["/" + key]);
                if (PdfUtil.RectValues(a) != null)
                {
                    return a;
                }
                d = PdfUtil.GetDict(d, "Parent");
            }
            return null;
        }

        /// <summary>
        /// Degrees as an int here; the SDK returns a Page.Rotate value.
        /// </summary>
        public int GetRotation()
        {
            PdfDictionary d = page;
            for (int depth = 0; d != null && depth < 64; depth++)
            {
                PdfItem r = PdfUtil.Deref(d.Elements["/Rotate"]);
                if (r != null)
                {
                    return (((int)PdfUtil.Number(r) % 360) + 360) % 360;
                }
                d = PdfUtil.GetDict(d, "Parent");
            }
            return 0;
        }

        /// <summary>Width of the crop box as the page is shown (rotation applied).</summary>
        public double GetPageWidth()
        {
            Rect r = GetCropBox();
            return GetRotation() % 180 == 0 ? r.Width() : r.Height();
        }

        public double GetPageHeight()
        {
            Rect r = GetCropBox();
            return GetRotation() % 180 == 0 ? r.Height() : r.Width();
        }

        public int GetNumAnnots()
        {
            PdfArray annots = PdfUtil.GetArray(page, "Annots");
            return annots == null ? 0 : annots.Elements.Count;
        }

        /// <summary>Adds the annotation at the end of the page's /Annots.</summary>
        public void AnnotPushBack(Annot annot)
        {
            PdfDocument doc = owner.Doc;
            PdfDictionary a = annot.GetSDFObj().Dict;
            PdfUtil.Indirect(doc, a);
            PdfArray annots = PdfUtil.GetArray(page, "Annots");
            if (annots == null)
            {
                annots = new PdfArray(doc);
                page.Elements["/Annots"] = annots;
            }
            annots.Elements.Add(a.Reference);
            PdfUtil.SetRef(a, "P", page);
        }
    }
}
