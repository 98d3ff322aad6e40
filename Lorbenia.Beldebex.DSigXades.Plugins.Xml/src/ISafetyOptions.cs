/*
 * Declares the COM object-safety interface that XmlPlugin and XmlBpPlugin implement for script
 * hosts.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// COM IObjectSafety interface.
/// </summary>
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
internal interface ISafetyOptions
{
  /// <summary>
  /// PreserveSig hands back the HRESULT as int; implementations return 0.
  /// </summary>
  [PreserveSig]
  int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions);

  [PreserveSig]
  int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions);
}
