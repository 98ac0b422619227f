/*
 * Common base for the two anti-theft view models. It creates the right subclass from a
 * ViewModelType, exposes the switcher under its anti-theft type, and answers the JavaScript
 * isAntiTheftActivated query from the shared application.
 */
using System;
using MonoMac.Foundation;
using Util.Scripting.JavaScript;
using MacCleaner2.Jsvm.ViewModelSwitchers;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsAntiTheftViewModel")]
	public abstract class MCJsAntiTheftViewModel : MCJsViewModel
	{
		#region Override

		protected MCJsAntiTheftViewModel(AntiTheftViewModelSwitcher switcher, ViewModelType type) : base(switcher, type) { }

		#endregion

		#region Initialize

		public static MCJsAntiTheftViewModel Create(AntiTheftViewModelSwitcher switcher, ViewModelType type)
		{
			switch (type)
			{
				case ViewModelType.AntiTheftMain:
					return new MCJsAntiTheftMainViewModel(switcher);
				case ViewModelType.AntiTheftIntro:
					return new MCJsAntiTheftIntroViewModel(switcher);
			}

			// Any type other than AntiTheftMain or AntiTheftIntro ends here, so passing a
			// non-anti-theft type throws, with that type named in the message.
			throw new ArgumentException("Invalid view model type: " + type);
		}

		#endregion

		#region Internal properties

		public new AntiTheftViewModelSwitcher Switcher
		{
			get { return (AntiTheftViewModelSwitcher)base.Switcher; }
		}

		public bool IsAntiTheftActivated
		{
			// The value is read fresh on every call rather than cached, so it follows the
			// application's current state.
			get { Boolean result = MacCleaner2Application.SharedApplication.IsAntiTheftActivated; return result; }
		}

		#endregion

		#region Internal JS API

		[JsMethod("isAntiTheftActivated", ReturnType = typeof(bool))]
		NSNumber Js_IsAntiTheftActivated()
		{
			return NSNumber.FromBoolean(IsAntiTheftActivated);
		}

		#endregion
	}
}
