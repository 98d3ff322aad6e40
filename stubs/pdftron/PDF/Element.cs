// Stand-in for pdftron.PDF.Element, ElementBuilder and ElementWriter of the pdftron PDF SDK (not
// served): content elements (rectangle paths, text, images) written as a form XObject content
// stream.
using System.Collections.Generic;
using System.Text;
using PdfSharp.Pdf;
using pdftron.SDF;

namespace pdftron.PDF
{
    public class Element
    {
        public enum Type
        {
            e_null,
            e_path,
            e_text_begin,
            e_text,
            e_text_new_line,
            e_text_end,
            e_image,
            e_inline_image,
            e_shading,
            e_form,
            e_group_begin,
            e_group_end,
            e_marked_content_begin,
            e_marked_content_end,
            e_marked_content_point
        }

        internal Type Kind;
        internal GState State = new GState();
        internal bool Fill;
        internal bool Stroke = true;
        internal double X, Y, W, H;
        internal string Text;
        internal Font Font;
        internal double FontSize;
        internal double[] TextMatrix = { 1, 0, 0, 1, 0, 0 };
        internal Image Image;

        internal Element(Type kind)
        {
            Kind = kind;
        }

        public new Type GetType()
        {
            return Kind;
        }

        public GState GetGState()
        {
            return State;
        }

        public void SetPathFill(bool fill)
        {
            Fill = fill;
        }

        public void SetPathStroke(bool stroke)
        {
            Stroke = stroke;
        }

        public bool IsFilled()
        {
            return Fill;
        }

        public bool IsStroked()
        {
            return Stroke;
        }

        /// <summary>Width of a text run in text space units.</summary>
        public double GetTextLength()
        {
            if (Text == null || Font == null)
            {
                return 0;
            }
            return Font.Width(Text) * FontSize / 1000.0;
        }

        public string GetTextString()
        {
            return Text;
        }

        public void SetTextMatrix(double a, double b, double c, double d, double h, double v)
        {
            TextMatrix = new[] { a, b, c, d, h, v };
        }
    }

    public class ElementBuilder
    {
        private Font font;
        private double fontSize = 12;

        public Element CreateRect(double x, double y, double width, double height)
        {
            Element e = new Element(Element.Type.e_path);
            e.X = x;
            e.Y = y;
            e.W = width;
            e.H = height;
            return e;
        }

        /// <summary>Starts a text block in the font and size that later runs use.</summary>
        public Element CreateTextBegin(Font font, double font_sz)
        {
            this.font = font;
            this.fontSize = font_sz;
            Element e = new Element(Element.Type.e_text_begin);
            e.Font = font;
            e.FontSize = font_sz;
            return e;
        }

        public Element CreateTextBegin()
        {
            return new Element(Element.Type.e_text_begin) { Font = font, FontSize = fontSize };
        }

        public Element CreateTextEnd()
        {
            return new Element(Element.Type.e_text_end);
        }

        public Element CreateUnicodeTextRun(string text_data)
        {
            return CreateUnicodeTextRun(text_data, font, fontSize);
        }

        public Element CreateUnicodeTextRun(string text_data, Font font, double font_sz)
        {
            Element e = new Element(Element.Type.e_text);
            e.Text = text_data ?? string.Empty;
            e.Font = font;
            e.FontSize = font_sz;
            return e;
        }

        public Element CreateTextRun(string text_data)
        {
            return CreateUnicodeTextRun(text_data);
        }

        public Element CreateTextRun(string text_data, Font font, double font_sz)
        {
            return CreateUnicodeTextRun(text_data, font, font_sz);
        }

        /// <summary>The image scaled to width x height with its lower left corner at (x, y).</summary>
        public Element CreateImage(Image img, double x, double y, double hscale, double vscale)
        {
            Element e = new Element(Element.Type.e_image);
            e.Image = img;
            e.X = x;
            e.Y = y;
            e.W = hscale;
            e.H = vscale;
            return e;
        }

        public void Reset()
        {
            font = null;
            fontSize = 12;
        }
    }

    public class ElementWriter
    {
        private PDFDoc doc;
        private StringBuilder content;
        private Dictionary<Font, string> fonts;
        private Dictionary<Image, string> images;
        private Font currentFont;
        private double currentSize;

        /// <summary>Starts a new form XObject in the document.</summary>
        public void Begin(PDFDoc doc)
        {
            this.doc = doc;
            content = new StringBuilder();
            fonts = new Dictionary<Font, string>();
            images = new Dictionary<Image, string>();
            currentFont = null;
            currentSize = 0;
        }

