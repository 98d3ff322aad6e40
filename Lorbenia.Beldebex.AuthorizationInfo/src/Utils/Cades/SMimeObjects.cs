using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Lorbenia.Beldebex.AuthorizationInfo.Utils.Cades
{
    /// <summary>
    /// The parts of a MIME envelope (a signed e-mail's content, or the MIME document of a
    /// container): a multipart body gives one object per leaf part, any other body one object.
    /// </summary>
    public class SMimeObjects
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");
        private readonly List<SMimeObject> objects = new List<SMimeObject>();

        public SMimeObjects(byte[] smimeEnvelope)
        {
            parsePart(Latin1.GetString(smimeEnvelope));
        }

        public List<SMimeObject> GetSMimeObjects()
        {
            return objects;
        }

        /// <summary>
        /// True when the data starts with MIME headers naming MIME-Version and Content-Type.
        /// </summary>
        public static bool IsSMimeEnvelope(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            string headers, body;
            splitPart(Latin1.GetString(data), out headers, out body);
            return body != null && getHeader(headers, "Content-Type") != null && getHeader(headers, "MIME-Version") != null;
        }

        private void parsePart(string part)
        {
            string headers, body;
            splitPart(part, out headers, out body);
            if (body == null)
            {
                return;
            }
            string contentType = getHeader(headers, "Content-Type") ?? "text/plain";
            string mediaType = contentType.Split(';')[0].Trim().ToLower();
            if (mediaType.StartsWith("multipart/"))
            {
                string boundary = getParameter(contentType, "boundary");
                string[] parts = boundary == null ? new string[0] : body.Split(new string[] { "--" + boundary }, StringSplitOptions.None);
                // parts[0] is the preamble; the closing delimiter starts with "--".
                for (int i = 1; i < parts.Length && !parts[i].StartsWith("--"); i++)
                {
                    parsePart(parts[i].TrimStart('\r', '\n'));
                }
                return;
            }

            string transferEncoding = (getHeader(headers, "Content-Transfer-Encoding") ?? "7bit").Trim().ToLower();
            string fileName = getParameter(getHeader(headers, "Content-Disposition") ?? "", "filename") ?? getParameter(contentType, "name");
            byte[] data;
            if (transferEncoding == "base64")
            {
                data = Convert.FromBase64String(Regex.Replace(body, @"\s", ""));
            }
            else
            {
                if (transferEncoding == "quoted-printable")
                {
                    body = Regex.Replace(Regex.Replace(body, "=\r?\n", ""), "=([0-9A-Fa-f]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString());
                }
                data = Latin1.GetBytes(body.TrimEnd('\r', '\n'));
            }
            objects.Add(new SMimeObject(mediaType, fileName ?? "", data));
        }

        private static void splitPart(string part, out string headers, out string body)
        {
            Match m = Regex.Match(part, "\r?\n\r?\n");
            headers = m.Success ? part.Substring(0, m.Index) : part;
            body = m.Success ? part.Substring(m.Index + m.Length) : null;
        }

        private static string getHeader(string headers, string name)
        {
            // Folded header lines continue with white space.
            Match m = Regex.Match(headers.Replace("\r\n", "\n"), "^" + name + @":[ \t]*(.*(?:\n[ \t].*)*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            return m.Success ? Regex.Replace(m.Groups[1].Value, @"\n[ \t]+", " ").Trim() : null;
        }

        private static string getParameter(string header, string name)
        {
            Match m = Regex.Match(header, ";\\s*" + name + "\\s*=\\s*(\"([^\"]*)\"|[^;\\s]+)", RegexOptions.IgnoreCase);
            return m.Success ? (m.Groups[2].Success ? m.Groups[2].Value : m.Groups[1].Value) : null;
        }
    }

    /// <summary>
    /// One part of a MIME envelope.
    /// </summary>
    public class SMimeObject
    {
        public SMimeObject(string contentType, string fileName, byte[] fileData)
        {
            ContentType = contentType;
            FileName = fileName;
            FileData = fileData;
        }

        public string ContentType { get; }

        /// <summary>
        /// Empty when the part names no file.
        /// </summary>
        public string FileName { get; }

        public byte[] FileData { get; }

        /// <summary>
        /// The part as a data object of the signed message it came from.
        /// </summary>
        public AuthorizedObject ToAuthorizedObject()
        {
            return new AuthorizedObject { ByteData = FileData, ObjectId = FileName, MimeType = ContentType };
        }
    }
}
