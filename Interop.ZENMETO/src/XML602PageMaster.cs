/*
 * Declares the managed view of a COM page-master object, through which its name, page size,
 * orientation, header and footer extents, margins and a background image are read and written.
 * Calls on an instance obtained from the COM side go through the runtime-callable wrapper, which
 * converts strings to and from BSTR and turns failing HRESULTs into exceptions. Because the
 * interface is dual, the order of member declarations fixes the vtable slots, so members must not
 * be reordered or inserted in the middle of the list.
 */
namespace ZENMETO {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///The C# declaration of the COM interface 'XML602PageMaster'.
    ///</summary>
    [ComImport]
    [Guid("7AD930A2-54C2-4F5D-B4CC-4D49A36C4941")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface XML602PageMaster {
        
        /// <summary>
        /// The getter and setter share DispId 1, so they form the property-get and property-put
        /// entries of a single dispatch member. The marshaler copies the returned BSTR into a
        /// managed string and then releases it.
        /// </summary>
        [DispId(1)]
        string Name {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The window handle is passed as a 32-bit int, so a caller holding an IntPtr must convert
        /// it before making the call.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DlgPageSetup([In()] int hwnd);
        
        [DispId(3)]
        int HeaderExtent {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(4)]
        int FooterExtent {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(5)]
        int PageSize {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(6)]
        int Orientation {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetBkImage([MarshalAs(UnmanagedType.BStr)] string imageFileName);
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SaveBkImage([In()] [MarshalAs(UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// The format comes back through an out parameter rather than as a return value, so the
        /// method itself returns void.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetBkImageFormat(out etImageFormat pFormat);
        
        /// <summary>
        /// Extends SaveBkImage with a format, a mask and a frame index, which are passed to the COM
        /// side unchanged.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SaveBkImageParam([In()] [MarshalAs(UnmanagedType.BStr)] string FileName, [In()] etImageFormat imgFormat, [In()] int ParamMask, [In()] int iFrame);
        
        /// <summary>
        /// Page height and width are exchanged as strings, unlike the int extents above, so callers
        /// pass and parse text. No unit conversion happens on the managed side.
        /// </summary>
        [DispId(11)]
        string PageHeight {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(12)]
        string PageWidth {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Each out argument receives its own BSTR, which the marshaler converts and releases. The
        /// values come back in left, top, right and bottom order, the same order that SetMargins
        /// takes.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMargins([MarshalAs(UnmanagedType.BStr)] out string pLeft, [MarshalAs(UnmanagedType.BStr)] out string pTop, [MarshalAs(UnmanagedType.BStr)] out string pRight, [MarshalAs(UnmanagedType.BStr)] out string pBottom);
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMargins([In()] [MarshalAs(UnmanagedType.BStr)] string Left, [In()] [MarshalAs(UnmanagedType.BStr)] string Top, [In()] [MarshalAs(UnmanagedType.BStr)] string Right, [In()] [MarshalAs(UnmanagedType.BStr)] string Bottom);
    }
}
