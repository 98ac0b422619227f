/*
 * Drives the anti-theft intro page. It supplies an AntiTheftIntroInitialInfo built once in the
 * constructor, labels the intro button according to activation state, and decides where the button
 * leads.
 */
using MonoMac.Foundation;
using Util.Statistics;
using Util.Scripting.JavaScript;
using MacCleaner2.Resources;
using MacCleaner2.Jsvm.Windows;
using MacCleaner2.Jsvm.ViewModelSwitchers;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsAntiTheftIntroViewModel")]
	sealed class MCJsAntiTheftIntroViewModel : MCJsAntiTheftViewModel
	{
		#region Constructor

		public MCJsAntiTheftIntroViewModel(AntiTheftViewModelSwitcher switcher) : base(switcher, ViewModelType.AntiTheftIntro)
		{
			_initialInfo = new AntiTheftIntroInitialInfo();
		}

		#endregion

		#region Internal properties

		protected override object InitialInfo { get { return _initialInfo; } }

		#endregion

		#region Overrides

		protected override NSString GetIntroButtonLabel()
		{
			return (NSString)(IsAntiTheftActivated ? AntiTheftIntroResources.MainPage : AntiTheftIntroResources.AntiTheft);
		}

		protected override void PerformIntroSwitching()
		{
			// The registration window opens only when the user is logged off and online, with
			// SwitchToMainView passed to it. If the user is logged on, or logged off with no
			// connection, the page switches straight to the main view.
			if (!App.IsLoggedOn && AppStatisticsManager.Check_HasInternetConnection())
			{
				App.ShowRegistrationWindow(RegistrationWindowType.ActivateAntiTheft, RegistrationWindowState.SignUp, Switcher.SwitchToMainView);
			}
			else
			{
				Switcher.SwitchToMainView();
			}
		}

		#endregion

		#region Fields

		readonly AntiTheftIntroInitialInfo _initialInfo;

		#endregion
	}
}
