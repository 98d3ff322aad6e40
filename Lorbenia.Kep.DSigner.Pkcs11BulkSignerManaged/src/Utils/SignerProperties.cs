/*
 * Holds the saved signer choice: certificate bytes, provider name, library path and slot ID, as
 * public fields. The string constructor reads the XML that ConfigReader.StoreSigProperties writes
 * and finds each element by name anywhere in the document. A missing element leaves its field
 * null, except SlotId, which becomes an empty string. Any parse failure resets all four fields to
 * null instead of throwing.
 */
using System;

using System.Xml;

namespace Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Utils
{
  class SignerProperties
  {
    public byte[] SigningCertificate;
    public string Pkcs11ProviderName;
    public string Pkcs11ProviderLibPath;
    public string SlotId;

    /// <summary>
    /// Leaves all fields null; Configure then fills them from the dialog.
    /// </summary>
    public SignerProperties()
    {
    }

    public SignerProperties(string sigProperties)
    {
      try
      {
        // read XML document
        XmlTextReader txtReader = new XmlTextReader(sigProperties, XmlNodeType.Element, null);
        txtReader.Normalization = true;
        XmlDocument sigPropertiesDoc = new XmlDocument();
        sigPropertiesDoc.Load(txtReader);
        txtReader.Close();

        // SigningCertificate
        SigningCertificate = null;
        XmlNode scNode = sigPropertiesDoc.SelectSingleNode("//SigningCertificate");
        if (scNode != null)
        {
          // Invalid Base64 throws FormatException, and the catch then nulls every field, including
          // those not read yet.
          this.SigningCertificate = System.Convert.FromBase64String(scNode.InnerText);
        }

        // Pkcs11ProviderName
        Pkcs11ProviderName = null;
        XmlNode p11pnNode = sigPropertiesDoc.SelectSingleNode("//Pkcs11ProviderName");
        if (p11pnNode != null)
        {
          this.Pkcs11ProviderName = p11pnNode.InnerText;
        }

        // Pkcs11ProviderLibPath
        Pkcs11ProviderLibPath = null;
        XmlNode p11pnlpNode = sigPropertiesDoc.SelectSingleNode("//Pkcs11ProviderLibPath");
        if (p11pnlpNode != null)
        {
          this.Pkcs11ProviderLibPath = p11pnlpNode.InnerText;
        }

        // SlotId
        SlotId = string.Empty;
        XmlNode pslotId = sigPropertiesDoc.SelectSingleNode("//SlotId");
        if (pslotId != null)
        {
          this.SlotId = pslotId.InnerText;
        }        
      }
      catch
      {
        // After a failure SlotId is null, unlike the empty string it gets when only its element is
        // missing.
        SigningCertificate = null;
        Pkcs11ProviderName = null;
        Pkcs11ProviderLibPath = null;
        SlotId = null;
      }
    }
  }
}
