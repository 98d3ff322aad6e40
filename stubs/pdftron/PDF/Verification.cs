// Stand-in for pdftron.PDF.VerificationOptions, VerificationResult, TrustVerificationResult and
// DisallowedChange of the pdftron PDF SDK (not served): checking a signed field of a saved
// document. The CMS in /Contents is checked against the bytes /ByteRange covers (SignedCms);
// trust is checked against the certificates the options name; no online revocation checks.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using PdfSharp.Pdf;
using pdftron.Crypto;
using X509Certificate = pdftron.Crypto.X509Certificate;

namespace pdftron.PDF
{
    public class VerificationOptions
    {
        public enum SignatureVerificationSecurityLevel
        {
            e_compatibility_and_archiving,
            e_maximum
        }

        public enum TimeMode
        {
            e_signing,
            e_timestamp,
            e_current
        }

        internal readonly List<X509Certificate2> Trusted = new List<X509Certificate2>();
        internal bool DigestVerification = true;
        internal bool TrustVerification = true;

        /// <summary>
        /// The level is ignored in this stub, unlike PDFNet, where it decides which algorithms
        /// count as secure enough.
        /// </summary>
        public VerificationOptions(SignatureVerificationSecurityLevel in_level) { }

        public void AddTrustedCertificate(byte[] in_certificate_buf)
        {
            Trusted.Add(new X509Certificate2(in_certificate_buf));
        }

        public void EnableDigestVerification(bool in_on_or_off)
        {
            DigestVerification = in_on_or_off;
        }

        public void EnableTrustVerification(bool in_on_or_off)
        {
            TrustVerification = in_on_or_off;
        }

        /// <summary>
        /// Modification checking cannot be turned on in this stub; PDFNet checks changes made after
        /// signing.
        /// </summary>
        public void EnableModificationVerification(bool in_on_or_off) { }

        /// <summary>
        /// This and the next two do nothing in this stub, unlike PDFNet, which fetches CRLs or OCSP
        /// responses when enabled.
        /// </summary>
        public void EnableOnlineCRLRevocationChecking(bool in_on_or_off) { }

        public void EnableOnlineOCSPRevocationChecking(bool in_on_or_off) { }

        public void EnableOnlineRevocationChecking(bool in_on_or_off) { }
    }

    public class DisallowedChange
    {
        private readonly string type;
        private readonly int objNum;

        internal DisallowedChange(string type, int objNum)
        {
            this.type = type;
            this.objNum = objNum;
        }

        public string GetTypeAsString()
        {
            return type;
        }

        public int GetObjNum()
        {
            return objNum;
        }
    }

    public class TrustVerificationResult
    {
        private readonly bool successful;
        private readonly string result;
        private readonly long time;
        private readonly X509Certificate[] path;

        internal TrustVerificationResult(bool successful, string result, long time, X509Certificate[] path)
        {
            this.successful = successful;
            this.result = result;
            this.time = time;
            this.path = path;
        }

        public bool WasSuccessful()
        {
            return successful;
        }

        public string GetResultString()
        {
            return result;
        }

        public long GetTimeOfTrustVerification()
        {
            return time;
        }

        public VerificationOptions.TimeMode GetTimeOfTrustVerificationEnum()
        {
            // Always e_current in this stub; PDFNet reports which time the trust check used.
            return VerificationOptions.TimeMode.e_current;
        }

        public X509Certificate[] GetCertPath()
        {
            return path;
        }
    }

    public class VerificationResult
    {
        internal bool Status;
        internal DigestAlgorithm.Type Digest = DigestAlgorithm.Type.e_unknown_digest_algorithm;
        internal string DocumentStatus = "e_no_error";
        internal string DigestStatus = "e_digest_unverifiable";
        internal string TrustStatus = "e_trust_unverifiable";
        internal TrustVerificationResult Trust;
        internal List<string> Unsupported = new List<string>();

        public bool GetVerificationStatus()
        {
            return Status;
        }

        public DigestAlgorithm.Type GetDigestAlgorithm()
        {
            return Digest;
        }

        public string GetDocumentStatusAsString()
        {
            return DocumentStatus;
        }

        public string GetDigestStatusAsString()
        {
            return DigestStatus;
        }

        public string GetTrustStatusAsString()
        {
            return TrustStatus;
        }

        public string GetPermissionsStatusAsString()
        {
            // Always unmodified in this stub; PDFNet checks later revisions against the signer's
            // permissions.
            return "e_unmodified";
        }

        public DisallowedChange[] GetDisallowedChanges()
        {
            // Always empty in this stub, unlike PDFNet.
            return new DisallowedChange[0];
        }

        public bool HasTrustVerificationResult()
        {
            return Trust != null;
        }

        public TrustVerificationResult GetTrustVerificationResult()
        {
            return Trust;
        }

