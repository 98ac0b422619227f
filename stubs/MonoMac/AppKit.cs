// Stand-in for MonoMac.AppKit: headless Cocoa. Windows, views, menus, panels and alerts are plain objects
// and nothing is drawn; what a person or the system does comes from standard input (see HeadlessHost).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using MonoMac.Foundation;
using MonoMac.ObjCRuntime;
using MonoMac.WebKit;

namespace MonoMac.AppKit
{
	public enum NSApplicationTerminateReply
	{
		Cancel,
		Now,
		Later
	}

	public class NSResponder : NSObject
	{
		public NSResponder () { }
		public NSResponder (IntPtr handle) : base (handle) { }
		public NSResponder (NSCoder coder) : base (coder) { }

		public virtual void MouseDown (NSEvent theEvent) { }
		public virtual void MouseDragged (NSEvent theEvent) { }
		public virtual void MouseUp (NSEvent theEvent) { }
		public virtual void KeyDown (NSEvent theEvent) { }
		public virtual void KeyUp (NSEvent theEvent) { }
	}

	public class NSApplicationDelegate : NSObject
	{
		public virtual void WillFinishLaunching (NSNotification notification) { }
		public virtual void DidFinishLaunching (NSNotification notification) { }
		public virtual bool ApplicationShouldTerminateAfterLastWindowClosed (NSApplication sender) { return false; }
		public virtual void WillTerminate (NSNotification notification) { }
		public virtual NSApplicationTerminateReply ApplicationShouldTerminate (NSApplication sender) { return NSApplicationTerminateReply.Now; }
		public virtual void DidBecomeActive (NSNotification notification) { }
		public virtual void DidResignActive (NSNotification notification) { }
	}

	public class NSApplication : NSResponder
	{
		static NSApplication s_shared;
		readonly List<NSWindow> _windows = new List<NSWindow> ();

		public NSApplication (IntPtr handle) : base (handle)
		{
			// The main menu starts as an empty NSMenu here, while Cocoa's mainMenu stays nil until
			// one is set.
			MainMenu = new NSMenu ();
		}

		/// <summary>
		/// This is null until Init has run, whereas Cocoa's sharedApplication creates the instance
		/// on its first call.
		/// </summary>
		public static NSApplication SharedApplication { get { return s_shared; } }

		public NSApplicationDelegate Delegate { get; set; }

		public NSMenu MainMenu { get; set; }

		public NSMenu Menu { get { return MainMenu; } }

		public NSWindow MainWindow { get; internal set; }

		public bool Active { get; private set; }

		public bool IsRunning { get; private set; }

		internal void AddWindow (NSWindow window)
		{
			if (!_windows.Contains (window))
				_windows.Add (window);
		}

		[Export ("hide:")]
		public virtual void Hide (NSObject sender)
		{
			Console.WriteLine ("[app] hidden");
			SetActive (false);
		}

		[Export ("miniaturizeAll:")]
		public virtual void MiniaturizeAll (NSObject sender)
		{
			foreach (var w in _windows.ToList ())
				w.Miniaturize (sender);
		}

		[Export ("orderFrontStandardAboutPanelWithOptions:")]
		void OrderFrontStandardAboutPanelWithOptions (NSDictionary options)
		{
			var version = options == null ? null : options.ObjectForKey (new NSString ("Version"));
			if (version == null)
				version = NSBundle.MainBundle.InfoDictionary.ObjectForKey (new NSString ("CFBundleVersion"));
			var name = NSBundle.MainBundle.InfoDictionary.ObjectForKey (new NSString ("CFBundleName"));
			Console.WriteLine ("[about] {0} version {1}", name, version);
		}

		[Export ("terminate:")]
		public void Terminate (NSObject sender)
		{
			// Only Now stops the loop, and Later is treated like Cancel because nothing here waits
			// for a later reply. Unlike Cocoa's terminate:, which does not return after Now, this
			// returns to its caller; the process ends only when Main's Run returns.
			var reply = Delegate == null ? NSApplicationTerminateReply.Now : Delegate.ApplicationShouldTerminate (this);
			if (reply == NSApplicationTerminateReply.Now)
				Stop (sender);
		}

		/// <summary>Ends the main loop: the program exits after the delegate's WillTerminate.</summary>
		[Export ("stop:")]
		public void Stop (NSObject sender)
		{
			// Unlike Cocoa's stop:, which sends no applicationWillTerminate, this also calls
			// WillTerminate. A second call does nothing because IsRunning is already false.
			if (!IsRunning)
				return;
			IsRunning = false;
			if (Delegate != null)
				Delegate.WillTerminate (new NSNotification ("NSApplicationWillTerminateNotification", this));
			NSRunLoop.Main.Stop ();
		}

