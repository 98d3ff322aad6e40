/*
 * Holds bytes as an ASN.1 value with tag class 0 and tag number 26, built from a string through
 * BinaryTextConverter.ial or from a byte array. FromObject and FromEncodedSource decode through
 * the nested TextValueType descriptor bound to tag 26. The writers emit the bytes, with BER
 * through DefiniteWriter and DER through ConstructedWriter. Equality and hashing depend only on
 * the bytes, and GetDataCopy hands them out through ByteCopier.zsb.
 */
using System;
using System.IO;

internal sealed class IpAddressValue : GeneralName
{
	private readonly byte[] data;

    /// <summary>
    /// A null string throws before conversion. Otherwise the array returned by ial is stored
    /// directly, with no ByteCopier.zsb pass.
    /// </summary>
    public IpAddressValue(string str)
    {
        if (str == null)
        {
            throw new ArgumentNullException(StringResources.frz(1964150856));
        }

        data = BinaryTextConverter.ial(str);
    }
    public IpAddressValue(byte[] bytes) : this(bytes, true)
    {
    }
    /// <summary>
    /// With clone false the caller's array is kept and later changes to it alter this value.
    /// </summary>
    internal IpAddressValue(byte[] bytes, bool clone)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(StringResources.frz(1964150853));
        }

        data = clone ? ByteCopier.zsb(bytes) : bytes;
    }

    /// <summary>
    /// Null gives null and an existing instance is returned unchanged. A provider only helps when
    /// its context is an IpAddressValue; otherwise the final ArgumentException is thrown, as for
    /// any object that is not a byte array. Decoding failures surface as ArgumentException carrying
    /// the IOException message.
    /// </summary>
    public static IpAddressValue FromObject(object obj)
    {
        if (obj == null)
            return null;

        if (obj is IpAddressValue direct)
            return direct;

        IContextProvider provider = obj as IContextProvider;
        if (provider != null)
        {
            if (provider.GetContext() is IpAddressValue inner)
                return inner;
        }
        else
        {
            byte[] encoded = obj as byte[];
            if (encoded != null)
            {
                try
                {
                    return (IpAddressValue)TextValueType.Instance.euh(encoded);
                }
                catch (IOException ex)
                {
                    throw new ArgumentException(StringResources.frz(1964150866) + ex.Message);
                }
            }
        }

        throw new ArgumentException(StringResources.frz(1964170326) + TypeNameHelper.hzl(obj));
    }
    public static IpAddressValue FromEncodedSource(Asn1InputStream stream, bool isExplicit)
    {
        return (IpAddressValue)TextValueType.Instance.euh(stream, isExplicit);
    }
    /// <summary>
    /// Converts back to text with the ial overload for arrays, the reverse of the string
    /// constructor.
    /// </summary>
    public override string __n350b1e534db596a6483dffea()
    {
        return BinaryTextConverter.ial(data);
    }
    public byte[] GetDataCopy()
    {
        return ByteCopier.zsb(data);
    }
    /// <summary>
    /// The mode argument is not used, and the default tag is class 0, number 26.
    /// </summary>
    internal override IStateHolder GetBerWriter(int mode)
    {
        return new DefiniteWriter(0, 26, data);
    }
    internal override IStateHolder GetBerWriterRange(int mode, int tagClass, int tagNo)
    {
        return new DefiniteWriter(tagClass, tagNo, data);
    }
    internal sealed override EncodingStream GetDerWriter()
    {
        return new ConstructedWriter(0, 26, data);
    }
    internal sealed override EncodingStream GetDerWriterRange(int tagClass, int tagNo)
    {
        return new ConstructedWriter(tagClass, tagNo, data);
    }
    /// <summary>
    /// Requires the other value to be the same type and compares bytes with ByteCopier.mvg.
    /// </summary>
    protected override bool AsnEquals(Asn1Value other)
    {
        return other is IpAddressValue that && ByteCopier.mvg(data, that.data);
    }
    protected override int ComputeHash()
    {
        return ByteCopier.mvg(data);
    }
    /// <summary>
    /// Skips ByteCopier.zsb, so the array must not be changed by the caller afterwards.
    /// </summary>
    internal static IpAddressValue FromRawBytes(byte[] bytes)
    {
        return new IpAddressValue(bytes, false);
    }
    internal sealed class TextValueType : TagTypeDescriptor
    {
        private TextValueType() : base(typeof(IpAddressValue), 26)
        {
        }
        internal static readonly TagTypeDescriptor Instance = new TextValueType();
    }
}
