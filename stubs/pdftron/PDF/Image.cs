// Stand-in for pdftron.PDF.Image of the pdftron PDF SDK (not served): an image XObject made from
// PNG, JPEG or BMP data by PDFsharp.
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using pdftron.Common;
using pdftron.SDF;

namespace pdftron.PDF
{
    public class Image
    {
        private readonly PDFDoc doc;
        private readonly XImage image;
        private PdfImage pdfImage;

        private Image(PDFDoc doc, XImage image)
        {
            this.doc = doc;
            this.image = image;
        }

        public static Image Create(PDFDoc doc, byte[] image_data)
        {
            try
            {
                return new Image(doc, XImage.FromStream(new MemoryStream(image_data)));
            }
            catch (System.Exception e)
            {
                throw new PDFNetException("Unsupported image data: " + e.Message, e);
            }
        }

        public static Image Create(PDFDoc doc, string filename)
        {
            return Create(doc, File.ReadAllBytes(filename));
        }

        public int GetImageWidth()
        {
            return image.PixelWidth;
        }

        public int GetImageHeight()
        {
            return image.PixelHeight;
        }

        /// <summary>The image XObject, added to the document on first use.</summary>
        internal PdfImage GetXObject()
        {
            if (pdfImage == null)
            {
                pdfImage = new PdfImage(doc.Doc, image);
                PdfUtil.Indirect(doc.Doc, pdfImage);
            }
            return pdfImage;
        }

        public Obj GetSDFObj()
        {
            return new Obj(GetXObject());
        }
    }
}
