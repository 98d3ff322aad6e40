/*
 * Models a three-part ASN.1 sequence of an IdentifierValue, a NumericValue and a RawBytesValue.
 * The private constructor parses it by position, and ToAsnObject writes it back in the same order.
 */
using System;

internal sealed class TripleSequence : Asn1Node
{
	private readonly IdentifierValue identifier;
	private readonly NumericValue number;
	private readonly RawBytesValue rawBytes;

	public TripleSequence(IdentifierValue identifierValue, NumericValue numericValue, RawBytesValue rawBytesValue)
	{
        this.identifier = identifierValue;
        this.number = numericValue;
        this.rawBytes = rawBytesValue;
    }

    /// <summary>
    /// Elements 0, 1 and 2 go through IdentifierValue.thu, NumericValue.iid and RawBytesValue.nez,
    /// and any count other than three throws.
    /// </summary>
    private TripleSequence(Asn1Sequence sequence)
    {
        if (sequence.GetCount() != 3)
            throw new ArgumentException(StringResources.frz(1964165057) + sequence.GetCount());

        this.identifier = IdentifierValue.thu(sequence[0]);
        this.number = NumericValue.iid(sequence[1]);
        this.rawBytes = RawBytesValue.nez(sequence[2]);
    }
    /// <summary>
    /// Null gives null. Anything else is handed to Asn1Sequence.GetInstance and must have exactly
    /// three elements.
    /// </summary>
    public static TripleSequence FromObject(object obj)
    {
        if (obj == null)
            return null;

        if (obj is TripleSequence direct)
            return direct;

        return new TripleSequence(Asn1Sequence.GetInstance(obj));
    }
    /// <summary>
    /// Unlike FromObject, this always builds a new instance.
    /// </summary>
    public static TripleSequence FromEncodedSource(Asn1InputStream stream, bool isExplicit)
    {
        return new TripleSequence(Asn1Sequence.GetInstance(stream, isExplicit));
    }
    public IdentifierValue GetFirst()
    {
        return this.identifier;
    }
    public NumericValue GetSecond()
    {
        return this.number;
    }
    public RawBytesValue GetThird()
    {
        return this.rawBytes;
    }
    /// <summary>
    /// Returns the third part's bytes through its RawBytesValue accessor.
    /// </summary>
    public byte[] GetThirdBytes()
    {
        return this.rawBytes.__n80c7a562ec3b5b37cfb15edf();
    }
    public override Asn1Value ToAsnObject()
    {
        return new CompositeElement(this.identifier, this.number, this.rawBytes);
    }
}
