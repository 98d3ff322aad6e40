/*
 * Declares the managed view of a COM page-sequence object, which holds its page master as a name
 * string, its starting page number and type, its page-number format, and int header and footer
 * values. The sequence refers to its master by name rather than by an XML602PageMaster reference.
 * The interface is dual and non-extensible, so its declaration order fixes the vtable layout.
 */
namespace ZENMETO {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///The C# declaration of the COM interface 'XML602PageSequence'.
    ///</summary>
    [ComImport]
    [Guid("7AD930A2-54C2-4F5D-B4CC-4D49A36C4942")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface XML602PageSequence {
        
        [DispId(1)]
        string PageMaster {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(2)]
        int InitialPageNo {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(3)]
        initialPNType initialPNType {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(4)]
        pnFormatType PageNoFormat {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// Header and Footer are plain ints, like the page master's HeaderExtent and FooterExtent,
        /// but no link between those values is declared here.
        /// </summary>
        [DispId(5)]
        int Header {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(6)]
        int Footer {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// Takes no arguments and returns nothing, so its effect shows only in the object's state,
        /// or as an exception when the COM call fails.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GenerateBlankPages();
    }
}
