/*
 * Declares the COM IObjectSafety interface by its interface ID, plus the safety option flags and
 * success code used with it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    #region COM
    [ComImport]
    [Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IObjectSafety
    {
        /// <summary>
        /// PreserveSig returns the raw HRESULT as an int instead of throwing on failure, so callers
        /// compare it with S_OK.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetInterfaceSafetyOptions(
            ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetInterfaceSafetyOptions(
            ref Guid riid, int dwOptionSetMask, int dwEnabledOptions);
    }
    #endregion

    internal static class NativeMethods
    {
        /// <summary>
        /// Each flag is a single bit, so OR-ing both gives 3 for the option mask and the enabled
        /// options.
        /// </summary>
        internal const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        internal const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
        internal const int S_OK = 0;
    }
}
