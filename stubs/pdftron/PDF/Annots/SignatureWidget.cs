// Stand-in for pdftron.PDF.Annots.Widget and SignatureWidget of the pdftron PDF SDK (not served):
// the widget annotation of a signature field.
using PdfSharp.Pdf;
using pdftron.SDF;

namespace pdftron.PDF.Annots
{
    public class Widget : Annot
    {
        public Widget(Obj d) : base(widgetOf(d)) { }

        /// <summary>A field with a separate widget kid is shown through that kid.</summary>
        private static Obj widgetOf(Obj d)
        {
            if (d != null && d.IsDict() && d.FindObj("Subtype") == null)
            {
                Obj kids = d.FindObj("Kids");
                if (kids != null && kids.Size() > 0)
                {
                    return kids.GetAt(0);
                }
            }
            return d;
        }
    }

    public class SignatureWidget : Widget
    {
        public SignatureWidget(Obj d) : base(d) { }

        /// <summary>Makes the field its own widget annotation (merged field and widget) at the
        /// given position. It is placed on a page with Page.AnnotPushBack.</summary>
        public static SignatureWidget Create(PDFDoc doc, Rect pos, DigitalSignatureField field)
        {
            PdfDictionary d = field.GetSDFObj().Dict;
            d.Elements["/Type"] = new PdfName("/Annot");
            d.Elements["/Subtype"] = new PdfName("/Widget");
            d.Elements["/Rect"] = pos.ToArray(doc.Doc);
            // Print and Locked.
            d.Elements["/F"] = new PdfInteger(132);
            return new SignatureWidget(field.GetSDFObj());
        }

        public DigitalSignatureField GetDigitalSignatureField(PDFDoc doc)
        {
            return new DigitalSignatureField(doc, obj.Dict);
        }
    }
}
