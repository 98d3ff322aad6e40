// Stand-in for pdftron.PDF.PDFA.PDFACompliance of the pdftron PDF SDK (not served): PDF/A
// check and conversion in a plain form. The check reads the PDF/A identification (pdfaid:part,
// pdfaid:conformance) from the document's XMP metadata and compares it with the level asked for;
// it also reports encryption and, for PDF/A-1, a header above PDF 1.4. It does not check fonts,
// colours or other content rules. Conversion writes the identification into the metadata (PDFsharp
// rewrites the file; for PDF/A-1 as PDF 1.4).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using pdftron.Common;
using pdftron.SDF;

namespace pdftron.PDF.PDFA
{
    public class PDFACompliance : IDisposable
    {
        public enum Conformance
        {
            e_NoConformance = 0,
            e_Level1A,
            e_Level1B,
            e_Level2A,
            e_Level2B,
            e_Level2U,
            e_Level3A,
            e_Level3B,
            e_Level3U
        }

        public enum ErrorCode
        {
            e_PDFA_NoMetadata = 1,
            e_PDFA_NoIdentification,
            e_PDFA_WrongPart,
            e_PDFA_WrongConformance,
            e_PDFA_Encrypted,
            e_PDFA_VersionTooHigh
        }

        private static readonly Dictionary<ErrorCode, string> messages = new Dictionary<ErrorCode, string>
        {
            { ErrorCode.e_PDFA_NoMetadata, "The document catalog has no XMP metadata stream" },
            { ErrorCode.e_PDFA_NoIdentification, "The XMP metadata has no PDF/A identification (pdfaid:part, pdfaid:conformance)" },
            { ErrorCode.e_PDFA_WrongPart, "The PDF/A part in the XMP metadata differs from the required one" },
            { ErrorCode.e_PDFA_WrongConformance, "The PDF/A conformance level in the XMP metadata is lower than the required one" },
            { ErrorCode.e_PDFA_Encrypted, "The document is encrypted" },
            { ErrorCode.e_PDFA_VersionTooHigh, "PDF/A-1 allows PDF version 1.4 at most" }
        };

        private readonly List<ErrorCode> errors = new List<ErrorCode>();
        private readonly byte[] data;
        private readonly string password;
        private readonly Conformance conformance;
        private readonly bool convert;

        public PDFACompliance(bool convert, byte[] buf, string password, Conformance conf, ErrorCode[] exceptions, int max_ref_objs, bool first_stop)
        {
            if (buf == null)
            {
                throw new PDFNetException("No PDF data.");
            }
            this.data = buf;
            this.password = password;
            this.conformance = conf == Conformance.e_NoConformance ? Conformance.e_Level1B : conf;
            this.convert = convert;
            check(exceptions, first_stop);
        }

        public PDFACompliance(bool convert, string file_path, string password, Conformance conf, ErrorCode[] exceptions, int max_ref_objs, bool first_stop)
            : this(convert, File.ReadAllBytes(file_path), password, conf, exceptions, max_ref_objs, first_stop)
        {
        }

        private PdfDocument open(PdfDocumentOpenMode mode)
        {
            try
            {
                return string.IsNullOrEmpty(password)
                    ? PdfReader.Open(new MemoryStream(data), mode)
                    : PdfReader.Open(new MemoryStream(data), password, mode);
            }
            catch (Exception e)
            {
                throw new PDFNetException("Cannot open the PDF document: " + e.Message, e);
            }
        }

        private static int part(Conformance c)
        {
            return c <= Conformance.e_Level1B ? 1 : c <= Conformance.e_Level2U ? 2 : 3;
        }

        private static char level(Conformance c)
        {
            string name = c.ToString();
            return name[name.Length - 1];
        }

        private void check(ErrorCode[] exceptions, bool firstStop)
        {
            List<ErrorCode> found = new List<ErrorCode>();
            if (PdfTail.Parse(data).Encrypted)
            {
                found.Add(ErrorCode.e_PDFA_Encrypted);
            }
            string header = new PDFDoc_Header(data).Header;
            if (part(conformance) == 1 && string.CompareOrdinal(header, "%PDF-1.4") > 0)
            {
                found.Add(ErrorCode.e_PDFA_VersionTooHigh);
            }

            string xmp;
            using (PdfDocument doc = open(PdfDocumentOpenMode.Import))
            {
                xmp = readMetadata(doc);
            }
            if (xmp == null)
            {
                found.Add(ErrorCode.e_PDFA_NoMetadata);
            }
            else
            {
                string foundPart = xmpValue(xmp, "part");
                string foundLevel = xmpValue(xmp, "conformance");
                if (foundPart == null || foundLevel == null)
                {
                    found.Add(ErrorCode.e_PDFA_NoIdentification);
                }
                else if (foundPart != part(conformance).ToString())
                {
                    found.Add(ErrorCode.e_PDFA_WrongPart);
                }
                else if (!satisfies(char.ToUpperInvariant(foundLevel[0]), level(conformance)))
                {
                    found.Add(ErrorCode.e_PDFA_WrongConformance);
                }
            }

            foreach (ErrorCode e in found)
            {
                if (exceptions != null && Array.IndexOf(exceptions, e) >= 0)
                {
                    continue;
                }
                errors.Add(e);
                if (firstStop)
                {
                    break;
                }
            }
        }

