/*
 * Holds an ID, a URI, a description and one SignatureInfo. Callers outside this assembly can read
 * them, but only code inside it can set them.
 */
using System;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    public class DataEnvelopeInfo
    {
        private String id = "";
        public String Id
        {
            get { return id; }
            internal set { id = value; }
        }

        private String uri = "";
        public String Uri
        {
            get { return uri; }
            internal set { uri = value; }
        }

        private String description = "";
        public String Description
        {
            get { return description; }
            internal set { description = value; }
        }

        /// <summary>
        /// Unlike the string fields, this starts as null, so readers must check it before use.
        /// </summary>
        private SignatureInfo signature;
        public SignatureInfo SignatureInfo
        {
            get { return signature; }
            internal set { signature = value; }
        }
    }
}
