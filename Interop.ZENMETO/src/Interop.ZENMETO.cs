/*
 * Declares managed views of two COM interfaces so .NET code can call objects that a native
 * component creates. No managed code implements them: the runtime forwards every member to the
 * native object. XML602Enumeration exposes a list of items addressed by integer index, each with
 * text, data, a filter value and a default flag, plus a set of cases and some update settings.
 * XML602FormBinField extends XML602FormElement with file members and returns other
 * XML602FormElement objects. Strings cross as BSTR, booleans as VARIANT_BOOL, loose values as
 * VARIANT, and interface results as COM pointers that the runtime wraps.
 */
namespace ZENMETO
{
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The Guid must equal the interface ID the native object answers to in QueryInterface, or
    /// casting a COM object to this type fails with InvalidCastException. With no InterfaceType
    /// attribute the runtime treats the interface as dual, so early-bound calls use vtable slots
    /// assigned in declaration order after the IDispatch methods. Moving, adding or removing a
    /// member shifts every later slot and sends calls to the wrong native method. DispIds matter
    /// only for late-bound calls.
    /// </summary>
    [Guid("7AD930A2-54C2-4F5D-B4CC-4D49A36C4936")]
    [ComImport()]
    [TypeLibType(4304)]
    public interface XML602Enumeration
    {
        
