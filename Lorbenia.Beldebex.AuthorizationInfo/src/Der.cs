using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Lorbenia.Beldebex.AuthorizationInfo
{
    /// <summary>
    /// One DER element (tag, length, content) of an ASN.1 structure: enough to read CMS signed
    /// data, its signer infos and attributes, and the TSTInfo of a time-stamp token.
    /// </summary>
    internal sealed class Der
    {
        /// <summary>
        /// The whole input, shared by every element read from it. Content and Encoded copy out of
        /// it, so callers never hold a view into it.
        /// </summary>
        private readonly byte[] buffer;
        private readonly int contentStart;

        private Der(byte[] buffer, int start, int tag, int contentStart, int length, int end)
        {
            this.buffer = buffer;
            Start = start;
            Tag = tag;
            this.contentStart = contentStart;
            Length = length;
            End = end;
        }

        public int Tag { get; }

        public int Start { get; }

        public int Length { get; }

        /// <summary>
        /// The position after the element (after its end-of-contents octets when its length is
        /// indefinite, as BER allows).
        /// </summary>
        public int End { get; }

        public byte[] Content
        {
            get { return Slice(contentStart, Length); }
        }

        /// <summary>
        /// The whole element, tag and length included.
        /// </summary>
        public byte[] Encoded
        {
            get { return Slice(Start, End - Start); }
        }

        public static Der Parse(byte[] data)
        {
            return Read(data, 0);
        }

        /// <summary>
        /// Reads the element that starts at pos. No bounds check is made before the tag and length
        /// bytes are read, so a truncated header throws IndexOutOfRangeException.
        /// </summary>
        public static Der Read(byte[] data, int pos)
        {
            int start = pos;
            // The tag is the single byte at pos and holds class, constructed bit and number, for
            // example 0x30 SEQUENCE, 0x31 SET, 0xa0 constructed [0].
            int tag = data[pos++];
            int length = data[pos++];
            if (length == 0x80)
            {
                // indefinite length: the contents run to the end-of-contents octets (0x00 0x00)
                int contentStart = pos;
                // Children are skipped whole, so the zero octets that end a nested indefinite
                // element are never taken for this element's end.
                while (data[pos] != 0 || data[pos + 1] != 0)
                {
                    pos = Read(data, pos).End;
                }
                // Length leaves out the two end-of-contents octets, and End steps past them.
                return new Der(data, start, tag, contentStart, pos - contentStart, pos + 2);
            }
            if ((length & 0x80) != 0)
            {
                // In long form the low seven bits count the length bytes that follow, read
                // big-endian: 0x82 0x01 0x2c gives 300.
                int count = length & 0x7f;
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | data[pos++];
                }
            }
            // A definite length running past the data throws FormatException here rather than
            // failing later in a copy.
            if (pos + length > data.Length)
            {
                throw new FormatException("ASN.1 element longer than its data");
            }
            return new Der(data, start, tag, pos, length, pos + length);
        }

        /// <summary>
        /// The elements inside a constructed element (SEQUENCE, SET, context tags).
        /// </summary>
        public List<Der> Children()
        {
            var children = new List<Der>();
            int pos = contentStart;
            // Each child starts where the previous one ends, so this is meaningful only on
            // constructed elements; primitive content would be misread as elements.
            while (pos < contentStart + Length)
            {
                Der child = Read(buffer, pos);
                children.Add(child);
                pos = child.End;
            }
            return children;
        }

        /// <summary>
        /// The child with the given context tag ([n], constructed or primitive), or null.
        /// </summary>
        public Der Context(int n)
        {
            foreach (Der child in Children())
            {
                // Masking with 0xdf clears the constructed bit 0x20, so Context(1) matches both
                // 0x81 and 0xa1. Only tag numbers below 31 fit in this single byte.
                if ((child.Tag & 0xdf) == (0x80 | n))
                {
                    return child;
                }
            }
            return null;
        }

        public string Oid()
        {
            byte[] b = Content;
            var sb = new StringBuilder();
            // The first byte packs the first two arcs as 40*X+Y: 0x2a gives "1.2".
            sb.Append(b[0] / 40).Append('.').Append(b[0] % 40);
            BigInteger value = 0;
            for (int i = 1; i < b.Length; i++)
            {
                // Later arcs are base-128 with the high bit set on every byte but the last: 0x86
                // 0x48 gives 6*128+72 = 840.
                value = (value << 7) | (b[i] & 0x7f);
                if ((b[i] & 0x80) == 0)
                {
                    sb.Append('.').Append(value.ToString());
                    value = 0;
                }
            }
            return sb.ToString();
        }

        public BigInteger Integer()
        {
            byte[] b = Content;
            // DER integers are big-endian two's complement, and BigInteger takes little-endian
            // bytes, so the reversal keeps the sign. 0x00 0xff gives 255, 0xff alone gives -1.
            byte[] little = new byte[b.Length];
            for (int i = 0; i < b.Length; i++)
            {
                little[i] = b[b.Length - 1 - i];
            }
            return new BigInteger(little);
        }

        /// <summary>
        /// UTCTime or GeneralizedTime as a UTC time.
        /// </summary>
        public DateTime Time()
        {
            // The trailing Z is dropped and the time is read as UTC.
            string text = Encoding.ASCII.GetString(Content).TrimEnd('Z');
            string fraction = string.Empty;
            int dot = text.IndexOf('.');
            if (dot >= 0)
            {
                fraction = text.Substring(dot + 1);
                text = text.Substring(0, dot);
            }
            // Tag 0x17 is UTCTime with a two-digit year, mapped to a century by the invariant
            // calendar's two-digit-year rule. Any other tag is read as GeneralizedTime.
            string format = Tag == 0x17 ? "yyMMddHHmmss" : "yyyyMMddHHmmss";
            DateTime time = DateTime.ParseExact(text, format, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            if (fraction.Length > 0)
            {
                // Fractional seconds go through a double: ".5" adds 5,000,000 ticks, which is half
                // a second.
                time = time.AddTicks((long)(double.Parse("0." + fraction, CultureInfo.InvariantCulture) * TimeSpan.TicksPerSecond));
            }
            return time;
        }

        private byte[] Slice(int start, int length)
        {
            byte[] result = new byte[length];
            Buffer.BlockCopy(buffer, start, result, 0, length);
            return result;
        }
    }

    /// <summary>
    /// CMS SignedData (RFC 5652) read with <see cref="Der"/>: the encapsulated content, the
    /// certificates and the signer infos.
    /// </summary>
    internal sealed class CmsSignedData
    {
        /// <summary>
        /// Attribute OIDs for SignedAttribute and UnsignedAttribute. Signing time and signature
        /// policy are signed attributes; the two time stamps are unsigned ones.
        /// </summary>
        public const string SigningTimeOid = "1.2.840.113549.1.9.5";
        public const string SignatureTimeStampOid = "1.2.840.113549.1.9.16.2.14";
        public const string SignaturePolicyOid = "1.2.840.113549.1.9.16.2.15";
        public const string ArchiveTimeStampOid = "0.4.0.1733.2.4";

        public CmsSignedData(byte[] encoded)
        {
            Der contentInfo = Der.Parse(encoded);
            List<Der> outer = contentInfo.Children();
            // ContentInfo is SEQUENCE { contentType, [0] content }, and 1.2.840.113549.1.7.2 is
            // the signedData content type.
            if (outer.Count < 2 || outer[0].Oid() != "1.2.840.113549.1.7.2")
            {
                throw new FormatException("not CMS signed data");
            }
            // outer[1] is the explicit [0] wrapper, and its only child is the SignedData SEQUENCE.
            // That sequence holds version, digestAlgorithms, encapContentInfo, then optional [0]
            // certificates, optional [1] crls, and the signerInfos SET.
            List<Der> signedData = outer[1].Children()[0].Children();
            Version = (int)signedData[0].Integer();
            List<Der> encapsulated = signedData[2].Children();
            ContentType = encapsulated[0].Oid();
            // eContent is optional, and a detached signature leaves Content null.
            if (encapsulated.Count > 1)
            {
                // encapsulated[1] is the explicit [0] wrapper around the OCTET STRING.
                Der octets = encapsulated[1].Children()[0];
                // a constructed OCTET STRING holds its content in pieces
                Content = octets.Tag == 0x24 ? Concat(octets.Children()) : octets.Content;
            }

            Certificates = new List<X509Certificate2>();
            SignerInfos = new List<CmsSignerInfo>();
            // The fields after encapContentInfo are told apart by tag. [1] crls (0xa1) and any
            // other tag are skipped.
            for (int i = 3; i < signedData.Count; i++)
            {
                Der part = signedData[i];
                if (part.Tag == 0xa0)
                {
                    foreach (Der certificate in part.Children())
                    {
                        // Only plain certificates, which are SEQUENCEs, are kept; other
                        // CertificateChoices alternatives carry context tags.
                        if (certificate.Tag == 0x30)
                        {
                            Certificates.Add(new X509Certificate2(certificate.Encoded));
                        }
                    }
                }
                else if (part.Tag == 0x31)
                {
                    foreach (Der signerInfo in part.Children())
                    {
                        // Signer infos look up their certificate in the list built so far.
                        // Certificates come before signerInfos in SignedData, so the list is
                        // complete by then.
                        SignerInfos.Add(new CmsSignerInfo(signerInfo, Certificates));
                    }
                }
            }
        }

        public int Version { get; }

        public string ContentType { get; }

        /// <summary>
        /// Null for detached signatures.
        /// </summary>
        public byte[] Content { get; }

        public List<X509Certificate2> Certificates { get; }

        public List<CmsSignerInfo> SignerInfos { get; }

        /// <summary>
        /// Any exception during parsing, whether malformed DER, a missing field or a bad
        /// certificate, gives false and a null result.
        /// </summary>
        public static bool TryParse(byte[] data, out CmsSignedData signedData)
        {
            try
            {
                signedData = new CmsSignedData(data);
                return true;
            }
            catch (Exception)
            {
                signedData = null;
                return false;
            }
        }

        private static byte[] Concat(List<Der> pieces)
        {
            var result = new List<byte>();
            foreach (Der piece in pieces)
            {
                result.AddRange(piece.Content);
            }
            return result.ToArray();
        }
    }

    internal sealed class CmsSignerInfo
    {
        /// <summary>
        /// Keyed by attribute OID. Values of repeated attributes of one type are merged into one
        /// list.
        /// </summary>
        private readonly Dictionary<string, List<Der>> signedAttributes = new Dictionary<string, List<Der>>();
        private readonly Dictionary<string, List<Der>> unsignedAttributes = new Dictionary<string, List<Der>>();

        public CmsSignerInfo(Der signerInfo, List<X509Certificate2> certificates)
        {
            List<Der> fields = signerInfo.Children();
            Version = (int)fields[0].Integer();
            // sid is either issuerAndSerialNumber (a SEQUENCE) or the [0] subject key identifier.
            Der sid = fields[1];
            // digestAlgorithm is an AlgorithmIdentifier whose first child is the OID.
            DigestAlgorithm = fields[2].Children()[0].Oid();
            // Signed attributes are [0] (0xa0) and unsigned ones [1] (0xa1). The scan covers every
            // field, so their position does not matter.
            foreach (Der field in fields)
            {
                if (field.Tag == 0xa0)
                {
                    ReadAttributes(field, signedAttributes);
                }
                else if (field.Tag == 0xa1)
                {
                    ReadAttributes(field, unsignedAttributes);
                }
            }

            if (sid.Tag == 0x30)
            {
                // issuer and serial number
                BigInteger serial = sid.Children()[1].Integer();
                foreach (X509Certificate2 certificate in certificates)
                {
                    // SerialNumber is hex text, and the leading "0" keeps a high first digit from
                    // being read as negative: "80" parses as -128, "080" as 128. When several
                    // certificates match, the last one wins; when none matches, Certificate stays
                    // null.
                    if (BigInteger.Parse("0" + certificate.SerialNumber, NumberStyles.HexNumber) == serial)
                    {
                        Certificate = certificate;
                    }
                }
            }
            else
            {
                // [0] subject key identifier
                string keyId = BitConverter.ToString(sid.Content).Replace("-", "");
                foreach (X509Certificate2 certificate in certificates)
                {
                    foreach (X509Extension extension in certificate.Extensions)
                    {
                        var ski = extension as X509SubjectKeyIdentifierExtension;
                        if (ski != null && string.Equals(ski.SubjectKeyIdentifier, keyId, StringComparison.OrdinalIgnoreCase))
                        {
                            Certificate = certificate;
                        }
                    }
                }
            }
        }

        public int Version { get; }

        public string DigestAlgorithm { get; }

        public X509Certificate2 Certificate { get; }

        /// <summary>
        /// The values of a signed attribute, or null when the signer has none of that type.
        /// </summary>
        public List<Der> SignedAttribute(string oid)
        {
            List<Der> values;
            return signedAttributes.TryGetValue(oid, out values) ? values : null;
        }

        public List<Der> UnsignedAttribute(string oid)
        {
            List<Der> values;
            return unsignedAttributes.TryGetValue(oid, out values) ? values : null;
        }

        private static void ReadAttributes(Der set, Dictionary<string, List<Der>> attributes)
        {
            foreach (Der attribute in set.Children())
            {
                List<Der> parts = attribute.Children();
                string oid = parts[0].Oid();
                if (!attributes.ContainsKey(oid))
                {
                    attributes[oid] = new List<Der>();
                }
                // parts[1] is the SET of attribute values, and each value is added separately.
                attributes[oid].AddRange(parts[1].Children());
            }
        }
    }
}
