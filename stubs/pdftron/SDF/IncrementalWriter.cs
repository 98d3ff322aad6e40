// Part of the stand-in for the pdftron PDF SDK (not served): writes an incremental update of a
// PDFDoc and, when a signature is pending, signs it (ISO 32000-1, 12.8: /ByteRange covers the
// whole file except the /Contents hex string, which receives the handler's signature).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PdfSharp.Pdf;
using pdftron.Common;
using pdftron.PDF;

namespace pdftron.SDF
{
    internal static class IncrementalWriter
    {
        /// <summary>Bytes reserved for the signature at first; grown when the handler returns more.</summary>
        private const int DefaultSignatureSize = 16384;

        // Room for "a b c" of the byte range, each up to 10 digits.
        private const int ByteRangeRoom = 33;

        internal static byte[] Write(PDFDoc pdfDoc)
        {
            PdfDocument doc = pdfDoc.Doc;
            byte[] original = pdfDoc.Original;
            PdfTail tail = PdfTail.Parse(original);
            if (tail.StartXref < 0)
            {
                throw new PDFNetException("The document has no cross-reference section to update.");
            }
            if (tail.Encrypted)
            {
                // Encrypted documents throw here; PDFNet can save their incremental updates.
                throw new PDFNetException("Saving an update of an encrypted document is not supported.");
            }

            PdfDictionary sig = pdfDoc.PendingSignature;
            SignatureHandler handler = pdfDoc.PendingHandler;
            PdfItem oldContents = null;
            PdfItem oldRange = null;
            if (sig != null)
            {
                // The two entries are written by hand below, as placeholders.
                oldContents = sig.Elements["/Contents"];
                oldRange = sig.Elements["/ByteRange"];
                sig.Elements.Remove("/Contents");
                sig.Elements.Remove("/ByteRange");
            }

            try
            {
                // The objects that changed or are new, by object number.
                List<PdfObject> objects = new List<PdfObject>(doc.Internals.GetAllObjects());
                objects.Sort((a, b) => a.Internals.ObjectNumber.CompareTo(b.Internals.ObjectNumber));
                List<KeyValuePair<PdfObject, byte[]>> changed = new List<KeyValuePair<PdfObject, byte[]>>();
                int maxNum = 0;
                foreach (PdfObject o in objects)
                {
                    maxNum = Math.Max(maxNum, o.Internals.ObjectNumber);
                    if (!PDFDoc.IsWritable(o))
                    {
                        continue;
                    }
                    byte[] text = pdfDoc.serialize(o);
                    if (o == sig || !pdfDoc.IsUnchanged(o, text))
                    {
                        changed.Add(new KeyValuePair<PdfObject, byte[]>(o, text));
                    }
                }

                int size = DefaultSignatureSize;
                while (true)
                {
                    long contentsAt;
                    long rangeAt;
                    byte[] output = writeUpdate(original, tail, changed, sig, size, Math.Max(tail.Size, maxNum + 1), out contentsAt, out rangeAt);
                    if (sig == null)
                    {
                        return output;
                    }

                    // Byte range: everything before '<' and after '>' of /Contents.
                    long afterContents = contentsAt + 2 + 2L * size;
                    string range = "0 " + contentsAt + " " + afterContents + " " + (output.Length - afterContents);
                    byte[] rangeBytes = Encoding.ASCII.GetBytes(range);
                    Buffer.BlockCopy(rangeBytes, 0, output, (int)rangeAt, rangeBytes.Length);

                    byte[] part1 = new byte[contentsAt];
                    Buffer.BlockCopy(output, 0, part1, 0, part1.Length);
                    byte[] part2 = new byte[output.Length - afterContents];
                    Buffer.BlockCopy(output, (int)afterContents, part2, 0, part2.Length);
                    handler.AppendData(part1);
                    handler.AppendData(part2);
                    byte[] signature = handler.CreateSignature();
                    if (signature == null)
                    {
                        throw new PDFNetException("The signature handler returned no signature.");
                    }
                    if (signature.Length > size)
                    {
                        // Not enough room: start again with a larger placeholder.
                        size = ((signature.Length + 512) / 4096 + 1) * 4096;
                        handler.Reset();
                        continue;
                    }

                    byte[] hex = Encoding.ASCII.GetBytes(toHex(signature));
                    Buffer.BlockCopy(hex, 0, output, (int)contentsAt + 1, hex.Length);
                    return output;
                }
            }
            finally
            {
                if (sig != null)
                {
                    if (oldContents != null) sig.Elements["/Contents"] = oldContents;
                    if (oldRange != null) sig.Elements["/ByteRange"] = oldRange;
                }
            }
        }

