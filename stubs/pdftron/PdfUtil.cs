// Part of the stand-in for the pdftron PDF SDK (not served): small helpers over PDFsharp items.
using System;
using System.Globalization;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace pdftron
{
    internal static class PdfUtil
    {
        internal static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        internal static string Key(string key)
        {
            return key.StartsWith("/", StringComparison.Ordinal) ? key : "/" + key;
        }

        internal static PdfItem Deref(PdfItem item)
        {
            PdfReference r = item as PdfReference;
            return r != null ? r.Value : item;
        }

        internal static PdfDictionary GetDict(PdfDictionary d, string key)
        {
            return d == null ? null : Deref(d.Elements[Key(key)]) as PdfDictionary;
        }

        internal static PdfArray GetArray(PdfDictionary d, string key)
        {
            return d == null ? null : Deref(d.Elements[Key(key)]) as PdfArray;
        }

        internal static string GetName(PdfDictionary d, string key)
        {
            PdfName n = d == null ? null : Deref(d.Elements[Key(key)]) as PdfName;
            return n == null ? null : n.Value;
        }

        /// <summary>ASCII text stays a literal string; other text is written as UTF-16BE.</summary>
        internal static PdfString MakeString(string value)
        {
            foreach (char c in value)
            {
                if (c > 126)
                {
                    return new PdfString(value, PdfStringEncoding.Unicode);
                }
            }
            return new PdfString(value);
        }

        internal static string Text(PdfString s)
        {
            string v = s.Value;
            // A UTF-16 string whose byte order mark PDFsharp left in the raw value.
            if (v.Length >= 2 && v[0] == '\u00FE' && v[1] == '\u00FF')
            {
                byte[] b = Latin1.GetBytes(v);
                return Encoding.BigEndianUnicode.GetString(b, 2, b.Length - 2);
            }
            return v;
        }

        internal static PdfItem MakeNumber(double value)
        {
            if (value == Math.Floor(value) && Math.Abs(value) < int.MaxValue)
            {
                return new PdfInteger((int)value);
            }
            return new PdfReal(value);
        }

        internal static double Number(PdfItem item)
        {
            item = Deref(item);
            if (item is PdfInteger) return ((PdfInteger)item).Value;
            if (item is PdfLongInteger) return ((PdfLongInteger)item).Value;
            if (item is PdfReal) return ((PdfReal)item).Value;
            if (item is PdfIntegerObject) return ((PdfIntegerObject)item).Value;
            if (item is PdfRealObject) return ((PdfRealObject)item).Value;
            throw new pdftron.Common.PDFNetException("The object is not a number.");
        }

        internal static PdfArray MakeRect(PdfDocument doc, double x1, double y1, double x2, double y2)
        {
            PdfArray a = doc == null ? new PdfArray() : new PdfArray(doc);
            a.Elements.Add(MakeNumber(x1));
            a.Elements.Add(MakeNumber(y1));
            a.Elements.Add(MakeNumber(x2));
            a.Elements.Add(MakeNumber(y2));
            return a;
        }

        /// <summary>The four numbers of a rectangle (an array, or PDFsharp's parsed rectangle), or null.</summary>
        internal static double[] RectValues(PdfItem item)
        {
            item = Deref(item);
            PdfRectangle r = item as PdfRectangle;
            if (r != null)
            {
                return new[] { r.X1, r.Y1, r.X2, r.Y2 };
            }
            PdfArray a = item as PdfArray;
            if (a == null || a.Elements.Count < 4)
            {
                return null;
            }
            return new[] { Number(a.Elements[0]), Number(a.Elements[1]), Number(a.Elements[2]), Number(a.Elements[3]) };
        }

        internal static string Num(double v)
        {
            return Math.Round(v, 4).ToString("0.####", CultureInfo.InvariantCulture);
        }

        /// <summary>Makes the object indirect (adds it to the document) when it is not yet.</summary>
        internal static PdfObject Indirect(PdfDocument doc, PdfObject o)
        {
            if (!o.IsIndirect)
            {
                doc.Internals.AddObject(o);
            }
            return o;
        }

        internal static void SetRef(PdfDictionary d, string key, PdfObject target)
        {
            d.Elements[Key(key)] = target.Reference;
        }
    }
}
