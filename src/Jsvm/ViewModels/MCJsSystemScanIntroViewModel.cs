/*
 * Intro view model of the System Scan screen, known to the page by its Js class name, with its
 * type fixed to SystemScanIntro.
 */
using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	/// <summary>
	/// Intro of the System Scan.
	/// </summary>
	[JsClass("JsSystemScanIntroViewModel")]
	internal sealed class MCJsSystemScanIntroViewModel : MCJsIntroViewModel
	{
		public MCJsSystemScanIntroViewModel(AutoCleanupViewModelSwitcher switcher)
			: base(switcher, ViewModelType.SystemScanIntro)
		{
		}
	}
}
