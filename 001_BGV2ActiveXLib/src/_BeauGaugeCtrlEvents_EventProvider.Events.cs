/*
 * Implements the managed events explicitly, so they are reached only through
 * _BeauGaugeCtrlEvents_Event, and adds a cleanup that unadvises every stored sink and releases the
 * connection point.
 */
namespace BGV2ActiveXLib {
    using System.Runtime.InteropServices;
    
    
    internal sealed partial class _BeauGaugeCtrlEvents_EventProvider {
        
        event _BeauGaugeCtrlEvents_ValueChangedEventHandler _BeauGaugeCtrlEvents_Event.ValueChanged {
            add {
                // Adding the same handler twice makes it fire twice, so each add advises a
                // separate sink.
                add_ValueChanged(value);
            }
            remove {
                remove_ValueChanged(value);
            }
        }
        
        event _BeauGaugeCtrlEvents_RightClickedEventHandler _BeauGaugeCtrlEvents_Event.RightClicked {
            add {
                add_RightClicked(value);
            }
            remove {
                remove_RightClicked(value);
            }
        }
        
#pragma warning disable 465
        public void Finalize() {
#pragma warning restore 465
            lock (this) {
                try {
                    // Every sink still advised is unadvised by its cookie, then the connection
                    // point is released.
                    if ((m_ConnectionPoint != null)) {
                        // The count is read once; nothing in the loop adds to or removes from
                        // m_aEventSinkHelpers.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int tmpIndex = 0;
                        for (
                        ; (tmpIndex < tmpCount); 
                        tmpIndex = (tmpIndex + 1)) {
                            _BeauGaugeCtrlEvents_SinkHelper tmpSink = ((_BeauGaugeCtrlEvents_SinkHelper)(m_aEventSinkHelpers[tmpIndex]));
                            // An exception from here or from ReleaseComObject is swallowed by the
                            // empty catch, and the Unadvise calls already made still stand.
                            m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                        }
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                    }
                }
                catch (System.Exception ) {
                }
            }
        }
    }
}
