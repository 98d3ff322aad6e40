using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Lorbenia.Licensing.Client
{
    /// <summary>
    /// Checks the enveloped XML signature (RSA) of a license file against the public key of the
    /// license box configuration.
    /// </summary>
    internal class LicenseVerifier
    {
        private RSA publicKey;

        /// <summary>
        /// Reads an RSA public key in PEM form, "PUBLIC KEY" (SubjectPublicKeyInfo) or "RSA PUBLIC KEY"
        /// (PKCS#1). Throws on anything else.
        /// </summary>
        public void ExportPublicKeyFromPEMString(string pem)
        {
            var lines = pem.Trim().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length < 3 || !lines[0].StartsWith("-----BEGIN ") || !lines[lines.Length - 1].StartsWith("-----END "))
            {
                throw new FormatException("The public key is not in PEM form");
            }
            var der = Convert.FromBase64String(string.Join(string.Empty, lines, 1, lines.Length - 2));
            var reader = new BinaryReader(new MemoryStream(der));
            ReadTag(reader, 0x30);
            if (lines[0].Contains("BEGIN PUBLIC KEY"))
            {
                // SubjectPublicKeyInfo: the algorithm, then the PKCS#1 key in a bit string
                reader.ReadBytes(ReadTag(reader, 0x30));
                ReadTag(reader, 0x03);
                reader.ReadByte();
                ReadTag(reader, 0x30);
            }
            var parameters = new RSAParameters
            {
                Modulus = ReadInteger(reader),
                Exponent = ReadInteger(reader),
            };
            this.publicKey = RSA.Create();
            this.publicKey.ImportParameters(parameters);
        }

        /// <summary>
        /// True if the license xml carries one signature, made over the whole document, that the
        /// public key confirms.
        /// </summary>
        public bool VerifyFile(string licenseXml)
        {
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(licenseXml);
            var signatures = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count != 1)
            {
                return false;
            }
            var signedXml = new SignedXml(document);
            signedXml.LoadXml((XmlElement)signatures[0]);
            if (signedXml.SignedInfo.References.Count != 1 || ((Reference)signedXml.SignedInfo.References[0]).Uri != string.Empty)
            {
                return false;
            }
            return signedXml.CheckSignature(this.publicKey);
        }

        private static int ReadTag(BinaryReader reader, byte tag)
        {
            if (reader.ReadByte() != tag)
            {
                throw new FormatException("Unexpected DER tag in the public key");
            }
            int length = reader.ReadByte();
            if (length > 0x80)
            {
                var count = length - 0x80;
                length = 0;
                for (var i = 0; i < count; i++)
                {
                    length = (length << 8) | reader.ReadByte();
                }
            }
            return length;
        }

        private static byte[] ReadInteger(BinaryReader reader)
        {
            var value = reader.ReadBytes(ReadTag(reader, 0x02));
            // DER keeps a leading zero byte on positive numbers whose high bit is set
            var start = 0;
            while (start < value.Length - 1 && value[start] == 0)
            {
                start++;
            }
            var result = new byte[value.Length - start];
            Array.Copy(value, start, result, 0, result.Length);
            return result;
        }
    }
}
