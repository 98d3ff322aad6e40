/*
 * Models a revocation entry as a required CertId followed by an optional, explicitly tagged [0]
 * CrlReason. Instances are built directly from a CertId, or parsed from a sequence of one or two
 * elements. ToAsn1Object writes the same two-field layout back out.
 */
using System;

using Lorbenia.Beldebex.BCCrypto.Asn1;

namespace Lorbenia.Beldebex.BCCrypto.Asn1.Ocsp
{
	/**
	* RFC 6960 2.2
	*
	* <pre>
	*         RevokedInfo ::= SEQUENCE {
	*              revocationTime              GeneralizedTime,
	*              revocationReason    [0]     EXPLICIT CRLReason OPTIONAL }
	* </pre>
	*/
    internal sealed class RevokedInfo
        : Asn1Node
    {
        private readonly CertId meta;
        private readonly CrlReason revocationReason;

        /// <summary>
        /// Leaves the reason null; the two-argument constructor also accepts a null reason.
        /// </summary>
        public RevokedInfo(CertId meta)
            : this(meta, null)
        {
        }

        public RevokedInfo(CertId meta, CrlReason revocationReason)
        {
            if (meta == null)
                throw new ArgumentNullException(StringResources.Get(1964161200));

            this.meta = meta;
            this.revocationReason = revocationReason;
        }

        private RevokedInfo(Asn1Sequence seq)
        {
            int size = seq.Count;
            // One element means no reason is present, and two means a reason follows the CertId.
            if (size < 1 || size > 2)
                throw new ArgumentException(StringResources.Get(1964165057) + size.ToString(), StringResources.Get(1964161357));

            int pos = 0;
            // The first element is always read as the CertId, and pos then points past it.
            meta = CertId.GetInstance(seq[pos++]);
            revocationReason = ConverterHelper.GetOptional<bool, CrlReason>(seq, ref pos, 0, true,
                (t, e) => new CrlReason(TaggedReader.Read(t, e)));

            // Rejects a second element that was not consumed as the tagged reason.
            if (pos != size)
                throw new ArgumentException(StringResources.Get(1964177594), StringResources.Get(1964161370));
        }

        /// <summary>
        /// Null yields null, an existing instance is returned as is, and any other input is parsed
        /// as a sequence.
        /// </summary>
        public static RevokedInfo FromObject(object obj)
        {
            if (obj == null)
                return null;

            RevokedInfo ret = obj as RevokedInfo;
            if (ret != null)
                return ret;
            return new RevokedInfo(Asn1Sequence.GetInstance(obj));
        }

        public static RevokedInfo FromReader(Asn1InputStream obj, bool explicitly)
        {
            return new RevokedInfo(Asn1Sequence.GetInstance(obj, explicitly));
        }

        public CertId GetCertId()
        {
            return meta;
        }

        public CrlReason GetRevocationReason()
        {
            return revocationReason;
        }

        public override Asn1Value ToAsn1Object()
        {
            DerSequence v = new DerSequence(2);
            v.Add(meta);
            v.AddOptionalTagged(true, 0, revocationReason);
            return new CompositeElement(v);
        }
    }
}
