/*
 * Subclasses the Cocoa application object to customise the About panel and the Hide command. The
 * About panel gets a Version string built from the bundle's CFBundleVersion and a product config
 * number, and is opened through performSelector:withObject:. Once SetMainWindowController has been
 * called, Hide first asks the main window controller's JavaScript application for an exit prompt;
 * before that, Hide behaves as the default.
 */
using System;

using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.ObjCRuntime;

namespace MacCleaner2
{
	[Register ("MCApplication")]
	public class MCApplication : NSApplication
	{
		private MacCleaner2Application _app;
		private MainWindowController _mainWndController = null;
		
		public MCApplication (IntPtr handle) : base (handle)
		{
			_app = MacCleaner2Application.SharedApplication;
		}

		public MacCleaner2Application App 
		{
			get { return _app; }
		}
		
		[Export ("orderFrontStandardAboutPanel:")]
		public void OrderFrontStandardAboutPanelWithOptions (NSObject sender)
		{
			NSMutableDictionary options = new NSMutableDictionary ();

			string aboutConfigNumberStr = Util.Cyan.CyanProductInfo.ABSettings.AppConfigNumberStr;
			// With no config number the options dictionary stays empty, so the panel shows its
			// default version text.
			if (!string.IsNullOrEmpty (aboutConfigNumberStr)) {
				NSBundle mainBundle = NSBundle.MainBundle;
				NSString versionStr = mainBundle.InfoDictionary.ObjectForKey (new NSString ("CFBundleVersion")) as NSString;
				string buildEdition = string.Empty;
				if (versionStr != null) {
					buildEdition = versionStr.ToString ();
				}

				// For example, bundle version 2.1 and config number 7 give "2.1:7"; a missing
				// bundle version gives ":7".
				buildEdition += ":" + aboutConfigNumberStr;
				options.Add (new NSString ("Version"), new NSString (buildEdition));
			}

			Selector selector = new Selector ("orderFrontStandardAboutPanelWithOptions:");
			// The selector travels as the first argument of performSelector:withObject:, so the
			// options dictionary reaches the About panel method.
			Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr (Handle, selPerformSelectorWithObject_Handle, selector.Handle, options.Handle);
		}
		
		public void SetMainWindowController (MainWindowController mainWndController)
		{
			_mainWndController = mainWndController;
		}
		
		public override void Hide (NSObject sender)
		{
			if (_mainWndController == null) {
				base.Hide (sender);
			} else {
				HideAsync (sender);
			}
		}
		
		async void HideAsync (NSObject sender)
		{
			bool result = false;
			try {
				// An exception from the prompt is swallowed and leaves result false, so the
				// application then hides.
				result = await _mainWndController.JsApplication.AskForExitPopupAsync ("close");
			} catch (Exception){}
			// A true answer from the prompt leaves the application visible.
			if (!result) {
				HiddenAfterDelay (sender);
			}
		}

		public override void MiniaturizeAll (NSObject sender)
		{
            base.MiniaturizeAll (sender);
 		}
		
		#region Private members

		private void HiddenAfterDelay (NSObject sender)
		{
			base.Hide (sender);
		}

		static readonly IntPtr selPerformSelectorWithObject_Handle = Selector.GetHandle ("performSelector:withObject:");

		#endregion
	}
}
