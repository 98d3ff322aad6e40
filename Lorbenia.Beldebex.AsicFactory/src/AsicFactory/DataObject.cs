using System;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Lorbenia.Beldebex.AsicFactory.Utils;

namespace Lorbenia.Beldebex.AsicFactory
{
    /// <summary>
    /// Tartalmazza az ASiC objektumhoz tartozó további adatobjektumot.
    /// </summary>
    public class DataObject
    {
        private string contentType;         // Mime type
        private string fileName;            // Fájl név
        private byte[] fileData;            // Hozzárendelt fájl enkódolatlan adatai

        /// <summary>
        /// The name is a lowercase GUID plus an extension chosen from the content type, so two
        /// objects created with the same data still get different file names.
        /// </summary>
        public DataObject(string contentType, byte[] fileData)
        {
            this.contentType = contentType;
            fileName = Tools.NormalizeUri(Guid.NewGuid().ToString().ToLower() + FileExtensions.GetExtension(contentType), true);
            this.fileData = fileData;
        }

        /// <summary>
        /// ASiC objektumhoz hozzárendelt fájl tárolásához adatobjektum előállítása.
        /// </summary>
        /// <param name="contentType">Data-ban megadott adat content_type-ja.</param>
        /// <param name="fileName">Tárolt fájl neve.</param>
        /// <param name="fileData">Data-ban megadott, fájlként tárolt, adat.</param>
        public DataObject(string contentType, string fileName, byte[] fileData)
        {
            this.contentType = contentType;
            this.fileName = Tools.NormalizeUri(fileName, true);
            this.fileData = fileData;
        }

        /// <summary>
        /// Az ASiC objektumhoz hozzárendelt Mime típus.
        /// </summary>
        public string ContentType
        {
            get { return contentType; }
        }

        /// <summary>
        /// Az ASiC objektumhoz hozzárendelt dokumentum neve.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
        }

        /// <summary>
        /// ASiC objektumhoz hozzárendelt fájl enkódolatlan adatai.
        /// </summary>
        public byte[] FileData
        {
            get { return fileData; }
        }
    }
}