		internal void SetActive (bool active)
		{
			if (Active == active)
				return;
			Active = active;
			if (Delegate == null)
				return;
			var n = new NSNotification (active ? "NSApplicationDidBecomeActiveNotification" : "NSApplicationDidResignActiveNotification", this);
			if (active)
				Delegate.DidBecomeActive (n);
			else
				Delegate.DidResignActive (n);
		}

		/// <summary>
		/// Makes this thread the main thread and creates Info.plist's NSPrincipalClass as the shared app.
		/// </summary>
		public static void Init ()
		{
			if (s_shared != null)
				return;
			NSRunLoop.Main.Attach ();
			var name = NSBundle.MainBundle.InfoDictionary.ObjectForKey (new NSString ("NSPrincipalClass")) as NSString;
			var type = name == null ? null : FindRegisteredType (name);
			s_shared = type == null ? new NSApplication (IntPtr.Zero) : (NSApplication)Activator.CreateInstance (type, IntPtr.Zero);
		}

		/// <summary>
		/// Loads the main menu file, launches the delegate and runs the main loop until the app terminates;
		/// standard input drives it (see HeadlessHost).
		/// </summary>
		public static void Main (string [] args)
		{
			Init ();
			var app = s_shared;
			var nib = NSBundle.MainBundle.InfoDictionary.ObjectForKey (new NSString ("NSMainNibFile")) as NSString;
			if (nib != null)
				MenuFile.Load (app, Path.Combine (NSBundle.MainBundle.ResourcePath, nib + ".xml"));
			app.IsRunning = true;
			NSRunLoop.Main.Post (() => {
				var n = new NSNotification ("NSApplicationDidFinishLaunchingNotification", app);
				// A launched app is active when its window is made; DidBecomeActive follows the launch.
				app.Active = true;
				if (app.Delegate != null) {
					app.Delegate.WillFinishLaunching (new NSNotification ("NSApplicationWillFinishLaunchingNotification", app));
					app.Delegate.DidFinishLaunching (n);
					app.Delegate.DidBecomeActive (new NSNotification ("NSApplicationDidBecomeActiveNotification", app));
				}
				HeadlessHost.StartReading (app);
			});
			NSRunLoop.Main.Run ();
			Environment.Exit (0);
		}

