/*
 * Declares the COM IObjectSafety interface under its fixed IID, together with the safety-option
 * flags and the success code used with it. It also declares two enums for grid display mode and
 * grid scale.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Security;

#pragma warning disable CS0108, CS0114

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    [ComImport,
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
     Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
    interface IObjectSafety
    {
        /// <summary>
        /// PreserveSig makes the method return the raw HRESULT as an int instead of turning
        /// failures into exceptions, so callers compare the result with S_OK.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetInterfaceSafetyOptions(
             ref Guid riid,
             out int pdwSupportedOptions,
             out int pdwEnabledOptions);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetInterfaceSafetyOptions(
             ref Guid riid,
             int dwOptionSetMask,
             int dwEnabledOptions);
    }

    static class NativeMethods
    {
        /// <summary>
        /// These are bit flags, so they can be combined: 0x1 | 0x2 = 0x3 marks both the caller and
        /// the data option.
        /// </summary>
        internal const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        internal const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
        internal const int S_OK = 0;
    }

    public enum ImageBoxGridDisplayMode
    {
        None, Client, Image
    }

    public enum ImageBoxGridScale
    {
        Small, Medium, Large
    }
}

#pragma warning restore CS0108, CS0114
