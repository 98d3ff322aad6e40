using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.AsicFactory
{
    /// <summary>
    /// IObjectSafety: marks the ActiveX object safe for scripting in the browser.
    /// </summary>
    [ComImport,
    Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectSafety
    {
        /// <summary>
        /// PreserveSig keeps the HRESULT as the int return value, so a failure code is returned
        /// rather than raised as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions);
    }

    /// <summary>
    /// Constants of IObjectSafety.
    /// </summary>
    public static class Constants
    {
        public const int S_OK = 0;
        /// <summary>
        /// The options are bit flags combined with OR. For example, 0x3 means safe for both
        /// untrusted callers and untrusted data.
        /// </summary>
        public const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        public const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
    }
}
