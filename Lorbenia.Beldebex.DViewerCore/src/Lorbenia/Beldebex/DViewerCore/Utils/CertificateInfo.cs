using System.Collections;
using System.Collections.Generic;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509.Qualified;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.BCCrypto.X509.Extension;

// The certificate types of the certificate filters and of the signer names in the WPF viewer are
// BouncyCastle types under renamed names (the names the callers use); each one here is the
// BouncyCastle type with those names.
namespace Lorbenia.Beldebex.DViewerCore
{
    /// <summary>
    /// An X.509 certificate (BouncyCastle X509Certificate).
    /// </summary>
    internal sealed class CertificateInfo : X509Certificate
    {
        public CertificateInfo(X509CertificateStructure certificate)
            : base(certificate)
        {
        }

        /// <summary>
        /// The extended key usages (GetExtendedKeyUsage); empty without the extension.
        /// </summary>
        public IList<DerObjectIdentifier> GetExtendedKeyUsageOids()
        {
            var usages = new List<DerObjectIdentifier>();
            foreach (object usage in GetExtendedKeyUsage() ?? new ArrayList())
            {
                usages.Add(new DerObjectIdentifier(usage.ToString()));
            }
            return usages;
        }

        /// <summary>
        /// The extension's value (GetExtensionValue), or null.
        /// </summary>
        public Asn1Extension GetExtension(DerObjectIdentifier oid)
        {
            Asn1OctetString value = GetExtensionValue(oid);
            return value == null ? null : new Asn1Extension(value);
        }
    }

    /// <summary>
    /// Reads a DER certificate (X509CertificateParser.ReadCertificate).
    /// </summary>
    internal sealed class CertificateParser
    {
        public CertificateInfo ReadCertificate(byte[] data)
        {
            return new CertificateInfo(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(data)));
        }
    }

    /// <summary>
    /// A distinguished name (X509Name) with the attribute identifiers by name.
    /// </summary>
    internal sealed class DistinguishedNameParser : X509Name
    {
        public static readonly DerObjectIdentifier CommonName = X509Name.CN;

        /// <summary>
        /// Attribute identifiers by their lower-case short names (X509Name.DefaultLookup).
        /// </summary>
        public static readonly Dictionary<string, DerObjectIdentifier> OidsByShortName = Lookup();

        public DistinguishedNameParser(string name)
            : base(name)
        {
        }

        /// <summary>
        /// The values of one attribute of the name.
        /// </summary>
        public IList<string> GetValues(DerObjectIdentifier oid)
        {
            return this.GetAttributeValues(oid);
        }

        private static Dictionary<string, DerObjectIdentifier> Lookup()
        {
            var lookup = new Dictionary<string, DerObjectIdentifier>();
            foreach (DictionaryEntry entry in X509Name.DefaultLookup)
            {
                lookup[(string)entry.Key] = (DerObjectIdentifier)entry.Value;
            }
            return lookup;
        }
    }

    /// <summary>
    /// The DER value of a certificate extension.
    /// </summary>
    internal sealed class Asn1Extension
    {
        public Asn1Extension(Asn1OctetString value)
        {
            Value = value;
        }

        public Asn1OctetString Value { get; }
    }

    internal static class Asn1Bytes
    {
        /// <summary>
        /// The ASN.1 object an extension value holds (X509ExtensionUtilities.FromExtensionValue).
        /// </summary>
        public static Asn1Object FromExtensionValue(Asn1Extension extension)
        {
            return X509ExtensionUtilities.FromExtensionValue(extension.Value);
        }
    }

    /// <summary>
    /// A sequence (Asn1Sequence) as the certificate filters read it.
    /// </summary>
    internal sealed class Asn1SequenceValue
    {
        private readonly Asn1Sequence sequence;

        private Asn1SequenceValue(Asn1Sequence sequence)
        {
            this.sequence = sequence;
        }

        public static Asn1SequenceValue GetInstance(object obj)
        {
            return new Asn1SequenceValue(Asn1Sequence.GetInstance(obj));
        }

        public Asn1Encodable this[int index]
        {
            get { return sequence[index]; }
        }

        public int GetCount()
        {
            return sequence.Count;
        }
    }

    /// <summary>
    /// A certificate policy (PolicyInformation).
    /// </summary>
    internal sealed class Asn1Element
    {
        private readonly PolicyInformation policy;

        private Asn1Element(PolicyInformation policy)
        {
            this.policy = policy;
        }

        public static Asn1Element GetInstance(object obj)
        {
            return new Asn1Element(PolicyInformation.GetInstance(obj));
        }

        public DerObjectIdentifier GetPolicyIdentifier()
        {
            return policy.PolicyIdentifier;
        }
    }

    /// <summary>
    /// A qualified-certificate statement (QCStatement).
    /// </summary>
    internal sealed class QcStatement
    {
        private readonly QCStatement statement;

        private QcStatement(QCStatement statement)
        {
            this.statement = statement;
        }

        public static QcStatement GetInstance(object obj)
        {
            QCStatement statement = QCStatement.GetInstance(obj);
            return statement == null ? null : new QcStatement(statement);
        }

        public DerObjectIdentifier GetStatementId()
        {
            return statement.StatementId;
        }
    }

    internal static class CertificateInfoNames
    {
        /// <summary>
        /// The dotted form of the identifier.
        /// </summary>
        public static string GetDottedId(this DerObjectIdentifier oid)
        {
            return oid.Id;
        }

        /// <summary>
        /// The values of one attribute of the name (GetValueList).
        /// </summary>
        public static IList<string> GetAttributeValues(this X509Name name, DerObjectIdentifier oid)
        {
            var values = new List<string>();
            foreach (object value in name.GetValueList(oid))
            {
                values.Add(value.ToString());
            }
            return values;
        }
    }
}