        public string[] GetUnsupportedFeatures()
        {
            return Unsupported.ToArray();
        }
    }

    internal static class SignatureVerifier
    {
        internal static VerificationResult Verify(PDFDoc owner, PdfDictionary field, VerificationOptions opts)
        {
            VerificationResult r = new VerificationResult();
            PdfDictionary v = PdfUtil.GetDict(field, "V");
            PdfArray range = PdfUtil.GetArray(v, "ByteRange");
            PdfString contents = v == null ? null : PdfUtil.Deref(v.Elements["/Contents"]) as PdfString;
            byte[] file = owner.Original;
            if (range == null || contents == null || file == null || range.Elements.Count != 4)
            {
                r.DocumentStatus = "e_unsigned";
                return r;
            }

            long[] br = new long[4];
            for (int i = 0; i < 4; i++)
            {
                br[i] = (long)PdfUtil.Number(range.Elements[i]);
            }
            if (br[0] != 0 || br[1] + br[3] > file.Length || br[2] + br[3] > file.Length)
            {
                r.DocumentStatus = "e_bad_byteranges";
                return r;
            }
            byte[] signed = new byte[br[1] + br[3]];
            Buffer.BlockCopy(file, 0, signed, 0, (int)br[1]);
            Buffer.BlockCopy(file, (int)br[2], signed, (int)br[1], (int)br[3]);

            try
            {
                // The hex string between the two signed ranges, read from the file itself.
                string hex = PdfUtil.Latin1.GetString(file, (int)br[1], (int)(br[2] - br[1])).Trim().TrimStart('<').TrimEnd('>');
                byte[] cms = new byte[hex.Length / 2];
                for (int i = 0; i < cms.Length; i++)
                {
                    cms[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
                }
                SignedCms signedCms = new SignedCms(new ContentInfo(signed), true);
                signedCms.Decode(trimDer(cms));
                SignerInfo signer = signedCms.SignerInfos[0];
                r.Digest = DigestAlgorithm.FromOid(signer.DigestAlgorithm.Value);
                if (opts.DigestVerification)
                {
                    signedCms.CheckSignature(true);
                    r.DigestStatus = "e_digest_verified";
                }
                r.Status = true;

                if (opts.TrustVerification && signer.Certificate != null)
                {
                    X509Chain chain = new X509Chain();
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                    chain.ChainPolicy.ExtraStore.AddRange(signedCms.Certificates);
                    chain.ChainPolicy.ExtraStore.AddRange(opts.Trusted.ToArray());
                    chain.Build(signer.Certificate);
                    bool trusted = false;
                    List<X509Certificate> path = new List<X509Certificate>();
                    foreach (X509ChainElement e in chain.ChainElements)
                    {
                        path.Add(new X509Certificate(e.Certificate));
                        foreach (X509Certificate2 t in opts.Trusted)
                        {
                            trusted |= t.Thumbprint == e.Certificate.Thumbprint;
                        }
                    }
                    r.TrustStatus = trusted ? "e_trust_verified" : "e_untrusted";
                    r.Trust = new TrustVerificationResult(trusted, trusted ? "Trust verified." : "No trusted certificate in the path.",
                        (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds, path.ToArray());
                }
            }
            catch (CryptographicException e)
            {
                r.Status = false;
                r.DigestStatus = "e_digest_invalid";
                r.Unsupported.Add(e.Message);
            }
            return r;
        }

        /// <summary>The encoded CMS without the zero padding of the /Contents placeholder.</summary>
        private static byte[] trimDer(byte[] data)
        {
            int total = Math.Min(data.Length, tlvLength(data, 0, 0));
            byte[] result = new byte[total];
            Buffer.BlockCopy(data, 0, result, 0, total);
            return result;
        }

        /// <summary>Length of the BER element at offset (definite or indefinite length).</summary>
        private static int tlvLength(byte[] d, int offset, int depth)
        {
            int p = offset;
            if (depth > 64 || p + 2 > d.Length)
            {
                return d.Length - offset;
            }
            if ((d[p++] & 0x1F) == 0x1F)
            {
                while (p < d.Length && (d[p++] & 0x80) != 0) { }
            }
            int len = d[p++];
            if (len == 0x80)
            {
                // Indefinite length: elements up to the end-of-contents octets.
                while (p + 1 < d.Length && !(d[p] == 0 && d[p + 1] == 0))
                {
                    p += tlvLength(d, p, depth + 1);
                }
                return p + 2 - offset;
            }
            if ((len & 0x80) != 0)
            {
                int n = len & 0x7F;
                len = 0;
                for (int i = 0; i < n && p < d.Length; i++)
                {
                    len = (len << 8) | d[p++];
                }
            }
            return p + len - offset;
        }
    }
}
