// Stand-in for pdftron.PDF.Font of the pdftron PDF SDK (not served): the standard Type 1 fonts
// (not embedded) with WinAnsiEncoding, and a variant whose /Differences give codes to the extra
// characters of a character set (e.g. Central European letters), with the glyph widths used to
// measure text. Widths are Adobe's Helvetica metrics; other standard fonts are measured with them
// too, Courier with its fixed 600.
using System.Collections.Generic;
using System.Text;
using PdfSharp.Pdf;
using pdftron.SDF;

namespace pdftron.PDF
{
    public class Font
    {
        public enum StandardType1Font
        {
            e_times_roman,
            e_times_bold,
            e_times_italic,
            e_times_bolditalic,
            e_helvetica,
            e_helvetica_bold,
            e_helvetica_oblique,
            e_helvetica_boldoblique,
            e_courier,
            e_courier_bold,
            e_courier_oblique,
            e_courier_boldoblique,
            e_symbol,
            e_zapf_dingbats,
            e_null
        }

        private static readonly string[] baseFonts =
        {
            "Times-Roman", "Times-Bold", "Times-Italic", "Times-BoldItalic",
            "Helvetica", "Helvetica-Bold", "Helvetica-Oblique", "Helvetica-BoldOblique",
            "Courier", "Courier-Bold", "Courier-Oblique", "Courier-BoldOblique",
            "Symbol", "ZapfDingbats", "Helvetica"
        };

        // Helvetica widths of WinAnsiEncoding codes 32..255 (Adobe font metrics).
        private static readonly int[] helvetica =
        {
            278,278,355,556,556,889,667,191,333,333,389,584,278,333,278,278,556,556,556,556,556,556,556,556,556,556,278,278,584,584,584,556,
            1015,667,667,722,722,667,611,778,722,278,500,667,556,833,722,778,667,778,722,667,611,722,667,944,667,667,611,278,278,278,469,556,
            333,556,556,500,556,556,278,556,556,222,222,500,222,833,556,556,556,556,333,500,278,556,500,722,500,500,500,334,260,334,584,0,
            556,0,222,556,333,1000,556,556,333,1000,667,333,1000,0,611,0,0,222,222,333,333,350,556,1000,333,1000,500,333,944,0,500,667,
            278,333,556,556,556,556,260,556,333,737,370,333,584,333,737,333,400,584,333,333,333,578,537,278,333,333,365,333,834,834,834,611,
            667,667,667,667,667,667,1000,722,667,667,667,667,278,278,278,278,722,722,778,778,778,778,778,584,778,722,722,722,722,667,667,611,
            556,556,556,556,556,556,889,500,556,556,556,556,278,278,278,278,556,556,556,556,556,556,556,584,611,556,556,556,556,500,556,500
        };

        // WinAnsiEncoding codes 128..159 as Unicode (0 where the code is unused).
        private static readonly char[] winAnsi80 =
        {
            '\u20AC', '\0', '\u201A', '\u0192', '\u201E', '\u2026', '\u2020', '\u2021', '\u02C6', '\u2030', '\u0160', '\u2039', '\u0152', '\0', '\u017D', '\0',
            '\0', '\u2018', '\u2019', '\u201C', '\u201D', '\u2022', '\u2013', '\u2014', '\u02DC', '\u2122', '\u0161', '\u203A', '\u0153', '\0', '\u017E', '\u0178'
        };

        // Glyph names of Latin Extended-A letters that WinAnsiEncoding lacks.
        private static readonly Dictionary<char, string> extraGlyphs = new Dictionary<char, string>
        {
            { '\u0100', "Amacron" }, { '\u0101', "amacron" }, { '\u0102', "Abreve" }, { '\u0103', "abreve" },
            { '\u0104', "Aogonek" }, { '\u0105', "aogonek" }, { '\u0106', "Cacute" }, { '\u0107', "cacute" },
            { '\u010C', "Ccaron" }, { '\u010D', "ccaron" }, { '\u010E', "Dcaron" }, { '\u010F', "dcaron" },
            { '\u0110', "Dcroat" }, { '\u0111', "dcroat" }, { '\u0118', "Eogonek" }, { '\u0119', "eogonek" },
            { '\u011A', "Ecaron" }, { '\u011B', "ecaron" }, { '\u0139', "Lacute" }, { '\u013A', "lacute" },
            { '\u013D', "Lcaron" }, { '\u013E', "lcaron" }, { '\u0141', "Lslash" }, { '\u0142', "lslash" },
            { '\u0143', "Nacute" }, { '\u0144', "nacute" }, { '\u0147', "Ncaron" }, { '\u0148', "ncaron" },
            { '\u0150', "Ohungarumlaut" }, { '\u0151', "ohungarumlaut" }, { '\u0154', "Racute" }, { '\u0155', "racute" },
            { '\u0158', "Rcaron" }, { '\u0159', "rcaron" }, { '\u015A', "Sacute" }, { '\u015B', "sacute" },
            { '\u0164', "Tcaron" }, { '\u0165', "tcaron" }, { '\u016E', "Uring" }, { '\u016F', "uring" },
            { '\u0170', "Uhungarumlaut" }, { '\u0171', "uhungarumlaut" }, { '\u0179', "Zacute" }, { '\u017A', "zacute" },
            { '\u017B', "Zdotaccent" }, { '\u017C', "zdotaccent" }
        };

