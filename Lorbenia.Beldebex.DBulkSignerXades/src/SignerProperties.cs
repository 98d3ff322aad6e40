using System;
using System.Xml;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    /// <summary>
    /// Remembered signer choice saved in the user folder; each field may be missing from the file.
    /// </summary>
    internal class SignerProperties
    {
        public byte[] SigningCertificate; // may be null
        public string Pkcs11ProviderName; // may be null
        public string Pkcs11ProviderLibPath; // may be null
        public ulong SlotId; // if pkcs1ProviderName is null, this param is ignored, otherwise should be valid slot number

        public SignerProperties() { }

        /// <summary>
        /// Any parse or conversion error resets every field, so a partly read file never mixes
        /// values.
        /// </summary>
        public SignerProperties(string sigProperties)
        {
            try
            {
                XmlTextReader r = new XmlTextReader(sigProperties, XmlNodeType.Element, null);
                r.Normalization = true;

                // load sigProperties as XmlDocument
                XmlDocument doc = new XmlDocument();
                doc.Load(r);
                r.Close();

                // load signing certificate (may be null)
                this.SigningCertificate = null;
                // Elements are searched at any depth, so the first match anywhere wins.
                XmlNode sigCertificateNode = doc.SelectSingleNode("//SigningCertificate");
                if (sigCertificateNode != null)
                {
                    this.SigningCertificate = Convert.FromBase64String(sigCertificateNode.InnerText);
                }

                // load PKCS11 provider name (may be null)
                this.Pkcs11ProviderName = null;
                XmlNode pkcs11ProviderNameNode = doc.SelectSingleNode("//Pkcs11ProviderName");
                if (pkcs11ProviderNameNode != null)
                {
                    this.Pkcs11ProviderName = pkcs11ProviderNameNode.InnerText;
                }

                // load PKCS11 provider lib path name (may be null)
                this.Pkcs11ProviderLibPath = null;
                XmlNode pkcs11ProviderLibPathNode = doc.SelectSingleNode("//Pkcs11ProviderLibPath");
                if (pkcs11ProviderLibPathNode != null)
                {
                    this.Pkcs11ProviderLibPath = pkcs11ProviderLibPathNode.InnerText;
                }

                // load the PKCS11 slot ID (may be null)
                this.SlotId = 0;
                XmlNode slotIdNode = doc.SelectSingleNode("//SlotId");
                if (slotIdNode != null)
                {
                    this.SlotId = Convert.ToUInt64(slotIdNode.InnerText);
                }

            }
            catch
            {
                this.SigningCertificate = null;
                this.Pkcs11ProviderName = null;
                this.Pkcs11ProviderLibPath = null;
                this.SlotId = 0;
            }
        }
    }
}
