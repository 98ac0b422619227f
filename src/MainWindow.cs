/*
 * Hosts a WebView that fills the window and loads a local page. The page path and the frame load
 * and resource load delegates come from a data delegate. Setting DataDelegate runs Init, which
 * uses the web view, so it has to come after DidAwakeFromNib has built that view. When full-window
 * mode is on, the content is stretched over the title strip, the standard buttons are moved into
 * the content view, and SendEvent reproduces title-bar dragging and double-click zoom. SendEvent
 * also logs clicks and key-ups and records statistics for input that produced no DOM event. Each
 * State change is written to an inter-process file, and minimizing first asks the page for
 * confirmation.
 */
using System;
using System.Drawing;
using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.WebKit;
using Util.Cyan;
using Util.Statistics;
using Util.MonoMac.AppKit;
using Util.MonoMac.WebKit;
using FileFinder;
using Util.IO;
using Util;
using Util.Diagnostics;

namespace MacCleaner2
{
    [Register("MainWindow")]
    public class MainWindow : CNWindow
    {
        #region Constants
        /// <summary>
        /// Defaults to true. It controls the borderless or textured styling, the content
        /// stretching, the button relocation and the title-bar emulation below.
        /// </summary>
        [ExternalField("EnableFullWindowWebView")]
        private static bool s_enableFullWindowWebView = true;
        #endregion

        #region Private constant fields
        /// <summary>
        /// Height of the top strip treated as a title bar. Window coordinates grow upward, so in a
        /// 605-high window a press counts when its Y is 580 or more.
        /// </summary>
        private const float c_titleHeight = 25f;
        /// <summary>
        /// Platforms whose PlatformInfo.Platform value is below this threshold get a borderless
        /// style in DidAwakeFromNib; the others get a textured background.
        /// </summary>
        private const ulong c_minTexturedPlatform = 2823545860128768UL;
        #endregion

        #region Private fields
        /// <summary>
        /// Position of the press inside the window. MouseDragged subtracts it from the screen
        /// cursor position so the same point stays under the cursor.
        /// </summary>
        private PointF _initialLocation = PointF.Empty;
        private string _pagePath;
        private IMainWindowDelegate _delegate;
        /// <summary>
        /// Hash string of the page file, set in Init; it stays unchanged if hashing throws.
        /// </summary>
        private string _md5Hash;
        private WebView _webView;
        /// <summary>
        /// True only while a press began inside the title strip, so drags and releases that started
        /// in the page never move or zoom the window.
        /// </summary>
        private bool _titleBarClicked;

        /// <summary>
        /// Static count of constructed instances; a second construction only logs an error.
        /// </summary>
        private static int _cnt_MainWindow = 0;

        private MainWindowStates _state;
        /// <summary>
        /// Environment.TickCount at the last left press, used to log how long the press lasted.
        /// </summary>
        private int _timeMouseClick;
        #endregion

        #region Constructors
        public MainWindow(nint handle) : base(handle)
        {
            if (_cnt_MainWindow++ > 0)
            {
                Log.Error("2x _cnt_MainWindow!!!!!!!!!!!!!");
            }

            // This assignment goes through the property, so it also rewrites the state file. The
            // coder constructor does not do this.
            State = MainWindowStates.None;
        }

