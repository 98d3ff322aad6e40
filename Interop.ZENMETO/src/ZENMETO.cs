/*
 * Declares managed COM interop bindings for an imported component. XML602ApplicationClass has no
 * managed implementation, so creating it makes the runtime activate the COM class identified by
 * its Guid. Each extern method call is forwarded to that object by the dispatch ID in its DispId
 * attribute, and the marshaling attributes decide whether each argument crosses as a BSTR string,
 * a VARIANT object or a COM interface. ComSourceInterfaces names XML602ApplicationEvents as the
 * interface the object raises events through, and the four ComVisible(false) delegates mirror its
 * methods so that managed handlers can be attached.
 */
#pragma warning disable 1591

namespace ZENMETO
{
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// XML602Application Class
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("7AEAE12F-6741-43DD-8E2F-72C90C69D793")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(XML602ApplicationEvents))]
    [ComImport()]
    public class XML602ApplicationClass : _XML602Application, XML602Application, XML602ApplicationEvents_Event
    {
        /// <summary>
        /// DispId numbers must match the component's dispatch IDs; gaps in the sequence, such as 14
        /// to 18, mean no member is declared for those IDs, and numbers cannot be shifted to close
        /// them.
        /// </summary>
        [DispId(4)]
        public virtual extern void Reserved1();

        [DispId(5)]
        public virtual extern void Reserved2();

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern _XML602History CreateHistory([In()] int hwnd);

        [DispId(7)]
        public virtual extern void SetAccelerators([In()] int hwnd, [In()] int hAccels);

        /// <summary>
        /// MarshalAs Struct sends val as a VARIANT whose type follows the runtime type of the
        /// object, so an int becomes VT_I4 and a string VT_BSTR.
        /// </summary>
        [DispId(8)]
        public virtual extern void SetProperty([In()] etPropertyType prop, [In()] [MarshalAs(UnmanagedType.Struct)] object val);

        /// <summary>
        /// The returned VARIANT arrives as a boxed managed value, so callers must cast it to the
        /// type they expect for the given property.
        /// </summary>
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In()] etPropertyType prop);

        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string SelectCertificateDlg([In()] int hwnd);

        /// <summary>
        /// pVal is a VARIANT passed by reference, so the component can replace the caller's object
        /// as well as read it; GetRootElementFromSchema below takes its argument the same way.
        /// </summary>
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string LoadSchema([In()] [MarshalAs(UnmanagedType.Struct)] ref object pVal);

        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetRootElementForNamespace([In()] [MarshalAs(UnmanagedType.BStr)] string anamespace);

        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetRootElementFromSchema([In()] [MarshalAs(UnmanagedType.Struct)] ref object pVal);

        [DispId(19)]
        public virtual extern bool CheckQName([In()] [MarshalAs(UnmanagedType.BStr)] string Name);

        /// <summary>
        /// FileStream is only the name of a VARIANT parameter, not System.IO.FileStream; pXML and
        /// pSignInfo are BSTRs passed by reference, so further results come back through them
        /// alongside the returned sign state.
        /// </summary>
        [DispId(23)]
        public virtual extern etSignState VerifyPKCS7([MarshalAs(UnmanagedType.Struct)] object FileStream, [MarshalAs(UnmanagedType.BStr)] ref string pXML, 
                                                      [MarshalAs(UnmanagedType.BStr)] ref string pSignInfo);

        /// <summary>
        /// Besides the returned name, two integers are written to the out parameters, so the caller
        /// must supply variables for them even when only the name is needed.
        /// </summary>
        [DispId(25)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetPageFormatName([In()] int iPageFormat, out int lpPageWidthTwips, out int lpPageHeightTwips);

        [DispId(26)]
        public virtual extern bool CheckLicence();

        /// <summary>
        /// Nothing is returned directly; the results come back only through the out parameters
        /// pRetVal and pOrgUnits.
        /// </summary>
        [DispId(32)]
        public virtual extern void ConvertSizeString([In()] [MarshalAs(UnmanagedType.BStr)] string origValue, 
                                                     [In()] float q, [In()] etUnits units, [In()] bool sAddUnitsSign,
                                                     [MarshalAs(UnmanagedType.BStr)] out string pRetVal, 
                                                     out etUnits pOrgUnits);

        [DispId(34)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string SelectCertificateDlgEx([In()] int hwnd);

        [DispId(35)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCertSubject([In()] [MarshalAs(UnmanagedType.BStr)] string hash);

        [DispId(36)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetImageInformation([In()] [MarshalAs(UnmanagedType.BStr)] string FileName, [In()] int iParams);

        /// <summary>
        /// The @ prefix lets the parameter be named params, which is otherwise a C# keyword; the
        /// two file arguments cross as VARIANTs, so the marshaler accepts any object it can wrap.
        /// </summary>
        [DispId(37)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string XSLTTransformParam([In()] [MarshalAs(UnmanagedType.Struct)] object XMLFileName, 
                                                        [In()] [MarshalAs(UnmanagedType.Struct)] object XSLTFileName, 
                                                        [In()] [MarshalAs(UnmanagedType.BStr)] string @params);

        [DispId(38)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string B64ReadBinFile([In()] [MarshalAs(UnmanagedType.BStr)] string BinFileName);

        [DispId(39)]
        public virtual extern void B64WriteBinFile([In()] [MarshalAs(UnmanagedType.BStr)] string BinFileName, [In()] [MarshalAs(UnmanagedType.BStr)] string val);

        [DispId(40)]
        public virtual extern void AddToLogFile([In()] [MarshalAs(UnmanagedType.BStr)] string lpText, [In()] int Param);

        [DispId(41)]
        public virtual extern void GetAttrType([In()] [MarshalAs(UnmanagedType.BStr)] string lpText, out etAttrType lpRetValue);

        [DispId(42)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetISDSXML([In()] etAppISDSxml __MIDL___XML602Application0000, 
                                                [In()] [MarshalAs(UnmanagedType.Struct)] object XMLData, 
                                                [In()] [MarshalAs(UnmanagedType.Struct)] object FormIdent);

        [DispId(44)]
        public virtual extern void SetNamedParam([In()] [MarshalAs(UnmanagedType.BStr)] string URL, [In()] [MarshalAs(UnmanagedType.BStr)] string newVal);

        [DispId(45)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetNamedParam([In()] [MarshalAs(UnmanagedType.BStr)] string URL);

        [DispId(46)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string CheckInstFile([In()] [MarshalAs(UnmanagedType.BStr)] string file);

        /// <summary>
        /// The dialog reports three results: the returned string plus the pState and pCanceled out
        /// parameters.
        /// </summary>
        [DispId(47)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string IESaveFileDlg([In()] int hwnd, [In()] [MarshalAs(UnmanagedType.BStr)] string InitialFileName, 
                                [In()] [MarshalAs(UnmanagedType.BStr)] string InitialDir, 
                                [In()] [MarshalAs(UnmanagedType.BStr)] string Filter, 
                                [In()] [MarshalAs(UnmanagedType.BStr)] string DefExt, [In()] int FilterIndex, [In()] int dwFlags, out int pState, out bool pCanceled);

        [DispId(48)]
        public virtual extern void IESaveFile([In()] int hState, [In()] [MarshalAs(UnmanagedType.BStr)] string pwstrSourceFile);

        [DispId(49)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string IEGetIECaheFolder();

        /// <summary>
        /// pComment and pPlace are marked both In and Out, so the caller's strings are sent to the
        /// component and may be replaced by new strings on return; storeFlags and dlgFlags are
        /// plain ints, so a flag enum value has to be cast to int to be passed.
        /// </summary>
        [DispId(51)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string SelectCertificateDlgParam([In()] int hwnd, [In()] int storeFlags, [In()] int dlgFlags, [In()] [MarshalAs(UnmanagedType.BStr)] string title, 
                                                               [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string pComment, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string pPlace);

        [DispId(52)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetCertProperty([In()] [MarshalAs(UnmanagedType.BStr)] string uniCertIdent, [In()] etSignPropType etProperty, [In()] [MarshalAs(UnmanagedType.Struct)] object Format);

        [DispId(53)]
        public virtual extern void SetDaELevel([In()] etDActionType actionType, [In()] int acceptationReqiredLevel, [In()] int disabledLevel);

        /// <summary>
        /// Trusted certificates are addressed by an int index here and in ViewTrustPublisher and
        /// RemovePublisherFromTrustedList; Format is a VARIANT, as in GetCertProperty.
        /// </summary>
        [DispId(54)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetTrustCertProperty([In()] int iTrustCertIndex, [In()] etSignPropType etProperty, [In()] [MarshalAs(UnmanagedType.Struct)] object Format);

        [DispId(56)]
        public virtual extern void ViewTrustPublisher([In()] int ParentWnd, [In()] [MarshalAs(UnmanagedType.BStr)] string lpTitle, [In()] int iTrustCertIndex);

        [DispId(57)]
        public virtual extern void RemovePublisherFromTrustedList([In()] int iTrustCertIndex);

        [DispId(59)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetXML([In()] [MarshalAs(UnmanagedType.Struct)] object indoc);

        /// <summary>
        /// LoadCompLib and CreateCompLib each return a COM interface held by a runtime callable
        /// wrapper, which releases the object when it is collected or when Marshal.ReleaseComObject
        /// is called.
        /// </summary>
        [DispId(60)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern XML602CompLib LoadCompLib([In()] [MarshalAs(UnmanagedType.Struct)] object FileName);

        [DispId(61)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern XML602CompLib CreateCompLib();

        /// <summary>
        /// pdfData crosses as a VARIANT, so a managed byte array passed here is marshaled as a
        /// SAFEARRAY of bytes.
        /// </summary>
        [DispId(62)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ReadBarCodesFromPDF([In()] [MarshalAs(UnmanagedType.BStr)] string barCodesSpec, [In()] [MarshalAs(UnmanagedType.BStr)] string scanConfig, [In()] [MarshalAs(UnmanagedType.Struct)] object pdfData);

        /// <summary>
        /// pFuncTable is declared as a 32-bit int, so whatever value it carries travels as a plain
        /// integer with no marshaling.
        /// </summary>
        [DispId(63)]
        public virtual extern void SetJSFuncTable([In()] int pFuncTable, [In()] int dwFlags);

        [DispId(64)]
        public virtual extern void InitJSInterpret();

        [DispId(65)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ProcessWebRequest([In()] [MarshalAs(UnmanagedType.BStr)] string newVal);

        [DispId(66)]
        public virtual extern void BeforeUpdate([In()] int Format);
    }
    
    /// <summary>
    /// These delegates are kept out of COM by ComVisible(false) and copy the event method
    /// signatures, so the bool a handler returns is the value handed back to the component when it
    /// raises the event.
    /// </summary>
    [ComVisible(false)]
    public delegate bool XML602ApplicationEvents_LoadDataRequestEventHandler([In()] [MarshalAs(UnmanagedType.Interface)] XML602Document Doc, [In()] [MarshalAs(UnmanagedType.BStr)] string linkUrl, [In()] int dataID);

    [ComVisible(false)]
    public delegate bool XML602ApplicationEvents_LoadSchemaRequestEventHandler([In()] [MarshalAs(UnmanagedType.Interface)] XML602Document Doc, [In()] [MarshalAs(UnmanagedType.BStr)] string linkUrl);

    [ComVisible(false)]
    public delegate bool XML602ApplicationEvents_LoadStyleRequestEventHandler([In()] [MarshalAs(UnmanagedType.Interface)] XML602Document Doc, [In()] [MarshalAs(UnmanagedType.BStr)] string linkUrl);

    [ComVisible(false)]
    public delegate bool XML602ApplicationEvents_ProgressEventHandler([In()] int from, [In()] int pos);
    
    /// <summary>
    /// Declared dual, so the component may call a sink either through the vtable or through
    /// IDispatch using the DispIds below; this Guid identifies the outgoing interface, separate
    /// from the class's own Guid.
    /// </summary>
    [Guid("7A7AA5B0-FD50-456F-A1F3-747C68D61850")]
    [TypeLibType(4096)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport()]
    public interface XML602ApplicationEvents
    {
        /// <summary>
        /// PreserveSig keeps the bool as the method's real native return value instead of treating
        /// the return as an HRESULT, so no exception is raised from a failure code on these calls.
        /// </summary>
        [PreserveSig()]
        [DispId(20)]
        bool LoadDataRequest([In()] [MarshalAs(UnmanagedType.Interface)] XML602Document Doc, [In()] [MarshalAs(UnmanagedType.BStr)] string linkUrl, [In()] int dataID);

        [PreserveSig()]
        [DispId(21)]
        bool LoadSchemaRequest([In()] [MarshalAs(UnmanagedType.Interface)] XML602Document Doc, [In()] [MarshalAs(UnmanagedType.BStr)] string linkUrl);

        [PreserveSig()]
        [DispId(22)]
        bool LoadStyleRequest([In()] [MarshalAs(UnmanagedType.Interface)] XML602Document Doc, [In()] [MarshalAs(UnmanagedType.BStr)] string linkUrl);

        /// <summary>
        /// DispId 10 is also used by SelectCertificateDlg on the class; the two do not clash,
        /// because dispatch IDs only need to be unique within one interface.
        /// </summary>
        [PreserveSig()]
        [DispId(10)]
        bool Progress([In()] int from, [In()] int pos);
    }
}
