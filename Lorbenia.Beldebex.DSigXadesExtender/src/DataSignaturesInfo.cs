/*
 * Holds identifying strings, a version string and five lists: SignatureInfo objects,
 * DispatchObjectInfo objects, and three lists of strings. Every setter is internal, so values come
 * only from code in this assembly, while outside callers get read access. Strings start empty and
 * lists start null. Each list has a count property that turns a null list into 0, so callers can
 * test for emptiness without a null check. The list getters still return null when unset, so code
 * that indexes them directly must check first.
 */
using System;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    public class DataSignaturesInfo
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

        private String dataSignaturesVersion = "";
        public String DataSignaturesVersion
        {
            get { return dataSignaturesVersion; }
            internal set { dataSignaturesVersion = value; }
        }

        /// <summary>
        /// Returns 0 both when the list was never set and when it is set but empty, so this
        /// property can't tell the two cases apart.
        /// </summary>
        public int SignatureInfoListCount
        {
            get
            {
                if (signatureInfoList != null)
                {
                    return signatureInfoList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// The getter hands out the list reference itself, so a reader can add or remove items
        /// despite the internal setter, and the count property will reflect that.
        /// </summary>
        private List<SignatureInfo> signatureInfoList;
        public List<SignatureInfo> SignatureInfoList
        {
            get { return signatureInfoList; }
            internal set { signatureInfoList = value; }
        }

        public int DispatchObjectInfoListCount
        {
            get
            {
                if (dispatchObjectInfoList != null)
                {
                    return dispatchObjectInfoList.Count;
                }
                return 0;
            }
        }

        private List<DispatchObjectInfo> dispatchObjectInfoList;
        public List<DispatchObjectInfo> DispatchObjectInfoList
        {
            get { return dispatchObjectInfoList; }
            internal set { dispatchObjectInfoList = value; }
        }

        public int ObjectIdListCount
        {
            get
            {
                if (objectIdList != null)
                {
                    return objectIdList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// A plain string list, like the two below it; ObjectIdListCount, SignatureIdListCount and
        /// DataEnvelopeListCount apply the same null-to-0 rule.
        /// </summary>
        private List<String> objectIdList;
        public List<String> ObjectIdList
        {
            get { return objectIdList; }
            internal set { objectIdList = value; }
        }

        public int SignatureIdListCount
        {
            get
            {
                if (signatureIdList != null)
                {
                    return signatureIdList.Count;
                }
                return 0;
            }
        }

        private List<String> signatureIdList;
        public List<String> SignatureIdList
        {
            get { return signatureIdList; }
            internal set { signatureIdList = value; }
        }

        public int DataEnvelopeListCount
        {
            get
            {
                if (dataEnvelopeList != null)
                {
                    return dataEnvelopeList.Count;
                }
                return 0;
            }
        }

        private List<String> dataEnvelopeList;
        public List<String> DataEnvelopeList
        {
            get { return dataEnvelopeList; }
            internal set { dataEnvelopeList = value; }
        }
    }
}
