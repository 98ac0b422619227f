/*
 * Holds a snapshot of extension scan totals that is serialized for the JavaScript main view under
 * the camel-case DataMember names. Update first refreshes the base fields, then copies counts,
 * sizes and criticality from the service's ExtensionsInfo and formats both sizes as text.
 */
using System.Runtime.Serialization;
using McModel.LiteModel;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels {
	[JsDataClass(null)]
	[DataContract(Name = "ExtensionManagerMainUpdateInfo")]
	internal sealed class ExtensionManagerMainUpdateInfo : NodeBasedViewModelUpdateInfo {
		/// <summary>
		/// Captured once from the view model, so each Update reads the current ExtensionsInfo of
		/// that same service.
		/// </summary>
		private readonly ExtensionCleanupService _service;
		
		public ExtensionManagerMainUpdateInfo(MCJsExtensionManagerMainViewModel vm) : base(vm) {
			_service = vm.Service;
		}

		public override void Update() {
			base.Update();

			var ei = _service.ExtensionsInfo;

			TotalCount = ei.TotalCount;
			TotalSize = ei.TotalSize;
			// Uses the converter's default format, whereas the menu label passes
			// MeasurementSystem.SI explicitly.
			TotalSizeText = Util.MeasurementUnitConverter.ConvertSizeToString(ei.TotalSize);
			CheckedCount = ei.CheckedCount;
			CheckedSize = ei.CheckedSize;
			CheckedSizeText = Util.MeasurementUnitConverter.ConvertSizeToString(ei.CheckedSize);
			Criticality = ei.Criticality;
		}
		
		[DataMember(Name = "totalCount")]
		public int TotalCount {
			// Private setters: these properties change only when Update runs.
			get;
			private set;
		}

		[DataMember(Name = "totalSize")]
		public long TotalSize {
			get;
			private set;
		}
				
		[DataMember(Name = "totalSizeText")]
		public string TotalSizeText {
			get;
			private set;
		}
				
		[DataMember(Name = "checkedCount")]
		public int CheckedCount {
			get;
			private set;
		}
		
		[DataMember(Name = "checkedSize")]
		public long CheckedSize {
			get;
			private set;
		}

		[DataMember(Name = "checkedSizeText")]
		public string CheckedSizeText {
			get;
			private set;
		}
		
		[DataMember(Name = "criticality")]
		public double Criticality {
			get;
			private set;
		}
	}
}
