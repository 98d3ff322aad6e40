/*
 * Declares a COM interface through which managed code calls an external component to save, list,
 * read, edit, delete, rename and insert named components. Each component is selected by an
 * etComponentType value and a name, and text crosses the boundary as BSTR strings.
 */
namespace ZENMETO
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// ComImport maps calls onto the COM interface identified by this GUID, so members must stay in
    /// their declared order, which matches the interface layout. The DispId values are the numbers
    /// used for late-bound dispatch.
    /// </summary>
    [Guid("7AD930A2-54C2-4F5D-B4CC-4D49A36C4944")]
    [TypeLibType(4304)]
    [ComImport()]
    public interface XML602CompLib
    {
        
        /// <summary>
        /// FileName is marshalled as a VARIANT and marked optional, so callers may pass
        /// Type.Missing instead of a value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Save([In()] [MarshalAs(UnmanagedType.Struct)] [Optional()] ref object FileName);
        
        /// <summary>
        /// The returned BSTR is converted into a managed string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        string GetComponentList(etComponentType Type);
        
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        string GetCompAttrib(etComponentType Type, [In()] [MarshalAs(UnmanagedType.BStr)] string compName, etComponentAttrType attrt);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void SetCompAttrib(etComponentType Type, [In()] [MarshalAs(UnmanagedType.BStr)] string compName, etComponentAttrType attrt, [In()] [MarshalAs(UnmanagedType.BStr)] string val);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void DeleteComponent(etComponentType Type, [In()] [MarshalAs(UnmanagedType.BStr)] string compName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void RenameComponent(etComponentType Type, [In()] [MarshalAs(UnmanagedType.BStr)] string oldName, [In()] [MarshalAs(UnmanagedType.BStr)] string newName);
        
        /// <summary>
        /// Doc crosses as a COM interface pointer, and options is passed through unchanged as a
        /// plain int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void InsertComponent([In()] [MarshalAs(UnmanagedType.Interface)] XML602Document Doc, etComponentType Type, [In()] [MarshalAs(UnmanagedType.BStr)] string newComponentName, [In()] [MarshalAs(UnmanagedType.BStr)] string ObjectName, int options);
        
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        string GetComponentData(etComponentType Type, [In()] [MarshalAs(UnmanagedType.BStr)] string ComponentName);

        /// <summary>
        /// Unlike InsertComponent, the source here is a BSTR string of component data rather than a
        /// document object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void InsertComponentParam([In()] [MarshalAs(UnmanagedType.BStr)] string componentdata, etComponentType Type, [In()] [MarshalAs(UnmanagedType.BStr)] string newComponentName, int options);
    }
}
