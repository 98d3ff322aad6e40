using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Lorbenia.Kep.DSigner.Cades.Envelopes.SMIME
{
    /// <summary>
    /// The objects of a MIME envelope (a multipart message, or a single part), and the check of
    /// those objects before they are signed. A validation set is a list of allowed content types
    /// separated by ';' or ','; an empty set allows any content type.
    /// </summary>
    public class SMimeObjects
    {
        private List<SMimeObject> objects = new List<SMimeObject>();
        private string errorMessage = "";

        public SMimeObjects(byte[] smimeEnvelope)
        {
            // ISO-8859-1 maps every byte to exactly one char and back, so the bytes rebuilt with
            // the same encoding in parsePart equal the input bytes, whatever charset the part
            // declares.
            parsePart(Encoding.GetEncoding("ISO-8859-1").GetString(smimeEnvelope));
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        /// <summary>
        /// True when the data starts with MIME headers that name a Content-Type.
        /// </summary>
        public static bool IsSMimeEnvelope(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(data);
            string headers;
            string body;
            splitPart(text, out headers, out body);
            // This needs a blank line that ends the headers, and both Content-Type and
            // MIME-Version headers; a MIME-Version header alone is not enough.
            return body != null && getHeader(headers, "Content-Type") != null && getHeader(headers, "MIME-Version") != null;
        }

        public static string GetSMimeObjectsValidationRules(int dataObjectsValidationLevel, string dataObjectsValidationSet)
        {
            // This uses the same level rule as ValidateSMimeObjects: zero or below turns
            // validation off.
            if (dataObjectsValidationLevel <= 0)
            {
                return "No validation of data objects.";
            }
            string[] allowed = getAllowedTypes(dataObjectsValidationSet);
            return "The envelope must contain at least one data object with a content type" +
                (allowed.Length == 0 ? "." : " from: " + string.Join(", ", allowed) + ".");
        }

        public bool ValidateSMimeObjects(int dataObjectsValidationLevel, string dataObjectsValidationSet)
        {
            // The message is reset on every call, so it only describes the latest failed check.
            errorMessage = "";
            if (dataObjectsValidationLevel <= 0)
            {
                return true;
            }
            if (objects.Count == 0)
            {
                errorMessage = "The envelope contains no data object.";
                return false;
            }
            string[] allowed = getAllowedTypes(dataObjectsValidationSet);
            foreach (SMimeObject obj in objects)
            {
                if (string.IsNullOrEmpty(obj.ContentType))
                {
                    errorMessage = "Data object '" + obj.FileName + "' has no content type.";
                    return false;
                }
                if (allowed.Length > 0 && Array.IndexOf(allowed, obj.ContentType.ToLower()) < 0)
                {
                    errorMessage = "Data object '" + obj.FileName + "' has a content type that is not allowed: " + obj.ContentType;
                    return false;
                }
            }
            return true;
        }

        private static string[] getAllowedTypes(string validationSet)
        {
            // Entries are lower-cased and may be separated by spaces too, so "Text/Plain;
            // application/pdf" yields two entries. A null set becomes an empty array, which allows
            // any type.
            return (validationSet ?? "").ToLower().Split(new char[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private void parsePart(string part)
        {
            string headers;
            string body;
            splitPart(part, out headers, out body);
            if (body == null)
            {
                return;
            }
            // A part without Content-Type is treated as text/plain, the MIME default.
            string contentType = getHeader(headers, "Content-Type") ?? "text/plain";
            // Only type/subtype is kept. Parameters such as charset are read from contentType
            // further down.
            string mediaType = contentType.Split(';')[0].Trim().ToLower();
            if (mediaType.StartsWith("multipart/"))
            {
                string boundary = getParameter(contentType, "boundary");
                if (boundary == null)
                {
                    // A multipart part without a boundary adds no objects, which validation then
                    // reports as an empty envelope.
                    return;
                }
                string[] parts = body.Split(new string[] { "--" + boundary }, StringSplitOptions.None);
                // The text before the first delimiter is the preamble, the one after the closing
                // delimiter ("--") the epilogue.
                for (int i = 1; i < parts.Length; i++)
                {
                    if (parts[i].StartsWith("--"))
                    {
                        break;
                    }
                    // Dropping the line break after the delimiter puts the part's headers at the
                    // start, where splitPart expects them.
                    parsePart(parts[i].TrimStart('\r', '\n'));
                }
                return;
            }

            string transferEncoding = (getHeader(headers, "Content-Transfer-Encoding") ?? "7bit").Trim().ToLower();
            // The Content-Disposition filename wins over the Content-Type name. Both may be
            // missing, which leaves fileName null.
            string fileName = getParameter(getHeader(headers, "Content-Disposition") ?? "", "filename") ?? getParameter(contentType, "name");
            Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
            byte[] data;
            SMimeObject.DocEncoding docEncoding;
            if (transferEncoding == "base64")
            {
                // Base64 bodies are wrapped over lines, so all white space is removed first.
                // Invalid base64 throws out of the constructor.
                data = Convert.FromBase64String(Regex.Replace(body, @"\s", ""));
                docEncoding = SMimeObject.DocEncoding.Base64;
            }
            else
            {
                if (transferEncoding == "quoted-printable")
                {
                    // Soft line breaks ("=" at a line end) are joined first. Each "=XX" then
                    // becomes one char below 256, so "=C3=A9" gives the bytes C3 A9 after the
                    // ISO-8859-1 encoding below.
                    body = Regex.Replace(Regex.Replace(body, "=\r?\n", ""), "=([0-9A-Fa-f]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString());
                }
                // Trailing line breaks belong to the next boundary delimiter, not to the content.
                data = latin1.GetBytes(body.TrimEnd('\r', '\n'));
                string charset = (getParameter(contentType, "charset") ?? "").ToLower();
                // Any charset other than utf-8, including a missing one, is marked ASCII.
                docEncoding = charset == "utf-8" ? SMimeObject.DocEncoding.UTF8 : SMimeObject.DocEncoding.ASCII;
            }
            objects.Add(new SMimeObject(mediaType, docEncoding, fileName, data));
        }

        private static void splitPart(string part, out string headers, out string body)
        {
            // Only the first blank line counts, in CRLF or LF form. Later blank lines stay in the
            // body.
            Match m = Regex.Match(part, "\r?\n\r?\n");
            headers = m.Success ? part.Substring(0, m.Index) : part;
            body = m.Success ? part.Substring(m.Index + m.Length) : null;
        }

        private static string getHeader(string headers, string name)
        {
            // Folded header lines continue with white space.
            Match m = Regex.Match(headers.Replace("\r\n", "\n"), "^" + name + @":[ \t]*(.*(?:\n[ \t].*)*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Folding is undone by replacing each line break and its leading white space with one
            // space. Only the first matching header is returned.
            return m.Success ? Regex.Replace(m.Groups[1].Value, @"\n[ \t]+", " ").Trim() : null;
        }

        private static string getParameter(string header, string name)
        {
            Match m = Regex.Match(header, ";\\s*" + name + "\\s*=\\s*(\"([^\"]*)\"|[^;\\s]+)", RegexOptions.IgnoreCase);
            // A parameter is only found after a ';'. Quoted values come back without their quotes,
            // from group 2.
            return m.Success ? (m.Groups[2].Success ? m.Groups[2].Value : m.Groups[1].Value) : null;
        }
    }
}
