/*
 * Bridges .NET event subscription to a COM connection point. Each add_ method wraps one handler in
 * a new XML602DocumentEvents_SinkHelper, advises that helper on the connection point and keeps it
 * in a list. Each remove_ method finds the helper holding that handler, unadvises it by its cookie
 * and drops it. The connection point is looked up lazily from the container given to the
 * constructor, on the first add after construction or after a release, and it is released as soon
 * as the last listed helper is removed. Helpers for every event share the one list and the one
 * connection point, and every add, remove and dispose path holds a lock on the provider instance
 * while it touches them.
 */
namespace ZENMETO
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;
    using ZENMETO;

    internal sealed partial class XML602DocumentEvents_EventProvider : XML602DocumentEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and kept for the provider's whole life. Init asks it for the
        /// connection point again each time the provider goes from disconnected to connected,
        /// including after the last handler is removed or after Dispose.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one XML602DocumentEvents_SinkHelper per successful add call, in add order,
        /// whatever the event. It is null before the first Init and again after the connection
        /// point is released, and the remove methods treat null as having nothing to remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means no connection is held. The add methods test this field to decide whether Init
        /// must run. It is nulled together with the helper list whenever the connection is
        /// released, so after a successful Init the two fields become null together.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Connects the provider: asks the stored container for the connection point of the
        /// outgoing interface identified by riid, then starts an empty helper list. It runs only
        /// from the add methods, while they hold the lock and only when m_ConnectionPoint is null.
        /// If FindConnectionPoint fails, both fields keep their values and the exception escapes
        /// through the calling add method, whose finally block still releases the lock, so the next
        /// add tries the lookup again.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            // The sixteen bytes are read in the layout the Guid byte-array constructor expects, so
            // their order is not the order of the usual text form of the identifier; that
            // constructor also requires exactly sixteen bytes.
            Guid riid = new Guid(new byte[] { 0xB1, 0xA5, 0x7A, 0x7A, 80, 0xFD, 0x6F, 0x45, 0xA1, 0xF3, 0x74, 0x7C, 0x68, 0xD6, 0x18, 80 });
            // riid goes by reference because the COM signature takes the interface identifier by
            // pointer; the container hands back the connection point registered for that interface
            // through ppCP.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            // Storing the result is what marks the provider as connected, so later add calls skip
            // Init and advise on this same connection point.
            this.m_ConnectionPoint = (IConnectionPoint) ppCP;
            // A fresh list cannot discard a live helper. Init only runs while m_ConnectionPoint is
            // null, and every path that nulls that field also drops the old list.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes a handler by registering a new sink helper on the shared connection point and
        /// recording it, so that remove_StopPrinting can find it again. The steps below are the
        /// same in every add method of this class. They differ only in which delegate slot of the
        /// helper receives the handler.
        /// </summary>
        public void add_StopPrinting(XML602DocumentEvents_StopPrintingEventHandler handler)
        {
            // Locking on the provider instance serializes this method with every other add, remove
            // and Dispose call on the same object, so the lazy Init, the Advise and the list
            // update act as one step. Other code that locks on this provider object would wait on
            // the same lock.
            Monitor.Enter(this);
            try
            {
                // Connection is lazy. The first add of any event, or the first add after the
                // connection was released, triggers the lookup; later adds reuse the connection
                // point.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                // Each subscription gets its own helper, even when the same handler is added
                // again, so every handler has its own registration and cookie.
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise registers the helper as a sink and returns a cookie naming that
                // registration. If Advise throws, the helper never reaches the list and no
                // delegate is attached, so nothing is recorded for this handler.
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                // The cookie is kept on the helper because Unadvise, in the remove methods and in
                // Finalize, needs it to cancel exactly this registration.
                helper.m_dwCookie = pdwCookie;
                // This method assigns only the StopPrinting slot, and remove_StopPrinting later
                // matches helpers through that slot alone. Advise has already returned here, so
                // the sink is registered before the handler is attached to it.
                helper.m_StopPrintingDelegate = handler;
                // The helper is listed only after Advise has succeeded, so every listed helper has
                // a cookie from a completed Advise. Example: three add calls for any events on a
                // new provider leave Count at 3.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                // Running Exit in finally keeps the lock balanced even when Init or Advise throws.
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes the handler with the same steps as add_StopPrinting, putting it in the
        /// helper's DangerousActionConfirmationRequest slot. The helper joins the list that holds
        /// helpers for every other event, so removal and Dispose treat it together with them.
        /// </summary>
        public void add_DangerousActionConfirmationRequest(XML602DocumentEvents_DangerousActionConfirmationRequestEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                // If this Advise throws, the list is left untouched, but a connection point that
                // Init found just before stays held for later calls.
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_DangerousActionConfirmationRequestDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a separate sink for this handler on the shared connection point and stores the
        /// handler in the CompLibNameCollision slot. The handler is stored as given; this method
        /// makes no null check of its own.
        /// </summary>
        public void add_CompLibNameCollision(XML602DocumentEvents_CompLibNameCollisionEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    // Init runs under the lock taken above, so two threads making a first
                    // subscription at once cannot both look up a connection point; the second sees
                    // a non-null field and skips the lookup.
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_CompLibNameCollisionDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes to ProcessJScript by advising a new helper and recording it. Adding the same
        /// handler twice yields two helpers with two cookies, and remove_ProcessJScript must then
        /// be called twice to drop both.
        /// </summary>
        public void add_ProcessJScript(XML602DocumentEvents_ProcessJScriptEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                // Each Advise yields its own cookie, so two helpers holding the same handler are
                // still cancelled one at a time.
                helper.m_dwCookie = pdwCookie;
                helper.m_ProcessJScriptDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds an UpdateDialog subscription. After an earlier Dispose, m_ConnectionPoint is null
        /// again, so this call reconnects through Init using the container kept from construction.
        /// </summary>
        public void add_UpdateDialog(XML602DocumentEvents_UpdateDialogEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // The handler goes into the UpdateDialog slot only; remove_UpdateDialog compares
                // that slot and passes over helpers that do not hold an equal delegate there.
                helper.m_UpdateDialogDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a DocumentNew subscription. If every earlier handler has been removed, the
        /// connection point was released, and this call looks it up again before advising.
        /// </summary>
        public void add_DocumentNew(XML602DocumentEvents_DocumentNewEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                // Advise overwrites the zero through the out parameter; only the value it returns
                // is stored on the helper.
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_DocumentNewDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a DocumentOpen subscription. The list grows by one with each successful call,
        /// whatever the event, so this call plus two other adds on a new provider leave Count at 3.
        /// </summary>
        public void add_DocumentOpen(XML602DocumentEvents_DocumentOpenEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_DocumentOpenDelegate = handler;
                // Listing the helper keeps it reachable from the provider, which is how remove and
                // Finalize later find its cookie.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a DocumentClose subscription by advising a helper whose DocumentClose slot carries
        /// the handler; remove_DocumentClose is the matching call that cancels it.
        /// </summary>
        public void add_DocumentClose(XML602DocumentEvents_DocumentCloseEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_DocumentCloseDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a DocumentChanged subscription. Any exception from Init or Advise reaches the
        /// caller unchanged, after the finally block has released the lock.
        /// </summary>
        public void add_DocumentChanged(XML602DocumentEvents_DocumentChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_DocumentChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a ChangeNumPages subscription. Like every add method, it creates one helper and one
        /// registration per call and does not look for an existing one.
        /// </summary>
        public void add_ChangeNumPages(XML602DocumentEvents_ChangeNumPagesEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ChangeNumPagesDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a StartPrintingPage subscription through the lazy-connect, advise and record
        /// sequence that all add methods in this class use.
        /// </summary>
        public void add_StartPrintingPage(XML602DocumentEvents_StartPrintingPageEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                // Example: if this Advise returns cookie 7, the helper carries 7, and
                // remove_StartPrintingPage later passes 7 to Unadvise to cancel only this
                // registration.
                helper.m_dwCookie = pdwCookie;
                helper.m_StartPrintingPageDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a BeforeSaveCSS subscription. The helper, its cookie and its list entry are all set
        /// while the lock is held, so a concurrent remove never sees a listed helper without its
        /// cookie.
        /// </summary>
        public void add_BeforeSaveCSS(XML602DocumentEvents_BeforeSaveCSSEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_BeforeSaveCSSDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a CornerBtnPressed subscription. The handler stays in the helper's CornerBtnPressed
        /// slot, reachable from the list, until remove_CornerBtnPressed takes the helper out.
        /// </summary>
        public void add_CornerBtnPressed(XML602DocumentEvents_CornerBtnPressedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_CornerBtnPressedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a Progress subscription. Because the helper list is shared, this helper counts
        /// toward the total that decides when a remove releases the connection point.
        /// </summary>
        public void add_Progress(XML602DocumentEvents_ProgressEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ProgressDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a BackgroundProcessing subscription. It advises one more sink on the connection
        /// point already held, or on one found by Init if none is held.
        /// </summary>
        public void add_BackgroundProcessing(XML602DocumentEvents_BackgroundProcessingEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_BackgroundProcessingDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a Focused subscription. If the lookup in Init fails, the exception arrives before
        /// any helper is created, and nothing is recorded.
        /// </summary>
        public void add_Focused(XML602DocumentEvents_FocusedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_FocusedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds an AppCall subscription. The cookie and the handler end up on the same helper
        /// object, which ties this handler to the registration that remove_AppCall will cancel.
        /// </summary>
        public void add_AppCall(XML602DocumentEvents_AppCallEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_AppCallDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a FillinErrorInfo subscription through the shared sequence. As elsewhere, a second
        /// add of the same handler is not merged with the first.
        /// </summary>
        public void add_FillinErrorInfo(XML602DocumentEvents_FillinErrorInfoEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_FillinErrorInfoDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a MouseArrvivedToACR subscription, stored in the helper slot of the same name and
        /// matched later only by remove_MouseArrvivedToACR.
        /// </summary>
        public void add_MouseArrvivedToACR(XML602DocumentEvents_MouseArrvivedToACREventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MouseArrvivedToACRDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a MouseLeaveACR subscription. The helper joins the end of the shared list, so the
        /// front-to-back search in the remove methods reaches it after all earlier helpers.
        /// </summary>
        public void add_MouseLeaveACR(XML602DocumentEvents_MouseLeaveACREventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MouseLeaveACRDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a MouseLBDown subscription. Subscribing one handler to MouseLBDown, MouseLBUp and
        /// MouseLBDDblClk advises three separate sinks, one per add call.
        /// </summary>
        public void add_MouseLBDown(XML602DocumentEvents_MouseLBDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MouseLBDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a MouseLBDDblClk subscription. This method sets only that one delegate slot of the
        /// new helper.
        /// </summary>
        public void add_MouseLBDDblClk(XML602DocumentEvents_MouseLBDDblClkEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MouseLBDDblClkDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a MouseLBUp subscription using the same lock, lazy Init, Advise and list steps as
        /// the other add methods.
        /// </summary>
        public void add_MouseLBUp(XML602DocumentEvents_MouseLBUpEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MouseLBUpDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a MouseRBDown subscription. AfterMouseRBDown has its own slot and its own add and
        /// remove methods, so remove_AfterMouseRBDown does not find a handler added here.
        /// </summary>
        public void add_MouseRBDown(XML602DocumentEvents_MouseRBDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MouseRBDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a MouseRBDDblClk subscription. The new helper's cookie is stored before its
        /// handler, and both are set before the helper is listed.
        /// </summary>
        public void add_MouseRBDDblClk(XML602DocumentEvents_MouseRBDDblClkEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MouseRBDDblClkDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a MouseRBUp subscription by advising a fresh helper and appending it to the shared
        /// list.
        /// </summary>
        public void add_MouseRBUp(XML602DocumentEvents_MouseRBUpEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MouseRBUpDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a NeedToolTipText subscription. The provider keeps the handler and its target
        /// reachable through the listed helper until the matching remove or Dispose drops that
        /// helper.
        /// </summary>
        public void add_NeedToolTipText(XML602DocumentEvents_NeedToolTipTextEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_NeedToolTipTextDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a KeyReturn subscription through the shared add sequence, connecting first if no
        /// connection point is held.
        /// </summary>
        public void add_KeyReturn(XML602DocumentEvents_KeyReturnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_KeyReturnDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a PositionChanging subscription. If Advise throws, Monitor.Exit in the finally
        /// block still runs and the exception reaches the caller.
        /// </summary>
        public void add_PositionChanging(XML602DocumentEvents_PositionChangingEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_PositionChangingDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a GetTextForNode subscription, advising one new sink for this one handler.
        /// </summary>
        public void add_GetTextForNode(XML602DocumentEvents_GetTextForNodeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_GetTextForNodeDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a LeaveFormField subscription. Like the other add methods, it needs no setup beyond
        /// construction, because the connection is made on demand.
        /// </summary>
        public void add_LeaveFormField(XML602DocumentEvents_LeaveFormFieldEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_LeaveFormFieldDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a FormFieldKeyDown subscription. KeyDown has its own slot and methods, so handlers
        /// for the two are matched separately on removal.
        /// </summary>
        public void add_FormFieldKeyDown(XML602DocumentEvents_FormFieldKeyDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_FormFieldKeyDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds an AfterMouseRBDown subscription in a slot separate from MouseRBDown's, with its
        /// own helper and cookie.
        /// </summary>
        public void add_AfterMouseRBDown(XML602DocumentEvents_AfterMouseRBDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_AfterMouseRBDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds an AfterMouseLBDown subscription, with its own helper and cookie as for every add.
        /// </summary>
        public void add_AfterMouseLBDown(XML602DocumentEvents_AfterMouseLBDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_AfterMouseLBDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a ModeChanged subscription through the same lock, connect, advise and record steps.
        /// </summary>
        public void add_ModeChanged(XML602DocumentEvents_ModeChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ModeChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a KeyDown subscription, following the same sequence as every other add method.
        /// </summary>
        public void add_KeyDown(XML602DocumentEvents_KeyDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                XML602DocumentEvents_SinkHelper helper = new XML602DocumentEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_KeyDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one StopPrinting subscription. It finds the first helper, in add order, whose
        /// StopPrinting slot equals the handler, unadvises it by its cookie and drops it from the
        /// list. When that helper was the only one listed, the connection point is released and the
        /// provider returns to its unconnected state. Every remove method in this class has this
        /// structure and differs only in the slot it compares.
        /// </summary>
        public void remove_StopPrinting(XML602DocumentEvents_StopPrintingEventHandler handler)
        {
            // This is the same instance lock the add methods take, so the list cannot change
            // between the count, the search and the removal.
            Monitor.Enter(this);
            try
            {
                // A null list means Init never succeeded or the connection was already released,
                // so there is nothing to cancel and no COM call is made.
                if (this.m_aEventSinkHelpers != null)
                {
                    // The count is taken once. Because the loop stops right after its one removal,
                    // the shrinking list never shortens the search mid-way.
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    // An empty list with a live connection point arises only when Init succeeded
                    // but the Advise after it threw. Returning here leaves that connection point
                    // held for the next add or for Dispose, and the return still passes through
                    // finally.
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        // Every element is a helper, since only the add methods put anything in
                        // this list.
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        // Delegate equality compares target and method, so a newly built delegate
                        // for the same method on the same object matches. The null test means a
                        // null handler is never matched, and only this slot is compared, so the
                        // helper's other slots play no part.
                        if ((sinkHelper.m_StopPrintingDelegate != null) && sinkHelper.m_StopPrintingDelegate.Equals(handler))
                        {
                            // The helper leaves the list before Unadvise. If Unadvise throws, the
                            // helper stays out of the list, the connection point is kept, and the
                            // lock is still released.
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            // Unadvise cancels exactly the registration that Advise created for
                            // this helper, identified by the cookie stored at add time.
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // num is the count before RemoveAt, so 1 means the list is now empty.
                            // Example: with two helpers listed, removing one gives num 2 and keeps
                            // the connection; removing the other then gives num 1 and releases it.
                            if (num <= 1)
                            {
                                // ReleaseComObject decrements the reference count of the runtime
                                // callable wrapper for the connection point, so the provider no
                                // longer keeps that COM object alive.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                // Nulling both fields restores the state the constructor left, so
                                // the next add of any event runs Init and looks the connection
                                // point up again.
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Only the first match is removed. If the same handler was added
                            // twice, a second call removes the other helper.
                            break;
                        }
                        // Without a match the search moves on. If no helper matches, the loop ends
                        // after num helpers and nothing changes.
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                // Exit in finally releases the lock on every path, including the early return and
                // any exception from Unadvise or ReleaseComObject.
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels the first subscription whose DangerousActionConfirmationRequest slot equals the
        /// handler, with the same search, unadvise and release steps as remove_StopPrinting.
        /// </summary>
        public void remove_DangerousActionConfirmationRequest(XML602DocumentEvents_DangerousActionConfirmationRequestEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // A call made before any add, or after Dispose, finds a null list and returns
                // without touching COM.
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_DangerousActionConfirmationRequestDelegate != null) && sinkHelper.m_DangerousActionConfirmationRequestDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one CompLibNameCollision subscription. A handler that was never added, or was
        /// already removed, matches no helper, so the call changes nothing.
        /// </summary>
        public void remove_CompLibNameCollision(XML602DocumentEvents_CompLibNameCollisionEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_CompLibNameCollisionDelegate != null) && sinkHelper.m_CompLibNameCollisionDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            // The cookie passed here is the one Advise returned when
                            // add_CompLibNameCollision registered this helper.
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one ProcessJScript subscription. If the handler was added twice, the helper
        /// added first is the one removed, because the search runs from index 0.
        /// </summary>
        public void remove_ProcessJScript(XML602DocumentEvents_ProcessJScriptEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_ProcessJScriptDelegate != null) && sinkHelper.m_ProcessJScriptDelegate.Equals(handler))
                        {
                            // Example: with helpers at indexes 0, 1 and 2 and the match at 1,
                            // RemoveAt(1) shifts the last helper down to index 1; num is 3, so the
                            // connection point is kept.
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one UpdateDialog subscription. A handler registered for another event, even with
        /// the same method and target, is not found, because only the UpdateDialog slot is
        /// compared.
        /// </summary>
        public void remove_UpdateDialog(XML602DocumentEvents_UpdateDialogEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_UpdateDialogDelegate != null) && sinkHelper.m_UpdateDialogDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Here num equal to 1 means this UpdateDialog helper was the last of
                            // all listed helpers, not just the last one for UpdateDialog.
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one DocumentNew subscription. The connection point is released only when this
        /// removal empties the shared list, so listed helpers for other events keep it held.
        /// </summary>
        public void remove_DocumentNew(XML602DocumentEvents_DocumentNewEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_DocumentNewDelegate != null) && sinkHelper.m_DocumentNewDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                // With the list nulled, later remove calls find nothing and later
                                // add calls reconnect.
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one DocumentOpen subscription through the shared search and unadvise sequence.
        /// </summary>
        public void remove_DocumentOpen(XML602DocumentEvents_DocumentOpenEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    // The test reads 0 >= num, but only a zero count can meet it, since
                    // ArrayList.Count is never negative.
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_DocumentOpenDelegate != null) && sinkHelper.m_DocumentOpenDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one DocumentClose subscription. After the last helper of any kind is removed, a
        /// later add_DocumentClose reconnects through Init.
        /// </summary>
        public void remove_DocumentClose(XML602DocumentEvents_DocumentCloseEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_DocumentCloseDelegate != null) && sinkHelper.m_DocumentCloseDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            // Unadvise runs on the connection point still held, before the release
                            // decision, so the cancellation goes to the same object that issued
                            // the cookie.
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one DocumentChanged subscription. The loop body runs at least once, because the
        /// zero-count case has already returned.
        /// </summary>
        public void remove_DocumentChanged(XML602DocumentEvents_DocumentChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_DocumentChangedDelegate != null) && sinkHelper.m_DocumentChangedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one ChangeNumPages subscription. Exceptions from Unadvise or ReleaseComObject
        /// reach the caller after the finally block releases the lock.
        /// </summary>
        public void remove_ChangeNumPages(XML602DocumentEvents_ChangeNumPagesEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_ChangeNumPagesDelegate != null) && sinkHelper.m_ChangeNumPagesDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one StartPrintingPage subscription by comparing the StartPrintingPage slot of
        /// each listed helper in turn.
        /// </summary>
        public void remove_StartPrintingPage(XML602DocumentEvents_StartPrintingPageEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_StartPrintingPageDelegate != null) && sinkHelper.m_StartPrintingPageDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                // Releasing right after the last Unadvise means no connection is
                                // held while no handler is subscribed.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one BeforeSaveCSS subscription. The break after the removal matters: without it,
        /// the loop would go on reading indexes that RemoveAt has shifted, up to a num that is now
        /// past the end of the list.
        /// </summary>
        public void remove_BeforeSaveCSS(XML602DocumentEvents_BeforeSaveCSSEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_BeforeSaveCSSDelegate != null) && sinkHelper.m_BeforeSaveCSSDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one CornerBtnPressed subscription through the shared remove sequence.
        /// </summary>
        public void remove_CornerBtnPressed(XML602DocumentEvents_CornerBtnPressedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_CornerBtnPressedDelegate != null) && sinkHelper.m_CornerBtnPressedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one Progress subscription. Example: with one Progress and one Focused helper
        /// listed, removing the Progress handler gives num 2, so the Focused subscription keeps the
        /// connection point.
        /// </summary>
        public void remove_Progress(XML602DocumentEvents_ProgressEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_ProgressDelegate != null) && sinkHelper.m_ProgressDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one BackgroundProcessing subscription. The index advances only past helpers that
        /// do not match.
        /// </summary>
        public void remove_BackgroundProcessing(XML602DocumentEvents_BackgroundProcessingEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_BackgroundProcessingDelegate != null) && sinkHelper.m_BackgroundProcessingDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one Focused subscription. Example: if a Focused helper is the only one listed,
        /// num is 1, so removing it also releases the connection point and nulls both fields.
        /// </summary>
        public void remove_Focused(XML602DocumentEvents_FocusedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_FocusedDelegate != null) && sinkHelper.m_FocusedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one AppCall subscription. Unadvise receives the cookie that add_AppCall stored
        /// on the helper.
        /// </summary>
        public void remove_AppCall(XML602DocumentEvents_AppCallEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_AppCallDelegate != null) && sinkHelper.m_AppCallDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one FillinErrorInfo subscription through the same locked search.
        /// </summary>
        public void remove_FillinErrorInfo(XML602DocumentEvents_FillinErrorInfoEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_FillinErrorInfoDelegate != null) && sinkHelper.m_FillinErrorInfoDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one MouseArrvivedToACR subscription, matching on the slot of the same name.
        /// </summary>
        public void remove_MouseArrvivedToACR(XML602DocumentEvents_MouseArrvivedToACREventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_MouseArrvivedToACRDelegate != null) && sinkHelper.m_MouseArrvivedToACRDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one MouseLeaveACR subscription. When no helper matches, neither Unadvise nor
        /// ReleaseComObject is called.
        /// </summary>
        public void remove_MouseLeaveACR(XML602DocumentEvents_MouseLeaveACREventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_MouseLeaveACRDelegate != null) && sinkHelper.m_MouseLeaveACRDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one MouseLBDown subscription. The MouseLBUp and MouseLBDDblClk slots are matched
        /// only by their own remove methods.
        /// </summary>
        public void remove_MouseLBDown(XML602DocumentEvents_MouseLBDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_MouseLBDownDelegate != null) && sinkHelper.m_MouseLBDownDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one MouseLBDDblClk subscription through the shared sequence, comparing only that
        /// slot.
        /// </summary>
        public void remove_MouseLBDDblClk(XML602DocumentEvents_MouseLBDDblClkEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_MouseLBDDblClkDelegate != null) && sinkHelper.m_MouseLBDDblClkDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one MouseLBUp subscription. The lock held here keeps a concurrent add from
        /// appending while the list is searched.
        /// </summary>
        public void remove_MouseLBUp(XML602DocumentEvents_MouseLBUpEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_MouseLBUpDelegate != null) && sinkHelper.m_MouseLBUpDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one MouseRBDown subscription. A handler added through add_AfterMouseRBDown is
        /// not matched here.
        /// </summary>
        public void remove_MouseRBDown(XML602DocumentEvents_MouseRBDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_MouseRBDownDelegate != null) && sinkHelper.m_MouseRBDownDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one MouseRBDDblClk subscription. The removed helper's cookie is used once, in
        /// the Unadvise call, and not kept.
        /// </summary>
        public void remove_MouseRBDDblClk(XML602DocumentEvents_MouseRBDDblClkEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_MouseRBDDblClkDelegate != null) && sinkHelper.m_MouseRBDDblClkDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one MouseRBUp subscription and releases the connection point if this was the
        /// last listed helper.
        /// </summary>
        public void remove_MouseRBUp(XML602DocumentEvents_MouseRBUpEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_MouseRBUpDelegate != null) && sinkHelper.m_MouseRBUpDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one NeedToolTipText subscription. Once its helper leaves the list, the provider
        /// no longer holds a reference to the handler.
        /// </summary>
        public void remove_NeedToolTipText(XML602DocumentEvents_NeedToolTipTextEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_NeedToolTipTextDelegate != null) && sinkHelper.m_NeedToolTipTextDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one KeyReturn subscription through the shared sequence.
        /// </summary>
        public void remove_KeyReturn(XML602DocumentEvents_KeyReturnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_KeyReturnDelegate != null) && sinkHelper.m_KeyReturnDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one PositionChanging subscription. The search uses delegate equality rather than
        /// reference identity, so passing an equal delegate instance is enough.
        /// </summary>
        public void remove_PositionChanging(XML602DocumentEvents_PositionChangingEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_PositionChangingDelegate != null) && sinkHelper.m_PositionChangingDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one GetTextForNode subscription. It returns early when the list is empty and
        /// makes no COM call when nothing matches.
        /// </summary>
        public void remove_GetTextForNode(XML602DocumentEvents_GetTextForNodeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_GetTextForNodeDelegate != null) && sinkHelper.m_GetTextForNodeDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one LeaveFormField subscription through the shared remove sequence.
        /// </summary>
        public void remove_LeaveFormField(XML602DocumentEvents_LeaveFormFieldEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_LeaveFormFieldDelegate != null) && sinkHelper.m_LeaveFormFieldDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one FormFieldKeyDown subscription. KeyDown handlers sit in a different slot and
        /// are left alone.
        /// </summary>
        public void remove_FormFieldKeyDown(XML602DocumentEvents_FormFieldKeyDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_FormFieldKeyDownDelegate != null) && sinkHelper.m_FormFieldKeyDownDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one AfterMouseRBDown subscription, independent of MouseRBDown subscriptions.
        /// </summary>
        public void remove_AfterMouseRBDown(XML602DocumentEvents_AfterMouseRBDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_AfterMouseRBDownDelegate != null) && sinkHelper.m_AfterMouseRBDownDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one AfterMouseLBDown subscription, independent of MouseLBDown subscriptions.
        /// </summary>
        public void remove_AfterMouseLBDown(XML602DocumentEvents_AfterMouseLBDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_AfterMouseLBDownDelegate != null) && sinkHelper.m_AfterMouseLBDownDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one ModeChanged subscription, releasing the connection point if no helpers
        /// remain.
        /// </summary>
        public void remove_ModeChanged(XML602DocumentEvents_ModeChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_ModeChangedDelegate != null) && sinkHelper.m_ModeChangedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one KeyDown subscription. FormFieldKeyDown handlers are in their own slot and
        /// are not matched here.
        /// </summary>
        public void remove_KeyDown(XML602DocumentEvents_KeyDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int num = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= num)
                    {
                        return;
                    }
                    do
                    {
                        XML602DocumentEvents_SinkHelper sinkHelper = (XML602DocumentEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((sinkHelper.m_KeyDownDelegate != null) && sinkHelper.m_KeyDownDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (num <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < num);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Keeps the container that Init later queries. No COM call is made and no connection point
        /// is looked up until the first add. The cast fails at once if container does not provide
        /// IConnectionPointContainer, so an unsuitable object is rejected at construction rather
        /// than at the first subscription.
        /// </summary>
        public XML602DocumentEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        /// <summary>
        /// Unadvises every helper still connected and releases the connection point. A plain
        /// method, not a destructor, because Dispose calls it directly.
        /// </summary>
        private void Finalize()
        {
            // Takes the same lock as add and remove, so disposal cannot interleave with a
            // subscription change.
            Monitor.Enter(this);
            try
            {
                // A null connection point means nothing is connected, which is also why a second
                // Dispose call does nothing.
                if (this.m_ConnectionPoint != null)
                {
                    // Helpers are unadvised in add order. The list is not modified during the loop
                    // and is dropped as a whole afterwards. If one Unadvise throws, the loop
                    // stops, the remaining helpers stay advised and the connection point is not
                    // released, though the lock is still freed.
                    foreach (XML602DocumentEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    // One release after all cookies are cancelled, matching what the remove
                    // methods do when the last helper goes.
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    // Nulling both fields lets a later add reconnect through Init with the
                    // container kept from construction.
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels every remaining subscription and releases the connection point through Finalize.
        /// Calling it more than once has no further effect, because that cleanup checks for a null
        /// connection point first.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            // SuppressFinalize tells the garbage collector not to run a finalizer for this object,
            // since the cleanup has just been done.
            GC.SuppressFinalize(this);
        }
    }
}
