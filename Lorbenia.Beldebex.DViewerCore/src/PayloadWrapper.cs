/*
 * Wraps either an InfoSequence or a TaggedElement and fixes its encoded form at construction. That
 * form is the sequence's own ASN object, or the tagged element inside a TaggedObject built with
 * false and 0. FromObject chooses the wrapper from the input type, and ToAsnObject returns the
 * stored encoding.
 */
using System;

internal sealed class PayloadWrapper : Asn1Node, IElementWrapper
{
	internal readonly Asn1Node innerElement;
	internal readonly Asn1Value encodedObject;

	public PayloadWrapper(InfoSequence sequence)
	{
        innerElement = sequence;
        encodedObject = innerElement.ToAsnObject();
    }
    public PayloadWrapper(TaggedElement element)
    {
        innerElement = element;
        encodedObject = new TaggedObject(false, 0, innerElement);
    }
    /// <summary>
    /// The checks run in order: existing wrapper, TaggedElement, InfoSequence, input stream read
    /// through TaggedElement.pei, then an Asn1Sequence passed through InfoSequence.iwa. Null
    /// matches none of them and reaches the throw.
    /// </summary>
    public static PayloadWrapper FromObject(object obj)
    {
        if (obj is PayloadWrapper wrapper)
            return wrapper;

        TaggedElement tagged = obj as TaggedElement;
        if (tagged != null)
            return new PayloadWrapper(tagged);

        InfoSequence info = obj as InfoSequence;
        if (info != null)
            return new PayloadWrapper(info);

        Asn1InputStream stream = obj as Asn1InputStream;
        if (stream != null)
            return new PayloadWrapper(TaggedElement.pei(stream, false));

        if (obj is Asn1Sequence)
            return new PayloadWrapper(InfoSequence.iwa(obj));

        throw new ArgumentException(StringResources.frz(1964178247) + TypeNameHelper.hzl(obj), StringResources.frz(1964120420));
    }
    /// <summary>
    /// Delegates to ConverterHelper.mvp with FromObject as the converter.
    /// </summary>
    public static PayloadWrapper FromEncodedSource(Asn1InputStream stream, bool isExplicit)
    {
        return ConverterHelper.mvp(stream, isExplicit, FromObject);
    }
    public Asn1Node GetInner()
    {
        return innerElement;
    }
    public override Asn1Value ToAsnObject()
    {
        return encodedObject;
    }
}
