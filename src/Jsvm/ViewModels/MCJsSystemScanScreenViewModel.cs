using MacCleaner2.Jsvm.ViewModelSwitchers;

namespace MacCleaner2.Jsvm.ViewModels
{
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
}