        /// <summary>Level A meets every requirement, U meets U and B, B meets B.</summary>
        private static bool satisfies(char found, char required)
        {
            switch (required)
            {
                case 'A': return found == 'A';
                case 'U': return found == 'A' || found == 'U';
                default: return found == 'A' || found == 'U' || found == 'B';
            }
        }

        private static string readMetadata(PdfDocument doc)
        {
            PdfDictionary md = PdfUtil.GetDict(doc.Internals.Catalog, "Metadata");
            if (md == null || md.Stream == null)
            {
                return null;
            }
            byte[] bytes = md.Stream.UnfilteredValue;
            return Encoding.UTF8.GetString(bytes);
        }

        private static string xmpValue(string xmp, string name)
        {
            Match m = Regex.Match(xmp, @"pdfaid:" + name + @"\s*=\s*[""']([^""']*)[""']");
            if (!m.Success)
            {
                m = Regex.Match(xmp, @"<pdfaid:" + name + @">\s*([^<\s]*)\s*</pdfaid:" + name + ">");
            }
            return m.Success && m.Groups[1].Value.Length > 0 ? m.Groups[1].Value : null;
        }

        public int GetErrorCount()
        {
            return errors.Count;
        }

        public ErrorCode GetError(int idx)
        {
            return errors[idx];
        }

        public static string GetPDFAErrorMessage(ErrorCode id)
        {
            string m;
            return messages.TryGetValue(id, out m) ? m : id.ToString();
        }

        /// <summary>The converted document (convert mode): the PDF/A identification set in its
        /// XMP metadata.</summary>
        public byte[] SaveAs(bool linearize)
        {
            if (!convert)
            {
                throw new PDFNetException("The document was opened for checking only.");
            }
            byte[] saved;
            using (PdfDocument doc = open(PdfDocumentOpenMode.Modify))
            {
                if (part(conformance) == 1 && doc.Version > 14)
                {
                    doc.Version = 14;
                }
                MemoryStream ms = new MemoryStream();
                doc.Save(ms, false);
                saved = ms.ToArray();
            }

            // PDFsharp writes its own XMP packet (mirroring the document information) on save;
            // the identification is added to it in an update of the saved file.
            PDFDoc result = new PDFDoc(saved, saved.Length);
            PdfDocument rd = result.Doc;
            PdfDictionary catalog = rd.Internals.Catalog;
            string xmp = readMetadata(rd);
            PdfDictionary md = new PdfDictionary(rd);
            md.Elements["/Type"] = new PdfName("/Metadata");
            md.Elements["/Subtype"] = new PdfName("/XML");
            md.CreateStream(Encoding.UTF8.GetBytes(withIdentification(xmp, part(conformance), level(conformance))));
            rd.Internals.AddObject(md);
            PdfUtil.SetRef(catalog, "Metadata", md);
            return result.Save(SDFDoc.SaveOptions.e_incremental);
        }

        private static string withIdentification(string xmp, int part, char level)
        {
            string id = "<rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\">\n" +
                "<pdfaid:part>" + part + "</pdfaid:part>\n" +
                "<pdfaid:conformance>" + level + "</pdfaid:conformance>\n" +
                "</rdf:Description>\n";
            int end = xmp == null ? -1 : xmp.LastIndexOf("</rdf:RDF>", StringComparison.Ordinal);
            if (end < 0)
            {
                return "<?xpacket begin=\"\uFEFF\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>\n" +
                    "<x:xmpmeta xmlns:x=\"adobe:ns:meta/\">\n" +
                    "<rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">\n" + id +
                    "</rdf:RDF>\n</x:xmpmeta>\n<?xpacket end=\"w\"?>";
            }
            // An identification already there is replaced.
            string body = Regex.Replace(xmp.Substring(0, end), @"<rdf:Description[^>]*xmlns:pdfaid=[^>]*>.*?</rdf:Description>\s*", string.Empty, RegexOptions.Singleline);
            return body + id + xmp.Substring(end);
        }

        public void SaveAs(string file_path, bool linearize)
        {
            File.WriteAllBytes(file_path, SaveAs(linearize));
        }

        public void Dispose() { }
    }

    /// <summary>The header line of PDF data.</summary>
    internal class PDFDoc_Header
    {
        internal readonly string Header;

        internal PDFDoc_Header(byte[] data)
        {
            int len = 0;
            while (len < data.Length && len < 1024 && data[len] != '\n' && data[len] != '\r')
            {
                len++;
            }
            Header = PdfUtil.Latin1.GetString(data, 0, len).TrimEnd();
        }
    }
}
