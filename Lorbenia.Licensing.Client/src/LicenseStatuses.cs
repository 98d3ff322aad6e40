using Lorbenia.Licensing.Client;

/// <summary>
/// Status reported when an activation ended without license parameters.
/// </summary>
internal static class LicenseStatuses
{
    public const int Undefined = (int)DotNetLicenseBoxBase.LicenseStatus.EProcessingError;
}
