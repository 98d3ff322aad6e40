/*
 * Declares four COM interfaces that are bound to an external type library, so managed code can
 * call the native objects behind them through runtime callable wrappers. No managed class
 * implements them. ComImport with a fixed Guid makes the runtime reach each interface by
 * QueryInterface for that IID, and every call is passed on to the native object. Each member has a
 * DispId for late-bound IDispatch calls. Because the interfaces are dual, the order in which
 * members are declared also fixes the vtable slot that each early-bound call uses. Strings cross
 * as BSTR, objects as VARIANT or IDispatch pointers, and a failing HRESULT is raised as an
 * exception.
 */
namespace ZENMETO
{
    /// <summary>
    /// The Guid must equal the IID the native object answers to, or every cast from a COM object to
    /// this interface fails with InvalidCastException. The flags sum to 0x1000 + 0x10 + 0x40 + 0x80
    /// = 0x10D0, which is 4304 and fits the Int16 cast. They mark the interface as dispatchable,
    /// hidden, dual and non-extensible, so its IDispatch accepts only the dispatch ids listed.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("7AD930A2-54C2-4F5D-B4CC-4D49A36C4935")]
    [
        System.Runtime.InteropServices.TypeLibType(
            ((System.Int16)(
                System.Runtime.InteropServices.TypeLibTypeFlags.
                    FDispatchable
                | System.Runtime.InteropServices.TypeLibTypeFlags.FHidden
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDual
                | System.Runtime.InteropServices.TypeLibTypeFlags.
                    FNonExtensible))
        )
    ]
    public interface XML602FormList : ZENMETO.XML602FormElement
    {
        /// <summary>
        /// In managed code a ComImport interface gets no vtable slots from its base, so the members
        /// declared here must follow the native vtable slot by slot. Moving, adding or removing one
        /// shifts every later early-bound call onto the wrong native function, even when the
        /// DispIds stay right.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        int Type
        {
            [System.Runtime.InteropServices.DispId(1)]
            get;
        }

