/*
 * Wraps a poll request body as a sequence of one-element sequences, each holding a certificate
 * request id. Constructors build that nested structure from ids, while FromObject and FromReader
 * adopt an already parsed sequence as is. The accessors read the ids back out of the stored
 * sequence, and ToAsn1Object returns it unchanged.
 */
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Math;

namespace Lorbenia.Beldebex.BCCrypto.Asn1.Cmp
{
    /// <remarks>
    /// <code>
    /// PollReqContent ::= SEQUENCE OF SEQUENCE {
    ///        certReqId              INTEGER
    /// }
    /// </code>
    /// </remarks>
    internal sealed partial class PollReqContent
        : Asn1Node
    {
        /// <summary>
        /// The outer sequence; every accessor reads through it, and it is also returned as the
        /// encoded form.
        /// </summary>
        private readonly Asn1Sequence content;

        private PollReqContent(Asn1Sequence seq)
        {
            this.content = seq;
        }

        /// <summary>
        /// Nests the single id two levels deep, giving an outer sequence that holds one inner
        /// sequence of one integer.
        /// </summary>
        public PollReqContent(ValueFormatter certReqId)
            : this(new CompositeElement(new CompositeElement(certReqId)))
        {
        }

        public PollReqContent(BigInteger certReqId)
            : this(new ValueFormatter(certReqId))
        {
        }

        public PollReqContent(BigInteger[] certReqIds)
            : this(ToIntegerValues(certReqIds))
        {
        }

        /// <summary>
        /// Returns null for null and the same instance when given one; any other input must be
        /// accepted by Asn1Sequence.GetInstance.
        /// </summary>
        public static PollReqContent FromObject(object obj)
        {
            if (obj == null)
                return null;

            PollReqContent ret = obj as PollReqContent;
            if (ret != null)
                return ret;
            return new PollReqContent(Asn1Sequence.GetInstance(obj));
        }

        public static PollReqContent FromReader(Asn1InputStream taggedObject, bool explicitly)
        {
            return new PollReqContent(Asn1Sequence.GetInstance(taggedObject, explicitly));
        }

        /// <summary>
        /// Keeps every integer of each inner sequence, producing one array per inner sequence.
        /// </summary>
        public ValueFormatter[][] ToIntegerSets()
        {
            return content.MapElements(
                b => Asn1Sequence.GetInstance(b).MapElements(ValueFormatter.GetInstance));
        }

        /// <summary>
        /// Reads only the first integer of each inner sequence; for content holding ids 5 and 7 the
        /// result is [5, 7].
        /// </summary>
        public BigInteger[] ToBigIntegerArray()
        {
            return content.MapElements(b => ValueFormatter.GetInstance(Asn1Sequence.GetInstance(b)[0]).GetPositiveValue());
        }

        public override Asn1Value ToAsn1Object()
        {
            return content;
        }

        private static CompositeElement[] ToSequences(ValueFormatter[] content)
        {
            CompositeElement[] contentSeq = new CompositeElement[content.Length];
            for (int i = 0; i != contentSeq.Length; i++)
            {
                contentSeq[i] = new CompositeElement(content[i]);
            }
            return contentSeq;
        }

        private static ValueFormatter[] ToIntegerValues(BigInteger[] content)
        {
            ValueFormatter[] values = new ValueFormatter[content.Length];
            for (int i = 0; i != values.Length; i++)
            {
                values[i] = new ValueFormatter(content[i]);
            }
            return values;
        }
    }
}
