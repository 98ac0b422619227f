/*
 * Update data for the page, built from a view model and that view model's own service.
 */
using System.Runtime.Serialization;

using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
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
