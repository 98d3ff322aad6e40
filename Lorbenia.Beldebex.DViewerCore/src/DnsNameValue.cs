/*
 * Holds bytes as an ASN.1 value with tag class 0 and tag number 12, built from a string through
 * BinaryTextConverter.iam or from a byte array. Decoding in FromObject and FromEncodedSource goes
 * through the nested OctetStringType descriptor, which is bound to tag 12. Encoding writes the
 * bytes through DefiniteWriter for BER or ConstructedWriter for DER. Equality and hashing use only
 * the bytes.
 */
using System;
using System.IO;

internal sealed class DnsNameValue : GeneralName
{
	private readonly byte[] data;

    /// <summary>
    /// Passes clone false, so the array returned by iam is held as is without a ByteCopier.zsb
    /// pass.
    /// </summary>
    public DnsNameValue(string url) : this(BinaryTextConverter.iam(url), false)
    {
    }
    public DnsNameValue(byte[] bytes) : this(bytes, true)
    {
    }
    /// <summary>
    /// With clone false the array is shared with the caller and later changes to it show through.
    /// </summary>
    internal DnsNameValue(byte[] bytes, bool clone)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(StringResources.frz(1964154685));
        }

        data = clone ? ByteCopier.zsb(bytes) : bytes;
    }

    /// <summary>
    /// Null gives null. A byte array is decoded, and an IOException from decoding becomes an
    /// ArgumentException with its message. A provider with a context of another type falls through
    /// to the final throw, the same as any unsupported object.
    /// </summary>
    public static DnsNameValue FromObject(object obj)
    {
        if (obj == null)
            return null;

        if (obj is DnsNameValue direct)
            return direct;

        IContextProvider provider = obj as IContextProvider;
        if (provider != null)
        {
            if (provider.GetContext() is DnsNameValue inner)
                return inner;
        }
        else
        {
            byte[] encoded = obj as byte[];
            if (encoded != null)
            {
                try
                {
                    return (DnsNameValue)OctetStringType.Instance.euh(encoded);
                }
                catch (IOException ex)
                {
                    throw new ArgumentException(StringResources.frz(1964154826) + ex.Message);
                }
            }
        }

        throw new ArgumentException(StringResources.frz(1964170326) + TypeNameHelper.hzl(obj));
    }
    public static DnsNameValue FromEncodedSource(Asn1InputStream stream, bool isExplicit)
    {
        return (DnsNameValue)OctetStringType.Instance.euh(stream, isExplicit);
    }
    /// <summary>
    /// Turns the held bytes back to text with the iam overload, the counterpart of the string
    /// constructor.
    /// </summary>
    public override string __n350b1e534db596a6483dffea()
    {
        return BinaryTextConverter.iam(data);
    }
    protected override bool AsnEquals(Asn1Value other)
    {
        return other is DnsNameValue that && ByteCopier.mvg(data, that.data);
    }
    protected override int ComputeHash()
    {
        return ByteCopier.mvg(data);
    }
    /// <summary>
    /// The mode argument is ignored, and the default tag is class 0, number 12.
    /// </summary>
    internal override IStateHolder GetBerWriter(int mode)
    {
        return new DefiniteWriter(0, 12, data);
    }
    internal override IStateHolder GetBerWriterRange(int mode, int tagClass, int tagNo)
    {
        return new DefiniteWriter(tagClass, tagNo, data);
    }
    internal sealed override EncodingStream GetDerWriter()
    {
        return new ConstructedWriter(0, 12, data);
    }
    internal sealed override EncodingStream GetDerWriterRange(int tagClass, int tagNo)
    {
        return new ConstructedWriter(tagClass, tagNo, data);
    }
    /// <summary>
    /// Skips ByteCopier.zsb, so the caller must leave the array unchanged.
    /// </summary>
    internal static DnsNameValue FromRawBytes(byte[] bytes)
    {
        return new DnsNameValue(bytes, false);
    }
    internal sealed class OctetStringType : TagTypeDescriptor
    {
        private OctetStringType() : base(typeof(DnsNameValue), 12)
        {
        }
        internal static readonly TagTypeDescriptor Instance = new OctetStringType();
    }
}
