namespace ZENMETO
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// _XML602Application Interface
    /// </summary>
    [
        ComImport,
        Guid("7AEAE121-6741-43DD-8E2F-72C90C69D793"),
        TypeLibType((short)4176)
    ]
    public interface _XML602Application
    {
        /// <summary>
        /// Reserved for internal use
        /// </summary>
        [DispId(4)]
        void Reserved1();

        /// <summary>
        /// Reserved for internal use
        /// </summary>
        [DispId(5)]
        void Reserved2();

        /// <summary>
        /// Creates a history. Use only SetProperty, GetProperty and Close methods
        /// of the _XML602History interface and the Close method of the
        /// _XML602Application interface with the returned object
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        _XML602History CreateHistory([In] int hwnd);

        /// <summary>
        /// Both handles are passed as 32-bit ints, so they carry only the low 32 bits of a window
        /// or accelerator-table handle on a 64-bit process.
        /// </summary>
        [DispId(7)]
        void SetAccelerators([In] int hwnd, [In] int hAccels);

        /// <summary>
        /// Sets the application property.
        /// Refer to the Property enumeration for the list of the available properties
        /// </summary>
        [DispId(8)]
        void SetProperty([In] etPropertyType prop, [In, MarshalAs(UnmanagedType.Struct)] object val);

        /// <summary>
        /// Gets the application property.
        /// Refer to the Property enumeration for the list of the available properties
        /// </summary>
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty([In] etPropertyType prop);

        /// <summary>
        /// Brings up the Select Certificate dialog for selecting the user signing certificate.
        /// </summary>
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string SelectCertificateDlg([In] int hwnd);

        /// <summary>
        /// Loads the schema via a file or an URL.
        /// Takes a string, LPDISPATCH (XML DOM Document), or IStream object
        /// as an input and returns the name of the schema to be copied into
        /// the clipboard if the function puccessfully completed
        /// </summary>
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string LoadSchema([In, MarshalAs(UnmanagedType.Struct)] ref object pVal);

        /// <summary>
        /// Retrieves the root element name for the specified namespace
        /// </summary>
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetRootElementForNamespace([In, MarshalAs(UnmanagedType.BStr)] string anamespace);

        /// <summary>
        /// Retrieves the root element name for the specified schema document.
        /// Supports variant types as the input - see the LoadSchema method description
        /// </summary>
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetRootElementFromSchema([In, MarshalAs(UnmanagedType.Struct)] ref object pVal);

        /// <summary>
        /// Returns whether Name is a well-formed qualified name.
        /// </summary>
        [DispId(19)]
        bool CheckQName([In, MarshalAs(UnmanagedType.BStr)] string Name);

        /// <summary>
        /// Verifies digital signature/hash of the specifed message according PKCS7 specification.
        /// </summary>
        [DispId(23)]
        etSignState VerifyPKCS7([MarshalAs(UnmanagedType.Struct)] object FileStream,
                               [MarshalAs(UnmanagedType.BStr)] ref string pXML,
                               [MarshalAs(UnmanagedType.BStr)] ref string pSignInfo);

        /// <summary>
        /// The page size is returned through two out parameters in twips, where 1440 twips make one
        /// inch, so an A4 width of 210 mm comes back as about 11906.
        /// </summary>
        [DispId(25)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPageFormatName([In] int iPageFormat,
                                out int lpPageWidthTwips,
                                out int lpPageHeightTwips);

        /// <summary>
        /// Returns whether a valid licence is present.
        /// </summary>
        [DispId(26)]
        bool CheckLicence();

        /// <summary>
        /// The converted text comes back in pRetVal, and the units the original string was written
        /// in come back separately in pOrgUnits; sAddUnitsSign decides whether the unit suffix is
        /// appended.
        /// </summary>
        [DispId(32)]
        void ConvertSizeString([In, MarshalAs(UnmanagedType.BStr)] string origValue,
                              [In] float q,
                              [In] etUnits units,
                              [In] bool sAddUnitsSign,
                              [Out, MarshalAs(UnmanagedType.BStr)] out string pRetVal,
                              out etUnits pOrgUnits);

        /// <summary>
        /// Brings up an enhanced version of the Select Certificate dialog
        /// for selecting the user signing certificate
        /// </summary>
        [DispId(34)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string SelectCertificateDlgEx([In] int hwnd);

        /// <summary>
        /// hash identifies the certificate whose subject is returned.
        /// </summary>
        [DispId(35)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCertSubject([In, MarshalAs(UnmanagedType.BStr)] string hash);

        /// <summary>
        /// Retrieves information about a TIFF/PDF image.
        /// The output conforms to ISDS document format
        /// </summary>
        [DispId(36)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImageInformation([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] int iParams);

        /// <summary>
        /// Transforms the specified XMLfile according to the XSLT style sheet
        /// and returns the result as a string
        /// </summary>
        [DispId(37)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string XSLTTransformParam([In, MarshalAs(UnmanagedType.Struct)] object XMLFileName, [In, MarshalAs(UnmanagedType.Struct)] object XSLTFileName, [In, MarshalAs(UnmanagedType.BStr)] string @params);

        /// <summary>
        /// The file's bytes come back as one Base64 string, so the result is about four characters
        /// for every three bytes, for example 300 bytes give 400 characters.
        /// </summary>
        [DispId(38)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string B64ReadBinFile([In, MarshalAs(UnmanagedType.BStr)] string BinFileName);

        /// <summary>
        /// val is taken as Base64 text and written to BinFileName as binary, the reverse of
        /// B64ReadBinFile.
        /// </summary>
        [DispId(39)]
        void B64WriteBinFile([In, MarshalAs(UnmanagedType.BStr)] string BinFileName, [In, MarshalAs(UnmanagedType.BStr)] string val);

        /// <summary>
        /// Param is passed unchanged to the log writer alongside the text.
        /// </summary>
        [DispId(40)]
        void AddToLogFile([In, MarshalAs(UnmanagedType.BStr)] string lpText, [In] int Param);

        /// <summary>
        /// Determines which XML node the specified text can be inserted into
        /// </summary>
        [DispId(41)]
        void GetAttrType([In, MarshalAs(UnmanagedType.BStr)] string lpText, out etAttrType lpRetValue);

        /// <summary>
        /// The first parameter keeps the generated type-library name, and the two data arguments
        /// are marshalled as variants, so each can be any type a variant carries.
        /// </summary>
        [DispId(42)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetISDSXML([In] etAppISDSxml __MIDL___XML602Application0000, [In, MarshalAs(UnmanagedType.Struct)] object XMLData, [In, MarshalAs(UnmanagedType.Struct)] object FormIdent);

        /// <summary>
        /// Sets the named parameter. Can be used together with SetVarible
        /// method of the script engine
        /// </summary>
        [DispId(44)]
        void SetNamedParam([In, MarshalAs(UnmanagedType.BStr)] string URL, [In, MarshalAs(UnmanagedType.BStr)] string newVal);

        /// <summary>
        /// Reads the value stored under URL by SetNamedParam.
        /// </summary>
        [DispId(45)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetNamedParam([In, MarshalAs(UnmanagedType.BStr)] string URL);

        /// <summary>
        /// Checks file integrity for ISDS form installation files returning the detected error
        /// </summary>
        [DispId(46)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string CheckInstFile([In, MarshalAs(UnmanagedType.BStr)] string @file);

        /// <summary>
        /// pState is returned for a later IESaveFile call, and pCanceled reports whether the user
        /// closed the dialog without choosing a file.
        /// </summary>
        [DispId(47)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string IESaveFileDlg([In] int hwnd, [In, MarshalAs(UnmanagedType.BStr)] string InitialFileName, [In, MarshalAs(UnmanagedType.BStr)] string InitialDir, [In, MarshalAs(UnmanagedType.BStr)] string Filter, [In, MarshalAs(UnmanagedType.BStr)] string DefExt, [In] int FilterIndex, [In] int dwFlags, out int pState, out bool pCanceled);

        /// <summary>
        /// hState is the pState value returned by IESaveFileDlg, so this call comes after the
        /// dialog, passing the file to be saved.
        /// </summary>
        [DispId(48)]
        void IESaveFile([In] int hState, [In, MarshalAs(UnmanagedType.BStr)] string pwstrSourceFile);

        /// <summary>
        /// The misspelling in the member name is part of the COM contract and must stay as
        /// declared.
        /// </summary>
        [DispId(49)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string IEGetIECaheFolder();

        /// <summary>
        /// pComment and pPlace are passed by reference in both directions, so the values the caller
        /// supplies can be replaced by the dialog's results.
        /// </summary>
        [DispId(51)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string SelectCertificateDlgParam([In] int hwnd, [In] int storeFlags, [In] int dlgFlags, [In, MarshalAs(UnmanagedType.BStr)] string title, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string pComment, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string pPlace);

        /// <summary>
        /// Format is a variant whose meaning depends on etProperty; the result is also a variant,
        /// so its runtime type should be checked before use.
        /// </summary>
        [DispId(52)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCertProperty([In, MarshalAs(UnmanagedType.BStr)] string uniCertIdent, [In] etSignPropType etProperty, [In, MarshalAs(UnmanagedType.Struct)] object Format);

        /// <summary>
        /// Both levels are plain integers that apply to the given action type.
        /// </summary>
        [DispId(53)]
        void SetDaELevel([In] etDActionType actionType, [In] int acceptationReqiredLevel, [In] int disabledLevel);

        /// <summary>
        /// The trusted publisher is picked by index, the same index RemovePublisherFromTrustedList
        /// and ViewTrustPublisher take.
        /// </summary>
        [DispId(54)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetTrustCertProperty([In] int iTrustCertIndex, [In] etSignPropType etProperty, [In, MarshalAs(UnmanagedType.Struct)] object Format);

        /// <summary>
        /// ParentWnd owns the dialog; lpTitle is its caption.
        /// </summary>
        [DispId(56)]
        void ViewTrustPublisher([In] int ParentWnd, [In, MarshalAs(UnmanagedType.BStr)] string lpTitle, [In] int iTrustCertIndex);

        /// <summary>
        /// Removing an entry may shift the indexes of the remaining trusted publishers.
        /// </summary>
        [DispId(57)]
        void RemovePublisherFromTrustedList([In] int iTrustCertIndex);

        /// <summary>
        /// indoc is a variant holding the document to convert to an XML string.
        /// </summary>
        [DispId(59)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetXML([In, MarshalAs(UnmanagedType.Struct)] object indoc);

        /// <summary>
        /// The returned component library is a COM object whose lifetime the runtime callable
        /// wrapper governs.
        /// </summary>
        [DispId(60)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602CompLib LoadCompLib([In, MarshalAs(UnmanagedType.Struct)] object FileName);

        [DispId(61)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XML602CompLib CreateCompLib();

        /// <summary>
        /// pdfData is a variant holding the PDF content.
        /// </summary>
        [DispId(62)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ReadBarCodesFromPDF([In, MarshalAs(UnmanagedType.BStr)] string barCodesSpec, [In, MarshalAs(UnmanagedType.BStr)] string scanConfig, [In, MarshalAs(UnmanagedType.Struct)] object pdfData);

        /// <summary>
        /// The function table address is passed as a 32-bit int, so it can hold a full pointer only
        /// in a 32-bit process.
        /// </summary>
        [DispId(63)]
        void SetJSFuncTable([In] int pFuncTable, [In] int dwFlags);

        /// <summary>
        /// Prepares the script interpreter that SetJSFuncTable supplies functions to.
        /// </summary>
        [DispId(64)]
        void InitJSInterpret();

        /// <summary>
        /// Takes the request as text and returns the response as text.
        /// </summary>
        [DispId(65)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ProcessWebRequest([In, MarshalAs(UnmanagedType.BStr)] string newVal);

        /// <summary>
        /// Format is passed as a plain integer.
        /// </summary>
        [DispId(66)]
        void BeforeUpdate([In] int Format);
    }
}
