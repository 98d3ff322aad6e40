/*
 * Declares the managed face of a native COM dual interface, found by the GUID below, through which
 * .NET code drives an XML document or form object: saving and closing, undo, validation, form
 * data, XSLT runs, signatures, page layout and script entries. No managed code implements it; the
 * runtime wraps the native object and sends each call through the vtable, or by DispId for late
 * binding. Strings cross as BSTRs, object parameters as VARIANTs, and the XML602* types come back
 * as interface pointers. No member uses PreserveSig, so every failing HRESULT arrives as a managed
 * exception, not a return code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZENMETO
{
	/// <summary>
	/// The Guid is the interface ID the runtime asks the native object for when a wrapper is cast
	/// to this type. If it changes, or the object lacks that interface, the cast throws
	/// InvalidCastException. With no InterfaceType attribute the interface is dual. Vtable slots
	/// follow declaration order after the seven IUnknown and IDispatch slots, so inserting,
	/// removing or reordering members sends early-bound calls to the wrong native method.
	/// </summary>
	[Guid("7AEAE123-6741-43DD-8E2F-72C90C69D793")]
	[TypeLibType(4176)]
	[ComImport]
	public interface _XML602Document
	{
		/// <summary>
		/// FullName is a COM property whose getter and setter share DispId 1, as property get and
		/// put of one entry. Only accessor methods are declared, with no C# property, so callers
		/// invoke get_FullName and set_FullName directly, and the value comes back as a boxed
		/// VARIANT.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[SpecialName]
		object get_FullName();

		/// <summary>
		/// The value travels by reference, so the caller must pass an assignable variable. [In]
		/// limits marshalling to the inbound direction.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_FullName([MarshalAs(UnmanagedType.Struct)][In] ref object prop);

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Save();

		/// <summary>
		/// Because FileName is [Optional], a C# caller may leave it out. The compiler then passes
		/// Type.Missing, which reaches the native side as a missing-parameter VARIANT rather than
		/// as null.
		/// </summary>
		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SaveAs([MarshalAs(UnmanagedType.Struct)][Optional][In] ref object FileName);

		/// <summary>
		/// The default of etPromptToSaveChanges is compiled into each call site that omits the
		/// argument. Changing it here has no effect on callers until they are rebuilt.
		/// </summary>
		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Close([In] etSaveOption SaveChanges = etSaveOption.etPromptToSaveChanges);

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Undo();

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Redo();

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Validate();

		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Reload();

		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RefreshCssStyle();

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void UndoClear();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Print();

		/// <summary>
		/// The window handle is passed as a 32-bit int. The returned view is a new interface
		/// wrapper that keeps the native object referenced until the wrapper is released or
		/// collected.
		/// </summary>
		[DispId(19)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		_XML602View CreateView([In] int ParentWnd);

		[DispId(20)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PageSetup();

		/// <summary>
		/// prop is ref here, so the caller must initialise it before the call. In GetSchemaFileName
		/// the matching flag is out and needs no initial value. The returned BSTR is copied into a
		/// managed string and freed by the marshaller.
		/// </summary>
		[DispId(23)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetCssStyleFileName([MarshalAs(UnmanagedType.BStr)] out string pVal, ref bool prop);

		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetCssStyleFileName([MarshalAs(UnmanagedType.BStr)][In] string newVal, bool sSaveToFile);

		/// <summary>
		/// A bool in a COM interface marshals by default as VARIANT_BOOL, so true crosses as -1 and
		/// false as 0. The same holds for every bool parameter and return value below.
		/// </summary>
		[DispId(25)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Preserve(bool __MIDL___XML602Document0000);

		/// <summary>
		/// The bool result is the method's hidden retval parameter. The HRESULT itself is checked
		/// by the runtime and never seen by the caller.
		/// </summary>
		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool CanValidate();

		[DispId(27)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetSchemaFileName([MarshalAs(UnmanagedType.BStr)] out string pVal, out bool prop);

		[DispId(28)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetSchemaFileName([MarshalAs(UnmanagedType.BStr)][In] string newVal, bool sSaveToFile);

		[DispId(29)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool CanSetSchema();

		[DispId(32)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void EditStyle([MarshalAs(UnmanagedType.BStr)] string __MIDL___XML602Document0001);

		/// <summary>
		/// StartActionGroup and StopActionGroup are declared as a pair. Nothing in this interface
		/// enforces that one follows the other.
		/// </summary>
		[DispId(33)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void StartActionGroup([MarshalAs(UnmanagedType.BStr)] string GroupName);

		[DispId(34)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void StopActionGroup();

		[DispId(36)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void EditStyles([MarshalAs(UnmanagedType.BStr)] string newFileName);

		/// <summary>
		/// The style is returned as a VARIANT, and SetCssStyle takes one back. The concrete type
		/// inside depends on the native object.
		/// </summary>
		[DispId(37)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetCssStyle();

		[DispId(38)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetCssStyle([MarshalAs(UnmanagedType.Struct)][In] object newVal);

		/// <summary>
		/// The etPropertyType key crosses as its underlying integer value. The value is a VARIANT,
		/// so whatever type is boxed is marshalled as-is.
		/// </summary>
		[DispId(40)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetProperty([In] etPropertyType prop, [MarshalAs(UnmanagedType.Struct)][In] object val);

		[DispId(41)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetProperty([In] etPropertyType prop);

		[DispId(42)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void LoadDataResponse([In] int dataID, [MarshalAs(UnmanagedType.Struct)][In] object val);

		[DispId(43)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetSchema([MarshalAs(UnmanagedType.Struct)][In] object newVal);

		[DispId(44)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool CanSetCssStyle();

		[DispId(47)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SaveAsCssStyle([MarshalAs(UnmanagedType.BStr)][In] string newVal, bool sSaveToFile);

		[DispId(49)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ViewSignInfo([In] int hwndParent, [In] int lSignIndex);

		/// <summary>
		/// XSLTFileName is a VARIANT, not a BSTR. A boxed string or any other variant-compatible
		/// value is accepted by the marshaller, and the transform result returns as one BSTR.
		/// </summary>
		[DispId(55)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string XSLTTransform([MarshalAs(UnmanagedType.Struct)][In] object XSLTFileName);

		/// <summary>
		/// FileName travels as a by-reference VARIANT marked [In]. UserName and Password are plain
		/// BSTR copies of the managed strings.
		/// </summary>
		[DispId(56)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SaveFormData([MarshalAs(UnmanagedType.Struct)][In] ref object FileName, [MarshalAs(UnmanagedType.BStr)][In] string UserName, [MarshalAs(UnmanagedType.BStr)][In] string Password);

		[DispId(59)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PrintParam([MarshalAs(UnmanagedType.BStr)] string printProvider, [MarshalAs(UnmanagedType.BStr)] string printerName, int iFromPage, int iToPage, int iCopies);

		[DispId(60)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		string EnumFormFields();

		[DispId(61)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddSign([MarshalAs(UnmanagedType.BStr)][In] string subjectName);

		[DispId(63)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetSignProperty([In] int lSignIndex, [In] etSignPropType lParamIndex, [In] int Format);

		[DispId(65)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SaveFormDataURLProxy([MarshalAs(UnmanagedType.Struct)][In] ref object FileName, [MarshalAs(UnmanagedType.BStr)][In] string UserName, [MarshalAs(UnmanagedType.BStr)][In] string Password, [MarshalAs(UnmanagedType.BStr)][In] string ProxyUserName, [MarshalAs(UnmanagedType.BStr)][In] string ProxyPassword);

		/// <summary>
		/// A parameterized COM property exposed only through its getter. Title and text go in as
		/// BSTRs, and the dialog's answer returns as a BSTR.
		/// </summary>
		[DispId(67)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		string get_QueryTextDialog([MarshalAs(UnmanagedType.BStr)][In] string dlgTitle, [MarshalAs(UnmanagedType.BStr)][In] string dlgText);

		[DispId(69)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		XML602FormElement GetFormElement([MarshalAs(UnmanagedType.BStr)][In] string dataFileXPath);

		[DispId(70)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void XSLCheckForm(out bool prop);

		/// <summary>
		/// XSLItemName, XSLItem and XSLSet form a trio. The name lookup takes an int index, while
		/// XSLItem takes its index as a VARIANT, so the boxed type decides what the native side
		/// receives. ListName, ListItem, ListSet and the GlobalFn members follow the same shape.
		/// </summary>
		[DispId(71)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void XSLItemName([In] int index, [MarshalAs(UnmanagedType.BStr)] out string pName);

		[DispId(72)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void XSLItem([MarshalAs(UnmanagedType.Struct)][In] object index, [MarshalAs(UnmanagedType.BStr)] out string pVal);

		[DispId(74)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void XSLSet([MarshalAs(UnmanagedType.BStr)][In] string Name, [MarshalAs(UnmanagedType.BStr)][In] string value);

		[DispId(75)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetFormData([MarshalAs(UnmanagedType.BStr)] ref string pVal);

		[DispId(76)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ListName([In] int index, [MarshalAs(UnmanagedType.BStr)] out string pName);

		[DispId(77)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ListItem([MarshalAs(UnmanagedType.Struct)][In] object index, [MarshalAs(UnmanagedType.BStr)] out string pVal);

		[DispId(79)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ListSet([MarshalAs(UnmanagedType.BStr)][In] string Name, [MarshalAs(UnmanagedType.BStr)][In] string value);

		[DispId(80)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		XML602Enumeration GetEnumeration([MarshalAs(UnmanagedType.BStr)][In] string Name);

		/// <summary>
		/// pVal is a by-reference interface pointer. The caller passes a variable, which may hold a
		/// different wrapper after the call.
		/// </summary>
		[DispId(81)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddEmptyList([MarshalAs(UnmanagedType.BStr)] string Name, bool Conditional, [MarshalAs(UnmanagedType.Interface)] ref XML602Enumeration pVal);

		[DispId(82)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DeleteList([MarshalAs(UnmanagedType.BStr)] string Name);

		[DispId(87)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SaveFormDataSOAP([MarshalAs(UnmanagedType.BStr)][In] string SOAPURL, [MarshalAs(UnmanagedType.BStr)][In] string SOAPAction, [MarshalAs(UnmanagedType.BStr)][In] string UserName, [MarshalAs(UnmanagedType.BStr)][In] string Password, [MarshalAs(UnmanagedType.BStr)][In] string ProxyUserName, [MarshalAs(UnmanagedType.BStr)][In] string ProxyPassword);

		/// <summary>
		/// FormAttrib is a parameterized property keyed by Name. Getter and setter share DispId 91,
		/// and the setter takes the key first and the new value second.
		/// </summary>
		[DispId(91)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		string get_FormAttrib([MarshalAs(UnmanagedType.BStr)][In] string Name);

		[DispId(91)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_FormAttrib([MarshalAs(UnmanagedType.BStr)][In] string Name, [MarshalAs(UnmanagedType.BStr)][In] string pVal);

		[DispId(92)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string XSLTTransformParam([MarshalAs(UnmanagedType.Struct)][In] object XSLTFileName, [MarshalAs(UnmanagedType.BStr)][In] string Name);

		/// <summary>
		/// Another parameterized getter, returning the native int result directly. flags is passed
		/// through unchanged as a 32-bit value.
		/// </summary>
		[DispId(93)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_MessageBox([MarshalAs(UnmanagedType.BStr)][In] string dlgTitle, [MarshalAs(UnmanagedType.BStr)][In] string dlgText, [In] int flags);

		[DispId(94)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		XML602FormElement GetFormElementFoXp([MarshalAs(UnmanagedType.BStr)][In] string FoXPath);

		[DispId(95)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void LoadFormData([MarshalAs(UnmanagedType.Struct)][In] object DataFile);

		[DispId(96)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CleanForm();

		[DispId(97)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RecalcForm();

		[DispId(98)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFullPathFromRelative([MarshalAs(UnmanagedType.BStr)][In] string relativ);

		[DispId(102)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetXSLItemUpdateURL([In] int index, [MarshalAs(UnmanagedType.BStr)] out string pURL);

		[DispId(103)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetXSLItemUpdateURL([In] int index, [MarshalAs(UnmanagedType.BStr)][In] string pURL);

		/// <summary>
		/// sValidate crosses as VARIANT_BOOL like the other bool parameters.
		/// </summary>
		[DispId(104)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void LockForm([In] bool sValidate);

		/// <summary>
		/// The expression's result comes back through the out BSTR, not as a return value.
		/// </summary>
		[DispId(105)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void EvalXPath([MarshalAs(UnmanagedType.BStr)][In] string xpathexpr, [MarshalAs(UnmanagedType.BStr)] out string pResult);

		[DispId(109)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		XML602FormBind GetBindItemByName([MarshalAs(UnmanagedType.BStr)][In] string Name);

		[DispId(110)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetFormSettings([MarshalAs(UnmanagedType.BStr)][In] string section, [MarshalAs(UnmanagedType.BStr)][In] string Name);

		[DispId(111)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetFormSettings([MarshalAs(UnmanagedType.BStr)][In] string section, [MarshalAs(UnmanagedType.BStr)][In] string Name, [MarshalAs(UnmanagedType.Struct)][In] object newVal);

		[DispId(112)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetInitDataInstance([MarshalAs(UnmanagedType.BStr)][In] string FileName);

		[DispId(113)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetDataInstanceSchema([MarshalAs(UnmanagedType.BStr)][In] string FileName);

		[DispId(114)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDataInstanceSchema();

		[DispId(115)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSimpleTypeList();

		/// <summary>
		/// GetSubmitItem and DeleteSubmit take name_index as a VARIANT, while CreateSubmit takes a
		/// plain string name. The page-master members below use the same split.
		/// </summary>
		[DispId(116)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		XML602FormSubmit GetSubmitItem([MarshalAs(UnmanagedType.Struct)][In] object name_index);

		[DispId(118)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		XML602FormSubmit CreateSubmit([MarshalAs(UnmanagedType.BStr)][In] string Name);

		[DispId(119)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DeleteSubmit([MarshalAs(UnmanagedType.Struct)][In] object name_index);

		[DispId(120)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		string FindError();

		[DispId(123)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool CanLoadFormData();

		[DispId(124)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SwitchToNDM([MarshalAs(UnmanagedType.BStr)][In] string XML);

		/// <summary>
		/// The etFFPropType key picks which property of the given form element is read. The setter
		/// below takes the same key and element, plus the new value as a VARIANT.
		/// </summary>
		[DispId(125)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetFormControlProp([In] etFFPropType pt, [MarshalAs(UnmanagedType.Interface)][In] XML602FormElement pParam);

		[DispId(126)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetFormControlProp([In] etFFPropType pt, [MarshalAs(UnmanagedType.Interface)][In] XML602FormElement pParam, [MarshalAs(UnmanagedType.Struct)][In] object pVal);

		/// <summary>
		/// flags is unsigned, so values above int.MaxValue pass without a cast. The result is a
		/// VARIANT.
		/// </summary>
		[DispId(127)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object CheckFormNDM([In] uint flags);

		[DispId(128)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void LoadFormDataPart([MarshalAs(UnmanagedType.Struct)][In] object DataFile, [MarshalAs(UnmanagedType.BStr)][In] string xpath);

		[DispId(129)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFormDataPart([MarshalAs(UnmanagedType.BStr)][In] string xpath);

		[DispId(130)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void InsertFragment([MarshalAs(UnmanagedType.BStr)][In] string value, [MarshalAs(UnmanagedType.BStr)][In] string xpath, [In] etPosFlags position, [In] int offset);

		[DispId(132)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ShowAllSectionItems();

		[DispId(133)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetAttribute([MarshalAs(UnmanagedType.BStr)][In] string xpath, [MarshalAs(UnmanagedType.BStr)][In] string attr_name, [MarshalAs(UnmanagedType.BStr)][In] string value);

		[DispId(135)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetDataValue([MarshalAs(UnmanagedType.BStr)][In] string bindName, [MarshalAs(UnmanagedType.BStr)][In] string dataXPath, [MarshalAs(UnmanagedType.BStr)][In] string value);

		[DispId(136)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		XML602PageMaster GetPageMasterItem([MarshalAs(UnmanagedType.Struct)][In] object name_index);

		[DispId(138)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		XML602PageMaster CreatePageMaster([MarshalAs(UnmanagedType.BStr)][In] string Name);

		[DispId(139)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DeletePageMaster([MarshalAs(UnmanagedType.Struct)][In] object name_index);

		/// <summary>
		/// Page sequences are addressed by plain int index. Page masters, above, take a VARIANT
		/// name_index instead.
		/// </summary>
		[DispId(140)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		XML602PageSequence GetPageSequenceItem([In] int index);

		[DispId(142)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		XML602PageSequence CreatePageSequence([MarshalAs(UnmanagedType.BStr)][In] string Name);

		[DispId(143)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DeletePageSequence([In] int index);

		/// <summary>
		/// Like GetFormControlProp, but with a second enum type and an extra VARIANT argument
		/// carried alongside the element.
		/// </summary>
		[DispId(144)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetFormControlPropParam([In] etFFPropTypeParam pt, [MarshalAs(UnmanagedType.Interface)][In] XML602FormElement pParam, [MarshalAs(UnmanagedType.Struct)][In] object varParam);

		[DispId(145)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFontListToEmbed();

		[DispId(146)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string ProcessAction([MarshalAs(UnmanagedType.BStr)][In] string action);

		[DispId(151)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ResetFormID();

		[DispId(152)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AcceptField();

		[DispId(153)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetElementText([MarshalAs(UnmanagedType.BStr)][In] string elemXPath, [MarshalAs(UnmanagedType.BStr)][In] string newText);

		/// <summary>
		/// pVal is marshalled as an IDispatch pointer, so the argument must be an object that
		/// exposes IDispatch.
		/// </summary>
		[DispId(154)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetNodeXPath([MarshalAs(UnmanagedType.IDispatch)][In] object pVal);

		[DispId(155)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SortBlockContainersByPosition([In] int reserveParam);

		[DispId(156)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetAttribute([MarshalAs(UnmanagedType.BStr)][In] string xpath, [MarshalAs(UnmanagedType.BStr)][In] string attr_name);

		[DispId(157)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetInitialData([In] bool sCutNamespaces);

		[DispId(158)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool IsUniqueID([MarshalAs(UnmanagedType.BStr)][In] string Name);

		[DispId(159)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string NamedXSLTransform([MarshalAs(UnmanagedType.BStr)][In] string XSLTname, [MarshalAs(UnmanagedType.Struct)][In] object inData);

		[DispId(160)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		XML602InterfList SelectBinds([MarshalAs(UnmanagedType.BStr)][In] string query, [MarshalAs(UnmanagedType.Struct)][In] object reserve);

		[DispId(161)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetFormVisualization([MarshalAs(UnmanagedType.BStr)][In] string fileNameSaveTo);

		[DispId(162)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PutFormVisualization([MarshalAs(UnmanagedType.BStr)][In] string fileNameLoadFrom);

		[DispId(163)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetAsVisualization();

		/// <summary>
		/// Both a bool result and an out BSTR come back. The reason text is available even when the
		/// result is true.
		/// </summary>
		[DispId(164)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool CanSetAsVisualization([MarshalAs(UnmanagedType.BStr)] out string pReason);

		[DispId(165)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetFormDataShema([MarshalAs(UnmanagedType.BStr)] string filepath);

		[DispId(166)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool CheckVisualization([MarshalAs(UnmanagedType.BStr)] out string pErrorDescription);

		[DispId(167)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int XSLCheckFormStructure();

		/// <summary>
		/// The string result and the out int are both filled by one call for the given index and
		/// etErrorProp key.
		/// </summary>
		[DispId(168)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFormErrorInfo([In] int index, [In] etErrorProp prop, out int lpProp);

		[DispId(169)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetTimeStampInfo([In] etTSPropType lParamIndex, [In] int Format);

		[DispId(170)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void UpdateXSLTNow([MarshalAs(UnmanagedType.BStr)][In] string XSLTname);

		[DispId(171)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetFormIdentificationInfo();

		[DispId(172)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetPeriodicalAction([MarshalAs(UnmanagedType.BStr)][In] string action, [In] int nomore_ms);

		[DispId(173)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetNamedParam([MarshalAs(UnmanagedType.BStr)][In] string URL, [MarshalAs(UnmanagedType.BStr)][In] string newVal);

		[DispId(174)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetNamedParam([MarshalAs(UnmanagedType.BStr)][In] string URL);

		[DispId(175)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string SpeakXSLTParam([MarshalAs(UnmanagedType.BStr)][In] string xmlparams);

		[DispId(176)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetSpeakXSLT([MarshalAs(UnmanagedType.Struct)][In] object XSLTFileName);

		/// <summary>
		/// The error text is the return value, and the numeric code arrives through the out
		/// parameter in the same call.
		/// </summary>
		[DispId(177)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetError(out int lpErrorCode);

		[DispId(178)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int SignPropertyDlg([In] int hwndParent, [In] int lSignIndex, [In] int reserveParam);

		[DispId(181)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int ISDSDocType();

		[DispId(182)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetISDOCXFormData([MarshalAs(UnmanagedType.BStr)][In] string isdocRootXpath, [MarshalAs(UnmanagedType.Struct)][In] object XSLTFileName, int mask);

		[DispId(183)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetDocumentThumbnail([MarshalAs(UnmanagedType.Struct)][In] object destfileorstream, int xysize);

		[DispId(184)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool CheckInData([MarshalAs(UnmanagedType.Struct)][In] object FileName, [MarshalAs(UnmanagedType.BStr)] out string pErrorDescription);

		[DispId(189)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void MarkPublisherTrusted();

		/// <summary>
		/// The returned etDaESate is converted from its underlying integer. The etDActionType
		/// argument crosses as an integer too.
		/// </summary>
		[DispId(191)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		etDaESate IsDangerousActionEnabled([In] etDActionType et);

		[DispId(192)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int RegisterForm([MarshalAs(UnmanagedType.BStr)][In] string newVal);

		[DispId(193)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetTimeStampInfoEx([In] int indexofSign, [In] etTSPropType lParamIndex, [In] int Format);

		/// <summary>
		/// Unlike NamedXSLTransform, nothing is returned. The output target pRetVal is itself
		/// passed in as an [In] VARIANT.
		/// </summary>
		[DispId(194)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void NamedXSLTransform2Stream([MarshalAs(UnmanagedType.BStr)][In] string XSLTname, [MarshalAs(UnmanagedType.Struct)][In] object inData, [MarshalAs(UnmanagedType.Struct)][In] object pRetVal);

		/// <summary>
		/// AddClSubmit, AddClXSDType, SetClFormSettings, AddClEnumeration and AddClGlobalFn share
		/// one signature. Each takes an XML602CompLib interface pointer, a name, and an int options
		/// value passed through unchanged.
		/// </summary>
		[DispId(196)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddClSubmit([MarshalAs(UnmanagedType.Interface)][In] XML602CompLib pLib, [MarshalAs(UnmanagedType.BStr)][In] string Name, [In] int options);

		[DispId(197)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddClXSDType([MarshalAs(UnmanagedType.Interface)][In] XML602CompLib pLib, [MarshalAs(UnmanagedType.BStr)][In] string Name, [In] int options);

		[DispId(198)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetClFormSettings([MarshalAs(UnmanagedType.Interface)][In] XML602CompLib pLib, [MarshalAs(UnmanagedType.BStr)][In] string Name, [In] int options);

		[DispId(199)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddClEnumeration([MarshalAs(UnmanagedType.Interface)][In] XML602CompLib pLib, [MarshalAs(UnmanagedType.BStr)][In] string Name, [In] int options);

		/// <summary>
		/// Width and height both come back through out ints for the given page number.
		/// </summary>
		[DispId(201)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetPageContent([In] int PageNo, out int lpWidth, out int lpHeight);

		[DispId(202)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		XML602InterfList SelectFields([MarshalAs(UnmanagedType.BStr)][In] string query, [MarshalAs(UnmanagedType.Struct)][In] object reserve);

		[DispId(204)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetElementContextID([MarshalAs(UnmanagedType.BStr)][In] string xPathOfElem);

		[DispId(205)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		XML602FormElement GetFormElementByID([In] int elemID, [MarshalAs(UnmanagedType.BStr)][In] string relatXPath);

		[DispId(206)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddClGlobalFn([MarshalAs(UnmanagedType.Interface)][In] XML602CompLib pLib, [MarshalAs(UnmanagedType.BStr)][In] string Name, [In] int options);

		[DispId(207)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GlobalFnName([In] int index, [MarshalAs(UnmanagedType.BStr)] out string pName);

		[DispId(208)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GlobalFnItem([MarshalAs(UnmanagedType.Struct)][In] object index, [MarshalAs(UnmanagedType.BStr)] out string pVal);

		[DispId(210)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GlobalFnSet([MarshalAs(UnmanagedType.BStr)][In] string Name, [MarshalAs(UnmanagedType.BStr)][In] string value);

		/// <summary>
		/// The property name and index select the value, which returns through the out BSTR.
		/// GlobalFnItemSetProp takes the same pair plus the new value.
		/// </summary>
		[DispId(211)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GlobalFnItemGetProp([MarshalAs(UnmanagedType.Struct)][In] object index, [MarshalAs(UnmanagedType.BStr)][In] string PropName, [MarshalAs(UnmanagedType.BStr)] out string pVal);

		[DispId(212)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GlobalFnItemSetProp([MarshalAs(UnmanagedType.Struct)][In] object index, [MarshalAs(UnmanagedType.BStr)][In] string PropName, [MarshalAs(UnmanagedType.BStr)][In] string val);

		[DispId(213)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetJSLastError([MarshalAs(UnmanagedType.BStr)] out string pVal);

		[DispId(214)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ResetGlobalScript([In] int index);

		/// <summary>
		/// Unlike FindError, this overload takes a Format integer. It is the last declared member
		/// and so occupies the final vtable slot.
		/// </summary>
		[DispId(217)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string FindErrors([In] int Format);
	}
}
