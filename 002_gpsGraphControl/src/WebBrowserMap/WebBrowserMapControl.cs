/*
 * A map view that hosts a WebBrowser showing an embedded OpenStreetMap HTML page and talks to it
 * in both directions. The page calls back into this control's public methods through
 * ObjectForScripting, which is why the class is COM-visible. The control calls page functions by
 * name through _InvokeScript. Callers on other threads use the invoke methods to queue work onto
 * the UI thread. Initialize must run first because it creates the delegates those invoke methods
 * use. Without a network connection the browser is hidden and every script call returns null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using gpsGraphControl;
using gpsGraphControl.Properties;
using System.Resources;
namespace gpsGraphControl.WebBrowserMap
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public class WebBrowserMapControl : GraphControlBase
	{
		
		#region Events Handling Section
		
		public event EventHandler DblClickEvent;
		
		public event MarkerSelectedHandler MarkerSelectedEvent;
		
		public event GeoIpLocationCallback GeoIpLocationCallbackEvent;
		
		private RestoreMarkerDefaultsHandler _restoreMarkerDefaultsHandler;

		private BackgroundGpsDataHandler _backgroundGpsDataHandler;

		private GeoIpLocationHandler _geoIpLocationHandler;
		
		#endregion
		
		private bool _bNetworkConnectionOk;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.WebBrowser webBrowser;
		
		public WebBrowserMapControl()
		{
			InitializeComponent();
		}
		
		public void Initialize(bool bNetworkConnectionOk)
		{
			_restoreMarkerDefaultsHandler = new RestoreMarkerDefaultsHandler(RestoreDefaultMarkers);
			_backgroundGpsDataHandler = new BackgroundGpsDataHandler(BgDataHandler);
			_geoIpLocationHandler = new GeoIpLocationHandler(IpLocationHandler);
			_bNetworkConnectionOk = bNetworkConnectionOk;
			
			if (_bNetworkConnectionOk)
			{
				webBrowser.DocumentText = gpsGraphControl.Properties.Resources.OpenStreetMap;
				// This exposes the control's public methods to the page script as window.external.
				webBrowser.ObjectForScripting = this;
			}
			
			if (!_bNetworkConnectionOk)
			{
				// Hiding the docked browser lets the control's own map background image show
				// through.
				webBrowser.Visible = false;
			}
		}
		
		#region Callbacks from Javascript
		
		/// <summary>
		/// Queried by the page script as it loads; always false, so the page starts without the polyline.
		/// </summary>
		public bool IsPolylineEnabled() {
			return false;
		}
		
		/// <summary>
		/// This prints script debug text to the console.
		/// </summary>
		public void JavaScriptDebugCallback(string s)
		{	
		    System.Console.Write("{0}\r\n",s);
		}
		
		public void OnMarkerSelected(int id)
		{
			if (MarkerSelectedEvent != null)
				MarkerSelectedEvent(id);
		}
		
		public void dblClickHandler()
		{
			if (DblClickEvent != null)
				DblClickEvent(this, EventArgs.Empty);
		}
		
		public void rightClickHandler(double dLat, double dLon)
		{
		}
		
		/// <summary>
		/// Unlike the base class methods, this has no IsHandleCreated check, and a failure is
		/// written to the debug output instead of being swallowed silently.
		/// </summary>
		public void invokeIpLocationHandler(double dLat, double dLon)
		{
			try {
				this.BeginInvoke(_geoIpLocationHandler, dLat, dLon);
			} catch(Exception e) {
				Debug.WriteLine("!!! BeginInvoke() Error");
				Debug.WriteLine(e.Message);
			}
		}
		
		
		public void invokeRestoreMarkerDefaultsHandler()
		{
			try {
				this.BeginInvoke(_restoreMarkerDefaultsHandler);
			} catch(Exception e) {
				Debug.WriteLine("!!! BeginInvoke() Error");
				Debug.WriteLine(e.Message);
			}
		}
		
		public void invokeBackgroundGpsDataHandler(gpsGraphControl.CgpsData gpsData)
		{
			try {
				this.BeginInvoke(_backgroundGpsDataHandler, gpsData);
			} catch(Exception e) {
				Debug.WriteLine("!!! BeginInvoke() Error");
				Debug.WriteLine(e.Message);
			}
		}
		
		#endregion
		
		#region * Emulating Observer pattern on Javascript object *
		
		private void HandleEnableMapLineParamChanged(bool prmEnableMapLine)
		{
			if (prmEnableMapLine) 
				this._InvokeScript("enablePolyline");
			else
				this._InvokeScript("disablePolyline");
		}
		
		private void RestoreDefaultMarkers()
		{
			this._InvokeScript("restoreDefaultMarkerColors");
		}
		#endregion
		
		#region Method wrapper for Javascript callback
		/// <summary>
		/// This calls the named page function with args and returns the script's result, or null
		/// when there is no network connection.
		/// </summary>
		private object _InvokeScript(string name, params object[] args)
		{
			if (!_bNetworkConnectionOk)
				return null;
			return webBrowser.Document.InvokeScript(name, args);
		}
		#endregion
		
		#region Callback for Workbench events
		
		public override void clearDataHandler(){
			this._InvokeScript("clearMap");
	    }
		
		private void BgDataHandler(CgpsData data)
		{
			if (data == null)
				return;
			// Data with no pvt section, or without a valid fix, draws nothing.
			if (data.pvt == null)
				return;
			
			if (data.pvt.bFixValid) {
				// Background marks send only lat, lon and id, with no dead-reckoning flag and no
				// pan request.
				this._InvokeScript("backgroundAddPlaceMark", data.pvt.lat, data.pvt.lon, data.pvt.id);
			}
		}

		public override void dataHandler(CgpsData data, bool bPan)
		{
			if (data == null)
				return;
			if (data.pvt == null)
				return;
			
			if (data.pvt.bFixValid) {
				// The argument order must match the page function: the dead-reckoning flag as 1 or
				// 0, then lat, lon, id and bPan.
				this._InvokeScript("addPlaceMark",
				                   data.isDrFix? 1 : 0,
				                   data.pvt.lat,
				                   data.pvt.lon,
				                   data.pvt.id,
				                   bPan);
			}
		}
		
		/// <summary>
		/// This returns true only for Yes, so closing the box counts as No.
		/// </summary>
		private bool MessageBoxQuery(string message)
		{
			if (System.Windows.Forms.MessageBox.Show(message, "Synerio Workbench", MessageBoxButtons.YesNo) == DialogResult.Yes)
				return true;
			return false;
		}
	
		private void IpLocationHandler(double dLat, double dLon)
		{
			this._InvokeScript("ShowGeoIpLocation", dLat, dLon);
		}
		
		public void IpLocationHandlerCallback(double dLat, double dLon)
		{
			// The values are rounded to 4 decimals so the prompt and the event report the same
			// numbers; for example, 48.137154 becomes 48.1372.
			dLat = Math.Round(dLat, 4);
			dLon = Math.Round(dLon, 4);
			// Invariant culture keeps '.' as the decimal separator. The modal box blocks until the
			// user answers.
			bool permission = MessageBoxQuery("Allow system to use latitude " + String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0000}", dLat) + "° and longitude " + String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0000}", dLon) + "° as a position assistance");
			
			// The event fires whatever the answer, and the user's choice is carried in the
			// permission flag.
			if (GeoIpLocationCallbackEvent != null)
				GeoIpLocationCallbackEvent(dLat, dLon, permission);
		}
		
		#endregion
		
		void WebBrowserMapControl_Load(object sender, EventArgs e)
		{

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
			this.webBrowser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// webBrowser
			// 
			this.webBrowser.AllowNavigation = false;
			this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser.IsWebBrowserContextMenuEnabled = false;
			this.webBrowser.Location = new System.Drawing.Point(0, 0);
			this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.ScriptErrorsSuppressed = true;
			this.webBrowser.ScrollBarsEnabled = false;
			this.webBrowser.Size = new System.Drawing.Size(276, 267);
			this.webBrowser.TabIndex = 0;
			this.webBrowser.WebBrowserShortcutsEnabled = false;
			// 
			// WebBrowserMapControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = gpsGraphControl.Properties.Resources.map;
			this.Controls.Add(this.webBrowser);
			this.Name = "WebBrowserMapControl";
			this.Size = new System.Drawing.Size(276, 267);
			this.Load += new System.EventHandler(this.WebBrowserMapControl_Load);
			this.ResumeLayout(false);
		}
	}
}
