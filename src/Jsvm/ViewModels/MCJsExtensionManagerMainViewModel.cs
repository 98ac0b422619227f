/*
 * Main extension-manager view model that hands the JavaScript view a single, reused
 * ExtensionManagerMainUpdateInfo, refreshed on each request while enabled.
 */
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;
using Util;
using McModel.LiteModel;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels {
	[JsClass("JsExtensionManagerMainViewModel")]
	internal sealed class MCJsExtensionManagerMainViewModel : MCJsExtensionManagerViewModel {
		public MCJsExtensionManagerMainViewModel(ExtensionManagerViewModelSwitcher switcher)
			: base(switcher, Ensure.ArgumentNotNull(switcher, "switcher").Service, ViewModelType.ExtensionManagerMain) {
			
			_updateInfo = new ExtensionManagerMainUpdateInfo(this);
		}
		
		protected override object GetUpdateInfo() {
			// While disabled, the last snapshot is returned unchanged, without a refresh.
			if(!IsEnabled) return _updateInfo;

			_updateInfo.Update();
			return _updateInfo;
		}
		
		private readonly ExtensionManagerMainUpdateInfo _updateInfo;
	}
}
