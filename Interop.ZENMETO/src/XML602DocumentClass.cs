/*
 * Declares a managed wrapper for a COM class whose members are all implemented by the runtime.
 * Each extern method is forwarded to the unmanaged object behind the instance, and its arguments
 * and results are converted according to their MarshalAs attributes: Struct means VARIANT, BStr
 * means BSTR, and Interface means an interface pointer. Constructing the class with new asks COM
 * for the object registered under the class Guid. Calls then travel through the interfaces the
 * class lists, because no class interface of its own is generated. The class declares no fields,
 * so every value lives in the COM object, and any rules on call order belong to that object rather
 * than to this code.
 */
namespace ZENMETO
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterface None stops the runtime from generating a class interface, so callers reach
    /// these members only through _XML602Document, XML602Document and the event interface listed
    /// below. The ComSourceInterfaces string is a null-separated list of outgoing interface names
    /// ended by a double null, and it names XML602DocumentEvents as the source the runtime connects
    /// event sinks to. ComImport together with the Guid makes new call into COM activation for that
    /// class identifier instead of building a managed object.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("ZENMETO.XML602DocumentEvents\0\0")]
    [Guid("7AEAE12E-6741-43DD-8E2F-72C90C69D793")]
    [ComImport]
    public class XML602DocumentClass : _XML602Document, XML602Document, XML602DocumentEvents_Event
    {
        /// <summary>
        /// Getter half of a property: DispId 1 is shared with set_FullName below, and that shared
        /// identifier is what pairs the two into one dispatch property. The VARIANT result is
        /// converted by the runtime, so VT_EMPTY comes back as null and VT_NULL as DBNull, and
        /// callers must check the runtime type before casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object get_FullName();
        /// <summary>
        /// Setter for dispatch property 1, taking the value by reference as a VARIANT. The In
        /// attribute limits marshaling to the inbound direction, so the caller's variable is not
        /// expected to change after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1)]
        public virtual extern void set_FullName([In, MarshalAs(UnmanagedType.Struct)] ref object prop);
        /// <summary>
        /// Takes no arguments and returns nothing. Because the method is not marked PreserveSig, a
        /// failing HRESULT from the COM object surfaces as an exception, which is the only failure
        /// signal the caller gets.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Save();
        /// <summary>
        /// The FileName VARIANT is marked Optional, so late-bound and C# COM callers may omit it.
        /// Passing Type.Missing sends the COM "parameter not found" marker in its place, which
        /// differs from passing null, since null is sent as VT_EMPTY.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(5)]
        public virtual extern void SaveAs([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object FileName);
        /// <summary>
        /// The default etPromptToSaveChanges is a C# optional-parameter value. The compiler copies
        /// it into each call site, so changing it here only affects callers compiled again against
        /// this declaration.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Close([In] etSaveOption SaveChanges = etSaveOption.etPromptToSaveChanges);
        /// <summary>
        /// Undo and Redo, like Save, take nothing and return nothing; whatever they change is
        /// visible only through later calls on the same COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(7)]
        public virtual extern void Undo();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(8)]
        public virtual extern void Redo();
        /// <summary>
        /// Returns void, so the outcome of the check can reach the caller only as an exception
        /// raised from a failing HRESULT or through later queries on the object.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Validate();
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Reload();
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RefreshCssStyle();
        /// <summary>
        /// DispIds in this file mix hex and decimal literals, and both are plain int constants:
        /// 0x10 here is 16, 0x13 on CreateView is 19, and the decimal 20 on PageSetup follows it
        /// directly.
        /// </summary>
        [DispId(0x10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UndoClear();
        [DispId(0x11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Print();
        /// <summary>
        /// ParentWnd is a 32-bit int, not IntPtr, so a window handle held as IntPtr must be
        /// converted first. IntPtr.ToInt32 throws OverflowException when the handle value does not
        /// fit in 32 bits. The returned interface pointer is wrapped in a runtime-callable wrapper,
        /// and a null pointer comes back as null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern _XML602View CreateView([In] int ParentWnd);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(20)]
        public virtual extern void PageSetup();
        /// <summary>
        /// pVal is an out BSTR that the COM side allocates; the runtime turns it into a string and
        /// frees the BSTR. prop is a ref bool without attributes, so it travels both ways as a
        /// VARIANT_BOOL by reference, and the caller must initialise it before the call.
        /// </summary>
        [DispId(0x17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetCssStyleFileName([Out, MarshalAs(UnmanagedType.BStr)] out string pVal, ref bool prop);
        /// <summary>
        /// A bool in a COM interop signature defaults to VARIANT_BOOL marshaling, so true goes
        /// across as -1 and false as 0. newVal is sent as a BSTR built for the call, and a null
        /// string is sent as a null BSTR.
        /// </summary>
        [DispId(0x18)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetCssStyleFileName([In, MarshalAs(UnmanagedType.BStr)] string newVal, bool sSaveToFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x19)]
        public virtual extern void Preserve(bool __MIDL___XML602Document0000);
        /// <summary>
        /// The VARIANT_BOOL result is converted to a managed bool, with 0 giving false. The same
        /// conversion applies to the other bool-returning Can and Check methods in this class.
        /// </summary>
        [DispId(0x1a)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool CanValidate();
        /// <summary>
        /// Unlike GetCssStyleFileName, prop here is out, so the caller need not initialise it and
        /// whatever it held before is ignored. Both values come back only when the call succeeds;
        /// on a failing HRESULT an exception is thrown instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x1b)]
        public virtual extern void GetSchemaFileName([Out, MarshalAs(UnmanagedType.BStr)] out string pVal, out bool prop);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x1c)]
        public virtual extern void SetSchemaFileName([In, MarshalAs(UnmanagedType.BStr)] string newVal, bool sSaveToFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x1d)]
        public virtual extern bool CanSetSchema();
        [DispId(0x20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EditStyle([MarshalAs(UnmanagedType.BStr)] string __MIDL___XML602Document0001);
        /// <summary>
        /// Takes the group name as a BSTR. The managed side keeps no record of an open group, so
        /// the shown code does not enforce any pairing with StopActionGroup.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x21)]
        public virtual extern void StartActionGroup([MarshalAs(UnmanagedType.BStr)] string GroupName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x22)]
        public virtual extern void StopActionGroup();
        [DispId(0x24)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EditStyles([MarshalAs(UnmanagedType.BStr)] string newFileName);
        /// <summary>
        /// The style comes back as a VARIANT and SetCssStyle takes one. The COM type of the value
        /// therefore decides the managed type the caller receives, and the setter sends whatever
        /// runtime type it is given.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x25)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern object GetCssStyle();
        [DispId(0x26)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetCssStyle([In, MarshalAs(UnmanagedType.Struct)] object newVal);
        /// <summary>
        /// prop is an enum and crosses as its underlying integer. val is converted to a VARIANT
        /// according to its runtime type: an int goes as VT_I4, a string as VT_BSTR and a bool as
        /// VT_BOOL, so the same logical value can reach the COM side with different types depending
        /// on how the caller boxed it.
        /// </summary>
        [DispId(40)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetProperty([In] etPropertyType prop, [In, MarshalAs(UnmanagedType.Struct)] object val);
        /// <summary>
        /// Reads back a VARIANT keyed by the same enum SetProperty takes. The managed type of the
        /// result follows the VARIANT type the COM object chooses, not the type originally passed
        /// to SetProperty.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x29)]
        public virtual extern object GetProperty([In] etPropertyType prop);
        /// <summary>
        /// dataID is a plain 32-bit integer and val a VARIANT, so any payload type the caller boxes
        /// is accepted by the signature and interpreted by the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x2a)]
        public virtual extern void LoadDataResponse([In] int dataID, [In, MarshalAs(UnmanagedType.Struct)] object val);
        [DispId(0x2b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSchema([In, MarshalAs(UnmanagedType.Struct)] object newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x2c)]
        public virtual extern bool CanSetCssStyle();
        [DispId(0x2f)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SaveAsCssStyle([In, MarshalAs(UnmanagedType.BStr)] string newVal, bool sSaveToFile);
        [DispId(0x31)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ViewSignInfo([In] int hwndParent, [In] int lSignIndex);
        /// <summary>
        /// The file-name argument is a VARIANT, so the signature accepts a string or any other
        /// boxed value. The BSTR result becomes a managed string, and a null BSTR becomes null.
        /// </summary>
        [DispId(0x37)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string XSLTTransform([In, MarshalAs(UnmanagedType.Struct)] object XSLTFileName);
        /// <summary>
        /// FileName is a by-reference VARIANT marked In. UserName and Password are each copied into
        /// a fresh BSTR for the duration of the call and freed afterwards, and the runtime does not
        /// wipe those copies.
        /// </summary>
        [DispId(0x38)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SaveFormData([In, MarshalAs(UnmanagedType.Struct)] ref object FileName, [In, MarshalAs(UnmanagedType.BStr)] string UserName, [In, MarshalAs(UnmanagedType.BStr)] string Password);
        /// <summary>
        /// The parameters carry no direction attributes; by-value parameters default to inbound, so
        /// the two strings and three ints are sent and nothing is copied back.
        /// </summary>
        [DispId(0x3b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void PrintParam([MarshalAs(UnmanagedType.BStr)] string printProvider, [MarshalAs(UnmanagedType.BStr)] string printerName, int iFromPage, int iToPage, int iCopies);
        [DispId(60)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string EnumFormFields();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x3d)]
        public virtual extern void AddSign([In, MarshalAs(UnmanagedType.BStr)] string subjectName);
        [DispId(0x3f)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern object GetSignProperty([In] int lSignIndex, [In] etSignPropType lParamIndex, [In] int Format);
        /// <summary>
        /// Extends the SaveFormData signature with two further BSTR arguments. All five trailing
        /// strings are marshaled independently, so passing null for any of them sends a null BSTR
        /// rather than an empty one.
        /// </summary>
        [DispId(0x41)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SaveFormDataURLProxy([In, MarshalAs(UnmanagedType.Struct)] ref object FileName, [In, MarshalAs(UnmanagedType.BStr)] string UserName, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In, MarshalAs(UnmanagedType.BStr)] string ProxyUserName, [In, MarshalAs(UnmanagedType.BStr)] string ProxyPassword);
        /// <summary>
        /// A parameterised property getter with the get_ prefix and two BSTR inputs. Since there is
        /// no matching setter in this class, it is used as a method that returns a string.
        /// </summary>
        [DispId(0x43)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_QueryTextDialog([In, MarshalAs(UnmanagedType.BStr)] string dlgTitle, [MarshalAs(UnmanagedType.BStr), In] string dlgText);
        /// <summary>
        /// The interface result is wrapped in a runtime-callable wrapper that holds a COM reference
        /// until it is released or collected. A null pointer from the COM side arrives as null, so
        /// callers must check before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x45)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern XML602FormElement GetFormElement([MarshalAs(UnmanagedType.BStr), In] string dataFileXPath);
        /// <summary>
        /// The result comes back only through the out VARIANT_BOOL prop; the method itself returns
        /// void.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(70)]
        public virtual extern void XSLCheckForm(out bool prop);
        /// <summary>
        /// The index is a 32-bit int here, while XSLItem below takes a VARIANT. Only the VARIANT
        /// form lets a caller pass a string, which is then sent as VT_BSTR.
        /// </summary>
        [DispId(0x47)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void XSLItemName([In] int index, [MarshalAs(UnmanagedType.BStr), Out] out string pName);
        /// <summary>
        /// index crosses with the VARIANT type of whatever is boxed, so an int goes as VT_I4 and a
        /// string as VT_BSTR, and the COM object decides how to read each. The same pattern holds
        /// for ListItem and GlobalFnItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x48)]
        public virtual extern void XSLItem([In, MarshalAs(UnmanagedType.Struct)] object index, [MarshalAs(UnmanagedType.BStr), Out] out string pVal);
        [DispId(0x4a)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void XSLSet([In, MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr), In] string value);
        /// <summary>
        /// ref string is an in/out BSTR: the caller's current string is sent in and then replaced
        /// by the BSTR the COM side returns, so the variable must be initialised, and it may be
        /// null, before the call.
        /// </summary>
        [DispId(0x4b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetFormData([MarshalAs(UnmanagedType.BStr)] ref string pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x4c)]
        public virtual extern void ListName([In] int index, [Out, MarshalAs(UnmanagedType.BStr)] out string pName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x4d)]
        public virtual extern void ListItem([In, MarshalAs(UnmanagedType.Struct)] object index, [MarshalAs(UnmanagedType.BStr), Out] out string pVal);
        [DispId(0x4f)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ListSet([MarshalAs(UnmanagedType.BStr), In] string Name, [In, MarshalAs(UnmanagedType.BStr)] string value);
        /// <summary>
        /// Returns an interface wrapped in a runtime-callable wrapper, or null when the COM side
        /// returns a null pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(80)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern XML602Enumeration GetEnumeration([MarshalAs(UnmanagedType.BStr), In] string Name);
        /// <summary>
        /// pVal is an in/out interface pointer, so a caller may pass null and read the enumeration
        /// the COM object writes back. Conditional crosses as a VARIANT_BOOL.
        /// </summary>
        [DispId(0x51)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AddEmptyList([MarshalAs(UnmanagedType.BStr)] string Name, bool Conditional, [MarshalAs(UnmanagedType.Interface)] ref XML602Enumeration pVal);
        [DispId(0x52)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DeleteList([MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(0x57)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SaveFormDataSOAP([In, MarshalAs(UnmanagedType.BStr)] string SOAPURL, [In, MarshalAs(UnmanagedType.BStr)] string SOAPAction, [In, MarshalAs(UnmanagedType.BStr)] string UserName, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In, MarshalAs(UnmanagedType.BStr)] string ProxyUserName, [In, MarshalAs(UnmanagedType.BStr)] string ProxyPassword);
        /// <summary>
        /// get_FormAttrib and set_FormAttrib share DispId 0x5b, which is 91, making them the two
        /// halves of one dispatch property indexed by Name. A value written with a given Name is
        /// addressed by the same Name when read.
        /// </summary>
        [DispId(0x5b)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string get_FormAttrib([MarshalAs(UnmanagedType.BStr), In] string Name);
        /// <summary>
        /// Setter half of dispatch property 91. Name is the index and pVal the new value, both sent
        /// as BSTRs.
        /// </summary>
        [DispId(0x5b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void set_FormAttrib([MarshalAs(UnmanagedType.BStr), In] string Name, [In, MarshalAs(UnmanagedType.BStr)] string pVal);
        [DispId(0x5c)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string XSLTTransformParam([In, MarshalAs(UnmanagedType.Struct)] object XSLTFileName, [MarshalAs(UnmanagedType.BStr), In] string Name);
        /// <summary>
        /// Takes a title, a text and an int flags word, and returns an int. The meaning of the flag
        /// bits and of the returned code is set entirely by the COM object.
        /// </summary>
        [DispId(0x5d)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int get_MessageBox([In, MarshalAs(UnmanagedType.BStr)] string dlgTitle, [In, MarshalAs(UnmanagedType.BStr)] string dlgText, [In] int flags);
        [DispId(0x5e)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern XML602FormElement GetFormElementFoXp([In, MarshalAs(UnmanagedType.BStr)] string FoXPath);
        /// <summary>
        /// DataFile is a VARIANT, so the caller may box whatever source type the COM object
        /// accepts. The managed signature does not restrict it.
        /// </summary>
        [DispId(0x5f)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LoadFormData([In, MarshalAs(UnmanagedType.Struct)] object DataFile);
        [DispId(0x60)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CleanForm();
        [DispId(0x61)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RecalcForm();
        /// <summary>
        /// The input and result are both BSTRs; a null BSTR returned from the COM side arrives as
        /// null rather than as an empty string.
        /// </summary>
        [DispId(0x62)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetFullPathFromRelative([In, MarshalAs(UnmanagedType.BStr)] string relativ);
        [DispId(0x66)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetXSLItemUpdateURL([In] int index, [Out, MarshalAs(UnmanagedType.BStr)] out string pURL);
        [DispId(0x67)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetXSLItemUpdateURL([In] int index, [In, MarshalAs(UnmanagedType.BStr)] string pURL);
        [DispId(0x68)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LockForm([In] bool sValidate);
        [DispId(0x69)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EvalXPath([In, MarshalAs(UnmanagedType.BStr)] string xpathexpr, [Out, MarshalAs(UnmanagedType.BStr)] out string pResult);
        [DispId(0x6d)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern XML602FormBind GetBindItemByName([In, MarshalAs(UnmanagedType.BStr)] string Name);
        /// <summary>
        /// Looks up a VARIANT by two BSTR keys. SetFormSettings takes the same section and Name
        /// pair plus the new VARIANT, so a value written with one pair is addressed by the same
        /// pair when read.
        /// </summary>
        [DispId(0x6e)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern object GetFormSettings([In, MarshalAs(UnmanagedType.BStr)] string section, [In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(0x6f)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetFormSettings([In, MarshalAs(UnmanagedType.BStr)] string section, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.Struct)] object newVal);
        [DispId(0x70)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetInitDataInstance([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(0x71)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetDataInstanceSchema([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(0x72)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetDataInstanceSchema();
        [DispId(0x73)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetSimpleTypeList();
        /// <summary>
        /// name_index is a VARIANT, so an int and a string both fit the one signature. DeleteSubmit
        /// takes the same kind of argument, while CreateSubmit accepts only a name.
        /// </summary>
        [DispId(0x74)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern XML602FormSubmit GetSubmitItem([In, MarshalAs(UnmanagedType.Struct)] object name_index);
        [DispId(0x76)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern XML602FormSubmit CreateSubmit([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(0x77)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DeleteSubmit([In, MarshalAs(UnmanagedType.Struct)] object name_index);
        /// <summary>
        /// Returns a BSTR and takes nothing. FindErrors at the end of the class takes an int
        /// Format, and the two are separate dispatch members, 0x78 (120) and 0xd9 (217).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x78)]
        public virtual extern string FindError();
        [DispId(0x7b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool CanLoadFormData();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x7c)]
        public virtual extern void SwitchToNDM([MarshalAs(UnmanagedType.BStr), In] string XML);
        /// <summary>
        /// pt is an enum sent as its integer, and pParam an interface pointer, typically one
        /// obtained from GetFormElement and its variants. Passing null sends a null pointer. The
        /// VARIANT result is converted by its COM type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x7d)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern object GetFormControlProp([In] etFFPropType pt, [MarshalAs(UnmanagedType.Interface), In] XML602FormElement pParam);
        /// <summary>
        /// Setter counterpart of GetFormControlProp with the same pt and pParam pair, plus the new
        /// value as a VARIANT typed by its runtime type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x7e)]
        public virtual extern void SetFormControlProp([In] etFFPropType pt, [MarshalAs(UnmanagedType.Interface), In] XML602FormElement pParam, [In, MarshalAs(UnmanagedType.Struct)] object pVal);
        /// <summary>
        /// flags is unsigned 32-bit. A value with the top bit set, such as 0x80000000, fits a uint
        /// literal directly but needs an unchecked cast when it starts as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x7f)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object CheckFormNDM([In] uint flags);
        [DispId(0x80)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LoadFormDataPart([In, MarshalAs(UnmanagedType.Struct)] object DataFile, [MarshalAs(UnmanagedType.BStr), In] string xpath);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x81)]
        public virtual extern string GetFormDataPart([In, MarshalAs(UnmanagedType.BStr)] string xpath);
        /// <summary>
        /// position is an enum crossing as its integer, and offset a signed 32-bit int, so negative
        /// values reach the COM side unchanged.
        /// </summary>
        [DispId(130)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void InsertFragment([MarshalAs(UnmanagedType.BStr), In] string value, [In, MarshalAs(UnmanagedType.BStr)] string xpath, [In] etPosFlags position, [In] int offset);
        [DispId(0x84)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ShowAllSectionItems();
        [DispId(0x85)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetAttribute([In, MarshalAs(UnmanagedType.BStr)] string xpath, [MarshalAs(UnmanagedType.BStr), In] string attr_name, [MarshalAs(UnmanagedType.BStr), In] string value);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x87)]
        public virtual extern void SetDataValue([MarshalAs(UnmanagedType.BStr), In] string bindName, [In, MarshalAs(UnmanagedType.BStr)] string dataXPath, [In, MarshalAs(UnmanagedType.BStr)] string value);
        /// <summary>
        /// GetPageMasterItem and DeletePageMaster take a VARIANT name_index, while the
        /// page-sequence members below take a plain int index, so page sequences cannot be
        /// addressed by name through this signature.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x88)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern XML602PageMaster GetPageMasterItem([In, MarshalAs(UnmanagedType.Struct)] object name_index);
        [DispId(0x8a)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern XML602PageMaster CreatePageMaster([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x8b)]
        public virtual extern void DeletePageMaster([In, MarshalAs(UnmanagedType.Struct)] object name_index);
        /// <summary>
        /// index is a 32-bit int, and the interface result is wrapped or returned as null, as with
        /// the other Interface returns.
        /// </summary>
        [DispId(140)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern XML602PageSequence GetPageSequenceItem([In] int index);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x8e)]
        public virtual extern XML602PageSequence CreatePageSequence([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(0x8f)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DeletePageSequence([In] int index);
        /// <summary>
        /// Adds a third VARIANT argument to the GetFormControlProp pattern. The extra value's COM
        /// type follows its managed runtime type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x90)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetFormControlPropParam([In] etFFPropTypeParam pt, [MarshalAs(UnmanagedType.Interface), In] XML602FormElement pParam, [In, MarshalAs(UnmanagedType.Struct)] object varParam);
        [DispId(0x91)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetFontListToEmbed();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x92)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ProcessAction([In, MarshalAs(UnmanagedType.BStr)] string action);
        [DispId(0x97)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ResetFormID();
        [DispId(0x98)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AcceptField();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x99)]
        public virtual extern void SetElementText([MarshalAs(UnmanagedType.BStr), In] string elemXPath, [MarshalAs(UnmanagedType.BStr), In] string newText);
        /// <summary>
        /// pVal is marshaled as an IDispatch pointer, so it must be an object the runtime can
        /// expose through IDispatch. A COM object passes its own IDispatch, and null passes a null
        /// pointer.
        /// </summary>
        [DispId(0x9a)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetNodeXPath([MarshalAs(UnmanagedType.IDispatch), In] object pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x9b)]
        public virtual extern void SortBlockContainersByPosition([In] int reserveParam);
        [DispId(0x9c)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAttribute([MarshalAs(UnmanagedType.BStr), In] string xpath, [In, MarshalAs(UnmanagedType.BStr)] string attr_name);
        /// <summary>
        /// sCutNamespaces crosses as a VARIANT_BOOL, and the result is a BSTR converted to a
        /// string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x9d)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetInitialData([In] bool sCutNamespaces);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x9e)]
        public virtual extern bool IsUniqueID([MarshalAs(UnmanagedType.BStr), In] string Name);
        [DispId(0x9f)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string NamedXSLTransform([MarshalAs(UnmanagedType.BStr), In] string XSLTname, [In, MarshalAs(UnmanagedType.Struct)] object inData);
        /// <summary>
        /// reserve is a VARIANT like any other here, so null goes as VT_EMPTY and Type.Missing as
        /// the "parameter not found" marker. The result is an interface list wrapped like the other
        /// Interface returns.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(160)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern XML602InterfList SelectBinds([In, MarshalAs(UnmanagedType.BStr)] string query, [In, MarshalAs(UnmanagedType.Struct)] object reserve);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xa1)]
        public virtual extern void GetFormVisualization([MarshalAs(UnmanagedType.BStr), In] string fileNameSaveTo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xa2)]
        public virtual extern void PutFormVisualization([In, MarshalAs(UnmanagedType.BStr)] string fileNameLoadFrom);
        [DispId(0xa3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetAsVisualization();
        /// <summary>
        /// Returns a VARIANT_BOOL converted to bool, and hands a string back through the out BSTR
        /// pReason. Both are set by the COM object on a successful call.
        /// </summary>
        [DispId(0xa4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool CanSetAsVisualization([MarshalAs(UnmanagedType.BStr), Out] out string pReason);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xa5)]
        public virtual extern void GetFormDataShema([MarshalAs(UnmanagedType.BStr)] string filepath);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xa6)]
        public virtual extern bool CheckVisualization([MarshalAs(UnmanagedType.BStr), Out] out string pErrorDescription);
        [DispId(0xa7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int XSLCheckFormStructure();
        /// <summary>
        /// Returns a BSTR and also fills the out int lpProp, so a single call yields one string and
        /// one integer for the given index and enum.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xa8)]
        public virtual extern string GetFormErrorInfo([In] int index, [In] etErrorProp prop, out int lpProp);
        /// <summary>
        /// The result VARIANT's type depends on the enum and the Format value passed in.
        /// GetTimeStampInfoEx adds an int sign index in front of the same two arguments.
        /// </summary>
        [DispId(0xa9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern object GetTimeStampInfo([In] etTSPropType lParamIndex, [In] int Format);
        [DispId(170)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UpdateXSLTNow([MarshalAs(UnmanagedType.BStr), In] string XSLTname);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0xab)]
        public virtual extern object GetFormIdentificationInfo();
        /// <summary>
        /// The action is sent as a BSTR and the second argument as a signed 32-bit int.
        /// </summary>
        [DispId(0xac)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetPeriodicalAction([In, MarshalAs(UnmanagedType.BStr)] string action, [In] int nomore_ms);
        [DispId(0xad)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetNamedParam([MarshalAs(UnmanagedType.BStr), In] string URL, [MarshalAs(UnmanagedType.BStr), In] string newVal);
        [DispId(0xae)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetNamedParam([MarshalAs(UnmanagedType.BStr), In] string URL);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xaf)]
        public virtual extern string SpeakXSLTParam([In, MarshalAs(UnmanagedType.BStr)] string xmlparams);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xb0)]
        public virtual extern void SetSpeakXSLT([In, MarshalAs(UnmanagedType.Struct)] object XSLTFileName);
        /// <summary>
        /// Returns the message as a string and the code through the out int, so both come from a
        /// single call.
        /// </summary>
        [DispId(0xb1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetError(out int lpErrorCode);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xb2)]
        public virtual extern int SignPropertyDlg([In] int hwndParent, [In] int lSignIndex, [In] int reserveParam);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xb5)]
        public virtual extern int ISDSDocType();
        [DispId(0xb6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetISDOCXFormData([MarshalAs(UnmanagedType.BStr), In] string isdocRootXpath, [In, MarshalAs(UnmanagedType.Struct)] object XSLTFileName, int mask);
        /// <summary>
        /// The destination is a VARIANT, so a file name string or an object both fit the signature.
        /// xysize is a signed 32-bit int with no direction attribute, so it is inbound only.
        /// </summary>
        [DispId(0xb7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDocumentThumbnail([In, MarshalAs(UnmanagedType.Struct)] object destfileorstream, int xysize);
        [DispId(0xb8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool CheckInData([In, MarshalAs(UnmanagedType.Struct)] object FileName, [Out, MarshalAs(UnmanagedType.BStr)] out string pErrorDescription);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xbd)]
        public virtual extern void MarkPublisherTrusted();
        /// <summary>
        /// Returns an enum converted from the integer the COM object supplies; a value outside the
        /// declared members still arrives as that integer cast to the enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xbf)]
        public virtual extern etDaESate IsDangerousActionEnabled([In] etDActionType et);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xc0)]
        public virtual extern int RegisterForm([MarshalAs(UnmanagedType.BStr), In] string newVal);
        [DispId(0xc1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetTimeStampInfoEx([In] int indexofSign, [In] etTSPropType lParamIndex, [In] int Format);
        /// <summary>
        /// pRetVal is an In VARIANT, so nothing is copied back into the caller's variable. Any
        /// output has to travel through the object that VARIANT refers to.
        /// </summary>
        [DispId(0xc2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void NamedXSLTransform2Stream([MarshalAs(UnmanagedType.BStr), In] string XSLTname, [MarshalAs(UnmanagedType.Struct), In] object inData, [In, MarshalAs(UnmanagedType.Struct)] object pRetVal);
        /// <summary>
        /// Like the other AddCl and SetCl methods, it takes an XML602CompLib interface pointer, a
        /// BSTR name and an int options word.
        /// </summary>
        [DispId(0xc4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AddClSubmit([In, MarshalAs(UnmanagedType.Interface)] XML602CompLib pLib, [MarshalAs(UnmanagedType.BStr), In] string Name, [In] int options);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xc5)]
        public virtual extern void AddClXSDType([In, MarshalAs(UnmanagedType.Interface)] XML602CompLib pLib, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In] int options);
        [DispId(0xc6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetClFormSettings([In, MarshalAs(UnmanagedType.Interface)] XML602CompLib pLib, [MarshalAs(UnmanagedType.BStr), In] string Name, [In] int options);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xc7)]
        public virtual extern void AddClEnumeration([In, MarshalAs(UnmanagedType.Interface)] XML602CompLib pLib, [MarshalAs(UnmanagedType.BStr), In] string Name, [In] int options);
        /// <summary>
        /// Returns two ints through out parameters, so the caller need not initialise lpWidth or
        /// lpHeight before the call.
        /// </summary>
        [DispId(0xc9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetPageContent([In] int PageNo, out int lpWidth, out int lpHeight);
        [DispId(0xca)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern XML602InterfList SelectFields([In, MarshalAs(UnmanagedType.BStr)] string query, [In, MarshalAs(UnmanagedType.Struct)] object reserve);
        /// <summary>
        /// Returns an int identifier, and GetFormElementByID below takes an int of the same width
        /// plus a relative BSTR.
        /// </summary>
        [DispId(0xcc)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetElementContextID([In, MarshalAs(UnmanagedType.BStr)] string xPathOfElem);
        [DispId(0xcd)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern XML602FormElement GetFormElementByID([In] int elemID, [In, MarshalAs(UnmanagedType.BStr)] string relatXPath);
        [DispId(0xce)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AddClGlobalFn([In, MarshalAs(UnmanagedType.Interface)] XML602CompLib pLib, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In] int options);
        /// <summary>
        /// Reads a name by int position through an out BSTR. GlobalFnItem takes a VARIANT index
        /// instead, so it can be given either an int or a string.
        /// </summary>
        [DispId(0xcf)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GlobalFnName([In] int index, [MarshalAs(UnmanagedType.BStr), Out] out string pName);
        [DispId(0xd0)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GlobalFnItem([In, MarshalAs(UnmanagedType.Struct)] object index, [Out, MarshalAs(UnmanagedType.BStr)] out string pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(210)]
        public virtual extern void GlobalFnSet([In, MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr), In] string value);
        /// <summary>
        /// The index is a VARIANT and the property name a BSTR; the value is returned through the
        /// out BSTR. GlobalFnItemSetProp takes the same index and name plus an inbound string.
        /// </summary>
        [DispId(0xd3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GlobalFnItemGetProp([MarshalAs(UnmanagedType.Struct), In] object index, [MarshalAs(UnmanagedType.BStr), In] string PropName, [Out, MarshalAs(UnmanagedType.BStr)] out string pVal);
        [DispId(0xd4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GlobalFnItemSetProp([In, MarshalAs(UnmanagedType.Struct)] object index, [In, MarshalAs(UnmanagedType.BStr)] string PropName, [In, MarshalAs(UnmanagedType.BStr)] string val);
        /// <summary>
        /// The only result is the out BSTR; the method itself returns void.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0xd5)]
        public virtual extern void GetJSLastError([Out, MarshalAs(UnmanagedType.BStr)] out string pVal);
        [DispId(0xd6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ResetGlobalScript([In] int index);
        /// <summary>
        /// Format is a signed 32-bit int, and the result is a BSTR converted to a managed string,
        /// or null when the COM side returns a null BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0xd9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string FindErrors([In] int Format);
    }
}
