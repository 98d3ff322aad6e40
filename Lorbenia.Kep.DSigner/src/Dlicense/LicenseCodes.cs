namespace Dlicense.Ets
{
    /// <summary>
    /// Licence codes of the PDF library. The codes are hidden strings that this source does not
    /// hold; the member is here so that its reader compiles.
    /// </summary>
    internal static class LicenseCodes
    {
        internal static readonly string SignerBaseLicensePdfTronLk = "";
    }
}