        /// <summary>
        /// Read-only; the marshaler turns a native VARIANT_BOOL of zero into false and any other
        /// value into true.
        /// </summary>
        [DispId(1)]
        bool Conditional
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.VariantBool)]
            [DispId(1)]
            get;
        }
        
        /// <summary>
        /// C# allows one indexer per type, so item text is the indexer, renamed ItemText through
        /// IndexerName so that its accessors compile as get_ItemText and set_ItemText.
        /// enumeration[i] reads or writes the text of item i, and getter and setter share DispId 2,
        /// as a COM property get and put do.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("ItemText")]
        [DispId(2)]
        string this[[In()] int item] { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(2)]
        get;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(2)]
        [param: In()]
        [param: MarshalAs(UnmanagedType.BStr)]
        set;
        }
        
        /// <summary>
        /// The other per-item properties cannot also be indexers, so each is declared as a pair of
        /// SpecialName accessor methods sharing one DispId. Here DispId 3 returns the item's data
        /// as a VARIANT, which the runtime turns into the matching CLR object; for example, a VT_I4
        /// arrives as a boxed int.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(3)]
        [System.Runtime.CompilerServices.SpecialName()]
        System.Object get_ItemData([In()] int item);
        
        /// <summary>
        /// The CLR type of pVal decides the VARIANT type the native side receives; for example, a
        /// string becomes VT_BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(3)]
        [System.Runtime.CompilerServices.SpecialName()]
        void set_ItemData([In()] int item, [In()] [MarshalAs(UnmanagedType.Struct)] object pVal);
        
        /// <summary>
        /// No managed code checks indexes against Count; the native object decides what happens for
        /// an index outside the range.
        /// </summary>
        [DispId(4)]
        int Count
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.I4)]
            [DispId(4)]
            get;
        }
        
        /// <summary>
        /// Takes the text as a BSTR and the data as a VARIANT, the same two forms that the ItemText
        /// indexer and the ItemData accessors use.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(5)]
        void AddItem([In()] [MarshalAs(UnmanagedType.BStr)] string newText, [In()] [MarshalAs(UnmanagedType.Struct)] object newVal);
        
        /// <summary>
        /// The result is an IDispatch pointer typed only as object, so callers must cast it or use
        /// late binding, such as dynamic, to reach its members.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(6)]
        object GetListItemsNode();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(7)]
        void CleanList();
        
        [DispId(8)]
        string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(8)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(8)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Read and written as a BSTR; the native object keeps any link between this value and
        /// ToFirstCase, ToNextCase, AddCase and DeleteCase.
        /// </summary>
        [DispId(9)]
        string CurrentCase
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(9)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(9)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(10)]
        void ToFirstCase();
        
        /// <summary>
        /// The native VARIANT_BOOL return is converted to bool, so the result can be tested
        /// directly in an if or while condition.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [DispId(11)]
        bool ToNextCase();
        
        /// <summary>
        /// Unlike AddItem, this parameter has no In attribute, which changes nothing for a by-value
        /// string: the BSTR still travels only into the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(12)]
        void AddCase([MarshalAs(UnmanagedType.BStr)] string value);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(13)]
        void DeleteCase();
        
        /// <summary>
        /// Uses the same accessor-pair pattern as ItemData, under DispId 14, with the filter value
        /// carried as a BSTR in both directions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(14)]
        [System.Runtime.CompilerServices.SpecialName()]
        string get_ItemFilterValue([In()] int item);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(14)]
        [System.Runtime.CompilerServices.SpecialName()]
        void set_ItemFilterValue([In()] int item, [In()] [MarshalAs(UnmanagedType.BStr)] string pVal);
        
        /// <summary>
        /// The index is marshalled explicitly as I4, matching the int indexes of the other item
        /// members.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(15)]
        void DeleteItem([MarshalAs(UnmanagedType.I4)] int i);
        
        /// <summary>
        /// A DispId 16 pair for a per-item flag, marshalled as VARIANT_BOOL for both the return
        /// value and the setter's pVal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [DispId(16)]
        [System.Runtime.CompilerServices.SpecialName()]
        bool get_ItemDefault([In()] int item);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(16)]
        [System.Runtime.CompilerServices.SpecialName()]
        void set_ItemDefault([In()] int item, [In()] [MarshalAs(UnmanagedType.VariantBool)] bool pVal);
        
        [DispId(17)]
        string UpdateURL
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(17)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(17)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The setter has no MarshalAs, but a bool parameter on a COM interface method defaults to
        /// VARIANT_BOOL, so it matches the getter's explicit marshaling.
        /// </summary>
        [DispId(18)]
        bool NoEmbed
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.VariantBool)]
            [DispId(18)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(18)]
            [param: In()]
            set;
        }
        
        [DispId(19)]
        string UpdateXSL
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(19)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(19)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The interface declares no setter, so managed code can only read this flag.
        /// </summary>
        [DispId(20)]
        bool ExtendedData
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.VariantBool)]
            [DispId(20)]
            get;
        }
    }
    
    /// <summary>
    /// Deriving from XML602FormElement lets a reference of this type be used wherever
    /// XML602FormElement is expected. For a ComImport interface, however, base members add no slots
    /// to this vtable, so every slot of the native layout must be declared here in the native
    /// order, starting again at DispId 1.
    /// </summary>
    [Guid("7AD930A2-54C2-4F5D-B4CC-4D49A36C4940")]
    [ComImport()]
    [TypeLibType(4304)]
    public interface XML602FormBinField : XML602FormElement
    {
        
        /// <summary>
        /// Exposed as a raw 32-bit integer; no managed enum maps its values.
        /// </summary>
        [DispId(1)]
        int Type
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.I4)]
            [DispId(1)]
            get;
        }
        
        /// <summary>
        /// The property is named value in lowercase, and callers must write it that way. Renaming
        /// it changes only managed call sites, because early-bound calls go by slot and late-bound
        /// calls go by DispId 2.
        /// </summary>
        [DispId(2)]
        string value
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(2)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(2)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(3)]
        string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(3)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(3)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(4)]
        string ToolTip
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(4)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(4)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(5)]
        string Format
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(5)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(5)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(6)]
        string Priority
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(6)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(6)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(7)]
        string GroupName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(7)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(7)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Next, Prev, Parent and FirstChild each return another element as a COM interface pointer
        /// that the runtime wraps. A null pointer from the native side becomes a null reference, so
        /// code walking the elements should test for null before each step.
        /// </summary>
        [DispId(8)]
        ZENMETO.XML602FormElement Next
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(8)]
            get;
        }
        
        [DispId(9)]
        ZENMETO.XML602FormElement Prev
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(9)]
            get;
        }
        
        [DispId(10)]
        ZENMETO.XML602FormElement Parent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(10)]
            get;
        }
        
        [DispId(11)]
        ZENMETO.XML602FormElement FirstChild
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(11)]
            get;
        }
        
        /// <summary>
        /// A get-only indexer renamed ChildByName that looks up a child element by a BSTR key and
        /// returns it as an interface pointer, with the same null rule as the navigation
        /// properties.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("ChildByName")]
        [DispId(12)]
        ZENMETO.XML602FormElement this[[In()] [MarshalAs(UnmanagedType.BStr)] string __MIDL__XML602FormElement0000] { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(12)]
        get;
        }
        
        [DispId(13)]
        string FormXPathPos
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(13)]
            get;
        }
        
        /// <summary>
        /// DisplayValue has its own DispId separate from value, so neither call passes through the
        /// other on the managed side; any link between the two is kept by the native object.
        /// </summary>
        [DispId(14)]
        string DisplayValue
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(14)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(14)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// DispIds jump from 14 to 20 here. The gap does not affect early-bound calls, which follow
        /// declaration order, but late-bound calls must use these exact numbers.
        /// </summary>
        [DispId(20)]
        string FileName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(20)]
            get;
        }
        
        [DispId(21)]
        string FileExtension
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(21)]
            get;
        }
        
        /// <summary>
        /// FileNameBind and FileExtensionBind can be written, unlike FileName and FileExtension
        /// just above, which are read-only.
        /// </summary>
        [DispId(22)]
        string FileNameBind
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(22)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(22)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(23)]
        string FileExtensionBind
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(23)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(23)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The path goes in as a BSTR and the native object performs the file access. A failure
        /// there comes back as a failed HRESULT, which the runtime raises as a COMException or as
        /// another exception it maps from that HRESULT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(24)]
        void SaveToFile([In()] [MarshalAs(UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// Takes the path in the same BSTR form as SaveToFile and reports errors through the same
        /// HRESULT-to-exception path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(25)]
        void InsertDataFromFile([In()] [MarshalAs(UnmanagedType.BStr)] string FileName);
        
        [DispId(26)]
        string FileFilter
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(26)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(26)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The setter uses default int marshaling, which is I4 like the getter's explicit
        /// MarshalAs. A limit above Int32.MaxValue therefore cannot be expressed through this
        /// member.
        /// </summary>
        [DispId(27)]
        int MaxFileSize
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.I4)]
            [DispId(27)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [DispId(27)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// Read-only and typed as I4, so the reported size is capped at Int32.MaxValue.
        /// </summary>
        [DispId(28)]
        int BinDataSize
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.I4)]
            [DispId(28)]
            get;
        }
    }
}