        // Codes free for /Differences: unused in WinAnsiEncoding, then the control codes.
        private static readonly int[] freeCodes =
        {
            0x81, 0x8D, 0x8F, 0x90, 0x9D, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x0B, 0x0C, 0x0E, 0x0F,
            0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F
        };

        private readonly PDFDoc doc;
        private readonly string baseFont;
        private readonly Dictionary<char, int> differences = new Dictionary<char, int>();
        private PdfDictionary dict;

        private Font(PDFDoc doc, string baseFont)
        {
            this.doc = doc;
            this.baseFont = baseFont;
        }

        /// <summary>
        /// The embed argument is ignored here, so the font is never embedded. PDFNet embeds the
        /// font when embed is true.
        /// </summary>
        public static Font Create(PDFDoc doc, StandardType1Font type, bool embed)
        {
            return new Font(doc, baseFonts[(int)type]);
        }

        public static Font Create(PDFDoc doc, StandardType1Font type)
        {
            return Create(doc, type, false);
        }

        /// <summary>A font like the given one that can also show the characters of char_set.</summary>
        public static Font Create(PDFDoc doc, Font from, string char_set)
        {
            Font f = new Font(doc, from.baseFont);
            int next = 0;
            foreach (char ch in char_set ?? string.Empty)
            {
                if (winAnsi(ch) < 0 && extraGlyphs.ContainsKey(ch) && !f.differences.ContainsKey(ch) && next < freeCodes.Length)
                {
                    f.differences[ch] = freeCodes[next++];
                }
            }
            return f;
        }

        public string GetName()
        {
            return baseFont;
        }

        private static int winAnsi(char ch)
        {
            if ((ch >= 0x20 && ch <= 0x7E) || (ch >= 0xA0 && ch <= 0xFF))
            {
                return ch;
            }
            for (int i = 0; i < winAnsi80.Length; i++)
            {
                if (winAnsi80[i] == ch && ch != '\0')
                {
                    return 0x80 + i;
                }
            }
            return -1;
        }

        /// <summary>The codes of the text in this font's encoding ('?' for what it cannot show).</summary>
        internal byte[] Encode(string text)
        {
            byte[] result = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                int code;
                if (!differences.TryGetValue(text[i], out code))
                {
                    code = winAnsi(text[i]);
                }
                result[i] = (byte)(code < 0 ? '?' : code);
            }
            return result;
        }

        /// <summary>Width of the text in thousandths of the font size.</summary>
        internal double Width(string text)
        {
            bool courier = baseFont.StartsWith("Courier", System.StringComparison.Ordinal);
            double w = 0;
            foreach (char ch in text)
            {
                if (courier)
                {
                    w += 600;
                    continue;
                }
                int code = winAnsi(ch);
                if (code < 0)
                {
                    // An extra letter is as wide as its base letter.
                    string d = ch.ToString().Normalize(NormalizationForm.FormD);
                    code = d.Length > 0 ? winAnsi(d[0]) : -1;
                }
                w += code >= 32 ? helvetica[code - 32] : helvetica['?' - 32];
            }
            return w;
        }

        /// <summary>The font dictionary, added to the document on first use.</summary>
        internal PdfDictionary GetDict()
        {
            if (dict != null)
            {
                return dict;
            }
            PdfDocument d = doc.Doc;
            dict = new PdfDictionary(d);
            dict.Elements["/Type"] = new PdfName("/Font");
            dict.Elements["/Subtype"] = new PdfName("/Type1");
            dict.Elements["/BaseFont"] = new PdfName("/" + baseFont);
            if (baseFont == "Symbol" || baseFont == "ZapfDingbats")
            {
                // Symbolic fonts keep their built-in encoding.
            }
            else if (differences.Count == 0)
            {
                dict.Elements["/Encoding"] = new PdfName("/WinAnsiEncoding");
            }
            else
            {
                PdfDictionary enc = new PdfDictionary(d);
                enc.Elements["/Type"] = new PdfName("/Encoding");
                enc.Elements["/BaseEncoding"] = new PdfName("/WinAnsiEncoding");
                PdfArray diff = new PdfArray(d);
                List<KeyValuePair<char, int>> pairs = new List<KeyValuePair<char, int>>(differences);
                pairs.Sort((a, b) => a.Value.CompareTo(b.Value));
                foreach (KeyValuePair<char, int> p in pairs)
                {
                    diff.Elements.Add(new PdfInteger(p.Value));
                    diff.Elements.Add(new PdfName("/" + extraGlyphs[p.Key]));
                }
                enc.Elements["/Differences"] = diff;
                dict.Elements["/Encoding"] = enc;
            }
            d.Internals.AddObject(dict);
            return dict;
        }
    }
}
