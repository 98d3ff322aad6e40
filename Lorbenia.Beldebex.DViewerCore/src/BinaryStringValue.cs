/*
 * Wraps a byte array as an ASN.1 value with tag class 0 and tag number 21, so the encoding layer
 * can create, compare and serialize it. Instances come from the constructors or from FromObject
 * and FromEncodedSource. The last two decode through the nested BinaryStringType descriptor. The
 * held array feeds the text accessor, GetDataCopy, the BER and DER writer factories, equality and
 * hashing.
 */
using System;
using System.IO;

internal sealed class BinaryStringValue : GeneralName
{
	private readonly byte[] data;

    public BinaryStringValue(byte[] bytes) : this(bytes, true)
    {
    }
    /// <summary>
    /// With clone false the caller's own array is kept, so later writes to it change this value.
    /// The public constructor always passes true and sends the input through ByteCopier.zsb.
    /// </summary>
    internal BinaryStringValue(byte[] bytes, bool clone)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(StringResources.frz(1964154878));
        }

        data = clone ? ByteCopier.zsb(bytes) : bytes;
    }

    /// <summary>
    /// Null yields null and an existing instance is returned as is. A provider whose context is
    /// another type, or any object that is neither a provider nor a byte array, ends in the final
    /// ArgumentException. An IOException from decoding is rethrown as ArgumentException carrying
    /// its message.
    /// </summary>
    public static BinaryStringValue FromObject(object obj)
    {
        if (obj == null)
            return null;

        if (obj is BinaryStringValue direct)
            return direct;

        IContextProvider provider = obj as IContextProvider;
        if (provider != null)
        {
            if (provider.GetContext() is BinaryStringValue inner)
                return inner;
        }
        else
        {
            byte[] encoded = obj as byte[];
            if (encoded != null)
            {
                try
                {
                    return (BinaryStringValue)BinaryStringType.Instance.euh(encoded);
                }
                catch (IOException ex)
                {
                    throw new ArgumentException(StringResources.frz(1964154763) + ex.Message);
                }
            }
        }

        throw new ArgumentException(
            StringResources.frz(1964170326) + TypeNameHelper.hzl(obj), StringResources.frz(1964154803));
    }
    public static BinaryStringValue FromEncodedSource(Asn1InputStream stream, bool isExplicit)
    {
        return (BinaryStringValue)BinaryStringType.Instance.euh(stream, isExplicit);
    }
    public override string __n350b1e534db596a6483dffea()
    {
        return BinaryTextConverter.iak(data);
    }
    public byte[] GetDataCopy()
    {
        return ByteCopier.zsb(data);
    }
    /// <summary>
    /// The mode argument is not consulted, so every mode writes tag class 0, tag number 21.
    /// </summary>
    internal override IStateHolder GetBerWriter(int mode)
    {
        return new DefiniteWriter(0, 21, data);
    }
    /// <summary>
    /// The caller's tag class and number replace the default 0 and 21, and the same bytes are
    /// written.
    /// </summary>
    internal override IStateHolder GetBerWriterRange(int mode, int tagClass, int tagNo)
    {
        return new DefiniteWriter(tagClass, tagNo, data);
    }
    internal sealed override EncodingStream GetDerWriter()
    {
        return new ConstructedWriter(0, 21, data);
    }
    internal sealed override EncodingStream GetDerWriterRange(int tagClass, int tagNo)
    {
        return new ConstructedWriter(tagClass, tagNo, data);
    }
    /// <summary>
    /// Only instances of this exact type can be equal, and the comparison is over the held bytes
    /// with ByteCopier.mvg; ComputeHash uses the same bytes.
    /// </summary>
    protected override bool AsnEquals(Asn1Value other)
    {
        return other is BinaryStringValue that && ByteCopier.mvg(data, that.data);
    }
    protected override int ComputeHash()
    {
        return ByteCopier.mvg(data);
    }
    /// <summary>
    /// Skips ByteCopier.zsb, so the caller must not change the array afterwards.
    /// </summary>
    internal static BinaryStringValue FromRawBytes(byte[] bytes)
    {
        return new BinaryStringValue(bytes, false);
    }
    internal sealed class BinaryStringType : TagTypeDescriptor
    {
        /// <summary>
        /// Binds this value type to tag number 21 in a single shared descriptor, exposed as
        /// Instance.
        /// </summary>
        private BinaryStringType() : base(typeof(BinaryStringValue), 21)
        {
        }
        internal static readonly TagTypeDescriptor Instance = new BinaryStringType();
    }
}