        [Export("initWithCoder:")]
        public MainWindow(NSCoder coder) : base(coder)
        {
            if (_cnt_MainWindow++ > 0)
            {
                Log.Error("2x _cnt_MainWindow!!!!!!!!!!!!!");
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Cast of the base controller; this throws if the controller is of another type.
        /// </summary>
        public new MainWindowController WindowController { get { return (MainWindowController)base.WindowController; } }
        AppStatistics Get_StatisticsController()
        {
            var app = this.WindowController.MainApp;
            return app.StatisticsController;
        }
        public string PageHash { get { return _md5Hash; } }

        internal IMainWindowDelegate DataDelegate
        {
            get { return _delegate; }
            set
            {
                // Assigning the same delegate again is ignored, so Init and the page load run once
                // per distinct delegate.
                if (_delegate == value) return;

                _delegate = value;
                Init();
            }
        }

        public MainWindowStates State
        {
            get { return _state; }
            set
            {
                // Every assignment writes the file, including compound ones such as State |= flag
                // and assignments that do not change the value.
                _state = value;
                Save_TaldaNo_LastWindowStateFile(value);
            }
        }
        #endregion

        #region Public static methods
        /// <summary>
        /// Writes 9 bytes: the state cast to a byte, then 8 bytes of the window number in the
        /// machine's byte order. With EverActive and winNumber 42 on a little-endian machine this
        /// gives [state, 42, 0, 0, 0, 0, 0, 0, 0]. Without EverActive the number bytes are all
        /// zero.
        /// </summary>
        public static void Save_TaldaNo_LastWindowStateFile(MainWindowStates state)
        {
            ulong winNum = 0;

            if ((state & MainWindowStates.EverActive) != 0)
            {
                winNum = (ulong)MainWindowController.winNumber;
            }

            byte[] bytes = BitConverter.GetBytes(winNum);
            byte[] buf = new byte[1 + bytes.Length];
            buf[0] = (byte)state;

            Buffer.BlockCopy(bytes, 0, buf, 1, bytes.Length);
            Log.Info($"set file MAIN_WINDOW_STATE {state}");
            CyanApplication.Save_InterProcess_File("TaldaNoWS", null, buf);
        }

        static void TestF1()
        {
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Asks the page through the JS bridge about an exit popup for "minimize". Only a false
        /// answer performs the real base minimize; a true answer leaves the window where it is.
        /// </summary>
        async void AskForConfirmation(NSObject sender)
        {
            bool r = await WindowController.JsApplication.AskForExitPopupAsync("minimize");
            if (!r)
            {
                base.Miniaturize(sender);
            }
        }

        /// <summary>
        /// Every minimize request is routed through the confirmation. The method returns before the
        /// answer arrives.
        /// </summary>
        public override void Miniaturize(NSObject sender)
        {
            this.AskForConfirmation(sender);
        }

        public override bool CanBecomeKeyWindow { get { return true; } }

        public override bool CanBecomeMainWindow { get { return true; } }
        #endregion

        #region Overrides
        public override void DidAwakeFromNib()
        {
            base.DidAwakeFromNib();
            NSView view = this.ContentView;

            #region Full screen window title bar
            if (s_enableFullWindowWebView)
            {
                if ((ulong)PlatformInfo.Platform < c_minTexturedPlatform)
                {
                    StyleMask |= NSWindowStyle.Borderless;
                }
                else
                {
                    StyleMask |= NSWindowStyle.TexturedBackground;
                }

                BackgroundColor = NSColor.White;
                Title = String.Empty;

                // Giving the content view its superview's frame makes it cover the title area too.
                // HandleDidResize repeats this after each resize.
                view.Frame = view.Superview.Frame;
                DidResize += HandleDidResize;
            }
            #endregion

            #region Web view
            _webView = new WebView();
            _webView.Frame = view.Frame;
            _webView.AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
            _webView.DrawsBackground = true;
            // Scrolling and back/forward history are turned off, so the page works as a fixed app
            // surface rather than a browsable document.
            _webView.MainFrame.FrameView.AllowsScrolling = false;
            _webView.SetMaintainsBackForwardList(false);
            
            // Disable context menu
            if (!CyanApplication.SharedApplication.ShouldEnableWebKitDeveloperExtras)
            {
                // Returning null gives an empty context menu unless developer extras are enabled.
                _webView.UIGetContextMenuItems = (sender, forElement, defaultMenuItems) => null;
            }

            view.AddSubview(_webView);
            #endregion

            // The buttons are moved after the web view is added, so they end up above it in the
            // content view's subview order.
            if (s_enableFullWindowWebView)
            {
                PlaceTitleButtonsAboveOtherViews();
            }
        }

        /// <summary>
        /// Dispatch order: base dispatch first, so the page always receives the event, then logging
        /// and statistics, then title-bar emulation. Exceptions are logged and not rethrown.
        /// </summary>
        public override void SendEvent(NSEvent theEvent)
        {
            try
            {
                // Basic functions
                base.SendEvent(theEvent);

                #region Record click and key event
                // Mouse Down
                if (theEvent.Type == NSEventType.LeftMouseDown) {
                    _timeMouseClick = Environment.TickCount;

                    // Cleared on each press and read on release, to tell whether a DOM click was
                    // registered in between.
                    MainWindowWebFrameLoadDelegate._domClick = false;

                    Log.Info("-------------------------");
                    Log.Info("LeftMouseDown x:{0} y:{1}", theEvent.LocationInWindow.X, theEvent.LocationInWindow.Y);
                }
                // Mouse Up
                else if (theEvent.Type == NSEventType.LeftMouseUp)
                {
                    // Milliseconds between press and release, taken from Environment.TickCount.
                    int t = Environment.TickCount - _timeMouseClick;
                    Log.Info("LeftMouseUp   x:{0} y:{1}     {2}ns", theEvent.LocationInWindow.X, theEvent.LocationInWindow.Y, t);

                    if (!MainWindowWebFrameLoadDelegate._domClick)
                    {
                        var offset = DateTime.UtcNow - AppDelegate._timeDidBecomeActive;
                        // A missing DOM click is recorded only when activation happened more than
                        // 200 ms ago and _clickAfterDidBecomeActive is set. This method sets that
                        // flag after each release. At 150 ms the click is only logged.
                        if (offset.TotalMilliseconds > 200 && AppDelegate._clickAfterDidBecomeActive)
                        {
                            Log.Error("No DomClick for mouse up!!! DidBecomeActive {0}ms ago", offset.TotalMilliseconds);

                            long interval = (long)offset.TotalMilliseconds;
                            string intString = interval.ToString();

                            // Statistics
                            var statisticsController = Get_StatisticsController();
                            // The elapsed milliseconds go in under the LastClassName parameter,
                            // with the click coordinates as strings.
                            statisticsController.Append(EventKey.AppWindow,
                                                        EventParameter.Name.ToString(),
                                                        EventParameter.X, theEvent.LocationInWindow.X.ToString(),
                                                        EventParameter.Y, theEvent.LocationInWindow.Y.ToString(),
                                                        EventParameter.LastClassName, intString);
                        }
                        else
                        {
                            Log.Info("No DomClick for mouse up on make app active");
                        }
                    }
                    Log.Info("-------------------------");

                    AppDelegate._clickAfterDidBecomeActive = true;
                }
                else if (theEvent.Type == NSEventType.KeyUp)
                {
                    var statisticsController = Get_StatisticsController();

                    // Every key-up appends an entry carrying the current iframe id.
                    string iframeId = Jsvm.MCJsApplication.GetIFrameId();
                    statisticsController.Append(EventKey.AppWindow, EventParameter.Subject.ToString(), EventParameter.Type, iframeId);

                    // _domKey is used up here: it is cleared when a DOM key event was seen, and a
                    // missing one is recorded as NoDomClick.
                    if (!MainWindowWebFrameLoadDelegate._domKey)
                    {
                        Log.Error("No DomKey for key down!!!");
                        statisticsController.Append(EventKey.AppWindow, EventParameter.NoDomClick.ToString());
                    }
                    else
                    {
                        MainWindowWebFrameLoadDelegate._domKey = false;
                    }
                }
                #endregion

                #region Set can't move window true
                // Title-bar emulation is skipped while the window is in native full screen.
                if (s_enableFullWindowWebView && (StyleMask & NSWindowStyle.FullScreenWindow) == 0)
                {
                    switch (theEvent.Type)
                    {
                        case NSEventType.LeftMouseDown:
                            // If the mouse down was inside the title bar
                            if (theEvent.LocationInWindow.Y >= Frame.Height - c_titleHeight)
                            {
                                _titleBarClicked = true;
                                // Calling MouseDown directly stores the anchor point that
                                // MouseDragged uses.
                                MouseDown(theEvent);
                            } else {
                                _titleBarClicked = false;
                                // Presses below the strip clear the flag and leave SendEvent; the
                                // page has already received them through base.SendEvent.
                                return;
                            }

                            break;
                        case NSEventType.LeftMouseDragged:
                            if (_titleBarClicked)
                            {
                                MouseDragged(theEvent);
                            }

                            break;
                        case NSEventType.LeftMouseUp:
                            if (_titleBarClicked)
                            {
                                MouseUp(theEvent);
                            }

                            break;
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);

            _initialLocation = theEvent.LocationInWindow;
        }

        public override void MouseDragged(NSEvent theEvent)
        {
            base.MouseDragged(theEvent);
            
            if (!s_enableFullWindowWebView)
            {
                return;
            }

            // Screen cursor minus the in-window offset gives the new origin. A cursor at (500,
            // 700) after a press at (120, 590) moves the origin to (380, 110).
            var currLocation = NSEvent.CurrentMouseLocation;
            PointF newOrigin = PointF.Empty;
            newOrigin.X = currLocation.X - _initialLocation.X;
            newOrigin.Y = currLocation.Y - _initialLocation.Y;
            this.SetFrameOrigin(newOrigin);
        }

        public override void MouseUp(NSEvent theEvent)
        {
            base.MouseUp(theEvent);
            
            // A double click that began in the strip zooms the window, as a standard title bar
            // does.
            if (theEvent.ClickCount == 2)
            {
                this.Zoom(this);
            }
        }

        #endregion

        #region Private methods
        void Init()
        {
            // The window is marked EverActive only if the app is active when the delegate is set;
            // the |= also writes the state file.
            if (NSApplication.SharedApplication.Active)
                State |= MainWindowStates.EverActive;

            // In full-window mode the title stays empty.
            if (!s_enableFullWindowWebView)
                Title = _delegate.GetWindowName(this);

            // The delegates are attached before the request is made, so they receive the load
            // callbacks.
            _webView.FrameLoadDelegate = _delegate.GetWebFrameLoadDelegate(this);
            _webView.ResourceLoadDelegate = _delegate.GetWebResourceLoadDelegate(this);

            _pagePath = _delegate.GetPath(this);

            // A hashing failure is logged and does not stop the page load.
            try
            {
                FileObjectInfo fileObjinfo = new FileObjectInfo(_pagePath);
                _md5Hash = fileObjinfo.GetHashString();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            // Builds a file URL, with isDir false, from the delegate's path.
            var nsUrl = new NSUrl(_pagePath, false);

            _webView.MainFrame.LoadRequest(new NSUrlRequest(nsUrl));
        }

        void PlaceTitleButtonsAboveOtherViews()
        {
            NSView view = this.ContentView;
            // Each button that StandardWindowButton returns as null is logged and skipped.
            NSWindowButton[] btnArr = {NSWindowButton.CloseButton, NSWindowButton.MiniaturizeButton, NSWindowButton.ZoomButton};
            foreach (var btn in btnArr)
            {
                NSButton button = StandardWindowButton(btn);
                if (button == null)
                {
                    Log.Error("The standard window button: {0} is NULL.", btn.ToString());
                    continue;
                }

                // The button is retained across RemoveFromSuperview so it is not freed while it
                // has no superview. It is released once the content view holds it.
                button = (NSButton)button.DangerousRetain();
                button.RemoveFromSuperview();

                view.AddSubview(button);
                button.DangerousRelease();
            }
        }

        private void HandleDidResize(object sender, EventArgs e)
        {
            NSView view = this.ContentView;

            // Re-stretches the content view over the whole frame after each resize.
            view.Frame = view.Superview.Frame;
        }
        #endregion
    }
}
