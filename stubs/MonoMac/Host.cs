// The headless host of the MonoMac stand-in: what a person or the system does comes from standard input,
// one action a line, run on the main loop in order (README "Driving the program").
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using MonoMac.Foundation;
using MonoMac.WebKit;

namespace MonoMac.AppKit
{
	/// <summary>
	/// A background thread reads standard input; each trimmed, non-blank line is posted to the main
	/// loop, and the reader waits for it to finish and for any work it posted to run before reading
	/// the next line. When input ends, the application is told to terminate. Perform splits a line
	/// at the first space into a verb and its argument text and acts on the main window, the main
	/// menu, the Apple event manager or notifications.
	/// </summary>
	static class HeadlessHost
	{
		public static void StartReading (NSApplication app)
		{
			var reader = new Thread (() => Read (app, Console.In)) { IsBackground = true, Name = "standard input" };
			reader.Start ();
		}

		static void Read (NSApplication app, TextReader input)
		{
			string line;
			while ((line = input.ReadLine ()) != null) {
				var action = line.Trim ();
				if (action.Length > 0)
					RunAndSettle (() => Perform (app, action));
			}
			RunAndSettle (() => app.Terminate (app));
		}

		/// <summary>Runs the action on the main loop and waits until the work it posted has run.</summary>
		static void RunAndSettle (Action action)
		{
			using (var done = new ManualResetEventSlim ()) {
				NSRunLoop.Main.Post (() => {
					try {
						action ();
					} finally {
						done.Set ();
					}
				});
				done.Wait ();
			}
			while (NSRunLoop.Main.HasDueWork)
				Thread.Sleep (10);
		}

		public static void Perform (NSApplication app, string line)
		{
			var space = line.IndexOf (' ');
			var verb = space < 0 ? line : line.Substring (0, space);
			var rest = space < 0 ? "" : line.Substring (space + 1).Trim ();
			var window = app.MainWindow;
			switch (verb) {
			case "js":
				var webView = window == null ? null : window.ContentView.AllSubviews ().OfType<WebView> ().FirstOrDefault ();
				if (webView == null)
					Console.Error.WriteLine ("js: no page is loaded");
				else
					webView.MainFrame.RunScript (rest, "input");
				break;
			case "menu":
				var item = FindItem (app.MainMenu, rest);
				if (item == null)
					Console.Error.WriteLine ("menu: no item titled " + rest);
				else if (!item.Choose (app))
					Console.Error.WriteLine ("menu: nothing answers " + (item.Action == null ? rest : item.Action.Name));
				break;
			case "open":
				var evt = new NSAppleEventDescriptor ();
				evt.InsertDescriptor (new NSAppleEventDescriptor (rest));
				if (!NSAppleEventManager.SharedAppleEventManager.Dispatch (AEEventClass.Internet, AEEventID.GetUrl, evt))
					Console.Error.WriteLine ("open: no handler for URLs");
				break;
			case "tray":
				var message = rest.Split (new [] { ' ' }, 2);
				NSDistributedNotificationCenter.DefaultCenter.PostNotificationName (message [0], message.Length > 1 ? new NSString (message [1]) : null);
				break;
			case "click":
				var xy = Numbers (rest);
				var point = new PointF (xy [0], xy [1]);
				// A double click is two clicks, the second one's events counting 2.
				for (var count = 1; count <= (xy.Length > 2 ? (int)xy [2] : 1); count++) {
					SendToWindow (window, new NSEvent (NSEventType.LeftMouseDown, point, count));
					SendToWindow (window, new NSEvent (NSEventType.LeftMouseUp, point, count));
				}
				break;
			case "drag":
				var points = Numbers (rest);
				var to = new PointF (points [2], points [3]);
				SendToWindow (window, new NSEvent (NSEventType.LeftMouseDown, new PointF (points [0], points [1]), 1));
				// The mouse on the screen: the window's origin plus the point in the window where the drag ends.
				NSEvent.CurrentMouseLocation = window == null ? to : new PointF (window.Frame.X + to.X, window.Frame.Y + to.Y);
				SendToWindow (window, new NSEvent (NSEventType.LeftMouseDragged, to, 1));
				SendToWindow (window, new NSEvent (NSEventType.LeftMouseUp, to, 1));
				break;
			case "key":
				SendToWindow (window, new NSEvent (NSEventType.KeyDown, PointF.Empty, 0));
				SendToWindow (window, new NSEvent (NSEventType.KeyUp, PointF.Empty, 0));
				break;
			case "activate":
				app.SetActive (true);
				break;
			case "deactivate":
				app.SetActive (false);
				break;
			case "choose":
				NSOpenPanel.NextChoice = rest.Split (new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				break;
			default:
				Console.Error.WriteLine ("unknown action: " + verb + " (js, menu, open, tray, click, drag, key, activate, deactivate, choose)");
				break;
			}
		}

		static float [] Numbers (string text)
		{
			return text.Split (new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select (float.Parse).ToArray ();
		}

		static void SendToWindow (NSWindow window, NSEvent theEvent)
		{
			if (window == null)
				Console.Error.WriteLine ("no window to send the event to");
			else
				window.SendEvent (theEvent);
		}

		static NSMenuItem FindItem (NSMenu menu, string title)
		{
			foreach (var item in menu.ItemArray ()) {
				if (item.Title == title)
					return item;
				var found = item.HasSubmenu ? FindItem (item.Submenu, title) : null;
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
