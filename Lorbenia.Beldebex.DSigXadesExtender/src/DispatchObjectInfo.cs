/*
 * Holds four strings, an object ID, a MIME type, data and an encoding, all empty by default and
 * settable only within this assembly.
 */
using System;
using System.Text;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    public class DispatchObjectInfo
    {
        private String objectId = "";
        public String ObjectId
        {
            get { return objectId; }
            internal set { objectId = value; }
        }

        private String mimeType = "";
        public String MimeType
        {
            get { return mimeType; }
            internal set { mimeType = value; }
        }

        private String data = "";
        public String Data
        {
            get { return data; }
            internal set { data = value; }
        }

        /// <summary>
        /// Kept as free text; nothing here checks it against Data or converts Data with it.
        /// </summary>
        private String encoding = "";
        public String Encoding
        {
            get { return encoding; }
            internal set { encoding = value; }
        }
    }
}
