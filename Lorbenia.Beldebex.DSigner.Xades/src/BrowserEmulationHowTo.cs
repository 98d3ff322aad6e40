/*
 * Declares an internal parameterless refresh callback and an imported COM interface whose two
 * methods use PreserveSig, so callers get the raw HRESULT as an int instead of an exception.
 */
using Microsoft.Win32;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal interface IRefreshNotifier
{
	void Refresh();
}

[ComImport]
[Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface ISafetyOptions
{
	[MethodImpl(MethodImplOptions.PreserveSig)]
	int GetInterfaceSafetyOptions(ref Guid p0, out int p1, out int p2);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	int SetInterfaceSafetyOptions(ref Guid p0, int p1, int p2);
}
