/*
 * Declares the gauge's dispatch source interface, the delegate types for its two events, the
 * managed event interface bound to its provider, and the sink class that the provider advises on
 * the control. The sink turns each COM call into a delegate call.
 */
namespace BGV2ActiveXLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>Source interface BeauGaugeCtrlEvents, called by the gauge control</summary>
    [Guid("1F6BC7D1-80A6-44E8-B596-3BA44D52CD11")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _BeauGaugeCtrlEvents {
        
        /// <summary>
        /// Under IDispatch the control invokes these members by these ids, not by name or by
        /// declaration order.
        /// </summary>
        [DispId(1)]
        void ValueChanged(double newValue);
        
        [DispId(2)]
        void RightClicked();
    }
    
    public delegate void _BeauGaugeCtrlEvents_ValueChangedEventHandler(double newValue);
    
    public delegate void _BeauGaugeCtrlEvents_RightClickedEventHandler();
    
    /// <summary>Events of event set BeauGaugeCtrlEvents</summary>
    [ComEventInterface(typeof(_BeauGaugeCtrlEvents), typeof(_BeauGaugeCtrlEvents_EventProvider))]
    public interface _BeauGaugeCtrlEvents_Event {
        
        event _BeauGaugeCtrlEvents_ValueChangedEventHandler ValueChanged;
        
        event _BeauGaugeCtrlEvents_RightClickedEventHandler RightClicked;
    }
    
    /// <summary>Sink for event set BeauGaugeCtrlEvents: calls the one delegate it holds</summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class _BeauGaugeCtrlEvents_SinkHelper : _BeauGaugeCtrlEvents {
        
        /// <summary>
        /// Cookie that Advise returned for this sink; the provider passes it back to Unadvise.
        /// </summary>
        public int m_dwCookie;
        
        public _BeauGaugeCtrlEvents_ValueChangedEventHandler m_ValueChangedDelegate;
        
        public _BeauGaugeCtrlEvents_RightClickedEventHandler m_RightClickedDelegate;
        
        public void ValueChanged(double newValue) {
            // A sink holds only one delegate, so the other stays null and its event is dropped
            // here.
            if ((m_ValueChangedDelegate != null)) {
                m_ValueChangedDelegate(newValue);
            }
        }
        
        public void RightClicked() {
            if ((m_RightClickedDelegate != null)) {
                m_RightClickedDelegate();
            }
        }
    }
}