        private static byte[] writeUpdate(byte[] original, PdfTail tail, List<KeyValuePair<PdfObject, byte[]>> changed,
            PdfDictionary sig, int sigSize, int trailerSize, out long contentsAt, out long rangeAt)
        {
            contentsAt = -1;
            rangeAt = -1;
            MemoryStream ms = new MemoryStream();
            ms.Write(original, 0, original.Length);
            byte last = original.Length > 0 ? original[original.Length - 1] : (byte)'\n';
            if (last != '\n' && last != '\r')
            {
                ms.WriteByte((byte)'\n');
            }

            SortedDictionary<int, long> offsets = new SortedDictionary<int, long>();
            Dictionary<int, int> generations = new Dictionary<int, int>();
            foreach (KeyValuePair<PdfObject, byte[]> entry in changed)
            {
                offsets[entry.Key.Internals.ObjectNumber] = ms.Position;
                generations[entry.Key.Internals.ObjectNumber] = entry.Key.Internals.GenerationNumber;
                byte[] text = entry.Value;
                if (entry.Key == sig)
                {
                    // Insert the placeholders right after the dictionary's opening "<<".
                    string s = PdfUtil.Latin1.GetString(text);
                    int open = s.IndexOf("<<", StringComparison.Ordinal) + 2;
                    string rangeHead = "/ByteRange [";
                    string placeholders = rangeHead + new string(' ', ByteRangeRoom) + "] /Contents <" + new string('0', 2 * sigSize) + ">";
                    rangeAt = ms.Position + open + rangeHead.Length;
                    contentsAt = ms.Position + open + placeholders.IndexOf('<');
                    text = PdfUtil.Latin1.GetBytes(s.Substring(0, open) + placeholders + s.Substring(open));
                }
                ms.Write(text, 0, text.Length);
                if (text.Length == 0 || text[text.Length - 1] != '\n')
                {
                    ms.WriteByte((byte)'\n');
                }
            }

            long xref = ms.Position;
            StringBuilder sb = new StringBuilder();
            sb.Append("xref\n0 1\n0000000000 65535 f \n");
            List<int> nums = new List<int>(offsets.Keys);
            for (int i = 0; i < nums.Count;)
            {
                int j = i;
                while (j + 1 < nums.Count && nums[j + 1] == nums[j] + 1)
                {
                    j++;
                }
                sb.Append(nums[i]).Append(' ').Append(j - i + 1).Append('\n');
                for (int k = i; k <= j; k++)
                {
                    sb.Append(offsets[nums[k]].ToString("D10")).Append(' ').Append(generations[nums[k]].ToString("D5")).Append(" n \n");
                }
                i = j + 1;
            }
            sb.Append("trailer\n<</Size ").Append(trailerSize);
            if (tail.Root != null) sb.Append("/Root ").Append(tail.Root);
            if (tail.Info != null) sb.Append("/Info ").Append(tail.Info);
            if (tail.Id != null) sb.Append("/ID ").Append(tail.Id);
            sb.Append("/Prev ").Append(tail.StartXref).Append(">>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            byte[] tailBytes = PdfUtil.Latin1.GetBytes(sb.ToString());
            ms.Write(tailBytes, 0, tailBytes.Length);
            return ms.ToArray();
        }

        private static string toHex(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
