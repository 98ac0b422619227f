using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	/// <summary>
	/// Intro of System Status in the three-slider style.
	/// </summary>
	[JsClass("JsSystemStatus2IntroViewModel")]
	internal sealed class MCJsSystemStatus2IntroViewModel : MCJsIntroViewModel
	{
		public MCJsSystemStatus2IntroViewModel(AutoCleanupViewModelSwitcher switcher)
			: base(switcher, ViewModelType.SystemStatus2Intro)
		{
		}
	}
}
