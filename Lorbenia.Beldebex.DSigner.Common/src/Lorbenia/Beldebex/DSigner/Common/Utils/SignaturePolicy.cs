/*
 * Holds the settings of one signature policy and checks algorithms and key lengths against its
 * limits. The constructor stores every value as given, without copying or validation, and the
 * read-only properties return those same references. CheckAlgorithmConstraints tests against the
 * signer limits and CheckEeCertAlgorithmConstraints against the end-entity certificate limits.
 * Both follow the same rules: an empty or null limit table allows everything, key length -1 asks
 * only whether the algorithm is listed, and any other length is compared with that algorithm's
 * optional minimum.
 */
using System;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    public class SignaturePolicy
    {
        private string signaturePolicyIdentifier = string.Empty;
        /// <summary>
        /// Maps a key to a digest value; this class only stores the map and never reads it.
        /// </summary>
        private Dictionary<string, string> signaturePolicyDigestValues;
        private DateTime signaturePolicyNotBefore;
        private DateTime signaturePolicyNotAfter;
        private string signaturePolicyUrl = string.Empty;
        /// <summary>
        /// Defaults to true, but the constructor always overwrites it.
        /// </summary>
        private bool signaturePolicySigningTime = true;
        private Dictionary<string, AlgAndLength> spSignerAlgorithmConstraints;
        /// <summary>
        /// Used only by CheckEeCertAlgorithmConstraints; no property exposes it.
        /// </summary>
        private Dictionary<string, AlgAndLength> spEeCertAlgorithmConstraints;
        private string signaturePolicyDefaultDigestAlg = string.Empty;

        public SignaturePolicy(string signaturePolicyIdentifier,
                               Dictionary<string, string> signaturePolicyDigestValues,
                               DateTime signaturePolicyNotBefore, DateTime signaturePolicyNotAfter,
                               string signaturePolicyUrl, bool signaturePolicySigningTime,
                               Dictionary<string, AlgAndLength> spSignerAlgorithmConstraints,
                               Dictionary<string, AlgAndLength> spEeCertAlgorithmConstraints,
                               string signaturePolicyDefaultDigestAlg)
        {
            this.signaturePolicyIdentifier = signaturePolicyIdentifier;
            this.signaturePolicyDigestValues = signaturePolicyDigestValues;
            this.signaturePolicyNotBefore = signaturePolicyNotBefore;
            this.signaturePolicyNotAfter = signaturePolicyNotAfter;
            this.signaturePolicyUrl = signaturePolicyUrl;
            this.signaturePolicySigningTime = signaturePolicySigningTime;
            this.spSignerAlgorithmConstraints = spSignerAlgorithmConstraints;
            this.spEeCertAlgorithmConstraints = spEeCertAlgorithmConstraints;
            this.signaturePolicyDefaultDigestAlg = signaturePolicyDefaultDigestAlg;
        }

        public string SignaturePolicyIdentifier => signaturePolicyIdentifier;

        public Dictionary<string, string> SignaturePolicyDigestValues => signaturePolicyDigestValues;

        public DateTime SignaturePolicyNotBefore => signaturePolicyNotBefore;

        public DateTime SignaturePolicyNotAfter => signaturePolicyNotAfter;

        public string SignaturePolicyUrl => signaturePolicyUrl;

        public bool SignaturePolicySigningTime => signaturePolicySigningTime;

        public Dictionary<string, AlgAndLength> SpSignerAlgorithmConstraints => spSignerAlgorithmConstraints;

        public string SignaturePolicyDefaultDigestAlg => signaturePolicyDefaultDigestAlg;

        public bool CheckAlgorithmConstraints(string algorithm)
        {
            // Passing -1 makes the check test only whether the algorithm is listed, with no
            // key-length comparison.
            return CheckAlgorithmConstraints(algorithm, -1);
        }

        public bool CheckAlgorithmConstraints(string algorithm, int keyLength)
        {
            // With no signer limits at all, every algorithm passes, even one that is not named.
            if ((spSignerAlgorithmConstraints == null) || (spSignerAlgorithmConstraints.Count == 0))
                return true;

            // Once limits exist, a null algorithm makes ContainsKey throw ArgumentNullException.
            // The lookup uses the dictionary key, not AlgAndLength.Algorithm, so the two can
            // differ without effect here.
            if (keyLength == -1)
                return spSignerAlgorithmConstraints.ContainsKey(algorithm);
            else
            {
                // Example with limits {"RSA": minimum 2048}: ("RSA", 4096) gives true, ("RSA",
                // 1024) gives false and ("ECDSA", 256) gives false because the algorithm is not
                // listed.
                if (spSignerAlgorithmConstraints.ContainsKey(algorithm))
                {
                    // An algorithm listed without a minimum (null MinKeyLength) accepts any key
                    // length. Example:
                    // minimum 2048 accepts 2048 and 4096 but rejects 1024.
                    return spSignerAlgorithmConstraints[algorithm].MinKeyLength == null
                        || spSignerAlgorithmConstraints[algorithm].MinKeyLength <= keyLength;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Has no one-argument overload; pass -1 as keyLength for a check that only tests whether
        /// the algorithm is listed. An empty or null table allows everything.
        /// </summary>
        public bool CheckEeCertAlgorithmConstraints(string algorithm, int keyLength)
        {
            if ((spEeCertAlgorithmConstraints == null) || (spEeCertAlgorithmConstraints.Count == 0))
                return true;

            if (keyLength == -1)
                return spEeCertAlgorithmConstraints.ContainsKey(algorithm);
            else
            {
                if (spEeCertAlgorithmConstraints.ContainsKey(algorithm))
                {
                    return spEeCertAlgorithmConstraints[algorithm].MinKeyLength == null
                        || spEeCertAlgorithmConstraints[algorithm].MinKeyLength <= keyLength;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// One limit entry. A null MinKeyLength means any key length is accepted.
        /// </summary>
        public class AlgAndLength
        {
            private string algorithm;
            private int? minKeyLength;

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

            public string Algorithm => algorithm;

            public int? MinKeyLength
            {
                get { return minKeyLength; }
                set { minKeyLength = value; }
            }
        }
    }
}
