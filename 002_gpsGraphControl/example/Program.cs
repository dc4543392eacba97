/*
 * Hosts the map control in a form, picks the online page or the offline picture from the first
 * argument, and prints the control's events. Once the form is shown, it sends three fixes and one
 * background fix from the UI thread, and then a timer closes the window.
 */
using System;
using System.Windows.Forms;
using gpsGraphControl;
using gpsGraphControl.WebBrowserMap;
namespace MapExample
{
	/// <summary>
	/// A host's window holding the map control. "--online" loads the map page; without it the
	/// control shows its background picture. The window closes itself after five seconds.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// WebBrowser wraps an ActiveX control, which needs a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Form form = new Form();
			form.Text = "Map example";
			WebBrowserMapControl map = new WebBrowserMapControl();
			map.Dock = DockStyle.Fill;
			form.Controls.Add(map);
			// Only an exact first argument "--online" selects the page; any other argument, or
			// none, gives the offline picture.
			map.Initialize(args.Length > 0 && args[0] == "--online");
			map.DblClickEvent += delegate { Console.WriteLine("double click"); };
			map.MarkerSelectedEvent += delegate(int id) { Console.WriteLine("marker {0} selected", id); };
			map.GeoIpLocationCallbackEvent += delegate(double dLat, double dLon, bool permission) {
				Console.WriteLine("geo-IP location {0}, {1}: {2}", dLat, dLon, permission ? "allowed" : "refused");
			};
			// Shown fires on the UI thread after the window is created, so the fixes reach a
			// control that already has its handle.
			form.Shown += delegate {
				map.invokeDataHandler(Fix(true, false, 48.1372, 11.5756, 1), true);
				map.invokeDataHandler(Fix(true, true, 48.1380, 11.5790, 2), false);
				map.invokeDataHandler(Fix(false, false, 0, 0, 3), false);
				map.invokeBackgroundGpsDataHandler(Fix(true, false, 48.1351, 11.5820, 4));
				Console.WriteLine("sent 3 fixes and 1 background fix");
			};
			Timer close = new Timer();
			close.Interval = 5000;
			// The Windows Forms timer ticks on the UI thread, so closing the form here ends
			// Application.Run.
			close.Tick += delegate { form.Close(); };
			close.Start();
			Application.Run(form);
		}

		static CgpsData Fix(bool bFixValid, bool isDrFix, double lat, double lon, int id)
		{
			CgpsData data = new CgpsData();
			data.isDrFix = isDrFix;
			data.pvt = new CgpsPvt();
			data.pvt.bFixValid = bFixValid;
			data.pvt.lat = lat;
			data.pvt.lon = lon;
			data.pvt.id = id;
			return data;
		}
	}
}
