using MacCleaner2.Resources;
using McModel.LiteModel;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
	/// <summary>
	/// System Status in the three-slider style.
	/// </summary>
	internal sealed class SystemStatus2ViewModelSwitcher : SystemScanScreenViewModelSwitcher
	{
		/// <summary>The one instance, which the page can reach by its view model id.</summary>
		internal static SystemStatus2ViewModelSwitcher _instance;

		public SystemStatus2ViewModelSwitcher(MCJsApplication app, AutoCleanupService service)
			: base(app, MenuItemId.SystemStatus2, service, ViewModelType.SystemStatus2Intro, ViewModelType.SystemStatus2,
				MenuItemResources.SystemStatusLabel, MenuItemResources.SystemStatusMenuImage)
		{
			_instance = this;
		}
	}
}
