/*
 * COM interop interface, identified by its Guid and marked as an embedded type-equivalent
 * interface, exposing a document's style sheets and style sheet creation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
[ComImport]
[Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
[TypeIdentifier]
public interface IHTMLDocument2 : IHTMLDocument
{
    [DispId(1069)]
    HTMLStyleSheetsCollection styleSheets { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1069)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// Both parameters are optional: bstrHref defaults to an empty string and lIndex to -1, and the
    /// new sheet is returned as a COM interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1071)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IHTMLStyleSheet createStyleSheet([MarshalAs(UnmanagedType.BStr), In, Optional, DefaultParameterValue("")] string bstrHref, [In] [Optional] [DefaultParameterValue(-1)] int lIndex);
}
}
