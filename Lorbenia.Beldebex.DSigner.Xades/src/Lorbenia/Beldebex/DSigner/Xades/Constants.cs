namespace Lorbenia.Beldebex.DSigner.Xades
{
    /// <summary>
    /// Options of IObjectSafety (ISafetyOptions).
    /// </summary>
    internal enum Constants
    {
        INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001,
        INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002
    }
}
