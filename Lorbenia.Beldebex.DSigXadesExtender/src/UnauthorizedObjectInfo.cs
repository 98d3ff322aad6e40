/*
 * Holds five strings and serves as the element type of DocumentUnauthorizedInfo's list: an ID, a
 * MIME type, an encoding, an identifier and data. Each stays empty until code inside this assembly
 * sets it.
 */
using System;
using System.Text;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    public class UnauthorizedObjectInfo
    {
        private String id = "";
        public String Id
        {
            get { return id; }
            internal set { id = value; }
        }

        private String mimeType = "";
        public String MimeType
        {
            get { return mimeType; }
            internal set { mimeType = value; }
        }

        private String encoding = "";
        public String Encoding
        {
            get { return encoding; }
            internal set { encoding = value; }
        }

        /// <summary>
        /// Identifier is kept apart from Id; the class sets no rule between them, and both may hold
        /// any string, including an empty one.
        /// </summary>
        private String identifier = "";
        public String Identifier
        {
            get { return identifier; }
            internal set { identifier = value; }
        }

        private String data = "";
        public String Data
        {
            get { return data; }
            internal set { data = value; }
        }
    }
}