        /// <summary>
        /// Late-bound calls go by DispId 2 and early-bound calls go by slot, so neither depends on
        /// the lower-case managed name; the DispId and the position are what must be kept.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        string value
        {
            [System.Runtime.InteropServices.DispId(2)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(2)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        [System.Runtime.InteropServices.DispId(3)]
        string Name
        {
            [System.Runtime.InteropServices.DispId(3)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(3)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        [System.Runtime.InteropServices.DispId(4)]
        string ToolTip
        {
            [System.Runtime.InteropServices.DispId(4)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(4)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        [System.Runtime.InteropServices.DispId(5)]
        string Format
        {
            [System.Runtime.InteropServices.DispId(5)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(5)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        [System.Runtime.InteropServices.DispId(6)]
        string Priority
        {
            [System.Runtime.InteropServices.DispId(6)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(6)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        [System.Runtime.InteropServices.DispId(7)]
        string GroupName
        {
            [System.Runtime.InteropServices.DispId(7)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(7)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        /// <summary>
        /// Next, Prev, Parent and FirstChild come back as XML602FormElement wrappers. A null
        /// interface pointer from the native side arrives as null, so code that walks from one
        /// element to the next must test each result before using it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        ZENMETO.XML602FormElement Next
        {
            [System.Runtime.InteropServices.DispId(8)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.Interface)
            ]
            get;
        }

        [System.Runtime.InteropServices.DispId(9)]
        ZENMETO.XML602FormElement Prev
        {
            [System.Runtime.InteropServices.DispId(9)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.Interface)
            ]
            get;
        }

        [System.Runtime.InteropServices.DispId(10)]
        ZENMETO.XML602FormElement Parent
        {
            [System.Runtime.InteropServices.DispId(10)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.Interface)
            ]
            get;
        }

        [System.Runtime.InteropServices.DispId(11)]
        ZENMETO.XML602FormElement FirstChild
        {
            [System.Runtime.InteropServices.DispId(11)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.Interface)
            ]
            get;
        }

        /// <summary>
        /// IndexerName makes this indexer visible as ChildByName to languages without indexer
        /// syntax, while C# callers write list[name]. The name goes out as a BSTR, and a null
        /// pointer coming back gives null. The indexer has only a getter, so children cannot be
        /// assigned through it.
        /// </summary>
        [
            System.Runtime.CompilerServices.IndexerName("ChildByName"),
            System.Runtime.InteropServices.DispId(12)
        ]
        ZENMETO.XML602FormElement this[[System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string __MIDL__XML602FormElement0000]
        {
            [System.Runtime.InteropServices.DispId(12)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.Interface)
            ]
            get;
        }

        [System.Runtime.InteropServices.DispId(13)]
        string FormXPathPos
        {
            [System.Runtime.InteropServices.DispId(13)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;
        }

        [System.Runtime.InteropServices.DispId(14)]
        string DisplayValue
        {
            [System.Runtime.InteropServices.DispId(14)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(14)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        /// <summary>
        /// With no MarshalAs, a bool in a COM interface crosses as VARIANT_BOOL, where true is -1
        /// and false is 0. The wrapper converts it to a managed bool.
        /// </summary>
        [System.Runtime.InteropServices.DispId(20)]
        bool Indexed
        {
            [System.Runtime.InteropServices.DispId(20)]
            get;
        }

        /// <summary>
        /// Apart from the indexer, C# cannot declare a property that takes an argument, so the
        /// indexed property with DispId 21 is split into this getter and the setter below. Both
        /// share one DispId, so late-bound callers see a single indexed property; for example,
        /// get_ItemText(2) reads the string stored for argument 2.
        /// </summary>
        [System.Runtime.InteropServices.DispId(21)]
        [
            return: System.Runtime.InteropServices.MarshalAs(
                System.Runtime.InteropServices.UnmanagedType.BStr)
        ]
        string get_ItemText([System.Runtime.InteropServices.In] int item);

        /// <summary>
        /// The index comes first and the new value last, which is the order the COM property-put
        /// convention uses for indexed properties. Swapping them would no longer match the native
        /// signature.
        /// </summary>
        [System.Runtime.InteropServices.DispId(21)]
        void set_ItemText(
            [System.Runtime.InteropServices.In] int item, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pVal);

        /// <summary>
        /// UnmanagedType.Struct marshals the result as a VARIANT, so the value comes back boxed in
        /// the matching managed type: a VT_I4 becomes an int, a VT_BSTR becomes a string, and an
        /// empty VARIANT becomes null.
        /// </summary>
        [System.Runtime.InteropServices.DispId(22)]
        [
            return: System.Runtime.InteropServices.MarshalAs(
                System.Runtime.InteropServices.UnmanagedType.Struct)
        ]
        object get_ItemData([System.Runtime.InteropServices.In] int item);

        /// <summary>
        /// This is the setter half of DispId 22. The managed value is turned into a VARIANT before
        /// the call, for example an int into VT_I4, so a value the marshaler cannot put into a
        /// VARIANT throws before the native code runs.
        /// </summary>
        [System.Runtime.InteropServices.DispId(22)]
        void set_ItemData(
            [System.Runtime.InteropServices.In] int item, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object pVal);

        /// <summary>
        /// Count has no setter, so assigning to it does not compile. It arrives as a 32-bit
        /// integer.
        /// </summary>
        [System.Runtime.InteropServices.DispId(23)]
        int Count
        {
            [System.Runtime.InteropServices.DispId(23)]
            get;
        }

        /// <summary>
        /// Text and value are passed together, as a BSTR and a VARIANT, which are the same two
        /// types the ItemText and ItemData accessors above read and write one index at a time.
        /// </summary>
        [System.Runtime.InteropServices.DispId(24)]
        void AddItem(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string newText, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object newVal);

        /// <summary>
        /// The result is a bare IDispatch typed as object. A caller must either bind late through
        /// dynamic or reflection, or cast it to an interface whose Guid the object answers to; a
        /// failed cast throws InvalidCastException.
        /// </summary>
        [System.Runtime.InteropServices.DispId(25)]
        [
            return: System.Runtime.InteropServices.MarshalAs(
                System.Runtime.InteropServices.UnmanagedType.IDispatch)
        ]
        object GetListItemsNode();

        /// <summary>
        /// DispIds need not be contiguous: 26 is skipped here, as 15 to 19 are above. The numbers
        /// must keep matching the native ones and must not be renumbered.
        /// </summary>
        [System.Runtime.InteropServices.DispId(27)]
        void CleanList();

        /// <summary>
        /// A string passed by value is in-only by default, so this parameter needs no In attribute
        /// like its neighbours; it still crosses as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(28)]
        void ImportItems([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string __MIDL__XML602FormList0000);

        /// <summary>
        /// EnumName, Condition and Filter are read-write strings. A null managed string goes out as
        /// a null BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(29)]
        string EnumName
        {
            [System.Runtime.InteropServices.DispId(29)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(29)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        [System.Runtime.InteropServices.DispId(30)]
        string Condition
        {
            [System.Runtime.InteropServices.DispId(30)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(30)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        [System.Runtime.InteropServices.DispId(31)]
        string Filter
        {
            [System.Runtime.InteropServices.DispId(31)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(31)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }
    }

    /// <summary>
    /// This interface has no base, so its DispIds start again at 1 and its first member takes the
    /// first slot after the IDispatch methods. The flags sum to the same 4304 as on the list
    /// interface; the order of the attributes on the type has no effect.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibType(
        ((System.Int16)(
            System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable
                | System.Runtime.InteropServices.TypeLibTypeFlags.FHidden
                | System.Runtime.InteropServices.TypeLibTypeFlags.
                    FDual
                | System.Runtime.InteropServices.TypeLibTypeFlags.
                    FNonExtensible
        ))
    )]
    [System.Runtime.InteropServices.Guid("7AD930A2-54C2-4F5D-B4CC-4D49A36C4939")]
    public interface XML602FormSubmit
    {
        /// <summary>
        /// Name and Bind follow the same BSTR get and set pattern as the list interface, but their
        /// DispIds are 1 and 2 here. Dispatch ids are scoped to each interface, so equal names on
        /// different interfaces do not share numbers.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        string Name
        {
            [System.Runtime.InteropServices.DispId(1)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(1)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        [System.Runtime.InteropServices.DispId(2)]
        string Bind
        {
            [System.Runtime.InteropServices.DispId(2)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(2)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        [System.Runtime.InteropServices.DispId(3)]
        string action
        {
            [System.Runtime.InteropServices.DispId(3)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(3)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        [System.Runtime.InteropServices.DispId(4)]
        string Method
        {
            [System.Runtime.InteropServices.DispId(4)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(4)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        [System.Runtime.InteropServices.DispId(5)]
        string Replace
        {
            [System.Runtime.InteropServices.DispId(5)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(5)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        /// <summary>
        /// Omit_xml_declaration, Validate, Relevant and CutNamespaces are read-write flags whose
        /// setters carry In but no MarshalAs, so each value crosses as a VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        bool Omit_xml_declaration
        {
            [System.Runtime.InteropServices.DispId(6)]
            get;

            [System.Runtime.InteropServices.DispId(6)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        [System.Runtime.InteropServices.DispId(7)]
        bool Validate
        {
            [System.Runtime.InteropServices.DispId(7)]
            get;

            [System.Runtime.InteropServices.DispId(7)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        [System.Runtime.InteropServices.DispId(8)]
        bool Relevant
        {
            [System.Runtime.InteropServices.DispId(8)]
            get;

            [System.Runtime.InteropServices.DispId(8)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        [System.Runtime.InteropServices.DispId(9)]
        bool CutNamespaces
        {
            [System.Runtime.InteropServices.DispId(9)]
            get;

            [System.Runtime.InteropServices.DispId(9)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// GetProp and SetProp reach values by a string key rather than by a DispId. The key
        /// travels as a BSTR and the value as a VARIANT, so a key the native side rejects shows up
        /// only at run time, as an exception raised from its failing HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispId(10)]
        [
            return: System.Runtime.InteropServices.MarshalAs(
                System.Runtime.InteropServices.UnmanagedType.Struct)
        ]
        object GetProp(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name);

        /// <summary>
        /// A value SetProp can store may come back from GetProp under a different managed type,
        /// because the VARIANT conversion decides the type in each direction; a long, for example,
        /// is sent as VT_I8.
        /// </summary>
        [System.Runtime.InteropServices.DispId(11)]
        void SetProp(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object newVal);

        /// <summary>
        /// ReplaceBind takes DispId 12, right after the two keyed methods. Its getter and setter
        /// share that id and both carry their strings as BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(12)]
        string ReplaceBind
        {
            [System.Runtime.InteropServices.DispId(12)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(12)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }
    }

    /// <summary>
    /// The flags here leave out FNonExtensible and sum to 0x1000 + 0x10 + 0x40 = 0x1050, which is
    /// 4176. The dispatch side of this interface is therefore not declared closed, and any members
    /// it gains beyond this list can be reached from managed code only by late binding.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("7AEAE128-6741-43DD-8E2F-72C90C69D794")]
    [
        System.Runtime.InteropServices.TypeLibType(
            ((System.Int16)(
                System.Runtime.InteropServices.TypeLibTypeFlags.
                    FDispatchable
                | System.Runtime.InteropServices.TypeLibTypeFlags.FHidden
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDual))
        )
    ]
    public interface XML602FrameSelection
    {
        /// <summary>
        /// Active is a read-write 32-bit integer.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        int Active
        {
            [System.Runtime.InteropServices.DispId(1)]
            get;

            [System.Runtime.InteropServices.DispId(1)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        [System.Runtime.InteropServices.DispId(2)]
        string Expresion
        {
            [System.Runtime.InteropServices.DispId(2)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;

            [System.Runtime.InteropServices.DispId(2)]
            [param: System.Runtime.InteropServices.In]
            [
                param: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            set;
        }

        /// <summary>
        /// DispId 3 is unused on this interface, so Expresion's 2 is followed by Items' 4. Items is
        /// read-only.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        int Items
        {
            [System.Runtime.InteropServices.DispId(4)]
            get;
        }

        /// <summary>
        /// CurrentNode is handed back as a bare IDispatch typed as object, so using it needs late
        /// binding or a cast to an interface the node answers to. A null pointer comes back as
        /// null.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        object CurrentNode
        {
            [System.Runtime.InteropServices.DispId(5)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.IDispatch)
            ]
            get;
        }

        /// <summary>
        /// Reset and Next take no arguments and return nothing, so a caller reads properties such
        /// as CurrentNode afterwards to see their effect. The declaration itself enforces no order
        /// between them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        void Reset();

        [System.Runtime.InteropServices.DispId(7)]
        void Next();

        /// <summary>
        /// The etAlign argument has no MarshalAs, so it is passed by value as the underlying
        /// integer of the enum.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        void AlignCommand(ZENMETO.etAlign alignParam);

        [System.Runtime.InteropServices.DispId(9)]
        string PosInfo
        {
            [System.Runtime.InteropServices.DispId(9)]
            [
                return: System.Runtime.InteropServices.MarshalAs(
                    System.Runtime.InteropServices.UnmanagedType.BStr)
            ]
            get;
        }

        /// <summary>
        /// Group takes its name as a BSTR and Ungroup takes nothing. They are separate dispatch
        /// members, 10 and 11, and separate vtable slots, so both declarations must stay in place
        /// and in order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(10)]
        void Group([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string newGroupName);

        [System.Runtime.InteropServices.DispId(11)]
        void Ungroup();
    }

    /// <summary>
    /// A small dual interface with a read-only length and a getter by index. Its flags sum to the
    /// same 4304 as on the list and submit interfaces.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("7AD930A2-54C2-4F5D-B4CC-4D49A36C4943")]
    [
        System.Runtime.InteropServices.TypeLibType(
            ((System.Int16)(
                System.Runtime.InteropServices.TypeLibTypeFlags.
                    FDispatchable
                | System.Runtime.InteropServices.TypeLibTypeFlags.FHidden
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDual
                | System.Runtime.InteropServices.TypeLibTypeFlags.
                    FNonExtensible))
        )
    ]
    public interface XML602InterfList
    {
        /// <summary>
        /// Length has no setter and arrives as a 32-bit integer.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        int Length
        {
            [System.Runtime.InteropServices.DispId(1)]
            get;
        }

        /// <summary>
        /// GetItem returns a bare IDispatch as object, so the caller needs late binding or a cast
        /// to a declared interface such as XML602FormList. That cast succeeds only if the object
        /// answers QueryInterface for that interface's Guid. The declaration sets no range for
        /// index; a value the native side refuses comes back as an exception.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [
            return: System.Runtime.InteropServices.MarshalAs(
                System.Runtime.InteropServices.UnmanagedType.IDispatch)
        ]
        object GetItem([System.Runtime.InteropServices.In] int index);
    }
}
