/*
 * Defines combinable option flags: each value after dfNone owns a single bit (1, 2, 4, 8, 16), so
 * any set can be OR-ed together and tested separately.
 */
#pragma warning disable 1591

namespace ZENMETO
{
    /// <summary>
    /// UniCertDlgFlags
    /// </summary>
    public enum UniCertDlgFlags
    {
        dfNone = 0,
        dfEnableComment = 1,
        dfEnablePlace = 2,
        dfSelectLastCert = 4,
        dfSelectSingleCert = 8,
        dfSkipDlgIfPrefCertOK = 16,
    }
}
