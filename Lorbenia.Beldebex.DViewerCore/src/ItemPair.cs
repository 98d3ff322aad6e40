/*
 * Holds two CertId values as an ordered pair and maps it to and from a two-element ASN.1 sequence.
 * FromObject and FromEncodedSource parse the sequence, and ToAsnObject writes first and then
 * second.
 */
using System;

internal sealed class ItemPair : Asn1Node
{
	private readonly CertId first;
    private readonly CertId second;

    /// <summary>
    /// Exactly two elements are required. Element 0 becomes first and element 1 becomes second,
    /// each read with CertId.eth.
    /// </summary>
    private ItemPair(Asn1Sequence sequence)
    {
        if (sequence.GetCount() != 2)
            throw new ArgumentException(StringResources.frz(1964165057) + sequence.GetCount());

        this.first = CertId.eth(sequence[0]);
        this.second = CertId.eth(sequence[1]);
    }

    public ItemPair(CertId firstId, CertId secondId)
    {
        this.first = firstId;
        this.second = secondId;
    }
    /// <summary>
    /// Null and existing pairs are returned as is. A sequence of the wrong length throws from the
    /// constructor, and any other type throws here.
    /// </summary>
    public static ItemPair FromObject(object obj)
    {
        if (obj is ItemPair || obj == null)
            return (ItemPair)obj;

        if (obj is Asn1Sequence)
            return new ItemPair((Asn1Sequence)obj);

        throw new ArgumentException(StringResources.frz(1964178247) + TypeNameHelper.hzl(obj), StringResources.frz(1964120433));
    }
    public static ItemPair FromEncodedSource(Asn1InputStream stream, bool isExplicit)
    {
        return FromObject(Asn1Sequence.GetInstance(stream, isExplicit));
    }
    public CertId GetFirst()
    {
        return first;
    }
    public CertId GetSecond()
    {
        return second;
    }
    public override Asn1Value ToAsnObject()
    {
        return new CompositeElement(first, second);
    }
}
