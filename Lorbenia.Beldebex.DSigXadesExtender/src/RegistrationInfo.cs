/*
 * Holds an ID, a URI, a description, two identifier strings and a list of DocumentInfo entries,
 * all read-only from outside this assembly. Strings start empty; the list starts null and is
 * reported through DocumentInfoListCount, which maps null to 0.
 */
using System;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    public class RegistrationInfo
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
        /// The external and business identifiers are separate fields with no checked link between
        /// them; either can stay empty while the other is set.
        /// </summary>
        private String externalIdentifier = "";
        public String ExternalIdentifier
        {
            get { return externalIdentifier; }
            internal set { externalIdentifier = value; }
        }

        private String businessIdentifier = "";
        public String BusinessIdentifier
        {
            get { return businessIdentifier; }
            internal set { businessIdentifier = value; }
        }

        public int DocumentInfoListCount
        {
            get
            {
                if (documentInfoList != null)
                {
                    return documentInfoList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Each DocumentInfo in this list has its own DocumentType, which defaults to -1.
        /// </summary>
        private List<DocumentInfo> documentInfoList;
        public List<DocumentInfo> DocumentInfoList
        {
            get { return documentInfoList; }
            internal set { documentInfoList = value; }
        }
    }
}
