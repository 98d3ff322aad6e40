/*
 * Declares the managed view of a COM text-editing mode. It inserts elements, text, links and
 * pictures, moves by document key, and edits tables through row and column operations, cell joins
 * and splits, and sizing. The DispIds skip 1, 3, 7 and 25, but the vtable still follows
 * declaration order, so any new member must go at the end with a DispId that matches the type
 * library.
 */
namespace ZENMETO {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///The C# declaration of the COM interface 'XML602TextMode'.
    ///</summary>
    [ComImport]
    [Guid("7AEAE127-6741-43DD-8E2F-72C90C69D793")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface XML602TextMode {
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InsertElement([MarshalAs(UnmanagedType.BStr)] string elementName);
        
        /// <summary>
        /// The etMove default is compiled into each calling site, so any call that omits the second
        /// argument sends etMove.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Move([In()] tDocKey docKey, [In()] tMovementType MovementType = tMovementType.etMove);
        
        /// <summary>
        /// sInternalDestination is passed as a plain int alongside the two BSTR strings and is not
        /// interpreted on the managed side.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InsertLink([MarshalAs(UnmanagedType.BStr)] string linkUrl, int sInternalDestination, [MarshalAs(UnmanagedType.BStr)] string elementText);
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InsertPicture([MarshalAs(UnmanagedType.BStr)] string linkUrl);
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteTable();
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AppendRow();
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InsertRow();
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteRow();
        
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AppendColumn();
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InsertColumn();
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteColumn();
        
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void JoinHorizontal(int sRight);
        
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void JoinVertical(int sDown);
        
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SplitHorizontal();
        
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SplitVertical();
        
        /// <summary>
        /// The parameter keeps its generated MIDL name. SetRowHeight and SetColumnWidth take their
        /// sizes as strings, like the page master's dimensions.
        /// </summary>
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRowHeight([MarshalAs(UnmanagedType.BStr)] string __MIDL__XML602TextMode0000);
        
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetColumnWidth([MarshalAs(UnmanagedType.BStr)] string __MIDL__XML602TextMode0001);
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InsertEmbeddedPicture([MarshalAs(UnmanagedType.BStr)] string linkUrl);
        
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InsertText([MarshalAs(UnmanagedType.BStr)] string text);
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetTableColumnsWidthDlg();
        
        /// <summary>
        /// The @ escapes where so it can serve as a parameter name. The three arguments reach the
        /// COM side in declaration order.
        /// </summary>
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetTableParams([In()] etTableAttribType attrib, [In()] etTablePlacementType @where, [In()] [MarshalAs(UnmanagedType.BStr)] string value);
        
        /// <summary>
        /// This is the only member in this interface that returns a value. The int result depends
        /// on the mask passed and on the COM implementation.
        /// </summary>
        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetPosInfo([In()] int mask);
    }
}
