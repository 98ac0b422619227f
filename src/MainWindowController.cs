using System.IO;

using MacCleaner2.Jsvm;
using MonoMac.AppKit;

namespace MacCleaner2
{
    /// <summary>
    /// Loads the main window, makes the page's application and environment objects, and hands the
    /// window the page to load.
    /// </summary>
    public class MainWindowController : NSWindowController, IMainWindowDelegate
    {
        /// <summary>The main window's number, which the tray agent reads from the state file.</summary>
        public static long winNumber;

        private readonly MacCleaner2Application _app;
        private readonly MCJsApplication _jsApplication;
        private readonly MCJsEnvironment _jsEnvironment;
        private MainWindowWebFrameLoadDelegate _webFrameLoadDelegate;

        public MainWindowController() : base("MainWindow")
        {
            _app = MacCleaner2Application.SharedApplication;
            _jsApplication = new MCJsApplication(_app);
            _jsEnvironment = new MCJsEnvironment(_jsApplication);
            winNumber = Window.WindowNumber;

            var application = NSApplication.SharedApplication as MCApplication;
            if (application != null)
                application.SetMainWindowController(this);

            // Setting the delegate loads the page.
            Window.DataDelegate = this;
        }

        public new MainWindow Window
        {
            get { return (MainWindow)base.Window; }
        }

        public MCJsApplication JsApplication
        {
            get { return _jsApplication; }
        }

        public MacCleaner2Application MainApp
        {
            get { return _app; }
        }

        public string GetWindowName(MainWindow window)
        {
            return _app.Name;
        }

        public string GetPath(MainWindow window)
        {
            return Path.Combine(_app.GetHtmlGuiPath(), "index.html");
        }

        public MainWindowWebFrameLoadDelegate GetWebFrameLoadDelegate(MainWindow window)
        {
            return _webFrameLoadDelegate ?? (_webFrameLoadDelegate = new MainWindowWebFrameLoadDelegate(_app, _jsEnvironment));
        }

        public MainWindowWebResourceLoadDelegate GetWebResourceLoadDelegate(MainWindow window)
        {
            return new MainWindowWebResourceLoadDelegate();
        }
    }

    /// <summary>
    /// The main window's state, shared with the tray agent as one byte of the state file; the values
    /// must stay as they are.
    /// </summary>
    [System.Flags]
    public enum MainWindowStates : byte
    {
        None = 0,
        Active = 1,
        EverActive = 2
    }
}
