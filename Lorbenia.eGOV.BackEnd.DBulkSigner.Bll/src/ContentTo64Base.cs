using System;
using System.IO;
using System.Text;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll
{
    /// <summary>
    /// Prevody obsahu súborov medzi poľom bajtov, Base64 a textom.
    /// </summary>
    public static class ContentTo64Base
    {
        public static string MemoContentTo64Base(byte[] content)
        {
            return Convert.ToBase64String(content);
        }

        /// <summary>
        /// Base64 obsah textového súboru (napr. XSD, XSLT) ako text; null ostáva null.
        /// </summary>
        public static string Memo64BaseToString(string content64)
        {
            return content64 == null ? null : ConvertToStringByEncoding(Convert.FromBase64String(content64));
        }

        /// <summary>
        /// Text podľa BOM na začiatku obsahu (UTF-8, UTF-16, UTF-32), bez BOM ako UTF-8.
        /// </summary>
        public static string ConvertToStringByEncoding(byte[] content)
        {
            using (var reader = new StreamReader(new MemoryStream(content), Encoding.UTF8, true))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
