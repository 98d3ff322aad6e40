/*
 * Declares three COM interfaces that the .NET runtime binds to an existing COM server, so every
 * call is forwarded through COM and none runs in managed code. Each interface is identified by its
 * GUID and each member by a DispId. Object parameters travel as VARIANTs, strings as BSTRs and
 * returned objects as interface pointers. The collection and history interfaces both hand back
 * XML602Document objects and share the same SetProperty/GetProperty pair keyed by etPropertyType.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZENMETO
{
    /// <summary>
    /// With ComImport, the order of the members below fixes their vtable slots, so reordering,
    /// adding or removing members changes which native method a call reaches. DefaultMember makes
    /// item the member that late-bound callers reach when they index the object directly.
    /// </summary>
    [Guid("7AEAE122-6741-43DD-8E2F-72C90C69D793"), ComImport, DefaultMember("item"), TypeLibType((short) 0x1040)]
    public interface _XML602Documents
    {
        /// <summary>
        /// The index is marshaled as a VARIANT, so any value a VARIANT can hold may be passed.
        /// DispId 0 marks this as the default member for IDispatch callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602Document item([In, MarshalAs(UnmanagedType.Struct)] object index);

        [DispId(1)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602Document Open([In, MarshalAs(UnmanagedType.Struct)] object FileName);

        /// <summary>
        /// C# applies the default of true at the call site when the argument is omitted, and the
        /// bool is marshaled as a VARIANT_BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602Document Add([In] bool UseDefaultTemplate = true);

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void Save();

        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void Close();

        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602Document OpenTemplate([In, MarshalAs(UnmanagedType.BStr)] string FileName = "");

        /// <summary>
        /// Only inputString is required. The three flags default to true, true and false, so
        /// changing wfEdit alone means either naming it or supplying all the arguments before it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602Document OpenString([In, MarshalAs(UnmanagedType.BStr)] string inputString, [In, MarshalAs(UnmanagedType.BStr)] string FileName = "", [In] bool asTemplate = true, [In] bool IsXML = true, [In] bool wfEdit = false);

        /// <summary>
        /// Neither method takes an argument, so any position kept between ToFirst and ToNext calls
        /// lives in the COM object, not in this interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602Document ToFirst();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602Document ToNext();

        /// <summary>
        /// val goes out as a VARIANT, while sForNew has no attributes and uses default int
        /// marshaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void SetProperty([In] etPropertyType prop, [In, MarshalAs(UnmanagedType.Struct)] object val, int sForNew);

        /// <summary>
        /// The VARIANT result arrives as a plain object, so callers must cast it themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty([In] etPropertyType prop);
    }

    [Guid("7AEAE128-6741-43DD-8E2F-72C90C69D793"), ComImport, TypeLibType((short) 0x1050)]
    public interface _XML602ElementSelection
    {
        [DispId(1)]
        int Active
        {
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
            get;

            // Active is read-write, and the In attribute on the setter passes the value into the
            // server only.
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();

        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        void Next();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void Rename([In, MarshalAs(UnmanagedType.BStr)] string __MIDL___XML602ElementSelection0000);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void RemoveConatainerTag();

        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        void Collapse();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void Expand();

        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void CollapseAll();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void ExpandLevel([In] int Level);

        /// <summary>
        /// Each Can method matches an action above by name, and CanExpandLevel takes the same int
        /// Level as ExpandLevel.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        bool CanCollapse();

        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        bool CanExpand();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        bool CanCollapseAll();

        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall)]
        bool CanExpandLevel([In] int Level);

        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall)]
        void ReplaceElementContent([In, MarshalAs(UnmanagedType.BStr)] string __MIDL___XML602ElementSelection0001);

        /// <summary>
        /// The enum argument has no In attribute and is marshaled as its underlying integer.
        /// </summary>
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall)]
        void MoveElement(etDIMovementType __MIDL___XML602ElementSelection0002);

        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall)]
        etImageFormat GetImageFormat();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x18)]
        void SaveImage([In, MarshalAs(UnmanagedType.BStr)] string FileName);

        /// <summary>
        /// iParams goes in as a plain int, and whatever the server returns comes back as one BSTR
        /// string.
        /// </summary>
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImageInformation([In] int iParams);

        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)]
        void SaveImageParam([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] etImageFormat imgFormat);
    }

    /// <summary>
    /// Here DefaultMember is Open, so a late-bound call without a member name reaches Open at
    /// DispId 0.
    /// </summary>
    [Guid("7AEAE12B-6741-43DD-8E2F-72C90C69D793"), ComImport, DefaultMember("Open"), TypeLibType((short) 0x1040)]
    public interface _XML602History
    {
        /// <summary>
        /// reReadIfOpened has no default, so both arguments must always be supplied.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602Document Open([In, MarshalAs(UnmanagedType.Struct)] object FileName, [In] bool reReadIfOpened);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Close([In] etSaveOption SaveChanges = etSaveOption.etPromptToSaveChanges);

        /// <summary>
        /// Forward and Backward each take an int count that is 1 when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Forward([In] int lBy = 1);

        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void Backward([In] int lBy = 1);

        [DispId(4)]
        XML602Document CurrentDocument
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(5)]
        _XML602View View
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Unlike Count and Current, ParentWindow has a setter as well as a getter.
        /// </summary>
        [DispId(6)]
        int ParentWindow
        {
            [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
            get;

            [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// item and Document take the same VARIANT index, but item returns a BSTR string and
        /// Document returns an XML602Document interface pointer.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string item([In, MarshalAs(UnmanagedType.Struct)] object index);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602Document Document([In, MarshalAs(UnmanagedType.Struct)] object index);

        [DispId(9)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
            get;
        }

        [DispId(10)]
        int Current
        {
            [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// The signature matches SetProperty on _XML602Documents, so the same arguments can be
        /// applied to either interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void SetProperty([In] etPropertyType prop, [In, MarshalAs(UnmanagedType.Struct)] object val, int sForNew);

        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty([In] etPropertyType prop);
    }
}