		internal static Type FindRegisteredType (string name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type [] types;
				try {
					types = asm.GetTypes ();
				} catch (ReflectionTypeLoadException ex) {
					types = ex.Types.Where (t => t != null).ToArray ();
				}
				var type = types.FirstOrDefault (t => typeof (NSObject).IsAssignableFrom (t) && NSObject.ClassNameOf (t) == name);
				if (type != null)
					return type;
			}
			return null;
		}
	}

	/// <summary>Reads the main menu file: its delegate class and its items with titles and action selectors.</summary>
	static class MenuFile
	{
		public static void Load (NSApplication app, string path)
		{
			if (!File.Exists (path)) {
				Console.Error.WriteLine ("The main menu file is missing: " + path);
				return;
			}
			var root = XDocument.Load (path).Root;
			var delegateName = (string)root.Attribute ("delegate");
			var delegateType = delegateName == null ? null : NSApplication.FindRegisteredType (delegateName);
			if (delegateType != null)
				app.Delegate = (NSApplicationDelegate)Activator.CreateInstance (delegateType);
			app.MainMenu = ReadMenu (root);
		}

		static NSMenu ReadMenu (XElement element)
		{
			var menu = new NSMenu ();
			foreach (var item in element.Elements ("item")) {
				var menuItem = new NSMenuItem ((string)item.Attribute ("title") ?? "", (string)item.Attribute ("action"));
				if (item.Elements ("item").Any ())
					menuItem.Submenu = ReadMenu (item);
				menu.AddItem (menuItem);
			}
			return menu;
		}
	}

	public class NSWindowController : NSResponder
	{
		NSWindow _window;

		public NSWindowController () { }

		public NSWindowController (IntPtr handle) : base (handle) { }

		public NSWindowController (NSWindow window)
		{
			Window = window;
		}

		/// <summary>
		/// Loads the window of a nib: headless, the window class registered under the nib's name, made
		/// through its handle constructor, then woken from the nib.
		/// </summary>
		public NSWindowController (string windowNibName)
		{
			// Cocoa's initWithWindowNibName: loads the nib lazily, when Window is first read. Here
			// the window is made at once from the class registered under that name, and an unknown
			// name throws.
			var type = NSApplication.FindRegisteredType (windowNibName);
			if (type == null)
				throw new InvalidOperationException ("No window class is registered as " + windowNibName);
			Window = (NSWindow)Activator.CreateInstance (type, IntPtr.Zero);
			Window.AwakeFromNib ();
		}

		public NSWindow Window {
			get { return _window; }
			set {
				_window = value;
				if (value != null)
					value.WindowController = this;
			}
		}
	}

	[Flags]
	public enum NSWindowStyle : uint
	{
		Borderless = 0,
		Titled = 1 << 0,
		Closable = 1 << 1,
		Miniaturizable = 1 << 2,
		Resizable = 1 << 3,
		TexturedBackground = 1 << 8,
		FullScreenWindow = 1 << 14,
	}

	public enum NSWindowButton
	{
		CloseButton,
		MiniaturizeButton,
		ZoomButton,
		ToolbarButton,
		DocumentIconButton,
	}

	public class NSWindow : NSResponder
	{
		static int s_lastNumber;
		readonly Dictionary<NSWindowButton, NSButton> _buttons = new Dictionary<NSWindowButton, NSButton> ();
		RectangleF _frame = new RectangleF (0, 0, 1024, 680);

		public NSWindow () : this (IntPtr.Zero) { }

		public NSWindow (IntPtr handle) : base (handle)
		{
			CreateViews ();
		}

		public NSWindow (NSCoder coder) : base (coder)
		{
			CreateViews ();
		}

		void CreateViews ()
		{
			WindowNumber = ++s_lastNumber;
			StyleMask = NSWindowStyle.Titled | NSWindowStyle.Closable | NSWindowStyle.Miniaturizable | NSWindowStyle.Resizable;
			var frameView = new NSView { Frame = new RectangleF (PointF.Empty, _frame.Size) };
			ContentView = new NSView { Frame = new RectangleF (0, 0, _frame.Width, _frame.Height - 22) };
			frameView.AddSubview (ContentView);
			foreach (NSWindowButton b in new [] { NSWindowButton.CloseButton, NSWindowButton.MiniaturizeButton, NSWindowButton.ZoomButton }) {
				var button = new NSButton ();
				_buttons [b] = button;
				frameView.AddSubview (button);
			}
		}

		public int WindowNumber { get; private set; }

		public NSView ContentView { get; set; }

		public NSWindowStyle StyleMask { get; set; }

		public NSColor BackgroundColor { get; set; }

		public string Title { get; set; }

		public event EventHandler DidResize;

		public NSWindowController WindowController { get; set; }

		public RectangleF Frame { get { return _frame; } }

		public bool IsMiniaturized { get; private set; }

		public bool IsZoomed { get; private set; }

		public NSButton StandardWindowButton (NSWindowButton b)
		{
			NSButton button;
			return _buttons.TryGetValue (b, out button) ? button : null;
		}

		public void SetFrameOrigin (PointF point)
		{
			_frame.Location = point;
			Console.WriteLine ("[window] origin: {0} {1}", point.X, point.Y);
		}

		public void SetFrame (RectangleF frame, bool display)
		{
			var resized = frame.Size != _frame.Size;
			_frame = frame;
			if (ContentView.Superview != null)
				ContentView.Superview.Frame = new RectangleF (PointF.Empty, frame.Size);
			if (resized && DidResize != null)
				DidResize (this, EventArgs.Empty);
		}

		/// <summary>The visible frame of the headless screen (1440 x 900, less the menu bar): what a zoomed window fills.</summary>
		static readonly RectangleF s_screenVisibleFrame = new RectangleF (0, 0, 1440, 878);
		RectangleF _userFrame;

		/// <summary>Toggles between the screen's visible frame and the frame the window had before.</summary>
		[Export ("zoom:")]
		public void Zoom (NSObject sender)
		{
			IsZoomed = !IsZoomed;
			if (IsZoomed)
				_userFrame = _frame;
			SetFrame (IsZoomed ? s_screenVisibleFrame : _userFrame, true);
			Console.WriteLine ("[window] zoomed: " + IsZoomed);
		}

		[Export ("miniaturize:")]
		public virtual void Miniaturize (NSObject sender)
		{
			IsMiniaturized = true;
			Console.WriteLine ("[window] minimized");
		}

		[Export ("performMiniaturize:")]
		public void PerformMiniaturize (NSObject sender)
		{
			Miniaturize (sender);
		}

		public virtual bool CanBecomeKeyWindow { get { return true; } }

		public virtual bool CanBecomeMainWindow { get { return true; } }

		/// <summary>
		/// Delivers an event to the window: mouse and key events reach the pages of its web views as DOM
		/// events; the window's own MouseDown/MouseUp are left to subclasses.
		/// </summary>
		public virtual void SendEvent (NSEvent theEvent)
		{
			var domTypes = DomTypesOf (theEvent.Type);
			if (domTypes.Length == 0)
				return;
			foreach (var webView in ContentView.AllSubviews ().OfType<WebView> ())
				foreach (var type in domTypes)
					webView.MainFrame.DispatchDomEvent (type);
		}

		static string [] DomTypesOf (NSEventType type)
		{
			switch (type) {
			case NSEventType.LeftMouseDown: return new [] { "mousedown" };
			case NSEventType.LeftMouseUp: return new [] { "mouseup", "click" };
			case NSEventType.KeyDown: return new [] { "keydown" };
			case NSEventType.KeyUp: return new [] { "keyup" };
			default: return new string [0];
			}
		}

		[Export ("makeKeyAndOrderFront:")]
		public void MakeKeyAndOrderFront (NSObject sender)
		{
			// Unlike Cocoa, CanBecomeKeyWindow and CanBecomeMainWindow are not consulted, so any
			// window becomes MainWindow here.
			IsMiniaturized = false;
			var app = NSApplication.SharedApplication;
			if (app != null) {
				app.AddWindow (this);
				app.MainWindow = this;
			}
		}

		[Export ("toggleFullScreen:")]
		public void ToggleFullScreen (NSObject sender)
		{
			StyleMask ^= NSWindowStyle.FullScreenWindow;
			Console.WriteLine ("[window] full screen: " + ((StyleMask & NSWindowStyle.FullScreenWindow) != 0));
		}
	}

	[Flags]
	public enum NSViewResizingMask : uint
	{
		NotSizable = 0,
		MinXMargin = 1,
		WidthSizable = 2,
		MaxXMargin = 4,
		MinYMargin = 8,
		HeightSizable = 16,
		MaxYMargin = 32,
	}

	public class NSView : NSResponder
	{
		readonly List<NSView> _subviews = new List<NSView> ();

		/// <summary>
		/// Setting Frame does not resize subviews by their AutoresizingMask as Cocoa's autoresizing
		/// would. NSWindow.SetFrame resizes only the frame view, so the content view keeps its
		/// first size.
		/// </summary>
		public RectangleF Frame { get; set; }

		public NSView Superview { get; private set; }

		public NSView [] Subviews { get { return _subviews.ToArray (); } }

		public NSViewResizingMask AutoresizingMask { get; set; }

		public void AddSubview (NSView view)
		{
			view.RemoveFromSuperview ();
			_subviews.Add (view);
			view.Superview = this;
		}

		public void RemoveFromSuperview ()
		{
			if (Superview != null)
				Superview._subviews.Remove (this);
			Superview = null;
		}

		internal IEnumerable<NSView> AllSubviews ()
		{
			foreach (var v in _subviews.ToList ()) {
				yield return v;
				foreach (var s in v.AllSubviews ())
					yield return s;
			}
		}
	}

	public class NSControl : NSView
	{
		/// <summary>
		/// Nothing in this stub raises Activated, while in MonoMac it fires when the control sends
		/// its action.
		/// </summary>
		public event EventHandler Activated;
	}

	public class NSButton : NSControl
	{
	}

	public class NSColor : NSObject
	{
		NSColor (string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public static readonly NSColor White = new NSColor ("white");
	}

	public enum NSEventType
	{
		LeftMouseDown = 1,
		LeftMouseUp = 2,
		RightMouseDown = 3,
		RightMouseUp = 4,
		MouseMoved = 5,
		LeftMouseDragged = 6,
		RightMouseDragged = 7,
		KeyDown = 10,
		KeyUp = 11,
	}

	public class NSEvent : NSObject
	{
		public NSEvent (NSEventType type, PointF locationInWindow, int clickCount)
		{
			Type = type;
			LocationInWindow = locationInWindow;
			ClickCount = clickCount;
		}

		public NSEventType Type { get; private set; }

		public PointF LocationInWindow { get; private set; }

		public int ClickCount { get; private set; }

		public static PointF CurrentMouseLocation { get; set; }
	}

	public class NSMenu : NSObject
	{
		readonly List<NSMenuItem> _items = new List<NSMenuItem> ();

		public NSMenuItem [] ItemArray ()
		{
			return _items.ToArray ();
		}

		public void AddItem (NSMenuItem newItem)
		{
			_items.Add (newItem);
		}
	}

	public class NSMenuItem : NSObject
	{
		readonly EventHandler _handler;

		public NSMenuItem (string title, EventHandler handler)
		{
			Title = title;
			_handler = handler;
		}

		public NSMenuItem (string title, string action)
		{
			Title = title;
			Action = action == null ? null : new Selector (action);
		}

		public string Title { get; set; }

		public Selector Action { get; set; }

		public NSMenu Submenu { get; set; }

		public bool HasSubmenu { get { return Submenu != null; } }

		/// <summary>Chooses the item: its handler runs, or its action goes along the responder chain.</summary>
		internal bool Choose (NSApplication app)
		{
			if (_handler != null) {
				_handler (this, EventArgs.Empty);
				return true;
			}
			if (Action == null)
				return false;
			var window = app.MainWindow;
			var chain = new object [] { window, window == null ? null : window.WindowController, app, app.Delegate };
			return chain.Any (target => SelectorDispatch.Send (target, Action.Name, this));
		}
	}

	public class NSWorkspace : NSObject
	{
		public static readonly NSWorkspace SharedWorkspace = new NSWorkspace ();

		public static readonly NSString WillSleepNotification = new NSString ("NSWorkspaceWillSleepNotification");

		public static readonly NSString DidWakeNotification = new NSString ("NSWorkspaceDidWakeNotification");

		public readonly NSNotificationCenter NotificationCenter = new NSNotificationCenter ();

		/// <summary>Shows the files in the file manager: headless, it prints their paths.</summary>
		public void ActivateFileViewer (NSUrl [] fileURLs)
		{
			foreach (var url in fileURLs)
				Console.WriteLine ("[finder] " + url.Path);
		}
	}

	public delegate void NSSavePanelComplete (int result);

	public enum NSPanelButtonType
	{
		Cancel = 0,
		Ok = 1
	}

	public class NSSavePanel : NSObject
	{
		public NSUrl [] Urls { get; protected set; }

		public NSUrl Url { get { return Urls != null && Urls.Length > 0 ? Urls [0] : null; } }

		/// <summary>
		/// A save panel always answers Cancel and leaves Urls null, so Url is null. Only
		/// NSOpenPanel takes the host's choice.
		/// </summary>
		protected virtual int Answer ()
		{
			return (int)NSPanelButtonType.Cancel;
		}

		/// <summary>Completes on the main loop with what the host's last `choose` line gave, else Cancel.</summary>
		public void BeginSheet (NSWindow window, NSSavePanelComplete onComplete)
		{
			var result = Answer ();
			NSRunLoop.Main.Post (() => onComplete (result));
		}

		public int RunModal ()
		{
			return Answer ();
		}
	}

	public class NSOpenPanel : NSSavePanel
	{
		/// <summary>The paths the next open panel returns with Ok (the host's `choose` action).</summary>
		public static string [] NextChoice { get; set; }

		public bool CanChooseFiles { get; set; }

		public bool CanChooseDirectories { get; set; }

		public bool AllowsMultipleSelection { get; set; }

		protected override int Answer ()
		{
			var choice = NextChoice;
			NextChoice = null;
			if (choice == null || choice.Length == 0) {
				Urls = new NSUrl [0];
				return (int)NSPanelButtonType.Cancel;
			}
			Urls = choice.Select (p => NSUrl.FromFilename (p)).ToArray ();
			return (int)NSPanelButtonType.Ok;
		}
	}

	public class NSAlert : NSObject
	{
		public string MessageText { get; set; }

		public string InformativeText { get; set; }

		/// <summary>Headless: prints the alert and answers with its first button.</summary>
		public int RunModal ()
		{
			Console.WriteLine ("[alert] " + MessageText + (string.IsNullOrEmpty (InformativeText) ? "" : ": " + InformativeText));
			return 1000;
		}
	}

	public enum NSBitmapImageFileType
	{
		Tiff,
		Bmp,
		Gif,
		Jpeg,
		Png,
		Jpeg2000
	}

	public class NSImageRep : NSObject
	{
		protected byte [] Bytes;

		public static NSImageRep ImageRepFromFile (string filename)
		{
			return File.Exists (filename) ? new NSBitmapImageRep { Bytes = File.ReadAllBytes (filename) } : null;
		}
	}

	public class NSBitmapImageRep : NSImageRep
	{
		/// <summary>The file's own bytes: headless, images are not re-encoded.</summary>
		public NSData RepresentationUsingTypeProperties (NSBitmapImageFileType storageType, NSDictionary properties = null)
		{
			return NSData.FromArray (Bytes);
		}
	}
}
