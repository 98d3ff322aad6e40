/*
 * Holds an already-parsed signature policy: its identifier, digest values keyed by string,
 * optional qualifier info, a validity window, the signer algorithms it allows, and a default
 * digest algorithm. CheckAlgorithmConstraints tests an algorithm name, and optionally a key
 * length, against the allowed set, and an empty set allows everything. SigPolicyQualifierInfo
 * reads SPuri and SPUserNotice children from an XML node, and AlgAndLength pairs an algorithm with
 * an optional minimum key length.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using System.Xml.XPath;

namespace Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Utils
{
  class SignaturePolicy
  {
    private string signaturePolicyIdentifier = "";
    private Dictionary<string, byte[]> spDigestValues;
    private SigPolicyQualifierInfo sigPolicyQualifierInfo;
    private DateTime spNotBefore;
    private DateTime spNotAfter;
    private Dictionary<string, AlgAndLength> signerAlgorithmConstraints;
    private string defaultDigestAlg = "";

    /// <summary>
    /// signerAlgorithmConstraints must not be null, since CheckAlgorithmConstraints reads its
    /// Count. A null qualifier node leaves SigPolQualifierInfo null.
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
      get { return this.spDigestValues; }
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

    public bool CheckAlgorithmConstraints(string algorithm)
    {
      // -1 is the marker for "check the algorithm only".
      return this.CheckAlgorithmConstraints(algorithm, -1);
    }

    /// <summary>
    /// Example with constraints {"rsa": min 2048}: ("rsa", -1) gives true whatever the minimum,
    /// ("rsa", 1024) gives false, and ("ecdsa", 256) gives false. The algorithm must match a
    /// dictionary key under the dictionary's own comparer.
    /// </summary>
    public bool CheckAlgorithmConstraints(string algorithm, int keyLength)
    {
      if (signerAlgorithmConstraints.Count == 0) return true; // nenasli sa pravidla pre constrains

      if (keyLength == -1) // kontrolujem len algoritmus
      {
        return signerAlgorithmConstraints.ContainsKey(algorithm);        
      }
      else // kontrolujem algoritmus a dlzku
      {
        if (signerAlgorithmConstraints.ContainsKey(algorithm))
        {
          // When MinKeyLength is null there is no minimum, so any key length passes for that
          // algorithm. For example, min 2048 with key 1024 gives false,
          // and with key 2048 gives true.
          int? minKeyLength = signerAlgorithmConstraints[algorithm].MinKeyLength;
          return !minKeyLength.HasValue || minKeyLength.Value <= keyLength;
        }
        else
        {
          return false; // algoritmus nenajdeny
        }
      }      
    }

    internal class SigPolicyQualifierInfo
    {
      private string spUri;
      private SPUserNotice spUserNotice;

      public SigPolicyQualifierInfo(XmlNode sigPolicyQualifierInfoNode)
      {
        if (sigPolicyQualifierInfoNode != null)
        {
          // When SPuri is absent, SpUri stays null.
          if (sigPolicyQualifierInfoNode.SelectSingleNode("SPuri") != null)
          {
            this.spUri = sigPolicyQualifierInfoNode.SelectSingleNode("SPuri").InnerText;
          }
          
          if (sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice") != null)
          {
            string noticeReferenceOrganization = null;
            string noticeReferenceNoticeNumbers = null;
            // Without a NoticeReference, organization and notice numbers stay null; with one, a
            // missing child becomes an empty string.
            if (sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/NoticeReference") != null)
            {
              noticeReferenceOrganization = sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/NoticeReference/Organization") == null ? "" : sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/NoticeReference/Organization").InnerText;
              noticeReferenceNoticeNumbers = sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/NoticeReference/NoticeNumbers") == null ? "" : sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/NoticeReference/NoticeNumbers").InnerText;
            }
            
            string explicitText = sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/ExplicitText") == null ? "" : sigPolicyQualifierInfoNode.SelectSingleNode("SPUserNotice/ExplicitText").InnerText;

            // explicitText is never null at this point, so the condition holds and a notice object
            // is built whenever an SPUserNotice element exists.
            if (((noticeReferenceOrganization != null && noticeReferenceNoticeNumbers != null) || (explicitText != null)))
            {
              this.spUserNotice = new SPUserNotice(noticeReferenceOrganization, noticeReferenceNoticeNumbers, explicitText);
            }
          }
        }
      }

      public string SpUri
      {
        get { return spUri; }
      }

      public SPUserNotice SpUserNotice
      {
        get { return spUserNotice; }
      }

      internal class SPUserNotice
      {
        /// <summary>
        /// The "" initializers are overwritten by the constructor, which may store null for the two
        /// reference fields.
        /// </summary>
        private string noticeReferenceOrganization = "";
        private string noticeReferenceNoticeNumbers = "";
        private string explicitText = "";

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

    internal class AlgAndLength
    {
      private string algorithm;
      private int? minKeyLength;

      public string Algorithm
      {
        get { return algorithm; }
      }

      /// <summary>
      /// Null means no minimum length. The value can also be changed after construction through
      /// this setter.
      /// </summary>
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
