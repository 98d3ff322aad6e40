namespace Lorbenia.Beldebex.DSigner.Cache.Models
{
    /// <summary>
    /// Values of SigningCertificate.CertStatus as Core.ValidateAgainstOcsp and
    /// Core.ValidateAgainstCrl set them.
    /// </summary>
    public enum CertStatus
    {
        GOOD = 1,
        REVOKED = 2,
        UNKNOWN = 3,
    }
}
