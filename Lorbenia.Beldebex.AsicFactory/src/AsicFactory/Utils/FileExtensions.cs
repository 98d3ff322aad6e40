using System.Collections;
using Lorbenia.Beldebex.AsicFactory;

namespace Lorbenia.Beldebex.AsicFactory.Utils
{
    /// <summary>
    /// Tabuľka na vyhľadávanie mimetype pre príslušný súbor
    /// </summary>
    internal static class FileExtensions
    {
        /// <summary>
        /// Prípona - mimetype
        /// </summary>
        static Hashtable extHT;
        /// <summary>
        /// Mimetype - prípona
        /// </summary>
        static Hashtable typeHT;

        /// <summary>
        /// Inicializačná metóda
        /// </summary>
        static FileExtensions()
        {
            // Both tables are filled once, when the class is first used, and never change
            // afterwards.
            extHT = new Hashtable();
            typeHT = new Hashtable();

            // doplnenie prípon
            extHT.Add(".txt", "text/plain; charset=UTF-8");
            extHT.Add(".pdf", "application/pdf");
            extHT.Add(".xml", "application/vnd.gov.sk.xmldatacontainer+xml");
            extHT.Add(".png", "image/png");
            // Both .scs and .asics map to ASiC-S, and likewise .sce and .asice map to ASiC-E, so
            // this table is many-to-one.
            extHT.Add(".scs", MimeTypes.AsicS);
            extHT.Add(".asics", MimeTypes.AsicS);
            extHT.Add(".zip", "application/zip");
            extHT.Add(".asice", MimeTypes.AsicE);
            extHT.Add(".sce", MimeTypes.AsicE);

            // doplnenie mimetypes
            typeHT.Add("text/plain; charset=UTF-8", ".txt");
            typeHT.Add("application/pdf", ".pdf");
            typeHT.Add("application/vnd.gov.sk.xmldatacontainer+xml", ".xml");
            typeHT.Add("image/png", ".png");
            // The reverse direction keeps only one extension per type, so ASiC-S always maps back
            // to .asics and never to .scs.
            typeHT.Add(MimeTypes.AsicS, ".asics");
            typeHT.Add("application/zip", ".zip");
            typeHT.Add(MimeTypes.AsicE, ".asice");
        }

        /// <summary>
        /// Získanie mimetype z príslušnej prípony
        /// </summary>
        /// <param name="extension">prípona pozostávajúca zo znakov [a-z0-9.]</param>
        /// <returns>MimeType alebo null</returns>
        public static string GetMimeType(string extension)
        {
            // Keys are matched exactly and case-sensitively, so ".PDF" or "pdf" return null. A
            // missing key gives null from the Hashtable indexer.
            if (extHT[extension] != null)
                return (string)extHT[extension];
            return null;
        }


        /// <summary>
        /// Ziskanie z hashtable
        /// </summary>
        /// <param name="mimeType">MimeType</param>
        /// <returns>prípona alebo null</returns>
        public static string GetExtension(string mimeType)
        {
            if (typeHT[mimeType] != null)
            {
                return (string)typeHT[mimeType];
            }
            return null;
        }
    }
}
