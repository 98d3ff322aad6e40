/*
 * Holds one S/MIME part: its content type, a DocEncoding tag, a file name and the raw file bytes.
 * All four are set once in the constructor and are exposed through read-only properties.
 */
namespace Lorbenia.Kep.DSigner.Cades.Envelopes.SMIME
{
    public class SMimeObject
    {
        /// <summary>
        /// This is only a tag for how the content is encoded. The class stores it and never
        /// converts FileData itself.
        /// </summary>
        public enum DocEncoding
        {
            Base64 = 0,
            ASCII = 1,
            UTF8 = 2
        }

        private string contentType;
        private DocEncoding encoding;
        private string fileName;
        private byte[] fileData;

        /// <summary>
        /// Stores the arguments exactly as given, with no null checks. FileData returns the same
        /// array reference that was passed in, because no copy is made.
        /// </summary>
        public SMimeObject(string contentType, DocEncoding encoding, string fileName, byte[] fileData)
        {
            this.contentType = contentType;
            this.encoding = encoding;
            this.fileName = fileName;
            this.fileData = fileData;
        }

        public string ContentType
        {
            get
            {
                return this.contentType;
            }
        }

        public DocEncoding Encoding
        {
            get
            {
                return this.encoding;
            }
        }

        public string FileName
        {
            get
            {
                return this.fileName;
            }
        }

        public byte[] FileData
        {
            get
            {
                return this.fileData;
            }
        }
    }
}
