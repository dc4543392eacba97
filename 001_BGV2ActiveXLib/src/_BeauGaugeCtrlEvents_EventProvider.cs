/*
 * Connects .NET delegates to a COM object's outgoing event interface. The container passed in is
 * cast to IConnectionPointContainer, and the connection point is looked up lazily on the first
 * subscription. Each add creates a sink helper, registers it with Advise and keeps it in a list
 * with its cookie. Each remove finds the first sink holding an equal delegate, unadvises it by
 * that cookie and drops it. When the last sink goes, the connection point is released and cleared,
 * so the next add looks it up again. All add and remove calls lock on the instance.
 */
namespace BGV2ActiveXLib {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;
    
    
    /// <summary>Event provider for event set BeauGaugeCtrlEvents</summary>
    internal sealed partial class _BeauGaugeCtrlEvents_EventProvider : object, _BeauGaugeCtrlEvents_Event, IDisposable {
        
        /// <summary>IConnectionPointContainer instance</summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>ArrayList of event sink helpers (delegate invokers)</summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>Connection point for the event interface</summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// The cast throws here if the object does not implement IConnectionPointContainer, so an
        /// unsuitable container fails at construction rather than at the first subscription.
        /// </summary>
        public _BeauGaugeCtrlEvents_EventProvider(object container) {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Runs only when no connection point is held. It pairs the connection point lookup with a
        /// fresh, empty sink list, so the two fields are set together here and cleared together on
        /// the last removal.
        /// </summary>
        private void Init() {
            Guid tmpIID = new System.Guid(new byte[] {
                    209,
                    199,
                    107,
                    31,
                    166,
                    128,
                    232,
                    68,
                    181,
                    150,
                    59,
                    164,
                    77,
                    82,
                    205,
                    17});
            // The GUID above is the interface ID of the event set whose connection point is
            // requested from the container.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out m_ConnectionPoint);
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public void add_ValueChanged(_BeauGaugeCtrlEvents_ValueChangedEventHandler handler) {
            lock (this) {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                // Every subscription gets its own sink and its own Advise cookie, even for the
                // same handler. Adding one handler twice therefore registers two sinks, and it
                // takes two removals to drop both.
                _BeauGaugeCtrlEvents_SinkHelper tmpSink = new _BeauGaugeCtrlEvents_SinkHelper();
                m_ConnectionPoint.Advise(tmpSink, out tmpSink.m_dwCookie);
                // A sink carries only the one delegate set here; the other delegate field stays
                // null, which the remove loops rely on when matching.
                tmpSink.m_ValueChangedDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSink);
            }
        }
        
        public void remove_ValueChanged(_BeauGaugeCtrlEvents_ValueChangedEventHandler handler) {
            lock (this) {
                _BeauGaugeCtrlEvents_SinkHelper tmpSink = default(_BeauGaugeCtrlEvents_SinkHelper);
                if ((m_aEventSinkHelpers != null)) {
                    int tmpIndex = 0;
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (
                    ; (tmpIndex < tmpCount); 
                    tmpIndex = (tmpIndex + 1)) {
                        tmpSink = ((_BeauGaugeCtrlEvents_SinkHelper)(m_aEventSinkHelpers[tmpIndex]));
                        // Handlers are matched with Equals, and the loop breaks after the first
                        // match, so a call removes at most one sink. A handler that was never
                        // added leaves everything unchanged.
                        if (((tmpSink.m_ValueChangedDelegate != null) 
                                    && tmpSink.m_ValueChangedDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            // tmpCount was read before RemoveAt, so a value of 1 means the list is
                            // now empty. For example, with two sinks the first removal sees 2 and
                            // keeps the connection point, while the second sees 1 and releases it.
                            if ((tmpCount == 1)) {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        
        public void add_RightClicked(_BeauGaugeCtrlEvents_RightClickedEventHandler handler) {
            lock (this) {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _BeauGaugeCtrlEvents_SinkHelper tmpSink = new _BeauGaugeCtrlEvents_SinkHelper();
                m_ConnectionPoint.Advise(tmpSink, out tmpSink.m_dwCookie);
                tmpSink.m_RightClickedDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSink);
            }
        }
        
        /// <summary>
        /// Mirrors remove_ValueChanged but matches on the right-click delegate field.
        /// </summary>
        public void remove_RightClicked(_BeauGaugeCtrlEvents_RightClickedEventHandler handler) {
            lock (this) {
                _BeauGaugeCtrlEvents_SinkHelper tmpSink = default(_BeauGaugeCtrlEvents_SinkHelper);
                if ((m_aEventSinkHelpers != null)) {
                    int tmpIndex = 0;
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (
                    ; (tmpIndex < tmpCount); 
                    tmpIndex = (tmpIndex + 1)) {
                        tmpSink = ((_BeauGaugeCtrlEvents_SinkHelper)(m_aEventSinkHelpers[tmpIndex]));
                        if (((tmpSink.m_RightClickedDelegate != null) 
                                    && tmpSink.m_RightClickedDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            if ((tmpCount == 1)) {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Calls the class's Finalize method directly, then tells the runtime not to call it again
        /// during garbage collection.
        /// </summary>
        public void Dispose() {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
