using MacCleaner2.Resources;
using McModel.LiteModel;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
	/// <summary>
	/// The System Scan of the three-slider style, the default tool of that style.
	/// </summary>
	internal sealed class SystemScanViewModelSwitcher : SystemScanScreenViewModelSwitcher
	{
		public SystemScanViewModelSwitcher(MCJsApplication app, AutoCleanupService service)
			: base(app, MenuItemId.SystemScan, service, ViewModelType.SystemScanIntro, ViewModelType.SystemScan,
				MenuItemResources.SystemScanLabel, MenuItemResources.SystemScanMenuImage)
		{
		}
	}
}
