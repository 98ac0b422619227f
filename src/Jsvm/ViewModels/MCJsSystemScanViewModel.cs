using System.Runtime.Serialization;

using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;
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

	/// <summary>
	/// A screen of the three-slider style: the issue counts, criticalities and progress of the scan.
	/// </summary>
	internal abstract class MCJsSystemScanScreenViewModel : MCJsAutoCleanupViewModel
	{
		private readonly SystemScanUpdateInfo _updateInfo;

		protected MCJsSystemScanScreenViewModel(AutoCleanupViewModelSwitcher switcher, ViewModelType type)
			: base(switcher, type)
		{
			_updateInfo = new SystemScanUpdateInfo(this);
		}

		protected override object GetUpdateInfo()
		{
			_updateInfo.Update();
			return _updateInfo;
		}
	}

	[JsClass("JsSystemStatus2ViewModel")]
	internal sealed class MCJsSystemStatus2ViewModel : MCJsSystemScanScreenViewModel
	{
		public MCJsSystemStatus2ViewModel(AutoCleanupViewModelSwitcher switcher)
			: base(switcher, ViewModelType.SystemStatus2)
		{
		}
	}

	[JsClass("JsSystemScanViewModel")]
	internal sealed class MCJsSystemScanViewModel : MCJsSystemScanScreenViewModel
	{
		public MCJsSystemScanViewModel(AutoCleanupViewModelSwitcher switcher)
			: base(switcher, ViewModelType.SystemScan)
		{
		}
	}

	[JsDataClass]
	[DataContract(Name = "SystemScanUpdateInfo")]
	internal sealed class SystemScanUpdateInfo : AutoCleanupUpdateInfo
	{
		public SystemScanUpdateInfo(MCJsAutoCleanupViewModel vm)
			: base(vm, vm.Service)
		{
		}
	}
}
