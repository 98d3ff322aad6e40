// Stand-in for pdftron.Crypto of the pdftron PDF SDK (not served): certificates (over
// System.Security X509Certificate2), their names and extensions, and the digest algorithm kinds.
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace pdftron.Crypto
{
    public static class DigestAlgorithm
    {
        public enum Type
        {
            e_SHA1,
            e_SHA256,
            e_SHA384,
            e_SHA512,
            e_RIPEMD160,
            e_unknown_digest_algorithm
        }

        internal static Type FromOid(string oid)
        {
            switch (oid)
            {
                case "1.3.14.3.2.26": return Type.e_SHA1;
                case "2.16.840.1.101.3.4.2.1": return Type.e_SHA256;
                case "2.16.840.1.101.3.4.2.2": return Type.e_SHA384;
                case "2.16.840.1.101.3.4.2.3": return Type.e_SHA512;
                case "1.3.36.3.2.1": return Type.e_RIPEMD160;
                default: return Type.e_unknown_digest_algorithm;
            }
        }
    }

    public class X509Certificate
    {
        private readonly X509Certificate2 cert;

        public X509Certificate(byte[] in_certificate_buf)
        {
            cert = new X509Certificate2(in_certificate_buf);
        }

        internal X509Certificate(X509Certificate2 cert)
        {
            this.cert = cert;
        }

        public X501DistinguishedName GetIssuerField()
        {
            return new X501DistinguishedName(cert.IssuerName);
        }

        public X501DistinguishedName GetSubjectField()
        {
            return new X501DistinguishedName(cert.SubjectName);
        }

        public string GetSerialNumber()
        {
            return cert.SerialNumber;
        }

        public X509Extension[] GetExtensions()
        {
            List<X509Extension> list = new List<X509Extension>();
            foreach (System.Security.Cryptography.X509Certificates.X509Extension e in cert.Extensions)
            {
                list.Add(new X509Extension(e));
            }
            return list.ToArray();
        }

        public byte[] GetData()
        {
            return cert.RawData;
        }
    }

    public class X501DistinguishedName
    {
        private readonly X500DistinguishedName name;

        internal X501DistinguishedName(X500DistinguishedName name)
        {
            this.name = name;
        }

        public X501AttributeTypeAndValue[] GetAllAttributesAndValues()
        {
            List<X501AttributeTypeAndValue> list = new List<X501AttributeTypeAndValue>();
            string decoded = name.Decode(X500DistinguishedNameFlags.UseNewLines | X500DistinguishedNameFlags.DoNotUseQuotes);
            foreach (string line in decoded.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = line.IndexOf('=');
                list.Add(new X501AttributeTypeAndValue(eq < 0 ? string.Empty : line.Substring(0, eq).Trim(), eq < 0 ? line : line.Substring(eq + 1).Trim()));
            }
            return list.ToArray();
        }
    }

    public class X501AttributeTypeAndValue
    {
        private readonly string type;
        private readonly string value;

        internal X501AttributeTypeAndValue(string type, string value)
        {
            this.type = type;
            this.value = value;
        }

        public string GetAttributeTypeName()
        {
            return type;
        }

        public string GetStringValue()
        {
            return value;
        }
    }

    public class X509Extension
    {
        private readonly System.Security.Cryptography.X509Certificates.X509Extension ext;

        internal X509Extension(System.Security.Cryptography.X509Certificates.X509Extension ext)
        {
            this.ext = ext;
        }

        public bool IsCritical()
        {
            return ext.Critical;
        }

        public override string ToString()
        {
            return (ext.Oid.FriendlyName ?? ext.Oid.Value) + ": " + ext.Format(false);
        }
    }
}
