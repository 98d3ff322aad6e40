/*
 * Declares a COM dual interface for a view object, whose members have no managed body and are
 * routed by the runtime to a native COM object, together with the integer enumerations used by
 * such calls. SetScale and the ScaleType and CurrentModeType properties use enums declared here,
 * so their numeric values are what cross to the native side. Most enums number their members
 * implicitly from 0 or from an explicit start, so inserting or reordering a member shifts every
 * later value. Others use single-bit values that can be combined with | and separated with &.
 * Several end in a member whose value equals the number of members before it.
 */
namespace ZENMETO

{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FDual and FDispatchable mark the interface as callable both through its vtable and through
    /// IDispatch by DispId, and FHidden is a type-library flag carried along. With ComImport and
    /// the Guid, a reference of this type is obtained by casting a COM object, which makes the
    /// runtime query it for this interface identifier; the cast throws InvalidCastException if the
    /// object does not support it.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden |
                                                         System.Runtime.InteropServices.TypeLibTypeFlags.FDual |
                                                         System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("7AEAE124-6741-43DD-8E2F-72C90C69D793")]
    [System.Runtime.InteropServices.ComImport()]
    public interface _XML602View
    {
        /// <summary>
        /// Early-bound calls go through the vtable in declaration order, so members must stay in
        /// the native interface's order; adding, removing or moving one shifts every later slot.
        /// The DispIdAttribute values matter only to callers that bind late through IDispatch.
        /// InternalCall with MethodCodeType.Runtime means there is no managed body and the runtime
        /// supplies the call into the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ScrollToSelection();

        /// <summary>
        /// The three ints are passed through to the native method unchanged; this declaration
        /// imposes no range on them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnSize(int nType, int cx, int cy);

        /// <summary>
        /// Both enum arguments cross as 32-bit integers, so the native side receives their numeric
        /// values: tSCmdChangeScale with tPercent sends 1 and 3, and tDoNotCare sends 100.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetScale(etScaleCommand ScCmd, etScaleType ScaleType, int iParam);

        /// <summary>
        /// The result is marshalled as a COM interface pointer, so the caller receives a runtime
        /// callable wrapper around the native object; the property and its getter both carry DispId
        /// 4 for late-bound callers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        XML602Mode Mode
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            get;
        }

        /// <summary>
        /// Getter only, so the value can be read but not assigned from managed code; an assignment
        /// to CurrentZoom does not compile.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int CurrentZoom
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            get;
        }

        /// <summary>
        /// The integer from the native side is read as etScaleType without validation, so a value
        /// outside the declared members, such as 5, still arrives and prints as its number.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        etScaleType ScaleType
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetFocus();

        /// <summary>
        /// Like ScaleType, the getter yields whatever integer the native object returns, read as
        /// etCurrModeType; only 0, 1 and 2 have names.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        etCurrModeType CurrentModeType
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [System.Runtime.InteropServices.DispIdAttribute(8)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(10)]
        int ScaleValue
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [System.Runtime.InteropServices.DispIdAttribute(10)]
            get;
        }

        /// <summary>
        /// The getter and setter share DispId 11; an IDispatch caller tells them apart by the
        /// invoke flags for property get and property put. The [param: In] on the setter marks the
        /// assigned value as passed in only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        int OutlineLevel
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        /// <summary>
        /// With no MarshalAs, a bool parameter on a COM interface method crosses as VARIANT_BOOL, a
        /// 16-bit value where true is -1 and false is 0; HasFocus returns through the same
        /// conversion.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void EnableMouseCapture([System.Runtime.InteropServices.InAttribute()] bool prop);

        [System.Runtime.InteropServices.DispIdAttribute(13)]
        bool HasFocus
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [System.Runtime.InteropServices.DispIdAttribute(13)]
            get;
        }

        /// <summary>
        /// Readable and writable; the setter hands the int straight to the native object, so this
        /// declaration imposes no range on it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        int FirstDispPage
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [System.Runtime.InteropServices.DispIdAttribute(14)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [System.Runtime.InteropServices.DispIdAttribute(14)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(15)]
        int WindowHandle
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [System.Runtime.InteropServices.DispIdAttribute(15)]
            get;
        }

        /// <summary>
        /// Takes a plain int rather than an enum type, so the compiler does not limit which values
        /// callers pass.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Align(int lParam);
    }

    public enum emptyNodePropType
    {
        doesnotImportEmptynodes,
        importEmptyAttribs,
        importEmptyElements,
        importEmptynodes
    }

    /// <summary>
    /// Implicit values run from etText = 0 to etFieldBtn = 21; inserting a member shifts all later
    /// values.
    /// </summary>
    public enum etActiveRectType
    {
        etText,
        etLabel,
        etLink,
        etFrame,
        etElements,
        etMargins,
        etLeader,
        etTabColEdge,
        etTabRowEdge,
        etCheckBox,
        etRadioBox,
        etFormTxt,
        etFormCombo,
        etTVItem,
        etTVBranche,
        etTVRoot,
        etField,
        etImage,
        etBarCode,
        etSpell,
        etRepeSect,
        etFieldBtn
    }

    public enum etAlign
    {
        etAlignLeft,
        etAlignRight,
        etAlignTop,
        etAlignBottom,
        etAlignXCenter,
        etAlignYCenter,
        etAlignXSameSize,
        etAlignYSameSize,
        etAlignSameSize,
        etAlignSpaceAcross,
        etAlignSpaceDown
    }

    public enum etAppISDSxml
    {
        etAttXMLForNewMessage
    }

    public enum etAttrType
    {
        etAttrUnknown,
        etAttrFo,
        etAttr602FoExt,
        etAttrFm
    }

    public enum etBlockAttribType
    {
        etBorderStyle,
        etBorderWidth,
        etBorderColor,
        etMargin,
        etPadding
    }

    /// <summary>
    /// The last member, etClAttrNumTypes, takes 6, equal to the number of members above it, so a
    /// loop from 0 while i &lt; 6 visits each of the others once; a member added above it raises it
    /// to 7.
    /// </summary>
    public enum etComponentAttrType
    {
        etClAttrName,
        etClAttrDate,
        etClAttrDescription,
        etClAttrComment,
        etClAttrContent,
        etClAttrUsageMask,
        etClAttrNumTypes
    }

    /// <summary>
    /// Single-bit values with no zero member: etClOptMerge | etClOptInsertXSLT is 6, and since the
    /// enum has no [Flags] attribute, ToString on that value returns "6" rather than member names.
    /// </summary>
    public enum etComponentLibOptionMaskType
    {
        etClOptReplace = 1,
        etClOptMerge = 2,
        etClOptInsertXSLT = 4
    }

    /// <summary>
    /// etClNumTypes is 9, the number of members above it, following the same pattern as
    /// etClAttrNumTypes.
    /// </summary>
    public enum etComponentType
    {
        etClSubmit,
        etClExpression,
        etClAttrSet,
        etClFOPart,
        etClEnum,
        etClXSDType,
        etClFormSettings,
        etClXSLT,
        etClGlobalFn,
        etClNumTypes
    }

    public enum etCurrModeType
    {
        etMText,
        etMTextSelection,
        etMLabelSelection
    }

    /// <summary>
    /// ETDAcLast is 7, the number of members declared before it.
    /// </summary>
    public enum etDActionType
    {
        etDataSending,
        etFileBinDataLoad,
        etFileBinDataSave,
        etPluginCall,
        etAttachmentOpen,
        etBackgroundSigning,
        etFormOpen,
        ETDAcLast
    }

    public enum etDIMovementType
    {
        etDIMoveBefore,
        etDIMoveInto,
        etDIMoveAfter,
        etDIToFirst,
        etDIToLAst
    }

    public enum etDaESate
    {
        etDaEnabled,
        etDaRequireAcception,
        etDaDisabled
    }

    /// <summary>
    /// etNoLog is 0, so it cannot be detected with &amp;; compare the whole value to etNoLog
    /// instead. etLogErrors | etLogWarnings | etLogInfo gives 7, and all seven bits together give
    /// 127.
    /// </summary>
    public enum etDebugMask
    {
        etNoLog = 0,
        etLogErrors = 1,
        etLogWarnings = 2,
        etLogInfo = 4,
        etResetLogFileOnOpen = 8,
        etLogTime = 16,
        etLogXSLTtoFile = 32,
        etLogSendSysAllocString = 64
    }

    /// <summary>
    /// etViewElements | etViewMargins gives 5, and (flags &amp; etViewSpell) != 0 tests one bit.
    /// HasFlag(etViewNone) is true for every value because it tests zero bits.
    /// </summary>
    public enum etDocViewFlags
    {
        etViewNone = 0,
        etViewElements = 1,
        etViewUpChars = 2,
        etViewMargins = 4,
        etViewSpell = 8,
        etViewElementsSign = 16,
        etViewValidation = 32
    }

    /// <summary>
    /// etViewUnspecified is -1, outside the 0 to 5 range of the others, and default(etDocViewType)
    /// is etViewNormal, not etViewUnspecified.
    /// </summary>
    public enum etDocViewType
    {
        etViewUnspecified = -1,
        etViewNormal = 0,
        etViewPages = 1,
        etPreViewPages = 2,
        etTreeViewAndNormal = 3,
        etTreeViewAndPages = 4,
        etTreeViewOnly = 5
    }

    /// <summary>
    /// All eight flags OR-ed together give 255; no member is 0, so default(etElemActionMask) names
    /// none of them.
    /// </summary>
    public enum etElemActionMask
    {
        etInsert = 1,
        etSurround = 2,
        etRename = 4,
        etUpToParentLevel = 8,
        etSplit = 16,
        etClean = 32,
        etCleanField = 64,
        etCleanAttributes = 128
    }

    /// <summary>
    /// Numbering starts at 1 and continues implicitly, so etNamedPageMaster is 2 and etNamedXSLT is
    /// 10; default(etErrorLocation) is 0, which matches no member.
    /// </summary>
    public enum etErrorLocation
    {
        etVisibleFoElemXp = 1,
        etNamedPageMaster,
        etNamedBind,
        etNamedSubmit,
        etHelpXp,
        etTableColumnXp,
        etBarcodeXp,
        etFormSettingsXp,
        etNamedList,
        etNamedXSLT
    }

    /// <summary>
    /// Also starts at 1, running from etDescription = 1 to etDescrParam = 7, so 0 names no member.
    /// </summary>
    public enum etErrorProp
    {
        etDescription = 1,
        etLocationStr,
        etType,
        etCode,
        etContext,
        etLocation,
        etDescrParam
    }

    /// <summary>
    /// Starts at 1: etFFReadOnly is 2 and etFFUserChangedValue is 8.
    /// </summary>
    public enum etFFPropType
    {
        etFFPTabstop = 1,
        etFFReadOnly,
        etFFSignerID,
        etFFAbsDataXpath,
        etFFFull,
        etFFCharsError,
        etFFUserChangedValueBind,
        etFFUserChangedValue
    }

    public enum etFFPropTypeParam
    {
        etFFAllowedCharsError = 1
    }

    /// <summary>
    /// etUnknownFormat is -1 and etXML is pinned at 0, after which values rise by one: etFO is 1
    /// and etSignedDataFilledForm is 8.
    /// </summary>
    public enum etFileFormat
    {
        etUnknownFormat = -1,
        etXML = 0,
        etFO,
        etTrialForm,
        etForm,
        etFormWithPassport,
        etFilledForm,
        etFilledFormWithPassportInfo,
        etPrefilledForm,
        etSignedDataFilledForm
    }

    public enum etFormDataItemType
    {
        etDataElement = 1,
        etDataAttribute
    }

    /// <summary>
    /// Only the first member is explicit; the next takes -1 + 1, so etFormDataRoot is 0, etFormText
    /// is 2 and etFormRichField is 22. Inserting a member anywhere shifts every value after it.
    /// </summary>
    public enum etFormFieldType
    {
        etFormUnknownControl = -1,
        etFormDataRoot,
        etFormSection,
        etFormText,
        etFormCheckBox,
        etFormRadioBox,
        etFormList,
        etFormIndexedList,
        etFormDate,
        etFormButton,
        etFormNumber,
        etFormTime,
        etFormBinData,
        etFormSwitch,
        etFormCase,
        etFormBarcode,
        etFormImage,
        etFormDataSwitch,
        etFormOutput,
        etFormCellField,
        etFormDataBarcode,
        etFormInkPicture,
        etFormCellNumField,
        etFormRichField
    }

    /// <summary>
    /// The etCH members take 0 to 17 and the etPP members 18 to 57, ending at etPPOverflow;
    /// etHelpContext is pinned at 100, so a member appended after etPPOverflow gets 58 and one
    /// appended after etHelpContext gets 101.
    /// </summary>
    public enum etFormParamType
    {
        etCHsize,
        etCHbold,
        etCHitalic,
        etCHunderline,
        etCHsupersub,
        etCHcaps,
        etCHcolor,
        etCHbkcolor,
        etCHface,
        etCHcharextra,
        etCHForm,
        etCHStrike,
        etCHlid,
        etCHLFTreatment,
        etCHWSTreatment,
        etCHSrc,
        etCHWidth,
        etCHHeight,
        etPPTextAlign,
        etPPAlign,
        etPPLeftIndent,
        etPPRightIndent,
        etPPFirstIndent,
        etPPUpperSpace,
        etPPLowerSpace,
        etPPLeading,
        etPPHyphenation,
        etPPShadeColor,
        etPPPaddingLeft,
        etPPPaddingTop,
        etPPPaddingRight,
        etPPPaddingBottom,
        etPPBorderWidthLeft,
        etPPBorderWidthTop,
        etPPBorderWidthRight,
        etPPBorderWidthBottom,
        etPPBorderColorLeft,
        etPPBorderColorTop,
        etPPBorderColorRight,
        etPPBorderColorBottom,
        etPPBorderStyleLeft,
        etPPBorderStyleTop,
        etPPBorderStyleRight,
        etPPBorderStyleBottom,
        etPPStartDistance,
        etPPLabelSeparation,
        etPPListStyle,
        etPPListPos,
        etPPLeft,
        etPPRight,
        etPPTop,
        etPPBottom,
        etPPMarginLeft,
        etPPMarginRight,
        etPPMarginTop,
        etPPMarginBottom,
        etPPYAlign,
        etPPOverflow,
        etHelpContext = 100
    }

    public enum etImageFormat
    {
        etNoImage,
        etImageJPEG,
        etImageTIFF,
        etImageGIF,
        etImagePNG,
        etImageBMP
    }

    public enum etLicCertType
    {
        etCtNone,
        etCtLicKey2,
        etCtDevCert,
        etCtPubCert
    }

    /// <summary>
    /// etNumLockStates is 3, the number of members before it.
    /// </summary>
    public enum etLockedState
    {
        etNotLocked,
        etLocked,
        etVisualization,
        etNumLockStates
    }

    /// <summary>
    /// The first three take 0, 1 and 2; the rest are single bits from 256 (bit 8) to 32768 (bit 15)
    /// plus 1073741824 (bit 30), none of which overlap the low byte, so etMChUpdate | etMChFFValue
    /// is 258 and (258 &amp; 255) gives back 2.
    /// </summary>
    public enum etModeChanged
    {
        etMChDestroy,
        etMChNew,
        etMChUpdate,
        etMChFFValue = 256,
        etMChFFEnter = 512,
        etMChFFLeave = 1024,
        etMChDDStart = 2048,
        etMChDDStop = 4096,
        etMChDDExtract = 8192,
        etMChLocalDD = 16384,
        etMChCopyFrameMask = 32768,

        etMChResultOK = 1073741824
    }

    /// <summary>
    /// Implicit values run from etModeBasic = 0 to etModeDragImage = 25.
    /// </summary>
    public enum etModeId
    {
        etModeBasic,
        etModeCommonText,
        etModeDD,
        etModeTextSelecting,
        etModeDDText,
        etModeSpeech,
        etModeFrameMove,
        etModePanning,
        etModeHLineMove,
        etModeVLineMove,
        etModeFormFilling,
        etModeHandScrolling,
        etModeObjectSelecting,
        etModeDistanceMeasuring,
        etModePasive,
        etModePrintPreview,
        etModeElementsSelection,
        etModeBlockContCreating,
        etModeBlockContSelected,
        etModeImgSelected,
        etModeBarcodeSelected,
        etModeTableSelected,
        etModeTableSelecting,
        etModeFramesMove,
        etModeDragFrames,
        etModeDragImage
    }

    public enum etOptPrint
    {
        etOptPrintAll,
        etOptPrintNoFields,
        etOptPrintOnlyFields
    }

    public enum etPlacementType
    {
        etBlAttrLeft,
        etBlAttrTop,
        etBlAttrRight,
        etBlAttrBottom,
        etBlAttrAround,
        etBlAttrAll,
        etBlAttrCrossbar,
        etBlAttrHorizCrossbar,
        etBlAttrVertCrossbar,
        etBlAttrLeftRight,
        etBlAttrTopBottom,
        etBlAttrLeftRightTop,
        etBlAttrLeftRightBottom
    }

    public enum etPosFlags
    {
        etAfterElement,
        etInElementFromStart,
        etBeforeElement,
        etInElementFromEnd
    }

    /// <summary>
    /// The last member, etProperties, is 83, equal to the number of members above it; each of those
    /// takes its position, so etPropUnits is 15 and etTSA_URL is 80. A member inserted in the
    /// middle renumbers all that follow.
    /// </summary>
    public enum etPropertyType
    {
        etPropLabelFontSize,
        etPropViewLabels,
        etPropViewType,
        etPropViewMargins,
        etPropViewBkSpell,
        etPropViewBkValidation,
        etPropReadOnly,
        etPropLabelBorderColor,
        etPropLabelColor,
        etPropElemSelectionColor,
        etPropPaperColor,
        etPropPaperColorForReadOnlyMode,
        etPropSaveSigned,
        etPropCertificateId,
        etPropElemSelectionTextColor,
        etPropUnits,
        etPropViewNoScrolls,
        etPropViewRulers,
        etPropIgnoreFormMode,
        etPropViewUPChars,
        etPropFormFieldBkColor,
        etSaveFormDataSigned,
        etPropViewTabGrid,
        etPropTreeViewSizeRatio,
        etPropProxyURL,
        etPropOverwriteMode,
        etPropUpdateParts,
        etPropWaitCompletReformat,
        etPropOmitDataFileAttribs,
        etPropDataSignAlg,
        etPropViewEmptyFields,
        etPropCutNamespaces,
        etPropDataRelevant,
        etPropRequiredFormFieldBkColor,
        etPropDebugFlags,
        etPropPrint,
        etPropGetOnlyRelevantData,
        etPropPartSigned,
        etPropPreserveWhiteSpaceForOpen,
        etPropRoFormFieldBkColor,
        etPropSaveAllInternalData,
        etPropImportEmptyNodes,
        etPropPswdForFileCert,
        etPropNoEmbedFonts,
        etPropNoRecalc,
        etPropNoFormat,
        etDisableGUI,
        etPropNoMergeXML,
        etPropDesignerLite,
        etPropNoPrintBkImage,
        etPropCertsDir,
        etPropInkColor,
        etPropInkWidth,
        etPropInkErase,
        etPropRichFieldBkColor,
        etDataCryptPath,
        etDataCryptCertID,
        etCertifFilter,
        etDataCryptKeyName,
        etDataSignPath,
        etDataSignCertFilter,
        etReformatifNotDefaultToPrinter,
        etDMSPluginDllName,
        etDMSPluginDllParams,
        etPropChanging,
        etPropDisableTabletSupport,
        etPropCanFocusROFields,
        etPropImportUnknownNodesXpath,
        etPropOpenFormForData,
        etRepareFormErrorMask,
        etPropPrintBkColor,
        etPropNewNsProc,
        etPropSaveThumbNail,
        etPropDataSignHashAlg,
        etPropXSDCheckInData,
        etPropXMLSignSyntax,
        etPropCertStoresMask,
        etPropMainCertificate,
        etPropNSSStorePath,
        etPropDesignerMode,
        etTSA_URL,
        etTSAUserName,
        etTSAUserPassword,
        etProperties
    }

    public enum etPubState
    {
        etPubStNone,
        etPubStSaved,
        etPubStPublished20,
        etPubStFinalized,
        etPubStPublished40,
        etPubStRevoked,
        etPubStRevokError
    }

    public enum etRegFormRv
    {
        etRegNoError,
        etRegErrorNotPublishedForm,
        etRegErrorPubCertNoRegLic,
        etRegErrorNoConnectionToFa,
        etRegErrorBadReqSignCert,
        etRegErrorUnknownFa,
        etRegErrorUnknown
    }

    public enum etRepeSectIndex
    {
        etNotChangeIndex,
        etSetDisplayItems,
        etSetToStart,
        etSetToEnd,
        etNextItem,
        etPrevItem,
        etNextStep,
        etPrevStep
    }

    /// <summary>
    /// etReqCRLVerifyNo and etReqCRLResultIsIcon are both 0, so they are the same value: which name
    /// ToString returns for 0 is not defined, and a switch cannot have case labels for both.
    /// etReqCRLVerifyYes (1) shares no bits with 16 or 32, so 1 | 32 gives 33.
    /// </summary>
    public enum etReqCRLStatus
    {
        etReqCRLVerifyNo = 0,
        etReqCRLVerifyYes = 1,
        etReqCRLResultIsIcon = 0,
        etReqCRLResultIsFlag = 16,
        etReqCRLResultIsString = 32
    }

    public enum etSaveOption
    {
        etPromptToSaveChanges,
        etSaveChanges,
        etDoNotSaveChanges
    }

    public enum etScaleCommand
    {
        tSCmdChangeScaleDlg,
        tSCmdChangeScale,
        tSCmdUpdateScale,
        tSCmdSetScaleToFitX
    }

    /// <summary>
    /// tFitMargWidth to tPercentCount take 0 to 4; tDoNotCare is pinned at 100, so a member
    /// appended after it would get 101.
    /// </summary>
    public enum etScaleType
    {
        tFitMargWidth,
        tFitPageWith,
        tFitPage,
        tPercent,
        tPercentCount,
        tDoNotCare = 100
    }

    /// <summary>
    /// etCaseSenz | etWholeWords | etBackward gives 7; all four flags give 15.
    /// </summary>
    public enum etSearchMask
    {
        etCaseSenz = 1,
        etWholeWords = 2,
        etBackward = 4,
        etLematisation = 8
    }

    public enum etSignAlg
    {
        etXMLSignature,
        etPKCS7
    }

    /// <summary>
    /// Values are 0, 1, 2 and 4; etSaveNoSign is 0 and so carries no bit, while etSaveSigned |
    /// etSaveSignTST gives 5.
    /// </summary>
    public enum etSignMask
    {
        etSaveNoSign,
        etSaveSigned,
        etSaveSignComent,
        etSaveSignTST = 4
    }

    public enum etSignPropType
    {
        etSignSubject,
        etSignIssuer,
        etSignNotBefore,
        etSignNotAfter,
        etSignDateValid,
        etSignFormPassport,
        etSignHasData,
        etSignTime,
        etSignComment,
        etSignColor,
        etSignHash,
        etSignRevocStatus,
        etSignTrustStatus,
        etSignCertSerNo,
        etSignCertStore,
        etSignPubType
    }

    public enum etSignState
    {
        etNotSigned,
        etSignedButModified,
        etSignedSignVerificationFailed,
        etSignedNotModified,
        etSignedAndData,
        etSignedAndSignedData
    }

    public enum etStateFlags
    {
        etNone,
        etEnabled,
        etChecked
    }

    /// <summary>
    /// etNoSend is 0, so default(etSubmitResultCode) equals it; the rest follow implicitly up to
    /// etSOAPSend_Error = 10.
    /// </summary>
    public enum etSubmitResultCode
    {
        etNoSend,
        etSaveToFile_OK,
        etSaveToFile_Error,
        etHTTPSend_OK,
        etHTTPSend_Error,
        etHTTPSend_PKCS7_OK,
        etHTTPSend_PKCS7_Error,
        etHTTPSend_PKCS7_ResponseSigned_OK,
        etHTTPSend_PKCS7_ResponseSign_Error,
        etSOAPSend_OK,
        etSOAPSend_Error
    }

    public enum etTSPropType
    {
        etTSSerialNumber,
        etTSDateTime,
        etTSStampedDataHash,
        etTSSigner
    }

    public enum etTabSelectType
    {
        etTabUnselect,
        etTabSelectCell,
        etTabSelectRow,
        etTabSelectColumn,
        etTabSelectAll
    }

    public enum etTableAttribType
    {
        etTabBorderStyle,
        etTabBorderWidth,
        etTabBorderColor,
        etTabBackroundColor
    }

    /// <summary>
    /// Each member is one bit from 1 to 16384; etAppendRow | etSetRowHeight gives 8194, and all
    /// fifteen together give 32767.
    /// </summary>
    public enum etTableFlags
    {
        etDeleteTable = 1,
        etAppendRow = 2,
        etInsertRow = 4,
        etDeleteRow = 8,
        etAppendColumn = 16,
        etInsertColumn = 32,
        etDeleteColumn = 64,
        etJoinHorizontalLeft = 128,
        etJoinHorizontalRight = 256,
        etJoinVerticalUp = 512,
        etJoinVerticalDown = 1024,
        etSplitHorizontal = 2048,
        etSplitVertical = 4096,
        etSetRowHeight = 8192,
        etSetColumnWidth = 16384
    }

    public enum etTablePlacementType
    {
        etTabAll,
        etTabFirstRow,
        etTabFirstColumn,
        etTabBody,
        etTabAround,
        etTabCrossbar,
        etTabHorizCrossbar,
        etTabVertCrossbar,
        etTabLeftRight,
        etTabTopBottom
    }

    /// <summary>
    /// etTposFieldStart | etTposParaEnd gives 33; no member is 0.
    /// </summary>
    public enum etTextPosMask
    {
        etTposFieldStart = 1,
        etTposFieldEnd = 2,
        etTposTable = 4,
        etTposList = 8,
        etTposParaStart = 16,
        etTposParaEnd = 32
    }

    public enum etUnits
    {
        etUnitcm,
        etUnitmm,
        etUnitinches,
        etUnitpoints,
        etUnitpica,
        etUnitpixels,
        etUnitemus,
        etUnittwips,
        etUnitdefault
    }

    /// <summary>
    /// etChangeAll is -1, every bit set in two's complement, so etChangeAll &amp; x equals x for
    /// any member: -1 &amp; 64 gives 64, and HasFlag on etChangeAll is true for each other member.
    /// </summary>
    public enum etUpdateDialogMask
    {
        etValidStateChanged = 1,
        etcancelPreviewMode = 2,
        etchangeCurrentPos = 4,
        etdocumentChanged = 8,
        etchangeSelection = 16,
        etchangeMode = 32,
        etchangeZoom = 64,
        etChangeAll = -1
    }

    public enum etValidState
    {
        etCanotValidate,
        etStillNotChecked,
        etValidationInProgress,
        etValid,
        etInvalid
    }

    public enum etXMLCoreBuild
    {
        etXMLCoreRelease,
        etXMLCorePreRelease,
        etXMLCoreDebug,
        etXMLCoreProffile
    }

    /// <summary>
    /// Single bits 1, 2 and 4; all three together give 7.
    /// </summary>
    public enum etXMLCoreBuildMask
    {
        etLinux = 1,
        etW98 = 2,
        etCertified = 4
    }

    /// <summary>
    /// etBaseErr is even, so its lowest bit is 0 and ~etBaseErr &amp; 0x1 is 1; OR-ing that in
    /// gives etBaseErr + 1 = -536600575. The expression sets only the lowest bit, so it would equal
    /// etBaseErr unchanged if that value were odd.
    /// </summary>
    public enum etXMLCoreErrorCode
    {
        etBaseErr = -536600576,
        HR_Ret_ErrorInadmissibleDataNamespace = (etBaseErr | (~etBaseErr & 0x1)) // -536600575
    }

    public enum etXMLCoreTlbVersionEnum
    {
        etXMLCoreTlbVersion = 97
    }

    public enum initialPNType
    {
        pn_auto,
        auto_odd,
        auto_even,
        pnforce
    }

    public enum pnFormatType
    {
        etDecimal,
        etDecimal_leading_zero,
        etDecimal_leading2_zero,
        etLower_alpha,
        etUpper_alpha,
        etLower_roman,
        etUpper_roman
    }

    public enum signFormData
    {
        signifdocument,
        signalways,
        signnever
    }

    /// <summary>
    /// All values are implicit, from tDocKeyLeftCharacter = 0 to tDocKeyFirstLastField = 52;
    /// tDocXPathPos is 29, and inserting a member shifts every later key.
    /// </summary>
    public enum tDocKey
    {
        tDocKeyLeftCharacter,
        tDocKeyRightCharacter,
        tDocKeyLeft,
        tDocKeyRight,
        tDocKeyUpLine,
        tDocKeyDownLine,
        tDocKeyDeleteNextCharacter,
        tDocKeyHardPage,
        tDocKeyHardSection,
        tDocKeyHardLine,
        tDocKeyEscape,
        tDocKeyTab,
        tDocKeyTextCharacter,
        tDocKeyLeftWord,
        tDocKeyRightWord,
        tDocKeyRightOfWord,
        tDocKeyLineStart,
        tDocKeyLineEnd,
        tDocKeyUpElement,
        tDocKeyDownElement,
        tDocKeyUpPara,
        tDocKeyDownPara,
        tDocKeyDocStart,
        tDocKeyDocEnd,
        tPageTop,
        tDocKeyPhysicalPos,
        tDocKeyAbsPos,
        tDocKeyLogPos,
        tDocKeyLineColumn,
        tDocXPathPos,
        tDocKeyNodeID,
        tDocKeyDeletePreviousCharacter,
        tDocKeyHardChapter,
        tDocKeyTopScreen,
        tDocKeyBottomScreen,
        tDocKeyTopScreenOnly,
        tDocKeyBottomScreenOnly,
        tDocKeyTopPage,
        tDocKeyBottomPage,
        tDocKeyDeleteNextWord,
        tDocKeyDeletePreviousWord,
        tDocKeyPage,
        tDocKeySelectAll,
        tDocKeyDateTime,
        tDocKeyTextString,
        tDocKeyFootnote,
        tDocKeyLineBreak,
        tDocKeyPrevFormField,
        tDocKeyNextFormField,
        tDocKeyFormFieldStart,
        tDocKeyFormFieldEnd,
        tDocKeyFirstFormField,
        tDocKeyFirstLastField
    }

    public enum tMovementType
    {
        etMove,
        etExtend
    }
}
