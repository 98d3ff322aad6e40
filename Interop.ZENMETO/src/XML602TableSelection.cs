/*
 * Declares the managed view of a COM table-selection object, with an int Active value, a read-only
 * current node and a Select method that takes a selection kind. Without FNonExtensible, the object
 * may expose further IDispatch members at run time.
 */
namespace ZENMETO {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///The C# declaration of the COM interface 'XML602TableSelection'.
    ///</summary>
    [ComImport]
    [Guid("7AEAE129-6741-43DD-8E2F-72C90C69D794")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface XML602TableSelection {
        
        [DispId(1)]
        int Active {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// Has only a getter and returns a late-bound IDispatch object, so callers must cast it or
        /// use dynamic to reach its members.
        /// </summary>
        [DispId(2)]
        object CurrentNode {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Select(etTabSelectType st);
    }
}
