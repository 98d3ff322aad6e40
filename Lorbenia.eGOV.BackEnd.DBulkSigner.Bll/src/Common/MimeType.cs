/*
 * Picks a MIME type for a file from the extension of its name, then lets the first bytes of the
 * content override that choice for two formats. Unknown or missing extensions fall back to
 * application/octet-stream.
 */
using System;
using System.Linq;


namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    public class MimeType
    {
        // JPG: FF D8    |    PDF: 25 50 44 46 2D 31 2E    |    PNG: 89 50 4E 47 0D 0A 1A 0A 00 00 00 0D 49 48 44 52
        private static readonly byte[] _PDF = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D, 0x31, 0x2E };
        private static readonly byte[] _PNG = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52 };
        public static string GetMimeType(byte[] file, string fileName)
        {
            string mime = "application/octet-stream";
            // An empty or whitespace name returns the default at once, so the content bytes are
            // not inspected at all in that case.
            if (string.IsNullOrWhiteSpace(fileName))
                return mime; //default mime

            // GetExtension returns only the last extension, dot included, and lower-casing makes
            // matching ignore case. Example: report.final.PDF gives .pdf.
            string ext = System.IO.Path.GetExtension(fileName) == null ? string.Empty : System.IO.Path.GetExtension(fileName).ToLower();

            if (!(string.IsNullOrEmpty(ext)))
            {
                // Matching uses Contains and the first hit wins, so longer extensions must come
                // before their prefixes. .docx contains .doc and would get application/msword if
                // the .doc test came first; the same holds for .pptx before .ppt and .xlsx before
                // .xls.
                if (ext.Contains(".xml")) { mime = "application/xml"; }
                else if (ext.Contains(".jpg")) { mime = "image/jpeg"; }
                else if (ext.Contains(".png")) { mime = "image/png"; }
                else if (ext.Contains(".pdf")) { mime = "application/pdf"; }
                else if (ext.Contains(".gif")) { mime = "image/gif"; }
                else if (ext.Contains(".tiff")) { mime = "image/tiff"; }
                else if (ext.Contains(".ico")) { mime = "image/x-icon"; }
                else if (ext.Contains(".svg")) { mime = "image/svg+xml"; }
                else if (ext.Contains(".bmp")) { mime = "image/bmp"; }
                else if (ext.Contains(".docx")) { mime = "application/vnd.openxmlformats-officedocument.wordprocessingml.document"; }
                else if (ext.Contains(".doc")) { mime = "application/msword"; }
                else if (ext.Contains(".pptx")) { mime = "application/vnd.openxmlformats-officedocument.presentationml.presentation"; }
                else if (ext.Contains(".xlsx")) { mime = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"; }
                else if (ext.Contains(".ppt")) { mime = "application/vnd.ms-powerpoint"; }
                else if (ext.Contains(".pps")) { mime = "application/vnd.ms-powerpoint"; }
                else if (ext.Contains(".xls")) { mime = "application/vnd.ms-excel"; }
                else if (ext.Contains(".xlc")) { mime = "application/vnd.ms-excel"; }
                else if (ext.Contains(".rtf")) { mime = "application/rtf"; }
                else if (ext.Contains(".csv")) { mime = "text/csv"; }
                else if (ext.Contains(".zip")) { mime = "application/zip"; }
                else if (ext.Contains(".rar")) { mime = "application/x-rar"; }
                else if (ext.Contains(".txt")) { mime = "text/plain"; }
                else if (ext.Contains(".css")) { mime = "text/css"; }
                else if (ext.Contains(".mp3")) { mime = "audio/mpeg"; }
                else if (ext.Contains(".mp4")) { mime = "audio/mp4"; }
                else if (ext.Contains(".mpg")) { mime = "video/mpeg"; }
                else if (ext.Contains(".mov")) { mime = "video/quicktime"; }
                else if (ext.Contains(".avi")) { mime = "video/x-ms-wm"; }
                else if (ext.Contains(".webm")) { mime = "video/webm"; }
            }

            // Content wins over the name: a file called scan.txt whose first 7 bytes equal _PDF
            // gives application/pdf. Take on input shorter than a pattern yields fewer items, so
            // SequenceEqual fails and such input keeps the extension result.
            if (file != null && file.Take(7).SequenceEqual(_PDF))
            {
                mime = "application/pdf";
            }
            else if (file != null && file.Take(16).SequenceEqual(_PNG))
            {
                mime = "image/png";
            }
            
            return mime;
        }
    }
}
