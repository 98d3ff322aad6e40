using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Lorbenia.Licensing.Client;
using Lorbenia.Licensing.Client.Dol;

/// <summary>
/// License file names, statuses and contents, and the request code of the e-mail activation.
/// A license file is the xml &lt;License&gt; with the elements ActivationKey, ComputerID, ProductID,
/// Major, Minor, Features (comma separated), Status, ExpiryDate (none for a permanent license),
/// UserData, and the enveloped signature of the license server.
/// </summary>
internal static class ActivationCodeGenerator
{
    /// <summary>
    /// Name of the license file of an activation key in the license folder: the MD5 of the key
    /// (upper case, without dashes) in hex, with the extension the folder is searched for.
    /// </summary>
    public static string InMd5(string activationKey)
    {
        using (var md5 = MD5.Create())
        {
            var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(activationKey.Replace("-", string.Empty).ToUpper()));
            return BitConverter.ToString(hash).Replace("-", string.Empty) + ".lic";
        }
    }

    /// <summary>
    /// Only a permanent or a (not expired) demo license is valid.
    /// </summary>
    public static bool IsValidStatus(int status)
    {
        return status == (int)DotNetLicenseBoxBase.LicenseStatus.EKeyPermanent || status == (int)DotNetLicenseBoxBase.LicenseStatus.EKeyDemo;
    }

    /// <summary>
    /// Request code for the e-mail activation: the activation key and the computer it is meant for.
    /// </summary>
    public static string Generate(string activationKey, string computerId)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(activationKey + ";" + computerId.ToUpper()));
    }

    public static string GetReturnKey(string activationKey, string computerId)
    {
        return Generate(activationKey, computerId);
    }

    /// <summary>
    /// Called before every online activation. The client keeps no key pair of its own for the
    /// exchange with the license server, so there is nothing to create.
    /// </summary>
    public static void CreateCryptPairAndProceed()
    {
    }

    /// <summary>
    /// Reads the license xml; null (with the reason in error) if it is not a readable license.
    /// </summary>
    public static LicenseParameters ReadLicenseContent(string xml, string filePath, out string error)
    {
        error = null;
        try
        {
            var license = XDocument.Parse(xml).Root;
            var expiryDate = (string)license.Element("ExpiryDate");
            var features = ((string)license.Element("Features") ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            var status = (int)license.Element("Status");
            return new LicenseParameters((int)license.Element("ProductID"), (string)license.Element("ComputerID"), features,
                string.IsNullOrWhiteSpace(expiryDate) ? DateTime.MaxValue : XmlConvert.ToDateTime(expiryDate, XmlDateTimeSerializationMode.Local),
                (string)license.Element("UserData"), status, (string)license.Element("ActivationKey"),
                (int)license.Element("Major"), (int)license.Element("Minor"), filePath, IsValidStatus(status));
        }
        catch (Exception e)
        {
            error = e.Message;
            return null;
        }
    }
}
