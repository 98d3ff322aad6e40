/*
 * Declares the managed binding of a COM dual interface whose members cover clipboard actions,
 * insertion of structural elements and form fields, bookmarks, search and replace, repetition
 * sections, XPath evaluation and attribute access. Each call crosses into the unmanaged server:
 * strings travel as BSTR, object values as VARIANT and interface values as COM pointers. With no
 * InterfaceType attribute the runtime treats the interface as dual and calls through the vtable in
 * declaration order. Late-bound IDispatch callers use the DispId numbers instead, so both the
 * order and the numbers must match the server's type library.
 */
namespace ZENMETO
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// _XML602Mode
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible)]
    [Guid("7AEAE126-6741-43DD-8E2F-72C90C69D793")]
    public interface _XML602Mode
    {
        /// <summary>
        /// Declaration order sets the vtable slots, and this member takes the first slot after the
        /// IDispatch methods. Inserting or moving any member shifts every later slot and breaks
        /// early-bound calls even when the DispIds stay the same.
        /// </summary>
        [DispId(1)]
        void Copy();

        [DispId(2)]
        void Paste();

        [DispId(3)]
        void Cut();

        [DispId(4)]
        void Delete();

        /// <summary>
        /// The marshaler copies the returned BSTR into a managed string. PreserveSig is not set, so
        /// a failing HRESULT is thrown as an exception rather than returned.
        /// </summary>
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAttributeName([In] int index);

        /// <summary>
        /// UnmanagedType.Struct marshals the result as a VARIANT, which arrives boxed by its
        /// variant type. VT_EMPTY comes back as null.
        /// </summary>
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAttribute([In, MarshalAs(UnmanagedType.BStr)] string Name);

        /// <summary>
        /// The value is converted to a VARIANT by its runtime type. Passing null sends VT_EMPTY.
        /// </summary>
        [DispId(15)]
        void SetAttribute([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.Struct)] object value);

        [DispId(16)]
        void InsertFrame();

        /// <summary>
        /// Columns come before rows. Both are plain ints, so swapping the arguments still compiles.
        /// </summary>
        [DispId(17)]
        void InsertTable([In] int columns, int rows);

        /// <summary>
        /// Enum arguments such as etElemActionMask cross as their underlying integer value.
        /// </summary>
        [DispId(19)]
        void DoElementAction([MarshalAs(UnmanagedType.BStr)] string elementName, etElemActionMask action);

        [DispId(20)]
        void SearchText([MarshalAs(UnmanagedType.BStr)] string texttofind, [MarshalAs(UnmanagedType.BStr)] string xpath, etSearchMask mask);

        [DispId(21)]
        void SpellDlg();

        [DispId(22)]
        void FindDlg();

        [DispId(23)]
        void FindReplaceDlg();

        [DispId(24)]
        void FindNext();

        /// <summary>
        /// In COM interop a bool return is marshaled as VARIANT_BOOL and taken from the method's
        /// retval.
        /// </summary>
        [DispId(25)]
        bool CanFindNext();

        [DispId(26)]
        void CloseModelessDlg();

        [DispId(27)]
        void ChooseLanguageDlg();

        [DispId(29)]
        void InsertBullet();

        [DispId(30)]
        void InsertNumbering();

        /// <summary>
        /// The switch to hex is only notation: 0x1f is 31, continuing directly after 30.
        /// </summary>
        [DispId(0x1f)]
        void InsertListItem();

        [DispId(0x20)]
        void InsertPara();

        [DispId(0x21)]
        void InsertSection();

        [DispId(0x22)]
        void InsertSubSection();

        [DispId(0x23)]
        void InsertEmphasis();

        [DispId(0x24)]
        void InsertCitetitle();

        [DispId(0x25)]
        void InsertCrossRef([In, MarshalAs(UnmanagedType.BStr)] string linkId, [In, MarshalAs(UnmanagedType.BStr)] string text);

        /// <summary>
        /// The Can* members return only a bool, the same way as CanFindNext, and take no arguments.
        /// </summary>
        [DispId(0x26)]
        bool CanInsertBullet();

        [DispId(0x27)]
        bool CanInsertNumbering();

        [DispId(40)]
        bool CanInsertListItem();

        [DispId(0x29)]
        bool CanInsertPara();

        [DispId(0x2a)]
        bool CanInsertSection();

        [DispId(0x2b)]
        bool CanInsertSubSection();

        [DispId(0x2c)]
        bool CanInsertEmphasis();

        [DispId(0x2d)]
        bool CanInsertCitetitle();

        [DispId(0x2e)]
        bool CanInsertCrossRef();

        [DispId(0x2f)]
        bool CanInsertFrame();

        [DispId(0x30)]
        bool CanInsertPicture();

        [DispId(0x31)]
        bool CanInsertLink();

        [DispId(0x33)]
        void InsertTitle();

        [DispId(0x34)]
        bool CanInsertTitle();

        [DispId(0x35)]
        void InsertBookmark([In, MarshalAs(UnmanagedType.BStr)] string bkmkname);

        [DispId(0x36)]
        void GotoBookmark([In, MarshalAs(UnmanagedType.BStr)] string bkmkname);

        [DispId(0x37)]
        void RemoveBookmark([In, MarshalAs(UnmanagedType.BStr)] string bkmkname);

        [DispId(0x38)]
        void SetAsFormField([In] etFormFieldType formFieldType, [In, MarshalAs(UnmanagedType.BStr)] string datalink, [In, MarshalAs(UnmanagedType.BStr)] string placeholderText, [In, MarshalAs(UnmanagedType.BStr)] string tooltipText, [In, MarshalAs(UnmanagedType.BStr)] string dataType);

        [DispId(0x39)]
        void SetBlockAttrib([In] etBlockAttribType attrib, [In] etPlacementType where, [In, MarshalAs(UnmanagedType.BStr)] string value);

        [DispId(0x3a)]
        void StartMeasureMode();

        [DispId(0x3b)]
        void InsertFormCheckBox([In, MarshalAs(UnmanagedType.BStr)] string dataElemName, [In, MarshalAs(UnmanagedType.BStr)] string onValue, [In, MarshalAs(UnmanagedType.BStr)] string offValue);

        [DispId(60)]
        bool CanInsertFormCheckBox();

        [DispId(0x3d)]
        void SetAsRepetitionSection([In, MarshalAs(UnmanagedType.BStr)] string branchElementName);

        [DispId(0x3e)]
        void CloneRepeSection();

        [DispId(0x3f)]
        bool CanCloneRepeSection();

        [DispId(0x40)]
        void DeleteRepeSection();

        /// <summary>
        /// The document argument is marshaled as a VARIANT, so its accepted types are decided by
        /// the server.
        /// </summary>
        [DispId(0x41)]
        void InsertDocument([MarshalAs(UnmanagedType.Struct)] object value);

        [DispId(0x42)]
        void ShowActualPos();

        [DispId(0x43)]
        void InsertFormListBox([In, MarshalAs(UnmanagedType.BStr)] string dataElemName, [In] bool sIndexed);

        [DispId(0x44)]
        bool CanInsertFormListBox();

        [DispId(0x45)]
        void InsertDatePicker([In, MarshalAs(UnmanagedType.BStr)] string dataElemName);

        [DispId(70)]
        bool CanInsertDatePicker();

        /// <summary>
        /// The returned interface pointer is wrapped in a runtime callable wrapper. A null pointer
        /// comes back as null.
        /// </summary>
        [DispId(0x47)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602FormElement GetCurrentFormElement();

        [DispId(0x48)]
        void GotoFormElement([In, MarshalAs(UnmanagedType.Interface)] XML602FormElement pVal);

        [DispId(0x49)]
        void InsertFormRadio([In, MarshalAs(UnmanagedType.BStr)] string dataElemName, [In, MarshalAs(UnmanagedType.BStr)] string onValue);

        [DispId(0x4a)]
        void InsertFormNumber([In, MarshalAs(UnmanagedType.BStr)] string dataElemName, [In, MarshalAs(UnmanagedType.BStr)] string Format);

        [DispId(0x4b)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602FormElement GetCurrentFormSection();

        [DispId(0x4c)]
        bool CanSetAsRepetitionSection();

        /// <summary>
        /// Both coordinates are out-only, so the caller's values are not sent and are overwritten
        /// after the call.
        /// </summary>
        [DispId(0x4d)]
        void GetCaretPosScreen(out int propX, out int propY);

        [DispId(0x4e)]
        bool CanDeleteRepeSection();

        [DispId(0x4f)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCurrentParamValue([In] etFormParamType fpt);

        [DispId(80)]
        void InsertBarcode([In, MarshalAs(UnmanagedType.BStr)] string value);

        [DispId(0x51)]
        void EditBarcode();

        [DispId(0x52)]
        bool CanInsertBarcode();

        [DispId(0x53)]
        bool CanEditBarcode();

        /// <summary>
        /// Min and Max are passed as BSTR strings, not numbers, so any parsing happens on the
        /// server side.
        /// </summary>
        [DispId(0x54)]
        void SetAsRepetitionSectionMM([In, MarshalAs(UnmanagedType.BStr)] string branchElementName, [MarshalAs(UnmanagedType.BStr)] string Min, [MarshalAs(UnmanagedType.BStr)] string Max);

        /// <summary>
        /// The int result comes from the method's retval.
        /// </summary>
        [DispId(0x55)]
        int ReplaceAll([MarshalAs(UnmanagedType.BStr)] string FindWhat, [MarshalAs(UnmanagedType.BStr)] string ReplaceWith, etSearchMask mask);

        [DispId(0x56)]
        void InsertFragment([In, MarshalAs(UnmanagedType.BStr)] string value);

        [DispId(0x57)]
        int SetRepeSectionStartIndex([In] etRepeSectIndex action, [In] int value);

        /// <summary>
        /// The method yields two values: the bool through retval and the current index through the
        /// out parameter.
        /// </summary>
        [DispId(0x58)]
        bool CanSetRepeSectionStartIndex(out int lCurrentindex);

        [DispId(0x59)]
        void GetCurrentSequence(out int lCurrentindex);

        [DispId(90)]
        void InsertFrameParam([In, MarshalAs(UnmanagedType.BStr)] string branchElementName);

        [DispId(0x5b)]
        bool CanReplaceImage();

        [DispId(0x5c)]
        void ReplaceImage([In, MarshalAs(UnmanagedType.BStr)] string imgsrc);

        [DispId(0x5d)]
        void SetTextFormatParam([In] etFormParamType fpt, [In, MarshalAs(UnmanagedType.Struct)] object prop);

        [DispId(0x5e)]
        void BreakItemizedList();

        /// <summary>
        /// pResult receives a server-allocated BSTR, which the marshaler copies into a managed
        /// string and frees.
        /// </summary>
        [DispId(0x5f)]
        void EvalXPath([In, MarshalAs(UnmanagedType.BStr)] string referenceNode, [In, MarshalAs(UnmanagedType.BStr)] string xpathexpr, [MarshalAs(UnmanagedType.BStr)] out string pResult);

        [DispId(0x60)]
        void SetContainerSelectMode();

        [DispId(0x61)]
        void DeleteListItem();

        [DispId(0x62)]
        void DeleteItemizedList();

        /// <summary>
        /// All five names are out-only BSTRs, each filled independently by the server in a single
        /// call.
        /// </summary>
        [DispId(0x63)]
        void GetCurrentContext([MarshalAs(UnmanagedType.BStr)] out string pCurrent, [MarshalAs(UnmanagedType.BStr)] out string pParent, [MarshalAs(UnmanagedType.BStr)] out string pFirstChild, [MarshalAs(UnmanagedType.BStr)] out string pPrevElem, [MarshalAs(UnmanagedType.BStr)] out string pNextElem);

        /// <summary>
        /// pLib crosses as a COM interface pointer, and options is passed through as a raw int.
        /// </summary>
        [DispId(100)]
        void SetClAttrSet([In, MarshalAs(UnmanagedType.Interface)] XML602CompLib pLib, [In, MarshalAs(UnmanagedType.BStr)] string setname, [In] int options);

        /// <summary>
        /// As the last declared member this takes the final vtable slot. New members must be
        /// appended after it to keep existing slots stable.
        /// </summary>
        [DispId(0x65)]
        void CopyFieldContent();
    }
}