        public void WriteElement(Element element)
        {
            // This stub writes content only for paths, text begin, text runs, text end and images.
            // Other kinds, such as group begin and end or text new line, write nothing here,
            // whereas PDFNet's ElementWriter writes them to the content stream.
            switch (element.Kind)
            {
                case Element.Type.e_path:
                    content.Append("q ");
                    if (element.Fill)
                    {
                        content.Append(GState.ColorOp(element.State.FillSpace, element.State.Fill, false)).Append(' ');
                    }
                    if (element.Stroke)
                    {
                        content.Append(GState.ColorOp(element.State.StrokeSpace, element.State.Stroke, true)).Append(' ');
                        content.Append(PdfUtil.Num(element.State.LineWidth)).Append(" w ");
                    }
                    content.Append(PdfUtil.Num(element.X)).Append(' ').Append(PdfUtil.Num(element.Y)).Append(' ')
                        .Append(PdfUtil.Num(element.W)).Append(' ').Append(PdfUtil.Num(element.H)).Append(" re ")
                        .Append(element.Fill && element.Stroke ? "B" : element.Fill ? "f" : element.Stroke ? "S" : "n")
                        .Append(" Q\n");
                    break;
                case Element.Type.e_text_begin:
                    content.Append("BT\n");
                    if (element.Font != null)
                    {
                        setFont(element.Font, element.FontSize);
                    }
                    break;
                case Element.Type.e_text:
                    if (element.Font != null && (element.Font != currentFont || element.FontSize != currentSize))
                    {
                        setFont(element.Font, element.FontSize);
                    }
                    content.Append(GState.ColorOp(element.State.FillSpace, element.State.Fill, false)).Append(' ');
                    foreach (double m in element.TextMatrix)
                    {
                        content.Append(PdfUtil.Num(m)).Append(' ');
                    }
                    content.Append("Tm <");
                    foreach (byte b in (currentFont ?? element.Font).Encode(element.Text))
                    {
                        content.Append(b.ToString("X2"));
                    }
                    content.Append("> Tj\n");
                    break;
                case Element.Type.e_text_end:
                    content.Append("ET\n");
                    currentFont = null;
                    break;
                case Element.Type.e_image:
                    string name;
                    if (!images.TryGetValue(element.Image, out name))
                    {
                        name = "Im" + images.Count;
                        images[element.Image] = name;
                    }
                    content.Append("q ").Append(PdfUtil.Num(element.W)).Append(" 0 0 ").Append(PdfUtil.Num(element.H)).Append(' ')
                        .Append(PdfUtil.Num(element.X)).Append(' ').Append(PdfUtil.Num(element.Y)).Append(" cm /").Append(name).Append(" Do Q\n");
                    break;
            }
        }

        private void setFont(Font font, double size)
        {
            string name;
            if (!fonts.TryGetValue(font, out name))
            {
                name = "F" + fonts.Count;
                fonts[font] = name;
            }
            currentFont = font;
            currentSize = size;
            content.Append('/').Append(name).Append(' ').Append(PdfUtil.Num(size)).Append(" Tf\n");
        }

        /// <summary>Finishes the content; the result is a form XObject stream (not yet placed in
        /// the document) whose /BBox the caller sets.</summary>
        public Obj End()
        {
            PdfDocument d = doc.Doc;
            PdfDictionary form = new PdfDictionary(d);
            form.Elements["/Type"] = new PdfName("/XObject");
            form.Elements["/Subtype"] = new PdfName("/Form");
            PdfDictionary resources = new PdfDictionary(d);
            if (fonts.Count > 0)
            {
                PdfDictionary f = new PdfDictionary(d);
                foreach (KeyValuePair<Font, string> p in fonts)
                {
                    PdfUtil.SetRef(f, p.Value, p.Key.GetDict());
                }
                resources.Elements["/Font"] = f;
            }
            if (images.Count > 0)
            {
                PdfDictionary x = new PdfDictionary(d);
                foreach (KeyValuePair<Image, string> p in images)
                {
                    PdfUtil.SetRef(x, p.Value, p.Key.GetXObject());
                }
                resources.Elements["/XObject"] = x;
            }
            form.Elements["/Resources"] = resources;
            form.CreateStream(PdfUtil.Latin1.GetBytes(content.ToString()));
            return new Obj(form);
        }
    }
}
