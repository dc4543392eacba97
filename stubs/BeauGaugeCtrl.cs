// Stand-in for the gauge ActiveX control: there is no COM on these machines. It is the control's
// connection point container and its one connection point, fires the control's two events on
// every advised sink, and does the runtime's part of creating the event provider.
namespace GaugeStandIn {
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using BGV2ActiveXLib;
    
    
    public class BeauGaugeCtrl : IConnectionPointContainer, IConnectionPoint {
        
        private readonly Dictionary<int, _BeauGaugeCtrlEvents> m_Sinks = new Dictionary<int, _BeauGaugeCtrlEvents>();
        
        private int m_LastCookie;
        
        /// <summary>The provider that the ComEventInterface attribute names, with this control as its container</summary>
        public readonly _BeauGaugeCtrlEvents_Event Events;
        
        public BeauGaugeCtrl() {
            ComEventInterfaceAttribute tmpAttribute = ((ComEventInterfaceAttribute)(Attribute.GetCustomAttribute(typeof(_BeauGaugeCtrlEvents_Event), typeof(ComEventInterfaceAttribute))));
            Events = ((_BeauGaugeCtrlEvents_Event)(Activator.CreateInstance(tmpAttribute.EventProvider, this)));
        }
        
        /// <summary>How many sinks are advised now</summary>
        public int SinkCount {
            get {
                return m_Sinks.Count;
            }
        }
        
        /// <summary>Sets the gauge's value, which fires ValueChanged</summary>
        public void SetValue(double newValue) {
            foreach (_BeauGaugeCtrlEvents tmpSink in new List<_BeauGaugeCtrlEvents>(m_Sinks.Values)) {
                tmpSink.ValueChanged(newValue);
            }
        }
        
        public void RightClick() {
            foreach (_BeauGaugeCtrlEvents tmpSink in new List<_BeauGaugeCtrlEvents>(m_Sinks.Values)) {
                tmpSink.RightClicked();
            }
        }
        
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) {
            if ((riid != typeof(_BeauGaugeCtrlEvents).GUID)) {
                // CONNECT_E_NOCONNECTION
                throw new COMException("No connection point for this interface", unchecked((int)0x80040200));
            }
            ppCP = this;
        }
        
        public void Advise(object pUnkSink, out int pdwCookie) {
            m_LastCookie = (m_LastCookie + 1);
            pdwCookie = m_LastCookie;
            m_Sinks.Add(pdwCookie, ((_BeauGaugeCtrlEvents)(pUnkSink)));
        }
        
        public void Unadvise(int dwCookie) {
            m_Sinks.Remove(dwCookie);
        }
        
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) {
            throw new NotImplementedException();
        }
        
        public void GetConnectionInterface(out Guid pIID) {
            throw new NotImplementedException();
        }
        
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) {
            throw new NotImplementedException();
        }
        
        public void EnumConnections(out IEnumConnections ppEnum) {
            throw new NotImplementedException();
        }
    }
}
