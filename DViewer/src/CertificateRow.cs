/// <summary>
/// A row of the certificate picker's grid (its columns bind Subject, Issuer, NotAfter, RawCertificate and ExtraData).
/// </summary>
public sealed class CertificateRow
{
	public CertificateRow(string subject, string issuer, string notAfter, string rawCertificate, string extraData, bool expiringSoon)
	{
		Subject = subject;
		Issuer = issuer;
		NotAfter = notAfter;
		RawCertificate = rawCertificate;
		ExtraData = extraData;
		ExpiringSoon = expiringSoon;
	}

	public string Subject { get; private set; }

	public string Issuer { get; private set; }

	public string NotAfter { get; private set; }

	/// <summary>
	/// The certificate, base64.
	/// </summary>
	public string RawCertificate { get; private set; }

	public string ExtraData { get; private set; }

	public bool ExpiringSoon { get; private set; }
}

/// <summary>
/// An entry of the certificate picker's filter box: a filter's key and its name (DisplayName is shown).
/// </summary>
public sealed class FilterItem
{
	private string key;

	private string displayName;

	public string DisplayName
	{
		get { return displayName; }
	}

	public string GetKey()
	{
		return key;
	}

	public void SetKey(string value)
	{
		key = value;
	}

	public string GetDisplayName()
	{
		return displayName;
	}

	public void SetDisplayName(string value)
	{
		displayName = value;
	}
}
