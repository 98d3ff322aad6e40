// Test helper: a signature policy entered as the README's signing set-up enters a deployment's one, with the same
// entries, into those of its files that are in the given folder: 050's DSigner.Xades.config, 021's
// DBulkSignerXades.config, 031's SignaturePolicies.xml, with an OID 050's DSigner.Cades.config, and the
// PodpisovaPolitika of the bulk signer's formats in DBulkSigner.parameters.xml. The policy document is "test policy".
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Lorbenia.Tests
{
    public static class DeploymentPolicy
    {
        /// <summary>
        /// S and R are the XML signature algorithm URIs for SHA-256 and RSA-SHA256; O is the
        /// SHA-256 OID, used only in the CAdES entry.
        /// </summary>
        const string S = "http://www.w3.org/2001/04/xmlenc#sha256", R = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256", O = "2.16.840.1.101.3.4.2.1";
        const string From = "2000-01-01T00:00:00Z", To = "2100-01-01T00:00:00Z";
        /// <summary>
        /// One digest of "test policy" for every file, so all entries point at the same policy
        /// document.
        /// </summary>
        static readonly string Hash = Convert.ToBase64String(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("test policy")));

        public static void Enter(string folder, string id, string oid = null)
        {
            string xades = "<SignaturePolicy><Identifier>" + id + "</Identifier><SigPolicyHash><DigestMethod Algorithm=\"" + S + "\" /><DigestValue>" + Hash +
                "</DigestValue></SigPolicyHash><NotBefore>" + From + "</NotBefore><NotAfter>" + To + "</NotAfter><SigningTimeMandatory>1</SigningTimeMandatory>" +
                "<SignerAlgorithmConstraints><AlgAndLength><Algorithm>" + S + "</Algorithm></AlgAndLength><AlgAndLength><Algorithm>" + R +
                "</Algorithm><MinKeyLength>2048</MinKeyLength></AlgAndLength></SignerAlgorithmConstraints><DefaultDigestAlg>" + S + "</DefaultDigestAlg></SignaturePolicy>";
            Put(Path.Combine(folder, "DSigner.Xades.config"), xades);
            Put(Path.Combine(folder, "DBulkSignerXades.config"), xades);
            Put(Path.Combine(folder, "SignaturePolicies.xml"), "<SignaturePolicy><SignaturePolicyIdentifier>" + id + "</SignaturePolicyIdentifier><SignaturePolicyQualifier>" +
                "<DigestMethod Algorithm=\"" + S + "\" /><DigestValue>" + Hash + "</DigestValue></SignaturePolicyQualifier><DigestAlgAndLengthAcceptable><DigestMethod>" + S +
                "</DigestMethod></DigestAlgAndLengthAcceptable><DigestAlgAndLengthAcceptable><DigestMethod>" + R + "</DigestMethod><DigestLength>2048</DigestLength>" +
                "</DigestAlgAndLengthAcceptable><NotBefore>" + From + "</NotBefore><NotAfter>" + To + "</NotAfter><Url>http://127.0.0.1/policy</Url>" +
                "<SigningTime>true</SigningTime><SignaturePolicyDigestAlgorithm>" + S + "</SignaturePolicyDigestAlgorithm></SignaturePolicy>");
            // Without an OID no CAdES entry is made and the pades formats keep their empty policy.
            if (oid != null)
                Put(Path.Combine(folder, "DSigner.Cades.config"), "<SignaturePolicy><SignaturePolicyIdentifier>" + oid + "</SignaturePolicyIdentifier><SigPolicyHash>" +
                    "<DigestMethod Algorithm=\"" + O + "\" /><DigestValue>" + Hash + "</DigestValue></SigPolicyHash><SigningPeriod><NotBefore>" + From +
                    "</NotBefore><NotAfter>" + To + "</NotAfter></SigningPeriod><DefaultDigestAlg>" + O + "</DefaultDigestAlg></SignaturePolicy>");
            string parameters = Path.Combine(folder, "DBulkSigner.parameters.xml");
            // Fills only an empty <PodpisovaPolitika /> right after the Kod and Nazov of an
            // XADESn, ASIC or pades format; a filled one no longer matches, so a second run
            // changes nothing.
            if (File.Exists(parameters))
                File.WriteAllText(parameters, Regex.Replace(File.ReadAllText(parameters), @"(<Kod>(XADES\d+|ASIC|pades)</Kod>\s*<Nazov>[^<]*</Nazov>\s*)<PodpisovaPolitika />",
                    m => m.Groups[2].Value != "pades" ? m.Groups[1].Value + "<PodpisovaPolitika>" + id + "</PodpisovaPolitika>"
                        : oid != null ? m.Groups[1].Value + "<PodpisovaPolitika>" + oid + "</PodpisovaPolitika>" : m.Value));
        }

        static void Put(string file, string entry)
        {
            // Absent files are left alone. The check uses the entry up to its first closing tag,
            // the policy identifier, so an identifier already present is not added twice.
            if (File.Exists(file) && !File.ReadAllText(file).Contains(entry.Substring(0, entry.IndexOf('>', entry.IndexOf("</")) + 1)))
                File.WriteAllText(file, File.ReadAllText(file).Replace("</SignaturePolicies>", entry + "</SignaturePolicies>"));
        }
    }
}
