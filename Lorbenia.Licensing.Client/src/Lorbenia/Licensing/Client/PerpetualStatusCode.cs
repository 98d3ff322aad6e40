namespace Lorbenia.Licensing.Client
{
    /// <summary>
    /// Status code of a license without expiry.
    /// </summary>
    internal enum PerpetualStatusCode
    {
        Ok = (int)DotNetLicenseBoxBase.LicenseStatus.EKeyPermanent,
    }
}
