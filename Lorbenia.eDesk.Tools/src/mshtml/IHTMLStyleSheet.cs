/*
 * COM interop interface for a style sheet, whose CSS text is read and written as a BSTR through
 * one dispatch ID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
[ComImport]
[Guid("3050F2E3-98B5-11CF-BB82-00AA00BDCE0B")]
[TypeIdentifier]
public interface IHTMLStyleSheet
{
    [DispId(1014)]
    string cssText { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1014)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1014)] [param: MarshalAs(UnmanagedType.BStr)] [param: In] set; }
}
}
