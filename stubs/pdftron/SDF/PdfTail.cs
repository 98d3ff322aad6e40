// Part of the stand-in for the pdftron PDF SDK (not served): reads the last cross-reference
// section of a PDF file (offset, trailer entries) that an incremental update continues.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace pdftron.SDF
{
    internal class PdfTail
    {
        internal long StartXref = -1;
        internal bool XrefStream;
        internal int Size;
        internal string Root;
        internal string Info;
        internal string Id;
        internal bool Encrypted;

        internal static PdfTail Parse(byte[] pdf)
        {
            PdfTail t = new PdfTail();
            int from = Math.Max(0, pdf.Length - 2048);
            string end = PdfUtil.Latin1.GetString(pdf, from, pdf.Length - from);
            int sx = end.LastIndexOf("startxref", StringComparison.Ordinal);
            if (sx < 0)
            {
                return t;
            }
            Match m = Regex.Match(end.Substring(sx + 9), @"^\s*(\d+)");
            if (!m.Success)
            {
                return t;
            }
            t.StartXref = long.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            if (t.StartXref < 0 || t.StartXref >= pdf.Length)
            {
                t.StartXref = -1;
                return t;
            }

            // The trailer dictionary: after "trailer" for a table, the stream dictionary for an
            // xref stream.
            int len = (int)Math.Min(pdf.Length - t.StartXref, 1 << 20);
            string sect = PdfUtil.Latin1.GetString(pdf, (int)t.StartXref, len);
            int dictStart;
            if (sect.StartsWith("xref", StringComparison.Ordinal))
            {
                dictStart = sect.IndexOf("trailer", StringComparison.Ordinal);
                dictStart = dictStart < 0 ? -1 : sect.IndexOf("<<", dictStart, StringComparison.Ordinal);
            }
            else
            {
                t.XrefStream = true;
                dictStart = sect.IndexOf("<<", StringComparison.Ordinal);
            }
            if (dictStart < 0)
            {
                return t;
            }
            string dict = sect.Substring(dictStart, DictLength(sect, dictStart));
            t.Size = IntEntry(dict, "Size");
            t.Root = RefEntry(dict, "Root");
            t.Info = RefEntry(dict, "Info");
            t.Encrypted = Regex.IsMatch(dict, @"/Encrypt[\s/<\d]");
            int id = dict.IndexOf("/ID", StringComparison.Ordinal);
            if (id >= 0)
            {
                int open = dict.IndexOf('[', id);
                int close = open < 0 ? -1 : dict.IndexOf(']', open);
                if (open >= 0 && close > open && dict.Substring(id + 3, open - id - 3).Trim().Length == 0)
                {
                    t.Id = dict.Substring(open, close - open + 1);
                }
            }
            return t;
        }

        private static int IntEntry(string dict, string key)
        {
            Match m = Regex.Match(dict, "/" + key + @"\s+(\d+)");
            return m.Success ? int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
        }

        private static string RefEntry(string dict, string key)
        {
            Match m = Regex.Match(dict, "/" + key + @"\s+(\d+)\s+(\d+)\s+R");
            return m.Success ? m.Groups[1].Value + " " + m.Groups[2].Value + " R" : null;
        }

        /// <summary>Length of the dictionary starting at "&lt;&lt;", nested dictionaries and
        /// strings skipped.</summary>
        internal static int DictLength(string s, int start)
        {
            int depth = 0;
            int i = start;
            while (i < s.Length)
            {
                char c = s[i];
                if (c == '(')
                {
                    int paren = 0;
                    for (; i < s.Length; i++)
                    {
                        if (s[i] == '\\') { i++; continue; }
                        if (s[i] == '(') paren++;
                        if (s[i] == ')' && --paren == 0) break;
                    }
                    i++;
                    continue;
                }
                if (c == '<' && i + 1 < s.Length && s[i + 1] == '<')
                {
                    depth++;
                    i += 2;
                    continue;
                }
                if (c == '>' && i + 1 < s.Length && s[i + 1] == '>')
                {
                    depth--;
                    i += 2;
                    if (depth == 0)
                    {
                        return i - start;
                    }
                    continue;
                }
                i++;
            }
            return s.Length - start;
        }
    }
}
