/*
 * Builds the large-and-old-files main view model and the data object it sends to the JavaScript
 * side. The view model owns one LargeAndOldMainUpdateInfo. On each update request, that object is
 * refilled from the service's LargeFileCleanerInfo and returned. While the view is disabled, the
 * object is returned as it stands.
 */
using System.Runtime.Serialization;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;
using McModel.LiteModel;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsLargeAndOldMainViewModel")]
    internal sealed class MCJsLargeAndOldMainViewModel : MCJsLargeAndOldViewModel
    {
        private readonly LargeAndOldMainUpdateInfo _updateInfo;

        public MCJsLargeAndOldMainViewModel(LargeAndOldViewModelSwitcher switcher, LargeFileCleanerService service)
            : base(switcher, service, ViewModelType.LargeAndOldMain)
        {
            _updateInfo = new LargeAndOldMainUpdateInfo(this);
        }

        protected override object GetUpdateInfo()
        {
            // A disabled view returns the previous values unchanged; if no update has run yet, the
            // counts and sizes are zero and the texts are null.
            if (!IsEnabled)
                return _updateInfo;
            _updateInfo.Update();
            return _updateInfo;
        }
    }

    [JsDataClass]
    [DataContract(Name = "LargeAndOldMainUpdateInfo")]
    internal sealed class LargeAndOldMainUpdateInfo : NodeBasedViewModelUpdateInfo
    {
        private readonly LargeFileCleanerService _service;

        public LargeAndOldMainUpdateInfo(MCJsLargeAndOldMainViewModel vm)
            : base(vm)
        {
            // The service is captured once at construction, so updates always read that same
            // service.
            _service = vm.Service;
        }

        public override void Update()
        {
            base.Update();
            var info = _service.LargeFileCleanerInfo;
            // FileCount and FileSize carry TotalCount and TotalSize, the same totals the switcher
            // uses for its menu label and its rescan check.
            FileCount = info.TotalCount;
            FileSize = info.TotalSize;
            FileSizeText = MeasurementUnitConverter.ConvertSizeToString(info.TotalSize, default(MeasurementSystem));
            CheckedSize = info.CheckedSize;
            CheckedSizeText = MeasurementUnitConverter.ConvertSizeToString(info.CheckedSize, default(MeasurementSystem));
            Criticality = info.Criticality;
        }

        [DataMember(Name = "fileCount")]
        public int FileCount { get; set; }

        [DataMember(Name = "fileSize")]
        public long FileSize { get; set; }

        [DataMember(Name = "fileSizeText")]
        public string FileSizeText { get; set; }

        [DataMember(Name = "checkedSize")]
        public long CheckedSize { get; set; }

        [DataMember(Name = "checkedSizeText")]
        public string CheckedSizeText { get; set; }

        [DataMember(Name = "criticality")]
        public double Criticality { get; set; }
    }
}
