/*
 * Looks up a signature policy by identifier in a fixed HKLM registry key. It copies the policy's
 * digest algorithm URI, digest value, validity window, URL and signing-time flag into static
 * fields, and reports whether the entry is complete and in force now. The properties only expose
 * those fields, so SetSignaturePolicy must run first and its result must be checked.
 */
using System;
using Microsoft.Win32;

namespace Lorbenia.Beldebex.DSigXades
{
  /// <summary>
  /// Clase SignaturePolicy.
  /// </summary>
  static class SignaturePolicy
  {
    /// <summary>
    /// Shared static state written only by SetSignaturePolicy and read by every property; values
    /// persist until the next lookup overwrites them.
    /// </summary>
    private static string signaturePolicyIdentifier = "";
    private static string signaturePolicyDigestAlgUri = "";
    private static string signaturePolicyDigestValue = "";
    private static string signaturePolicyNotBefore = "";
    private static string signaturePolicyNotAfter = "";
    private static string signaturePolicyUrl = "";
    /// <summary>
    /// Starts true and is overwritten only on a matching entry, so a lookup that finds no match
    /// leaves whatever value was set last.
    /// </summary>
    private static bool signaturePolicySigningTime = true;

    /// <summary>
    /// The identifier field is overwritten with each subkey read, so when no subkey matches it
    /// holds the last subkey's identifier, and the other fields are left empty, so the call returns
    /// false.
    /// </summary>
    public static bool SetSignaturePolicy(string policyIdentifier)
    {
      string[] policies = null;
      // If the policies key is missing, the method returns false before any field is cleared, so
      // all fields keep the previous call's values.
      RegistryKey policiesKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lorbenia\DSigXades\SignaturePolicies");
      if (policiesKey != null)
      {
        policies = policiesKey.GetSubKeyNames();
        policiesKey.Close();
      }
      else
      {
        return false;
      }
      // Clearing these five before the search makes a search with no match fail the completeness
      // check below; the identifier and signing-time flag are not reset here.
      SignaturePolicy.signaturePolicyDigestAlgUri = "";
      SignaturePolicy.signaturePolicyDigestValue = "";
      SignaturePolicy.signaturePolicyNotBefore = "";
      SignaturePolicy.signaturePolicyNotAfter = "";
      SignaturePolicy.signaturePolicyUrl = "";
      foreach (string item in policies)
      {
        policiesKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lorbenia\DSigXades\SignaturePolicies\" + item);
        SignaturePolicy.signaturePolicyIdentifier = policiesKey.GetValue("Identifier", "").ToString();
        if (policyIdentifier == SignaturePolicy.signaturePolicyIdentifier)
        {
          SignaturePolicy.signaturePolicyDigestAlgUri = policiesKey.GetValue("DigestAlgUri", "").ToString();
          SignaturePolicy.signaturePolicyDigestValue = policiesKey.GetValue("DigestValue", "").ToString();
          SignaturePolicy.signaturePolicyNotBefore = policiesKey.GetValue("NotBefore", "").ToString();
          SignaturePolicy.signaturePolicyNotAfter = policiesKey.GetValue("NotAfter", "").ToString();
          SignaturePolicy.signaturePolicyUrl = policiesKey.GetValue("Url", "").ToString();
          // An absent SigningTime value defaults to "0" and yields false; any other text, such as
          // "1", yields true.
          SignaturePolicy.signaturePolicySigningTime = policiesKey.GetValue("SigningTime", "0").ToString() == "0" ? false : true;
          policiesKey.Close();
          break;
        }
        policiesKey.Close();
      }
      // All six strings must be non-empty, so an entry that matched but lacks, say, its Url fails
      // here.
      if (SignaturePolicy.signaturePolicyIdentifier == "" 
          || SignaturePolicy.signaturePolicyDigestAlgUri == "" 
          || SignaturePolicy.signaturePolicyDigestValue == "" 
          || SignaturePolicy.signaturePolicyNotBefore == ""
          || SignaturePolicy.signaturePolicyNotAfter == ""
          || SignaturePolicy.signaturePolicyUrl == "")
      {
        return false;
      }
      else
      {
        try
        {
          // Both bounds are inclusive: a current time exactly equal to NotBefore or NotAfter
          // passes. Date strings without a zone parse as Unspecified, which ToLocalTime treats as
          // UTC before converting.
          DateTime dtNow = DateTime.Now;
          if (dtNow > DateTime.Parse(SignaturePolicy.signaturePolicyNotAfter).ToLocalTime() || dtNow < DateTime.Parse(SignaturePolicy.signaturePolicyNotBefore).ToLocalTime())
          {
            return false;
          }
          else
          {
            return true;
          }
        }
        catch
        {
          // A date that fails to parse is reported as an inapplicable policy instead of being
          // thrown.
          return false;
        }
      }
    }
    /// <summary>
    /// SignaturePolicyIdentifier
    /// </summary>
    public static string SignaturePolicyIdentifier
    {
      get
      {
        return signaturePolicyIdentifier;
      }
    }
    /// <summary>
    /// SignaturePolicyDigestAlgUri
    /// </summary>
    public static string SignaturePolicyDigestAlgUri
    {
      get
      {
        return signaturePolicyDigestAlgUri;
      }
    }
    /// <summary>
    /// SignaturePolicyDigestValue
    /// </summary>
    public static string SignaturePolicyDigestValue
    {
      get
      {
        return signaturePolicyDigestValue;
      }
    }
    /// <summary>
    /// SignaturePolicyNotBefore
    /// </summary>
    public static DateTime SignaturePolicyNotBefore
    {
      get
      {
        // Parses on each read; before a successful lookup the stored string is empty and
        // DateTime.Parse throws FormatException.
        return DateTime.Parse(signaturePolicyNotBefore).ToLocalTime();
      }
    }
    /// <summary>
    /// SignaturePolicyNotAfter
    /// </summary>
    public static DateTime SignaturePolicyNotAfter
    {
      get
      {
        return DateTime.Parse(signaturePolicyNotAfter).ToLocalTime();
      }
    }
    /// <summary>
    /// SignaturePolicyUrl
    /// </summary>
    public static string SignaturePolicyUrl
    {
      get
      {
        return signaturePolicyUrl;
      }
    }
    /// <summary>
    /// SignaturePolicySigningTime
    /// </summary>
    public static bool SignaturePolicySigningTime
    {
      get
      {
        return signaturePolicySigningTime;
      }
    }
  }
}
