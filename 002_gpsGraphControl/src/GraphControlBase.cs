/*
 * A UserControl base class for graph views that defines three overridable hooks (new GPS data,
 * clear, background timer tick) and thread-safe entry points that queue each hook onto the
 * control's UI thread with BeginInvoke. Derived controls override the hooks, and producers on
 * other threads call the invoke methods.
 */
using System.Drawing;
using System.Windows.Forms;
namespace gpsGraphControl
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public class GraphControlBase : UserControl
	{
		protected GpsDataHandler _gpsDataHandler;
		protected ClearDataHandler _clearHandler;
		protected BackgroundTimerHandler _backgroundTimerHandler;
		
		
		public ToolStripMenuItem associatedMenuItem;
		public bool bExpanded;

		private System.ComponentModel.IContainer components;

		public GraphControlBase()
		{
			InitializeComponent();
			// The delegates bind to the virtual methods, so a BeginInvoke through them runs the
			// derived class's override.
			_gpsDataHandler = new GpsDataHandler(dataHandler);
			_clearHandler = new ClearDataHandler(clearDataHandler);
			_backgroundTimerHandler = new BackgroundTimerHandler(backgroundTimerHandler);
			associatedMenuItem = null;
			bExpanded = false;
		}
		
		public virtual void backgroundTimerHandler()
		{
			
		}
		
		public virtual void clearDataHandler()
		{
		}
		
		public virtual void dataHandler(CgpsData gpsData, bool bPan)
		{
		}
		
		public void invokeBackgroundTimerHandler()
		{
			// BeginInvoke needs a window handle, so a call made before the handle exists is
			// dropped rather than queued for later.
			if (IsHandleCreated) {
				// Any exception from queuing, for example after the handle has been destroyed, is
				// swallowed and the call is lost.
				try {
					BeginInvoke(_backgroundTimerHandler);
				} catch {}
			}
		}
		
		public void invokeClearDataHandler()
		{
			if (IsHandleCreated) {
				try {
					BeginInvoke(_clearHandler);
				} catch {}
			}
		}
		
		public void invokeDataHandler(CgpsData gpsData, bool bPan)
		{
			if (IsHandleCreated) {
				try {
					BeginInvoke(_gpsDataHandler, gpsData, bPan);
				} catch {}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
		}
	}
}
