/*
 * Base update info for node-based view models that adds the current service operation, as text, to
 * the fields the base class serializes.
 */
using System.Runtime.Serialization;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels {
	[JsDataClass(null)]
	[DataContract(Name = "NodeBasedViewModelUpdateInfo")]
	internal abstract class NodeBasedViewModelUpdateInfo : ServiceBasedViewModelUpdateInfo {
		protected NodeBasedViewModelUpdateInfo(MCJsNodeBasedViewModel vm)
			: base(vm) {
		}
		
		protected new MCJsNodeBasedViewModel ViewModel {
			get {
				return (MCJsNodeBasedViewModel)base.ViewModel;
			}
		}
		
		public override void Update() {
			base.Update();
			// The base fields are refreshed first. The operation is stored as its enum name, such
			// as "Clean", under "serviceOperation".
			CurrentServiceOperation = ViewModel.GetServiceOperation().ToString();
		}
			
		[DataMember(Name = "serviceOperation")]
		public string CurrentServiceOperation {
			get;
			private set;
		}
	}
}
