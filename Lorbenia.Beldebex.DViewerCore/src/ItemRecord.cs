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
    public static ItemRecord GetInstance(object obj)
    {
        return new ItemRecord(CertificateList.GetInstance(obj));
    }

    public TbsCertificateList GetTbsCertList()
    {
        return crl.TbsCertList;
    }

    /// <summary>
    /// The number of revoked certificates.
    /// </summary>
    public int GetRevokedCount()
    {
        return crl.GetRevokedCertificates().Length;
    }

    public Time GetThisUpdate()
    {
        return crl.ThisUpdate;
    }

    public Time GetNextUpdate()
    {
        return crl.NextUpdate;
    }

    public byte[] GetEncoded()
    {
        return crl.GetEncoded();
    }
}

/// <summary>
/// Certificate extension identifiers by their renamed names.
/// </summary>
internal static class CertificateExtensionIds
{
    public static readonly DerObjectIdentifier CrlNumber = X509Extensions.CrlNumber;

    public static readonly DerObjectIdentifier CertificatePolicies = X509Extensions.CertificatePolicies;
}

internal static class Asn1Value
{
    public static Asn1Object FromByteArray(byte[] data)
    {
        return Asn1Object.FromByteArray(data);
    }
}

internal static class ValueFormatter
{
    public static DerInteger GetInteger(object obj)
    {
        return DerInteger.GetInstance(obj);
    }
}

/// <summary>
/// Renamed BouncyCastle members the CRL detail view calls.
/// </summary>
internal static class ItemRecordNames
{
    public static X509Extensions GetExtensions(this TbsCertificateList tbs)
    {
        return tbs.Extensions;
    }

    public static X509Extension FindExtension(this X509Extensions extensions, DerObjectIdentifier oid)
    {
        return extensions.GetExtension(oid);
    }

    public static Asn1OctetString GetValue(this X509Extension extension)
    {
        return extension.Value;
    }

    public static byte[] GetBytes(this Asn1OctetString octets)
    {
        return octets.GetOctets();
    }

    public static BigInteger GetValue(this DerInteger integer)
    {
        return integer.Value;
    }

    public static string ToRadixString(this BigInteger value, int radix)
    {
        return value.ToString(radix);
    }

    public static System.DateTime GetDateTime(this Time time)
    {
        return time.ToDateTime();
    }
}
