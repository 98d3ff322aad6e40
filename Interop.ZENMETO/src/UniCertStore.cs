/*
 * Enumerates store choices; csAllStores is csStoreIE | csStoreFF, so 1 | 2 = 3 covers both bits.
 */
namespace ZENMETO
{
    /// <summary>
    /// UniCertStore
    /// </summary>
    public enum UniCertStore
    {
        csStoreUnknown = 0,
        csStoreIE = 1,
        csStoreFF = 2,
        csAllStores = csStoreIE | csStoreFF
    }
}
