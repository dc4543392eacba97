/*
 * Tests the map control and GraphControlBase inside real windows. Helpers create host forms, run
 * calls from a worker thread and pump posted messages until they have run. The tests check the
 * offline setup, the marshalling of invoke calls onto the UI thread, the events that page
 * callbacks raise, and that the embedded page and the control agree on function names.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using gpsGraphControl;
using gpsGraphControl.WebBrowserMap;
using Xunit;

// Windows Forms tests each own a window and pump its messages: none run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The map control in a window, as a host uses it, under Xvfb. Mono's WebBrowser has no
	/// engine, so the page never loads here and only the offline path runs.
	/// </summary>
	public class MapControlTests
	{
		/// <summary>
		/// Records each handler call together with the thread that ran it, so a test can check both
		/// the order and the thread.
		/// </summary>
		class RecordingView : GraphControlBase
		{
			public string seen = "";

			public override void dataHandler(CgpsData gpsData, bool bPan)
			{
				seen += string.Format("data {0} {1} on {2};", gpsData.pvt.id, bPan, Thread.CurrentThread.ManagedThreadId);
			}

			public override void clearDataHandler()
			{
				seen += "clear on " + Thread.CurrentThread.ManagedThreadId + ";";
			}

			public override void backgroundTimerHandler()
			{
				seen += "timer on " + Thread.CurrentThread.ManagedThreadId + ";";
			}
		}

		/// <summary>
		/// Show creates the window handle, and DoEvents runs the messages that follow, so calls
		/// posted to the control can be delivered.
		/// </summary>
		static Form Host(Control view)
		{
			Form form = new Form();
			form.Controls.Add(view);
			form.Show();
			Application.DoEvents();
			return form;
		}

		static WebBrowser Browser(WebBrowserMapControl map)
		{
			// Single fails the test unless the control holds exactly one WebBrowser child.
			return map.Controls.OfType<WebBrowser>().Single();
		}

		static void RunOnOtherThread(ThreadStart work)
		{
			Thread thread = new Thread(work);
			thread.Start();
			// Join waits for the worker to finish, so its calls have been posted but run only when
			// the UI thread pumps its messages.
			thread.Join();
		}

		/// <summary>Pumps the UI thread's messages until what was posted to it before now has run.</summary>
		static void PumpPosted(Control control)
		{
			bool done = false;
			// BeginInvoke queues this marker behind the calls already posted to the control's
			// thread, so by the time it runs, they have run too.
			control.BeginInvoke(new MethodInvoker(delegate { done = true; }));
			DateTime until = DateTime.Now.AddSeconds(10);
			while (!done && DateTime.Now < until) {
				Application.DoEvents();
				// The short sleep stops the loop from spinning, and the ten-second limit turns a
				// hang into a failed assertion.
				Thread.Sleep(5);
			}
			Assert.True(done);
		}

		static CgpsData Fix(int id)
		{
			CgpsData data = new CgpsData();
			data.pvt = new CgpsPvt();
			data.pvt.bFixValid = true;
			data.pvt.lat = 48.5;
			data.pvt.lon = 11.25;
			data.pvt.id = id;
			return data;
		}

		[Fact]
		public void InitializeOfflineShowsTheMapPictureAndOnlineTheBrowser()
		{
			WebBrowserMapControl offline = new WebBrowserMapControl();
			WebBrowserMapControl online = new WebBrowserMapControl();
			using (Form offlineForm = Host(offline))
			using (Form onlineForm = Host(online)) {
				offline.Initialize(false);
				online.Initialize(true);
				Assert.False(Browser(offline).Visible);
				Assert.NotNull(offline.BackgroundImage);
				// Offline, no object is exposed to the page; online, the control itself answers
				// the page's window.external calls.
				Assert.Null(Browser(offline).ObjectForScripting);
				Assert.True(Browser(online).Visible);
				Assert.Same(online, Browser(online).ObjectForScripting);
			}
		}

		[Fact]
		public void OfflineScriptCallsLeaveThePageAlone()
		{
			WebBrowserMapControl map = new WebBrowserMapControl();
			string errors = "";
			ThreadExceptionEventHandler record = delegate(object sender, ThreadExceptionEventArgs e) { errors += e.Exception; };
			Application.ThreadException += record;
			try {
				using (Host(map)) {
					map.Initialize(false);
					// Direct calls too: Mono keeps an exception of a posted call from ThreadException,
					// and touching the page here would throw, as its Document is null.
					map.dataHandler(Fix(1), true);
					map.clearDataHandler();
					RunOnOtherThread(delegate {
						map.invokeDataHandler(Fix(2), true);
						map.invokeBackgroundGpsDataHandler(Fix(3));
						map.invokeClearDataHandler();
						map.invokeRestoreMarkerDefaultsHandler();
						map.invokeIpLocationHandler(48.5, 11.25);
					});
					PumpPosted(map);
				}
			} finally {
				Application.ThreadException -= record;
			}
			Assert.Equal("", errors);
		}

		[Fact]
		public void InvokeRunsTheViewsHandlersOnTheUiThreadOnceItHasAWindow()
		{
			RecordingView view = new RecordingView();
			// These calls come before the view has a window and leave nothing in seen, as the
			// final assertion shows.
			view.invokeDataHandler(Fix(1), true);
			view.invokeClearDataHandler();
			view.invokeBackgroundTimerHandler();
			using (Host(view)) {
				RunOnOtherThread(delegate {
					view.invokeDataHandler(Fix(7), true);
					view.invokeClearDataHandler();
					view.invokeBackgroundTimerHandler();
				});
				PumpPosted(view);
			}
			// The test thread created the window, so its id is the UI thread id that the handlers
			// must report.
			int ui = Thread.CurrentThread.ManagedThreadId;
			Assert.Equal(string.Format("data 7 True on {0};clear on {0};timer on {0};", ui), view.seen);
		}

		[Fact]
		public void PageCallbacksRaiseTheControlsEvents()
		{
			WebBrowserMapControl map = new WebBrowserMapControl();
			string raised = "";
			map.MarkerSelectedEvent += delegate(int id) { raised += "marker " + id + ";"; };
			map.DblClickEvent += delegate(object sender, EventArgs e) { raised += (sender == map) + ";"; };
			// These are the callbacks the page makes through window.external; called directly with
			// no window, they raise the events at once.
			map.OnMarkerSelected(42);
			map.dblClickHandler();
			// rightClickHandler raises neither subscribed event, so it adds nothing to raised.
			map.rightClickHandler(1, 2);
			Assert.Equal("marker 42;True;", raised);
			Assert.False(map.IsPolylineEnabled());
		}

		[Theory]
		[InlineData("Yes", true)]
		[InlineData("No", false)]
		public void GeoIpCallbackRoundsAndPassesTheUsersAnswer(string answer, bool permission)
		{
			WebBrowserMapControl map = new WebBrowserMapControl();
			string raised = "";
			map.GeoIpLocationCallbackEvent += delegate(double dLat, double dLon, bool allowed) { raised = dLat + " " + dLon + " " + allowed; };
			using (Host(map))
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer()) {
				// The question is a modal dialog: the timer answers it while it runs.
				timer.Interval = 200;
				timer.Tick += delegate {
					// Searches the buttons of every open form for the answer's text, which finds
					// the question dialog once it is showing.
					Button button = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(b => b.Text == answer);
					if (button != null) {
						// Stopped first so that a later tick cannot click again.
						timer.Stop();
						button.PerformClick();
					}
				};
				timer.Start();
				// Blocks until the dialog is answered; the coordinates come back rounded to four
				// places, 48.123456 to 48.1235 and -11.987654 to -11.9877.
				map.IpLocationHandlerCallback(48.123456, -11.987654);
			}
			Assert.Equal("48.1235 -11.9877 " + permission, raised);
		}

		[Fact]
		public void PageDefinesWhatTheControlInvokesAndCallsOnlyItsCallbacks()
		{
			string page;
			using (StreamReader reader = new StreamReader(typeof(WebBrowserMapControl).Assembly.GetManifestResourceStream("OpenStreetMap.html")))
				page = reader.ReadToEnd();
			foreach (string name in new[] { "addPlaceMark", "backgroundAddPlaceMark", "clearMap", "restoreDefaultMarkerColors", "enablePolyline", "disablePolyline", "ShowGeoIpLocation" })
				Assert.Contains("function " + name + "(", page);
			// Each window.external call in the page must name a public method of the control,
			// because GetMethod without flags searches only public members.
			foreach (Match call in Regex.Matches(page, @"window\.external\.(\w+)\("))
				Assert.NotNull(typeof(WebBrowserMapControl).GetMethod(call.Groups[1].Value));
		}
	}
}
