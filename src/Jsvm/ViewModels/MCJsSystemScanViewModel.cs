/*
 * Main System Scan view model; it only fixes its type to SystemScan and names its page-facing
 * class.
 */
using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsSystemScanViewModel")]
	internal sealed class MCJsSystemScanViewModel : MCJsSystemScanScreenViewModel
	{
		public MCJsSystemScanViewModel(AutoCleanupViewModelSwitcher switcher)
			: base(switcher, ViewModelType.SystemScan)
		{
		}
	}
}
