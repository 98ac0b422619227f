/*
 * Base for intro screens. The main button is always enabled and labelled Start Scan; a click
 * records a statistic, selects the app's default menu item and returns that selection's result as
 * an already completed task.
 */
using System.Threading.Tasks;

using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util;
using Util.Scripting.JavaScript;
using MacCleaner2.Resources;

namespace MacCleaner2.Jsvm.ViewModels {
	[JsClass("JsIntroViewModel")]
	internal abstract class MCJsIntroViewModel : MCJsViewModel {
		
		protected MCJsIntroViewModel(ViewModelSwitcher switcher, ViewModelType type)
			: base(switcher, type) {

			_updateInfo = new ViewModelUpdateInfo(this);
		}
		
		public override bool IsMainButtonEnabled {
			get {
				return true;
			}
		}
		
		public override string GetMainButtonLabel() {
			return SystemStatusResources.StartScan;
		}
		
		protected override Task<bool> PerformMainButtonActionAsync() {
			App.StatisticsHelper.OnButtonClicked("MainButtonScan");
			var result = App.SelectDefaultMenuItem();

			return Task.FromResult(result);
		}
		
		/// <summary>
		/// Refreshes the shared update info only while enabled; otherwise the same object is
		/// returned with its previous values.
		/// </summary>
		protected override object GetUpdateInfo() {
			if(!IsEnabled) return _updateInfo;

			_updateInfo.Update();
			return _updateInfo;
		}
		
		private readonly ViewModelUpdateInfo _updateInfo;
    }
}
