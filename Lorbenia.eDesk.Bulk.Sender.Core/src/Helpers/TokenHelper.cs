using System;
using System.Configuration;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Security;
using System.Xml;
using System.Xml.Linq;

namespace Lorbenia.eDesk.Bulk.Sender.Core.Helpers {
    /// <summary>
    /// Security token for the G2G service, issued by the STS (client endpoint "stsClient") to the
    /// authentication certificate. The token is kept, encrypted, in the ConfigurationTokenFile
    /// beside the configuration until 5 minutes before it expires; ConfigurationHelper.ResetToken
    /// deletes it.
    /// </summary>
    public static class TokenHelper {
        public static SecurityToken GetToken(string serialNumber) {
            // CommonApplicationData is shared by all users of the machine. A missing app setting
            // makes Path.Combine throw.
            string tokenFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                ConfigurationManager.AppSettings["ConfigurationFolder"], ConfigurationManager.AppSettings["ConfigurationTokenFile"]);

            // A saved token is reused only for the same certificate serial number and while it is
            // more than 5 minutes from expiry.
            var token = LoadToken(tokenFile, serialNumber);
            if (token != null) {
                return token;
            }

            var trustChannelFactory = new WSTrustChannelFactory("stsClient");
            // The certificate must be in the LocalMachine\My store; SetCertificate throws if no
            // certificate matches.
            trustChannelFactory.Credentials.ClientCertificate.SetCertificate(StoreLocation.LocalMachine, StoreName.My, X509FindType.FindBySerialNumber, serialNumber);

            // the token applies to the G2G service endpoint of the configuration
            var client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            // First throws when no client endpoint has this contract.
            var g2gEndpoint = client.Endpoints.Cast<ChannelEndpointElement>().First(e => e.Contract == "G2GServiceReference.IService");

            var rst = new RequestSecurityToken {
                RequestType = RequestTypes.Issue,
                AppliesTo = new EndpointReference(g2gEndpoint.Address.AbsoluteUri),
                KeyType = KeyTypes.Bearer,
                TokenType = SecurityTokenTypes.Saml
            };

            var channel = trustChannelFactory.CreateChannel();
            // The channel is aborted rather than closed, whether Issue succeeds or throws; the
            // token is already in hand by then.
            try {
                token = channel.Issue(rst);
            }
            finally {
                ((ICommunicationObject)channel).Abort();
            }

            // The cast assumes the STS returns an XML token. The token is saved before it is
            // returned, so a failed write throws even though a token was issued.
            SaveToken(tokenFile, serialNumber, (GenericXmlSecurityToken)token);
            return token;
        }

        private static SecurityToken LoadToken(string tokenFile, string serialNumber) {
            if (!File.Exists(tokenFile)) {
                return null;
            }

            // A corrupt or undecryptable file throws here instead of returning null;
            // ConfigurationHelper.ResetToken deletes the file.
            var saved = XElement.Parse(EncryptDecryptString.ToInsecureString(EncryptDecryptString.DecryptString(File.ReadAllText(tokenFile))));
            var validTo = (DateTime)saved.Attribute("ValidTo");
            // ValidTo is compared with UtcNow, so it must be a UTC time. For example, with ValidTo
            // 12:00 UTC the saved token is used until 11:55 UTC.
            if ((string)saved.Attribute("SerialNumber") != serialNumber || validTo.AddMinutes(-5) <= DateTime.UtcNow) {
                return null;
            }

            var document = new XmlDocument();
            document.LoadXml(saved.Value);
            // Rebuilt with no proof token or key references, which a bearer token doesn't need.
            return new GenericXmlSecurityToken(document.DocumentElement, null, (DateTime)saved.Attribute("ValidFrom"), validTo, null, null, null);
        }

        private static void SaveToken(string tokenFile, string serialNumber, GenericXmlSecurityToken token) {
            var saved = new XElement("Token",
                new XAttribute("SerialNumber", serialNumber),
                new XAttribute("ValidFrom", token.ValidFrom),
                new XAttribute("ValidTo", token.ValidTo),
                token.TokenXml.OuterXml);

            // Creates the configuration folder on the first save.
            Directory.CreateDirectory(Path.GetDirectoryName(tokenFile));
            File.WriteAllText(tokenFile, EncryptDecryptString.EncryptString(EncryptDecryptString.ToSecureString(saved.ToString())));
        }
    }
}
