/*
 * Connects the COM event interfaces of the XML602 application and document objects to .NET
 * delegates. The event provider wraps an object that must be a connection point container. The
 * first handler added looks up the connection point for the application event interface. Every add
 * then creates a fresh sink helper holding only that handler, advises it and keeps its cookie in a
 * list. Each advised helper passes an incoming event to its delegate if one is set, and otherwise
 * returns false, null or nothing; removing the last handler or calling Dispose releases the
 * connection point, so a later add starts over.
 */
#pragma warning disable 1591

namespace ZENMETO
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Implements the application event interface so an instance can be handed to
    /// IConnectionPoint.Advise as a sink. ClassInterfaceType.None exposes only that interface to
    /// COM, with no automatic class interface, and FHidden marks the type hidden in the type
    /// library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class XML602ApplicationEvents_SinkHelper : XML602ApplicationEvents
    {
        #region XML602ApplicationEvents_SinkHelper Member Variables

        /// <summary>
        /// A helper built by the provider has just one of these four delegates set, matching the
        /// add_ method that created it. The other three stay null, so that helper gives the default
        /// answer for every other event.
        /// </summary>
        public  XML602ApplicationEvents_LoadDataRequestEventHandler m_LoadDataRequestDelegate;
        public  XML602ApplicationEvents_LoadSchemaRequestEventHandler m_LoadSchemaRequestDelegate;
        public  XML602ApplicationEvents_LoadStyleRequestEventHandler m_LoadStyleRequestDelegate;
        public  XML602ApplicationEvents_ProgressEventHandler m_ProgressDelegate;
        /// <summary>
        /// Cookie returned by Advise for this helper; the provider's remove_ methods and Finalize
        /// pass it back to Unadvise. It stays 0 until the helper is advised.
        /// </summary>
        public  int m_dwCookie;

        #endregion XML602ApplicationEvents_SinkHelper Member Variables

        /// <summary>
        /// With no handler the &amp;&amp; short-circuits and false is returned without calling
        /// anything; otherwise the handler's own result is returned unchanged.
        /// </summary>
        public bool LoadDataRequest(ZENMETO.XML602Document document, string location, int kind)
        {
            return m_LoadDataRequestDelegate != null && m_LoadDataRequestDelegate(document, location, kind);
        }

        public bool LoadSchemaRequest(ZENMETO.XML602Document document, string location)
        {
            return m_LoadSchemaRequestDelegate != null && m_LoadSchemaRequestDelegate(document, location);
        }

        public bool LoadStyleRequest(ZENMETO.XML602Document document, string location)
        {
            return m_LoadStyleRequestDelegate != null && m_LoadStyleRequestDelegate(document, location);
        }

        /// <summary>
        /// Same forward-or-false rule as the load requests, passing the current and total counts
        /// straight through.
        /// </summary>
        public bool Progress(int current, int total)
        {
            return m_ProgressDelegate != null && m_ProgressDelegate(current, total);
        }

        /// <summary>
        /// Internal, so only this assembly creates helpers. The field defaults already give null
        /// delegates and a 0 cookie; these assignments only spell out that starting state.
        /// </summary>
        internal XML602ApplicationEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_LoadDataRequestDelegate = null;
            m_LoadSchemaRequestDelegate = null;
            m_LoadStyleRequestDelegate = null;
            m_ProgressDelegate = null;
        }

    }  // class XML602ApplicationEvents_SinkHelper

    internal sealed partial class XML602ApplicationEvents_EventProvider : XML602ApplicationEvents_Event, IDisposable
    {
        /// <summary>
        /// The COM object given to the constructor, kept for the provider's whole life so Init can
        /// look up the connection point again after a full release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer
         m_ConnectionPointContainer;
        /// <summary>
        /// One helper per added handler, in add order. It is null before the first add and again
        /// after the last remove or Finalize. Init, the last-sink branch and Finalize always set
        /// this and m_ConnectionPoint together, so the two are null or non-null together.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Cached connection point for the application event interface; null means no sink is
        /// advised and the next add must run Init first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Runs under the lock, from an add_ method that found no cached connection point. It asks
        /// the container for the connection point matching the GUID below, caches it and starts an
        /// empty helper list. If FindConnectionPoint fails it throws, both fields stay null, and
        /// the add fails before anything is advised.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP;

            // Locate the  Connection point for this event interface.
            Guid Guid = new System.Guid(new byte[]
			{0xb0, 0xa5, 0x7a, 0x7a, 0x50, 0xfd, 0x6f, 0x45, 0xa1, 0xf3, 0x74, 0x7c, 0x68, 0xd6, 0x18, 0x50});
            // The interface id is passed by ref because the COM signature takes it by reference;
            // the out parameter receives the connection point.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref Guid, out pCP);

            // Cache the connection point.
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) pCP;

            // A new list each time Init runs, so helpers from before a full release are never
            // mixed with new ones.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each add makes its own helper and its own Advise call instead of combining delegates.
        /// Adding the same handler twice therefore gives two helpers, two cookies and two calls per
        /// event.
        /// </summary>
        public void add_LoadDataRequest(XML602ApplicationEvents_LoadDataRequestEventHandler
         handler)
        {
            // Locks on the provider instance. Every add, remove and Finalize takes this same lock,
            // so only one of them changes the list and connection point at a time.
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();

                XML602ApplicationEvents_SinkHelper Helper = new  XML602ApplicationEvents_SinkHelper();
                int dwCookie = 0;
                // Advise runs before the helper is stored. If it throws, the helper is never
                // added, so the list holds only advised sinks, and the finally still releases the
                // lock.
                m_ConnectionPoint.Advise(Helper, out dwCookie);
                Helper.m_dwCookie = dwCookie;
                // The delegate is assigned after Advise returns. An event arriving in between
                // finds a null delegate, and the helper answers false for it.
                Helper.m_LoadDataRequestDelegate = handler;
                m_aEventSinkHelpers.Add(Helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes only the first helper whose load-data delegate equals handler, unadvises it and
        /// stops. Delegate Equals compares target and method, so a handler added twice needs two
        /// removes. An unknown handler, or a provider with no helpers, leaves everything as it is.
        /// </summary>
        public void remove_LoadDataRequest(XML602ApplicationEvents_LoadDataRequestEventHandler
         handler)
        {
            int i;

            System.Threading.Monitor.Enter(this);
            try
            {
                // A null list means nothing was added yet or everything was already released, so
                // there is nothing to search.
                if (null != m_aEventSinkHelpers)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (i = 0; i < nCount; i++)
                    {
                        XML602ApplicationEvents_SinkHelper Helper = (XML602ApplicationEvents_SinkHelper) m_aEventSinkHelpers[i];
                        // The null check skips helpers made for the other three events, whose
                        // load-data delegate is null.
                        if ((Helper.m_LoadDataRequestDelegate != null) && (Helper.m_LoadDataRequestDelegate.Equals(handler)))
                        {
                            // RemoveAt shifts later entries down one place; the loop never reads
                            // them afterwards because it breaks straight after this match.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(Helper.m_dwCookie);

                            // nCount was read before RemoveAt, so 1 means the list is now empty.
                            // Example: one helper gives nCount 1; it is removed and unadvised,
                            // then the connection point is released and both fields are nulled, so
                            // the next add runs Init again.
                            if (nCount == 1) // // It was the last sink.
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same scheme as add_LoadDataRequest, except the new helper carries only the load-schema
        /// delegate.
        /// </summary>
        public void add_LoadSchemaRequest(XML602ApplicationEvents_LoadSchemaRequestEventHandler
         handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();

                XML602ApplicationEvents_SinkHelper Helper = new  XML602ApplicationEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(Helper, out dwCookie);
                Helper.m_dwCookie = dwCookie;
                Helper.m_LoadSchemaRequestDelegate = handler;
                m_aEventSinkHelpers.Add(Helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same first-match, unadvise and last-sink rules as remove_LoadDataRequest, comparing the
        /// load-schema delegate instead.
        /// </summary>
        public void remove_LoadSchemaRequest(XML602ApplicationEvents_LoadSchemaRequestEventHandler
         handler)
        {
            int i;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (null != m_aEventSinkHelpers)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (i = 0; i < nCount; i++)
                    {
                        XML602ApplicationEvents_SinkHelper Helper = (XML602ApplicationEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if ((Helper.m_LoadSchemaRequestDelegate != null) && (Helper.m_LoadSchemaRequestDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(Helper.m_dwCookie);

                            if (nCount == 1) // // It was the last sink.
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same scheme as add_LoadDataRequest, with only the load-style delegate set on the new
        /// helper.
        /// </summary>
        public void add_LoadStyleRequest(XML602ApplicationEvents_LoadStyleRequestEventHandler
         handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();

                XML602ApplicationEvents_SinkHelper Helper = new  XML602ApplicationEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(Helper, out dwCookie);
                Helper.m_dwCookie = dwCookie;
                Helper.m_LoadStyleRequestDelegate = handler;
                m_aEventSinkHelpers.Add(Helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same rules as remove_LoadDataRequest, matching on the load-style delegate.
        /// </summary>
        public void remove_LoadStyleRequest(XML602ApplicationEvents_LoadStyleRequestEventHandler
         handler)
        {
            int i;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (null != m_aEventSinkHelpers)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (i = 0; i < nCount; i++)
                    {
                        XML602ApplicationEvents_SinkHelper Helper = (XML602ApplicationEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if ((Helper.m_LoadStyleRequestDelegate != null) && (Helper.m_LoadStyleRequestDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(Helper.m_dwCookie);

                            if (nCount == 1) // // It was the last sink.
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same scheme as add_LoadDataRequest, with only the progress delegate set on the new
        /// helper.
        /// </summary>
        public void add_Progress(XML602ApplicationEvents_ProgressEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();

                XML602ApplicationEvents_SinkHelper Helper = new  XML602ApplicationEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(Helper, out dwCookie);
                Helper.m_dwCookie = dwCookie;
                Helper.m_ProgressDelegate = handler;
                m_aEventSinkHelpers.Add(Helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same rules as remove_LoadDataRequest, matching on the progress delegate.
        /// </summary>
        public void remove_Progress(XML602ApplicationEvents_ProgressEventHandler handler)
        {
            int i;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (null != m_aEventSinkHelpers)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (i = 0; i < nCount; i++)
                    {
                        XML602ApplicationEvents_SinkHelper Helper = (XML602ApplicationEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if ((Helper.m_ProgressDelegate != null) && (Helper.m_ProgressDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(Helper.m_dwCookie);

                            if (nCount == 1) // // It was the last sink.
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unadvises every helper still connected and releases the connection point. A plain
        /// method, not a destructor, because Dispose calls it directly.
        /// </summary>
        private void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // With no connection point held there are no advised helpers, so calling this
                // twice, or before any add, changes nothing.
                if (m_ConnectionPoint != null)
                {
                    // Every remaining helper is unadvised, whichever event it carries, before the
                    // connection point is released. The list is then dropped rather than emptied.
                    foreach (XML602ApplicationEvents_SinkHelper Helper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(Helper.m_dwCookie);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// After Finalize returns, no sink is advised and the connection point is released. The
        /// container is still kept, so a later add looks the connection point up again through
        /// Init.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only stores the target. The cast throws InvalidCastException if the object is not a
        /// connection point container, and no connection point is looked up until the first add.
        /// </summary>
        public XML602ApplicationEvents_EventProvider(object target)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) target;
        }
    } // XML602ApplicationEvents_EventProvider

    /// <summary>
    /// Sink for the document event interface, with the same COM attributes as the application
    /// helper. Each event method passes its call on to a matching delegate field.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class XML602DocumentEvents_SinkHelper : XML602DocumentEvents
    {

        #region XML602DocumentEvents_SinkHelper Member Variables

        /// <summary>
        /// One delegate per document event; any that is left null makes its event return the
        /// default described at each method.
        /// </summary>
        public  XML602DocumentEvents_StopPrintingEventHandler m_StopPrintingDelegate;
        public  XML602DocumentEvents_DangerousActionConfirmationRequestEventHandler m_DangerousActionConfirmationRequestDelegate;
        public  XML602DocumentEvents_CompLibNameCollisionEventHandler m_CompLibNameCollisionDelegate;
        public  XML602DocumentEvents_ProcessJScriptEventHandler m_ProcessJScriptDelegate;
        public  XML602DocumentEvents_UpdateDialogEventHandler m_UpdateDialogDelegate;
        public  XML602DocumentEvents_DocumentNewEventHandler m_DocumentNewDelegate;
        public  XML602DocumentEvents_DocumentOpenEventHandler m_DocumentOpenDelegate;
        public  XML602DocumentEvents_DocumentCloseEventHandler m_DocumentCloseDelegate;
        public  XML602DocumentEvents_DocumentChangedEventHandler m_DocumentChangedDelegate;
        public  XML602DocumentEvents_ChangeNumPagesEventHandler m_ChangeNumPagesDelegate;
        public  XML602DocumentEvents_StartPrintingPageEventHandler m_StartPrintingPageDelegate;
        public  XML602DocumentEvents_BeforeSaveCSSEventHandler m_BeforeSaveCSSDelegate;
        public  XML602DocumentEvents_CornerBtnPressedEventHandler m_CornerBtnPressedDelegate;
        public  XML602DocumentEvents_ProgressEventHandler m_ProgressDelegate;
        public  XML602DocumentEvents_BackgroundProcessingEventHandler m_BackgroundProcessingDelegate;
        public  XML602DocumentEvents_FocusedEventHandler m_FocusedDelegate;
        public  XML602DocumentEvents_AppCallEventHandler m_AppCallDelegate;
        public  XML602DocumentEvents_FillinErrorInfoEventHandler m_FillinErrorInfoDelegate;
        public  XML602DocumentEvents_MouseArrvivedToACREventHandler m_MouseArrvivedToACRDelegate;
        public  XML602DocumentEvents_MouseLeaveACREventHandler m_MouseLeaveACRDelegate;
        public  XML602DocumentEvents_MouseLBDownEventHandler m_MouseLBDownDelegate;
        public  XML602DocumentEvents_MouseLBDDblClkEventHandler m_MouseLBDDblClkDelegate;
        public  XML602DocumentEvents_MouseLBUpEventHandler m_MouseLBUpDelegate;
        public  XML602DocumentEvents_MouseRBDownEventHandler m_MouseRBDownDelegate;
        public  XML602DocumentEvents_MouseRBDDblClkEventHandler m_MouseRBDDblClkDelegate;
        public  XML602DocumentEvents_MouseRBUpEventHandler m_MouseRBUpDelegate;
        public  XML602DocumentEvents_NeedToolTipTextEventHandler m_NeedToolTipTextDelegate;
        public  XML602DocumentEvents_KeyReturnEventHandler m_KeyReturnDelegate;
        public  XML602DocumentEvents_PositionChangingEventHandler m_PositionChangingDelegate;
        public  XML602DocumentEvents_GetTextForNodeEventHandler m_GetTextForNodeDelegate;
        public  XML602DocumentEvents_LeaveFormFieldEventHandler m_LeaveFormFieldDelegate;
        public  XML602DocumentEvents_FormFieldKeyDownEventHandler m_FormFieldKeyDownDelegate;
        public  XML602DocumentEvents_AfterMouseRBDownEventHandler m_AfterMouseRBDownDelegate;
        public  XML602DocumentEvents_AfterMouseLBDownEventHandler m_AfterMouseLBDownDelegate;
        public  XML602DocumentEvents_ModeChangedEventHandler m_ModeChangedDelegate;
        public  XML602DocumentEvents_KeyDownEventHandler m_KeyDownDelegate;
        /// <summary>
        /// Connection cookie for this sink, 0 until something assigns it.
        /// </summary>
        public  int m_dwCookie;

        #endregion XML602DocumentEvents_SinkHelper Member Variables

        /// <summary>
        /// Events returning bool give false when no handler is set, and otherwise give the
        /// handler's result.
        /// </summary>
        public bool StopPrinting()
        {
            return m_StopPrintingDelegate != null && m_StopPrintingDelegate();
        }

        public bool DangerousActionConfirmationRequest(ZENMETO.etDActionType actionType, string description, int flags)
        {
            return m_DangerousActionConfirmationRequestDelegate != null && m_DangerousActionConfirmationRequestDelegate(actionType, description, flags);
        }

        /// <summary>
        /// Events returning string give null when no handler is set, so the COM caller receives a
        /// null string.
        /// </summary>
        public string CompLibNameCollision(ZENMETO.etComponentType componentType, int index, string name)
        {
            return m_CompLibNameCollisionDelegate != null ? m_CompLibNameCollisionDelegate(componentType, index, name) : null;
        }

        /// <summary>
        /// Events returning void call the handler only when one is set; with none, the call simply
        /// returns.
        /// </summary>
        public void ProcessJScript(string script, string arguments)
        {
            if (m_ProcessJScriptDelegate != null)
                m_ProcessJScriptDelegate(script, arguments);
        }

        public void UpdateDialog(int dialogId)
        {
            if (m_UpdateDialogDelegate != null)
                m_UpdateDialogDelegate(dialogId);
        }

        public void DocumentNew()
        {
            if (m_DocumentNewDelegate != null)
                m_DocumentNewDelegate();
        }

        public void DocumentOpen()
        {
            if (m_DocumentOpenDelegate != null)
                m_DocumentOpenDelegate();
        }

        public void DocumentClose()
        {
            if (m_DocumentCloseDelegate != null)
                m_DocumentCloseDelegate();
        }

        public void DocumentChanged()
        {
            if (m_DocumentChangedDelegate != null)
                m_DocumentChangedDelegate();
        }

        public void ChangeNumPages(int pageCount)
        {
            if (m_ChangeNumPagesDelegate != null)
                m_ChangeNumPagesDelegate(pageCount);
        }

        public void StartPrintingPage(int pageNumber)
        {
            if (m_StartPrintingPageDelegate != null)
                m_StartPrintingPageDelegate(pageNumber);
        }

        /// <summary>
        /// Same forward-or-false rule as StopPrinting, with no arguments passed.
        /// </summary>
        public bool BeforeSaveCSS()
        {
            return m_BeforeSaveCSSDelegate != null && m_BeforeSaveCSSDelegate();
        }

        public void CornerBtnPressed()
        {
            if (m_CornerBtnPressedDelegate != null)
                m_CornerBtnPressedDelegate();
        }

        /// <summary>
        /// Same forward-or-false rule as the application helper's Progress, passing the current and
        /// total counts unchanged.
        /// </summary>
        public bool Progress(int current, int total)
        {
            return m_ProgressDelegate != null && m_ProgressDelegate(current, total);
        }

        public bool BackgroundProcessing()
        {
            return m_BackgroundProcessingDelegate != null && m_BackgroundProcessingDelegate();
        }

        public void Focused(int focus)
        {
            if (m_FocusedDelegate != null)
                m_FocusedDelegate(focus);
        }

        /// <summary>
        /// All six strings reach the handler unchanged and in order; null comes back when no
        /// handler is set.
        /// </summary>
        public string AppCall(string arg1, string arg2, string arg3, string arg4, string arg5, string arg6)
        {
            return m_AppCallDelegate != null ? m_AppCallDelegate(arg1, arg2, arg3, arg4, arg5, arg6) : null;
        }

        public bool FillinErrorInfo(int errorCode, string message)
        {
            return m_FillinErrorInfoDelegate != null && m_FillinErrorInfoDelegate(errorCode, message);
        }

        /// <summary>
        /// The mouse, key-return and position events share the rectangle type and id parameters and
        /// pass both straight through, answering false with no handler.
        /// </summary>
        public bool MouseArrvivedToACR(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_MouseArrvivedToACRDelegate != null && m_MouseArrvivedToACRDelegate(rectType, rectId);
        }

        public bool MouseLeaveACR(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_MouseLeaveACRDelegate != null && m_MouseLeaveACRDelegate(rectType, rectId);
        }

        public bool MouseLBDown(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_MouseLBDownDelegate != null && m_MouseLBDownDelegate(rectType, rectId);
        }

        public bool MouseLBDDblClk(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_MouseLBDDblClkDelegate != null && m_MouseLBDDblClkDelegate(rectType, rectId);
        }

        public bool MouseLBUp(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_MouseLBUpDelegate != null && m_MouseLBUpDelegate(rectType, rectId);
        }

        public bool MouseRBDown(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_MouseRBDownDelegate != null && m_MouseRBDownDelegate(rectType, rectId);
        }

        public bool MouseRBDDblClk(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_MouseRBDDblClkDelegate != null && m_MouseRBDDblClkDelegate(rectType, rectId);
        }

        public bool MouseRBUp(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_MouseRBUpDelegate != null && m_MouseRBUpDelegate(rectType, rectId);
        }

        /// <summary>
        /// Same rectangle parameters as the mouse events, but the answer is a string, so it is null
        /// when no handler is set.
        /// </summary>
        public string NeedToolTipText(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_NeedToolTipTextDelegate != null ? m_NeedToolTipTextDelegate(rectType, rectId) : null;
        }

        public bool KeyReturn(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_KeyReturnDelegate != null && m_KeyReturnDelegate(rectType, rectId);
        }

        public bool PositionChanging(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_PositionChangingDelegate != null && m_PositionChangingDelegate(rectType, rectId);
        }

        public string GetTextForNode(string nodePath, string text)
        {
            return m_GetTextForNodeDelegate != null ? m_GetTextForNodeDelegate(nodePath, text) : null;
        }

        public bool LeaveFormField(string fieldId, string path, string value)
        {
            return m_LeaveFormFieldDelegate != null && m_LeaveFormFieldDelegate(fieldId, path, value);
        }

        /// <summary>
        /// All six arguments, from the key value to the field value, reach the handler unchanged;
        /// false comes back with no handler.
        /// </summary>
        public bool FormFieldKeyDown(ZENMETO.tDocKey key, int keyCode, int shiftState, string fieldId, string path, string value)
        {
            return m_FormFieldKeyDownDelegate != null && m_FormFieldKeyDownDelegate(key, keyCode, shiftState, fieldId, path, value);
        }

        public bool AfterMouseRBDown(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_AfterMouseRBDownDelegate != null && m_AfterMouseRBDownDelegate(rectType, rectId);
        }

        public bool AfterMouseLBDown(ZENMETO.etActiveRectType rectType, string rectId)
        {
            return m_AfterMouseLBDownDelegate != null && m_AfterMouseLBDownDelegate(rectType, rectId);
        }

        /// <summary>
        /// Passes the page mode, mode id and info text to the handler; false comes back with no
        /// handler.
        /// </summary>
        public bool ModeChanged(int pageMode, ZENMETO.etModeId modeId, string info)
        {
            return m_ModeChangedDelegate != null && m_ModeChangedDelegate(pageMode, modeId, info);
        }

        public bool KeyDown(int keyCode, int shiftState, string info)
        {
            return m_KeyDownDelegate != null && m_KeyDownDelegate(keyCode, shiftState, info);
        }

        /// <summary>
        /// Internal, so only this assembly creates document sinks. As in the application helper,
        /// the field defaults already give these values; the assignments only make the null
        /// delegates and 0 cookie explicit.
        /// </summary>
        internal XML602DocumentEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_StopPrintingDelegate = null;
            m_DangerousActionConfirmationRequestDelegate = null;
            m_CompLibNameCollisionDelegate = null;
            m_ProcessJScriptDelegate = null;
            m_UpdateDialogDelegate = null;
            m_DocumentNewDelegate = null;
            m_DocumentOpenDelegate = null;
            m_DocumentCloseDelegate = null;
            m_DocumentChangedDelegate = null;
            m_ChangeNumPagesDelegate = null;
            m_StartPrintingPageDelegate = null;
            m_BeforeSaveCSSDelegate = null;
            m_CornerBtnPressedDelegate = null;
            m_ProgressDelegate = null;
            m_BackgroundProcessingDelegate = null;
            m_FocusedDelegate = null;
            m_AppCallDelegate = null;
            m_FillinErrorInfoDelegate = null;
            m_MouseArrvivedToACRDelegate = null;
            m_MouseLeaveACRDelegate = null;
            m_MouseLBDownDelegate = null;
            m_MouseLBDDblClkDelegate = null;
            m_MouseLBUpDelegate = null;
            m_MouseRBDownDelegate = null;
            m_MouseRBDDblClkDelegate = null;
            m_MouseRBUpDelegate = null;
            m_NeedToolTipTextDelegate = null;
            m_KeyReturnDelegate = null;
            m_PositionChangingDelegate = null;
            m_GetTextForNodeDelegate = null;
            m_LeaveFormFieldDelegate = null;
            m_FormFieldKeyDownDelegate = null;
            m_AfterMouseRBDownDelegate = null;
            m_AfterMouseLBDownDelegate = null;
            m_ModeChangedDelegate = null;
            m_KeyDownDelegate = null;
        }
    }  // class XML602DocumentEvents_SinkHelper

} // namespace ZENMETO
