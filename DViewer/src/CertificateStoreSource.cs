using System;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// A certificate provider that is a Windows certificate store. EnumType names the store location (CurrentUser or
/// LocalMachine), EnumDefault the store name (My when absent); anything else falls back to CurrentUser and My.
/// </summary>
internal sealed class CertificateStoreSource : LocalizedString
{
	private StoreLocation storeLocation = StoreLocation.CurrentUser;

	private StoreName storeName = StoreName.My;

	public CertificateStoreSource(string value, bool isDefault)
	{
		SetValue(value);
		SetDefault(isDefault);
	}

	public void SetEnumType(string value)
	{
		storeLocation = value == "LocalMachine" ? StoreLocation.LocalMachine : StoreLocation.CurrentUser;
	}

	public void SetEnumDefault(string value)
	{
		if (string.IsNullOrWhiteSpace(value) || !Enum.TryParse(value, out storeName))
		{
			storeName = StoreName.My;
		}
	}

	public StoreName GetStoreName()
	{
		return storeName;
	}

	public StoreLocation GetStoreLocation()
	{
		return storeLocation;
	}
}

/// <summary>
/// A certificate provider that is switched off: it keeps its name, so a saved certificate locator can still match it,
/// and offers no certificates.
/// </summary>
internal sealed class ProviderFile : LocalizedString
{
	public ProviderFile(string value)
	{
		SetValue(value);
	}
}
