/*
 * Declares the managed side of a COM event contract for a document object in the ZENMETO
 * namespace: one dispatch-only interface of callbacks, plus one delegate per callback. The
 * interface lists every notification the COM source can raise, each keyed by a dispatch ID. Some
 * are plain notifications returning void; others return a bool or a string that goes back to the
 * source. Each delegate copies the parameters, return type and string marshaling of the interface
 * member named in its suffix. This lets ordinary managed methods stand in for the interface
 * members one for one.
 */
namespace ZENMETO
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// TypeLibType 4096 is the TYPEFLAG_FDISPATCHABLE flag and InterfaceType 2 is
    /// ComInterfaceType.InterfaceIsIDispatch, so this is a pure dispinterface. Calls on it arrive
    /// through IDispatch::Invoke by dispatch ID, not through vtable slots. Reordering the members
    /// therefore changes nothing at run time, but changing a DispId, parameter type or parameter
    /// count breaks the match with the source's calls.
    /// </summary>
    [ComImport()]
    [TypeLibType(((short)(4096)))]
    [Guid("7A7AA5B1-FD50-456F-A1F3-747C68D61850")]
    [InterfaceType(((short)(2)))]
    public interface XML602DocumentEvents
    {
        
        /// <summary>
        /// Every member carries the same three attributes. DispId is the only identity the caller
        /// uses. InternalCall with MethodCodeType.Runtime means the method has no managed body and
        /// the runtime supplies the COM call. PreserveSig keeps the declared signature as the
        /// call's real signature.
        /// </summary>
        [DispId(((int)(1)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        void UpdateDialog([In()] int UpdateDialogMask);
        
        [DispId(((int)(2)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        void DocumentNew();
        
        [DispId(((int)(3)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        void DocumentOpen();
        
        [DispId(((int)(4)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        void DocumentClose();
        
        [DispId(((int)(5)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        void DocumentChanged();
        
        [DispId(((int)(6)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        void ChangeNumPages([In()] int totPages);
        
        [DispId(((int)(7)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        void StartPrintingPage([In()] int lPage);
        
        [DispId(((int)(8)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool BeforeSaveCSS();
        
        [DispId(((int)(9)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        void CornerBtnPressed();
        
        [DispId(((int)(10)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool Progress([In()] int from, [In()] int pos);
        
        [DispId(((int)(11)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool BackgroundProcessing();
        
        [DispId(((int)(12)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        void Focused([In()] int hwnd);
        
        [DispId(((int)(13)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        [return: MarshalAs(UnmanagedType.BStr)]
        string AppCall([In()] [MarshalAs(UnmanagedType.BStr)] string functionName, [In()] [MarshalAs(UnmanagedType.BStr)] string param1, [In()] [MarshalAs(UnmanagedType.BStr)] string param2, [In()] [MarshalAs(UnmanagedType.BStr)] string param3, [In()] [MarshalAs(UnmanagedType.BStr)] string param4, [In()] [MarshalAs(UnmanagedType.BStr)] string param5);
        
        [DispId(((int)(14)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool FillinErrorInfo([In()] int InfoCode, [In()] [MarshalAs(UnmanagedType.BStr)] string info);
        
        /// <summary>
        /// Dispatch IDs jump from 14 to 100 here. Most members from this point take the same pair:
        /// an etActiveRectType value and a BSTR named ElementXPath. The exceptions are
        /// PositionChanging, whose string is InfoText, and GetTextForNode, LeaveFormField,
        /// FormFieldKeyDown and CompLibNameCollision, which take other parameters.
        /// </summary>
        [DispId(((int)(100)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool MouseArrvivedToACR([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        /// <summary>
        /// This member uses DispId 102 right after 100. Dispatch IDs only need to be unique, not
        /// contiguous, so no member needs renumbering because of the gap.
        /// </summary>
        [DispId(((int)(102)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool MouseLeaveACR([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        [DispId(((int)(103)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool MouseLBDown([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        /// <summary>
        /// MouseLBDDblClk and MouseRBDDblClk must keep their exact spelling. The delegates below
        /// repeat these names, and a mismatch would leave the two sides out of step.
        /// </summary>
        [DispId(((int)(104)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool MouseLBDDblClk([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        [DispId(((int)(105)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool MouseLBUp([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        [DispId(((int)(106)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool MouseRBDown([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        [DispId(((int)(107)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool MouseRBDDblClk([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        [DispId(((int)(108)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool MouseRBUp([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        [DispId(((int)(109)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        [return: MarshalAs(UnmanagedType.BStr)]
        string NeedToolTipText([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        [DispId(((int)(110)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool KeyReturn([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        [DispId(((int)(111)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool PositionChanging([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string InfoText);
        
        [DispId(((int)(112)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTextForNode([In()] [MarshalAs(UnmanagedType.BStr)] string Name, [In()] [MarshalAs(UnmanagedType.BStr)] string xpath);
        
        [DispId(((int)(113)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool LeaveFormField([In()] [MarshalAs(UnmanagedType.BStr)] string Priority, [In()] [MarshalAs(UnmanagedType.BStr)] string value, [In()] [MarshalAs(UnmanagedType.BStr)] string datatypename);
        
        [DispId(((int)(114)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool FormFieldKeyDown([In()] tDocKey key, [In()] int currentoffset, [In()] int lLastOffset, [In()] [MarshalAs(UnmanagedType.BStr)] string texttoinsert, [In()] [MarshalAs(UnmanagedType.BStr)] string value, [In()] [MarshalAs(UnmanagedType.BStr)] string datatypename);
        
        [DispId(((int)(115)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool AfterMouseRBDown([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        [DispId(((int)(116)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool AfterMouseLBDown([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        [DispId(((int)(15)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool ModeChanged([In()] int modeMask, [In()] etModeId modeid, [In()] [MarshalAs(UnmanagedType.BStr)] string context);
        
        [DispId(((int)(16)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool KeyDown([In()] int lParam, [In()] int wparam, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);
        
        [DispId(((int)(17)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool StopPrinting();
        
        [DispId(((int)(117)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        bool DangerousActionConfirmationRequest([In()] etDActionType actionType, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrparam, [In()] int longparam);
        
        [DispId(((int)(118)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        [return: MarshalAs(UnmanagedType.BStr)]
        string CompLibNameCollision([In()] etComponentType ActiveRectType, [In()] int canReplace, [In()] [MarshalAs(UnmanagedType.BStr)] string nameOfComponent);
        
        [DispId(((int)(18)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [PreserveSig()]
        void ProcessJScript([In()] [MarshalAs(UnmanagedType.BStr)] string fieldContextXPath, [In()] [MarshalAs(UnmanagedType.BStr)] string Epression);
    }

    /// <summary>
    /// ComVisible(false) keeps each delegate out of the exported type library, so COM clients never
    /// see it. There is exactly one delegate per interface member, each with identical parameters
    /// and result.
    /// </summary>
    [ComVisible(false)]
    public delegate void XML602DocumentEvents_ChangeNumPagesEventHandler([In()] int totPages);

    /// <summary>
    /// Takes nothing and returns bool, the same shape as BeforeSaveCSS and StopPrinting. The three
    /// differ only by name and the member they mirror.
    /// </summary>
    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_BackgroundProcessingEventHandler();

    [ComVisible(false)]
    public delegate void XML602DocumentEvents_DocumentOpenEventHandler();

    [ComVisible(false)]
    public delegate void XML602DocumentEvents_FocusedEventHandler([In()] int hwnd);

    [ComVisible(false)]
    public delegate void XML602DocumentEvents_UpdateDialogEventHandler([In()] int UpdateDialogMask);

    [ComVisible(false)]
    public delegate void XML602DocumentEvents_DocumentChangedEventHandler();

    [ComVisible(false)]
    public delegate void XML602DocumentEvents_CornerBtnPressedEventHandler();

    [ComVisible(false)]
    public delegate void XML602DocumentEvents_StartPrintingPageEventHandler([In()] int lPage);

    [ComVisible(false)]
    public delegate void XML602DocumentEvents_DocumentNewEventHandler();

    [ComVisible(false)]
    public delegate void XML602DocumentEvents_DocumentCloseEventHandler();

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_ProgressEventHandler([In()] int from, [In()] int pos);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_BeforeSaveCSSEventHandler();

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_StopPrintingEventHandler();

    /// <summary>
    /// The return attribute repeats the interface's BSTR marshaling for the result. If this
    /// delegate is ever marshaled to unmanaged code, its string comes back in the same form the
    /// interface member uses.
    /// </summary>
    [ComVisible(false)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public delegate string XML602DocumentEvents_CompLibNameCollisionEventHandler([In()] etComponentType ActiveRectType, [In()] int canReplace, [In()] [MarshalAs(UnmanagedType.BStr)] string nameOfComponent);

    /// <summary>
    /// The six string parameters keep their BStr attributes so the delegate's marshaled form
    /// matches AppCall exactly, not only its managed signature.
    /// </summary>
    [ComVisible(false)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public delegate string XML602DocumentEvents_AppCallEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string functionName, [In()] [MarshalAs(UnmanagedType.BStr)] string param1, [In()] [MarshalAs(UnmanagedType.BStr)] string param2, [In()] [MarshalAs(UnmanagedType.BStr)] string param3, [In()] [MarshalAs(UnmanagedType.BStr)] string param4, [In()] [MarshalAs(UnmanagedType.BStr)] string param5);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_FillinErrorInfoEventHandler([In()] int InfoCode, [In()] [MarshalAs(UnmanagedType.BStr)] string info);

    /// <summary>
    /// This and the following mouse delegates up to MouseRBUp share one shape: an etActiveRectType
    /// value and a BSTR, returning bool. Only the type name tells them apart.
    /// </summary>
    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_MouseArrvivedToACREventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_MouseLeaveACREventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_MouseLBDownEventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_MouseLBDDblClkEventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_MouseLBUpEventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_MouseRBDownEventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_MouseRBDDblClkEventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_MouseRBUpEventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    /// <summary>
    /// Like CompLibNameCollision, AppCall and GetTextForNode, this delegate marks its result as a
    /// BSTR.
    /// </summary>
    [ComVisible(false)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public delegate string XML602DocumentEvents_NeedToolTipTextEventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_KeyReturnEventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_PositionChangingEventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string InfoText);

    [ComVisible(false)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public delegate string XML602DocumentEvents_GetTextForNodeEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string Name, [In()] [MarshalAs(UnmanagedType.BStr)] string xpath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_LeaveFormFieldEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string Priority, [In()] [MarshalAs(UnmanagedType.BStr)] string value, [In()] [MarshalAs(UnmanagedType.BStr)] string datatypename);

    /// <summary>
    /// Parameter order repeats FormFieldKeyDown: key, current offset, last offset, then three
    /// strings. Reordering them here would stop a handler with one signature from matching the
    /// other.
    /// </summary>
    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_FormFieldKeyDownEventHandler([In()] tDocKey key, [In()] int currentoffset, [In()] int lLastOffset, [In()] [MarshalAs(UnmanagedType.BStr)] string texttoinsert, [In()] [MarshalAs(UnmanagedType.BStr)] string value, [In()] [MarshalAs(UnmanagedType.BStr)] string datatypename);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_AfterMouseRBDownEventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_AfterMouseLBDownEventHandler([In()] etActiveRectType ActiveRectType, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_ModeChangedEventHandler([In()] int modeMask, [In()] etModeId modeid, [In()] [MarshalAs(UnmanagedType.BStr)] string context);

    /// <summary>
    /// Keeps the same lParam-then-wparam order as the interface's KeyDown.
    /// </summary>
    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_KeyDownEventHandler([In()] int lParam, [In()] int wparam, [In()] [MarshalAs(UnmanagedType.BStr)] string ElementXPath);

    [ComVisible(false)]
    public delegate bool XML602DocumentEvents_DangerousActionConfirmationRequestEventHandler([In()] etDActionType actionType, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrparam, [In()] int longparam);

    /// <summary>
    /// Void return, like the document notifications. Its second parameter keeps the Epression
    /// spelling of the interface member.
    /// </summary>
    [ComVisible(false)]
    public delegate void XML602DocumentEvents_ProcessJScriptEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string fieldContextXPath, [In()] [MarshalAs(UnmanagedType.BStr)] string Epression);
}
