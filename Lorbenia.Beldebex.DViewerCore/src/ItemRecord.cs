using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Math;

/// <summary>
/// A certificate revocation list (the renamed BouncyCastle CertificateList) under the names the
/// CRL detail view (ViewerControls.ItemDetailsView) reads it by.
/// </summary>
internal sealed class ItemRecord
{
    private readonly CertificateList crl;

    private ItemRecord(CertificateList crl)
    {
        this.crl = crl;
    }

    /// <summary>
    /// The CRL from its ASN.1 form (CertificateList.GetInstance).
    /// </summary>
    public static ItemRecord urp(object obj)
    {
        return new ItemRecord(CertificateList.GetInstance(obj));
    }

    public TbsCertificateList urp()
    {
        return crl.TbsCertList;
    }

    /// <summary>
    /// The number of revoked certificates.
    /// </summary>
    public int aayf()
    {
        return crl.GetRevokedCertificates().Length;
    }

    public Time aayg()
    {
        return crl.ThisUpdate;
    }

    public Time urq()
    {
        return crl.NextUpdate;
    }

    public byte[] esv()
    {
        return crl.GetEncoded();
    }
}

/// <summary>
/// Certificate extension identifiers by their renamed names.
/// </summary>
internal static class CertificateExtensionIds
{
    public static readonly DerObjectIdentifier qof = X509Extensions.CrlNumber;

    public static readonly DerObjectIdentifier qoo = X509Extensions.CertificatePolicies;
}

internal static class Asn1Value
{
    public static Asn1Object etu(byte[] data)
    {
        return Asn1Object.FromByteArray(data);
    }

    public static Asn1Object FromByteArray(byte[] data)
    {
        return Asn1Object.FromByteArray(data);
    }
}

internal static class ValueFormatter
{
    public static DerInteger lry(object obj)
    {
        return DerInteger.GetInstance(obj);
    }
}

/// <summary>
/// Renamed BouncyCastle members the CRL detail view calls.
/// </summary>
internal static class ItemRecordNames
{
    public static X509Extensions zvh(this TbsCertificateList tbs)
    {
        return tbs.Extensions;
    }

    public static X509Extension qpj(this X509Extensions extensions, DerObjectIdentifier oid)
    {
        return extensions.GetExtension(oid);
    }

    public static Asn1OctetString aafn(this X509Extension extension)
    {
        return extension.Value;
    }

    public static byte[] __n2fb1f5ee8a1f902f30c87081(this Asn1OctetString octets)
    {
        return octets.GetOctets();
    }

    public static BigInteger lrz(this DerInteger integer)
    {
        return integer.Value;
    }

    public static string abdi(this BigInteger value, int radix)
    {
        return value.ToString(radix);
    }

    public static System.DateTime pdf(this Time time)
    {
        return time.ToDateTime();
    }
}
