/*
 * Describes one signed object with seven strings, among them an object ID, a separate object
 * identifier, a MIME type, data, an encoding and a version string. It also holds a
 * string-to-string dictionary of parameters, and all setters are internal.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    public class SignedObjectInfo
    {
        private String objectId = "";
        public String ObjectId
        {
            get { return objectId; }
            internal set { objectId = value; }
        }

        private String description = "";
        public String Description
        {
            get { return description; }
            internal set { description = value; }
        }

        /// <summary>
        /// Separate from ObjectId above; the two are stored independently, and nothing here
        /// requires them to match.
        /// </summary>
        private String objectIdentifier = "";
        public String ObjectIdentifier
        {
            get { return objectIdentifier; }
            internal set { objectIdentifier = value; }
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

        private String encoding = "";
        public String Encoding
        {
            get { return encoding; }
            internal set { encoding = value; }
        }

        private String verifDataObjectVersion = "";
        public String VerifDataObjectVersion
        {
            get { return verifDataObjectVersion; }
            internal set { verifDataObjectVersion = value; }
        }

        /// <summary>
        /// Starts null rather than empty and has no count property, so readers must check for null
        /// before a lookup.
        /// </summary>
        private Dictionary<String, String> verifDataObjectParams;
        public Dictionary<String, String> VerifDataObjectParams
        {
            get { return verifDataObjectParams; }
            internal set { verifDataObjectParams = value; }
        }
    }
}
