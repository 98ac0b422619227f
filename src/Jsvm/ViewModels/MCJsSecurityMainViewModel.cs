/*
 * Main security view model that returns one reused ViewModelUpdateInfo, refreshed only while the
 * view model is enabled.
 */
using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util.Scripting.JavaScript;
using Util;

namespace MacCleaner2.Jsvm.ViewModels {
	[JsClass("JsSecurityMainViewModel")]
	public class MCJsSecurityMainViewModel : MCJsSecurityViewModel {
		public MCJsSecurityMainViewModel(SecurityViewModelSwitcher switcher)
			: base(switcher, ViewModelType.SecurityMain) {
			
			_updateInfo = new ViewModelUpdateInfo(this);
		}
		
		protected override object GetUpdateInfo() {
			// When disabled, the previous values are returned unchanged.
			if(!IsEnabled) return _updateInfo;

			_updateInfo.Update();
			return _updateInfo;
		}
		
		private readonly ViewModelUpdateInfo _updateInfo;
	}
}
