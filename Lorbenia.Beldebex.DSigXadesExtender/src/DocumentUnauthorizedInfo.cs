/*
 * Holds an ID, a URI and a description plus a list of UnauthorizedObjectInfo entries, all set only
 * by code in this assembly. The strings default to empty and the list to null.
 */
using System;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    public class DocumentUnauthorizedInfo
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
        /// Yields 0 when the list is null, so callers can test for entries without a null check;
        /// the list getter itself may still return null.
        /// </summary>
        public int UnauthorizedObjectInfoListCount
        {
            get
            {
                if (unauthorizedObjectInfoList != null)
                {
                    return unauthorizedObjectInfoList.Count;
                }
                return 0;
            }
        }

        private List<UnauthorizedObjectInfo> unauthorizedObjectInfoList;
        public List<UnauthorizedObjectInfo> UnauthorizedObjectInfoList
        {
            get { return unauthorizedObjectInfoList; }
            internal set { unauthorizedObjectInfoList = value; }
        }
    }
}
