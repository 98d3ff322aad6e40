/*
 * Describes one signature with an ID, a list of SignedObjectInfo entries, a certificate string, a
 * version string and a list of ProductInfo entries. Outside this assembly all of them are
 * read-only.
 */
using System;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    public class SignatureInfo
    {
        private String signatureId = "";
        public String SignatureId
        {
            get { return signatureId; }
            internal set { signatureId = value; }
        }

        /// <summary>
        /// Returns 0 when the list is null, like the other count properties in these classes.
        /// </summary>
        public int SignedObjectInfoListCount
        {
            get
            {
                if (signedObjectInfoList != null)
                {
                    return signedObjectInfoList.Count;
                }
                return 0;
            }
        }

        private List<SignedObjectInfo> signedObjectInfoList;
        public List<SignedObjectInfo> SignedObjectInfoList
        {
            get { return signedObjectInfoList; }
            internal set { signedObjectInfoList = value; }
        }

        private String x509CertificateDataBase64 = "";
        public String X509CertificateDataBase64
        {
            get { return x509CertificateDataBase64; }
            internal set { x509CertificateDataBase64 = value; }
        }

        private String signatureVersion = "";
        public String SignatureVersion
        {
            get { return signatureVersion; }
            internal set { signatureVersion = value; }
        }

        /// <summary>
        /// Unlike SignedObjectInfoList, this list has no count property, so callers must null-check
        /// it themselves; it is null until set.
        /// </summary>
        private List<ProductInfo> productInfos;
        public List<ProductInfo> ProductInfos
        {
            get { return productInfos; }
            internal set { productInfos = value; }
        }
    }
}
