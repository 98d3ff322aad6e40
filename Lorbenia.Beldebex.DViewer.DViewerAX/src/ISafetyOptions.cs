/*
 * Declares a COM interface for reading and setting option bitmasks per interface id. PreserveSig
 * makes both methods return the HRESULT as int instead of throwing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport]
[Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface ISafetyOptions
{
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions);
}
