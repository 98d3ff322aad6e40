/*
 * Holds one signature policy as read from configuration: its identifier, the expected policy
 * digest per digest algorithm, optional qualifier info, a signing period, signer algorithm
 * constraints and a default digest algorithm. ConfigReader builds these objects. Every value is
 * fixed at construction except AlgAndLength.MinKeyLength, which has a setter.
 * CheckAlgorithmConstraints decides whether a signer's algorithm, optionally with its key length,
 * is allowed. The nested SigPolicyQualifierInfo reads its values from the XML node given to it,
 * and SPUserNotice carries the notice texts found there.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics.CodeAnalysis;

namespace Lorbenia.Kep.DSigner.Cades.Utils
{
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "Lorbenia.Kep.DSigner.Cades.Utils.SignaturePolicy.ExplicitText", Justification = "Calling method woult hide the value.")]
    [SuppressMessageAttribute("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "Lorbenia.Kep.DSigner.Cades.Utils.SignaturePolicy.NoticeReferenceNoticeNumbers", Justification = "Calling method woult hide the value.")]
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "Lorbenia.Kep.DSigner.Cades.Utils.SignaturePolicy.NoticeReferenceOrganization", Justification = "Calling method woult hide the value.")]
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "Lorbenia.Kep.DSigner.Cades.Utils.SignaturePolicy.SigPolicyQualifierInfo", Justification = "Calling method woult hide the value.")]
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "Lorbenia.Kep.DSigner.Cades.Utils.SignaturePolicy.SignaturePolicyDigestValues", Justification = "Calling method woult hide the value.")]

    class SignaturePolicy
    {

        /// <summary>
        /// The empty default is always overwritten by the constructor, and it can become null, as
        /// it does for ConfigReader's fallback policy.
        /// </summary>
        string signaturePolicyIdentifier = "";        
        /// <summary>
        /// Maps a digest algorithm identifier, exactly as written in the config, to the expected
        /// policy digest bytes.
        /// </summary>
        Dictionary<string, byte[]> spDigestValues;
        SigPolicyQualifierInfo sigPolicyQualifierInfo;
        DateTime spNotBefore;
        DateTime spNotAfter;
        /// <summary>
        /// Maps an algorithm name to its constraint. An empty dictionary places no restriction on
        /// the signer.
        /// </summary>
        Dictionary<string, AlgAndLength> signerAlgorithmConstraints;
        string defaultDigestAlg = "";


        /// <summary>
        /// Keeps the dictionaries passed in by reference rather than copying them. The qualifier
        /// node is parsed only when it is non-null, otherwise SigPolQualifierInfo stays null.
        /// </summary>
        public SignaturePolicy(string signaturePolicyIdentifier, Dictionary<string, byte[]> spDigestValues, XmlNode sigPolicyQualifierInfo, DateTime spNotBefore, DateTime spNotAfter, Dictionary<string, AlgAndLength> signerAlgorithmConstraints, string defaultDigestAlg)
        {
            this.signaturePolicyIdentifier = signaturePolicyIdentifier;            
            this.spDigestValues = spDigestValues;            
            if (sigPolicyQualifierInfo != null)
            {
                this.sigPolicyQualifierInfo = new SigPolicyQualifierInfo(sigPolicyQualifierInfo);
            }            
            this.spNotBefore = spNotBefore;
            this.spNotAfter = spNotAfter;
            this.signerAlgorithmConstraints = signerAlgorithmConstraints;
            this.defaultDigestAlg = defaultDigestAlg;
        }

        public string SignaturePolicyIdentifier
        {
            get { return signaturePolicyIdentifier; }
        }        

        

        public Dictionary<string, byte[]> SignaturePolicyDigestValues
        {
            get { return spDigestValues; }
        }

        public SigPolicyQualifierInfo SigPolQualifierInfo
        {
            get { return sigPolicyQualifierInfo; }
        }

        public DateTime SpNotBefore
        {
            get { return spNotBefore; }
        }

        public DateTime SpNotAfter
        {
            get { return spNotAfter; }
        }

        public string DefaultDigestAlg
        {
            get { return defaultDigestAlg; }
        }

       

        /// <summary>
        /// A key length of -1 means no length is known, so only the algorithm's presence is
        /// checked.
        /// </summary>
        public bool CheckAlgorithmConstraints(String algorithm)
        {
            return CheckAlgorithmConstraints(algorithm, -1);
        }

        /// <summary>
        /// Rules are applied in order. An empty table allows everything. When keyLength is -1, the
        /// algorithm only has to be listed. Otherwise it must be listed and meet its minimum
        /// length. With RSA at a 2048 minimum, ("RSA", 1024) gives false, ("RSA", 2048) gives true,
        /// ("RSA", -1) gives true and ("EC", 256) gives false. Name matching is case-sensitive.
        /// </summary>
        public bool CheckAlgorithmConstraints(String algorithm, int keyLength)
        {
            if (signerAlgorithmConstraints.Count == 0)
            {
                return true;
            }
            if (keyLength == -1)
            {
                return signerAlgorithmConstraints.ContainsKey(algorithm);
            }
            else
            {
                if (signerAlgorithmConstraints.ContainsKey(algorithm))
                {
                    // A constraint without a minimum length has a null MinKeyLength and
                    // accepts any key length.
                    return signerAlgorithmConstraints[algorithm].MinKeyLength == null || signerAlgorithmConstraints[algorithm].MinKeyLength <= keyLength;
                }
                else
                {
                    return false;
                }
            }            
        }



        /// <summary>
        /// Reads the optional SPuri and SPUserNotice children of the given node. Both properties
        /// stay null when their element is absent.
        /// </summary>
        internal class SigPolicyQualifierInfo
        {
            string spUri;
            SPUserNotice spUserNotice;

            [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "spUri", Justification = "This is not URI but XML notification.")]
            public SigPolicyQualifierInfo(XmlNode sigPolicyQualifierInfoNode)
            {
                if (sigPolicyQualifierInfoNode != null)
                {

                    if (sigPolicyQualifierInfoNode.SelectSingleNode("SPuri") != null)
                    {
                        this.spUri = sigPolicyQualifierInfoNode.SelectSingleNode("SPuri").InnerText;
                    }

                    if (sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice") != null)
                    {
                        string organization = null;
                        string noticeNumbers = null;
                        // Organization and notice numbers stay null when there is no
                        // NoticeReference. When a NoticeReference is present, any missing child
                        // becomes an empty string.
                        if (sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/NoticeReference") != null)
                        {
                            organization = sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/NoticeReference/Organization") == null ? "" : sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/NoticeReference/Organization").InnerText;
                            noticeNumbers = sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/NoticeReference/NoticeNumbers") == null ? "" : sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/NoticeReference/NoticeNumbers").InnerText;
                        }
                        // explicitText is never null at this point, so a notice is created
                        // whenever SPUserNotice exists. Its organization and numbers are null if
                        // NoticeReference was missing.
                        string explicitText = sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/ExplicitText") == null ? "" : sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/ExplicitText").InnerText;

                        if ((organization != null && noticeNumbers != null) || explicitText != null)
                        {
                            this.spUserNotice = new SPUserNotice(organization, noticeNumbers, explicitText);
                        }

                    }

                }
            }

            [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is not URI but XML notification.")]
            public string SpUri
            {
                get { return spUri; }
            }

            public SPUserNotice SpUserNotice
            {
                get { return spUserNotice; }
            }


            /// <summary>
            /// Holds the three notice strings as given. The empty defaults are always overwritten
            /// by the constructor, which may store null.
            /// </summary>
            internal class SPUserNotice
            {
                string noticeReferenceOrganization = "";
                string noticeReferenceNoticeNumbers = "";
                string explicitText = "";

                public SPUserNotice(string noticeReferenceOrganization, string noticeReferenceNoticeNumbers, string explicitText)
                {
                    this.noticeReferenceOrganization = noticeReferenceOrganization;
                    this.noticeReferenceNoticeNumbers = noticeReferenceNoticeNumbers;
                    this.explicitText = explicitText;
                }

                public string NoticeReferenceOrganization
                {
                    get { return noticeReferenceOrganization; }
                }
                public string NoticeReferenceNoticeNumbers
                {
                    get { return noticeReferenceNoticeNumbers; }
                }
                public string ExplicitText
                {
                    get { return explicitText; }
                }
            }
        }

        /// <summary>
        /// A single signer algorithm constraint. A null MinKeyLength means no minimum key length.
        /// The policy's dictionary holds this same object, so setting MinKeyLength changes later
        /// CheckAlgorithmConstraints results for that policy.
        /// </summary>
        internal class AlgAndLength
        {
            string algorithm;
            int? minKeyLength;

            public string Algorithm
            {
                get { return algorithm; }                
            }

            public int? MinKeyLength
            {
                get { return minKeyLength; }
                set { minKeyLength = value; }
            }

            public AlgAndLength(string algorithm)
            {
                this.algorithm = algorithm;
                this.minKeyLength = null;
            }

            public AlgAndLength(string algorithm, int minKeyLength)
            {                
                this.algorithm = algorithm;
                this.minKeyLength = minKeyLength;
            }
        }
     

    }

  

}
