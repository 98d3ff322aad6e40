/*
 * Managed declarations of COM types for an XML form document component. The document interface can
 * close, print, create a view, read XSL item names, load form data and run a named XSL transform.
 * The view interface resizes, and two enums list property identifiers and save options. ComImport
 * with Guid, plus TypeIdentifier, makes these type-equivalent local types, so the runtime matches
 * them with types that carry the same GUID or scope and identifier pair in other assemblies.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZENMETO
{
    /// <summary>
    /// InternalCall with MethodCodeType.Runtime means no managed bodies exist; each call goes
    /// through the runtime's COM path using the DispId shown. DefaultMember makes Name the default
    /// property.
    /// </summary>
    [ComImport, Guid("7AEAE123-6741-43DD-8E2F-72C90C69D793"), DefaultMember("Name"), TypeIdentifier]
    public interface _XML602Document
    {
        [DispId(0)]
        object Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0)] [return: MarshalAs(UnmanagedType.Struct)] get; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(6)]
        void Close([In] etSaveOption SaveChanges = etSaveOption.etPromptToSaveChanges);
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Print();
        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        _XML602View CreateView([In] int ParentWnd);
        [DispId(0x47), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void XSLItemName([In] int index, [MarshalAs(UnmanagedType.BStr)] out string pName);
        [DispId(0x5f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void LoadFormData([In, MarshalAs(UnmanagedType.Struct)] object DataFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x9f)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string NamedXSLTransform([In, MarshalAs(UnmanagedType.BStr)] string XSLTname, [In, MarshalAs(UnmanagedType.Struct)] object inData);
    }

    [ComImport, Guid("7AEAE124-6741-43DD-8E2F-72C90C69D793"), TypeIdentifier]
    public interface _XML602View
    {
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnSize(int nType, int cx, int cy);
    }

    /// <summary>
    /// Values run without gaps from 0 to 0x55 (85); decimal and hex literals form one sequence,
    /// e.g. 30 sits between 0x1d (29) and 0x1f (31).
    /// </summary>
    [TypeIdentifier("7aeae120-6741-43dd-8e2f-72c90c69d793", "ZENMETO.etPropertyType")]
    public enum etPropertyType
    {
        etPropLabelFontSize = 0,
        etPropViewLabels = 1,
        etPropViewType = 2,
        etPropViewMargins = 3,
        etPropViewBkSpell = 4,
        etPropViewBkValidation = 5,
        etPropReadOnly = 6,
        etPropLabelBorderColor = 7,
        etPropLabelColor = 8,
        etPropElemSelectionColor = 9,
        etPropPaperColor = 10,
        etPropPaperColorForReadOnlyMode = 11,
        etPropSaveSigned = 12,
        etPropCertificateId = 13,
        etPropElemSelectionTextColor = 14,
        etPropUnits = 15,
        etPropViewNoScrolls = 16,
        etPropViewRulers = 17,
        etPropIgnoreFormMode = 18,
        etPropViewUPChars = 19,
        etPropFormFieldBkColor = 20,
        etSaveFormDataSigned = 21,
        etPropViewTabGrid = 22,
        etPropTreeViewSizeRatio = 0x17,
        etPropProxyURL = 0x18,
        etPropOverwriteMode = 0x19,
        etPropUpdateParts = 0x1a,
        etPropWaitCompletReformat = 0x1b,
        etPropOmitDataFileAttribs = 0x1c,
        etPropDataSignAlg = 0x1d,
        etPropViewEmptyFields = 30,
        etPropCutNamespaces = 0x1f,
        etPropDataRelevant = 0x20,
        etPropRequiredFormFieldBkColor = 0x21,
        etPropDebugFlags = 0x22,
        etPropPrint = 0x23,
        etPropGetOnlyRelevantData = 0x24,
        etPropPartSigned = 0x25,
        etPropPreserveWhiteSpaceForOpen = 0x26,
        etPropRoFormFieldBkColor = 0x27,
        etPropSaveAllInternalData = 40,
        etPropImportEmptyNodes = 0x29,
        etPropPswdForFileCert = 0x2a,
        etPropNoEmbedFonts = 0x2b,
        etPropNoRecalc = 0x2c,
        etPropNoFormat = 0x2d,
        etDisableGUI = 0x2e,
        etPropNoMergeXML = 0x2f,
        etPropDesignerLite = 0x30,
        etPropNoPrintBkImage = 0x31,
        etPropCertsDir = 50,
        etPropInkColor = 0x33,
        etPropInkWidth = 0x34,
        etPropInkErase = 0x35,
        etPropRichFieldBkColor = 0x36,
        etDataCryptPath = 0x37,
        etDataCryptCertID = 0x38,
        etCertifFilter = 0x39,
        etDataCryptKeyName = 0x3a,
        etDataSignPath = 0x3b,
        etDataSignCertFilter = 60,
        etReformatifNotDefaultToPrinter = 0x3d,
        etDMSPluginDllName = 0x3e,
        etDMSPluginDllParams = 0x3f,
        etPropChanging = 0x40,
        etPropDisableTabletSupport = 0x41,
        etPropCanFocusROFields = 0x42,
        etPropImportUnknownNodesXpath = 0x43,
        etPropOpenFormForData = 0x44,
        etRepareFormErrorMask = 0x45,
        etPropPrintBkColor = 70,
        etPropNewNsProc = 0x47,
        etPropSaveThumbNail = 0x48,
        etPropDataSignHashAlg = 0x49,
        etPropXSDCheckInData = 0x4a,
        etPropXMLSignSyntax = 0x4b,
        etPropCertStoresMask = 0x4c,
        etPropMainCertificate = 0x4d,
        etPropNSSStorePath = 0x4e,
        etPropDesignerMode = 0x4f,
        etTSA_URL = 80,
        etTSAUserName = 0x51,
        etTSAUserPassword = 0x52,
        etPropMMPrintInsertOddPage = 0x53,
        etPropEmptyFieldBkColor = 0x54,
        etProperties = 0x55
    }

    /// <summary>
    /// The zero member is the default that Close uses when no option is given.
    /// </summary>
    [TypeIdentifier("7aeae120-6741-43dd-8e2f-72c90c69d793", "ZENMETO.etSaveOption")]
    public enum etSaveOption
    {
        etPromptToSaveChanges = 0,
        etSaveChanges = 1,
        etDoNotSaveChanges = 2
    }
}
