/*
 * Main System Status view model of the three-slider style, fixed to SystemStatus2, using the
 * shared scan-screen update info.
 */
using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsSystemStatus2ViewModel")]
	internal sealed class MCJsSystemStatus2ViewModel : MCJsSystemScanScreenViewModel
	{
		public MCJsSystemStatus2ViewModel(AutoCleanupViewModelSwitcher switcher)
			: base(switcher, ViewModelType.SystemStatus2)
		{
		}
	}
}
