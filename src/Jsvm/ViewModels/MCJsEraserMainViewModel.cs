/*
 * Builds the eraser's main view model and the data object it sends to the JavaScript side. The
 * view model owns one EraserMainUpdateInfo. On each update request, that object is refilled from
 * the service's EraserInfo and returned. While the view is disabled, the object is returned as it
 * stands. Unlike the other main views, this one also reports whether sizes are still being
 * calculated.
 */
using System.Runtime.Serialization;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;
using McModel.LiteModel;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsEraserMainViewModel")]
    internal sealed class MCJsEraserMainViewModel : MCJsEraserViewModel
    {
        private readonly EraserMainUpdateInfo _updateInfo;

        public MCJsEraserMainViewModel(EraserViewModelSwitcher switcher, EraserService service)
            : base(switcher, service, ViewModelType.EraserMain)
        {
            _updateInfo = new EraserMainUpdateInfo(this);
        }

        /// <summary>
        /// The main eraser view reports true here unconditionally.
        /// </summary>
        protected override bool CanChooseFiles => true;

        protected override object GetUpdateInfo()
        {
            // A disabled view returns the previous values unchanged; if no update has run yet, the
            // counts and sizes are zero, the texts are null and the flag is false.
            if (!IsEnabled)
                return _updateInfo;
            _updateInfo.Update();
            return _updateInfo;
        }
    }

    [JsDataClass]
    [DataContract(Name = "EraserMainUpdateInfo")]
    internal sealed class EraserMainUpdateInfo : NodeBasedViewModelUpdateInfo
    {
        private readonly EraserService _service;

        public EraserMainUpdateInfo(MCJsEraserMainViewModel vm)
            : base(vm)
        {
            // The service is captured once at construction, so updates always read that same
            // service's EraserInfo.
            _service = vm.Service;
        }

        public override void Update()
        {
            base.Update();
            var info = _service.EraserInfo;
            EraseCount = info.EraseCount;
            EraseSize = info.EraseSize;
            EraseSizeText = MeasurementUnitConverter.ConvertSizeToString(info.EraseSize, default(MeasurementSystem));
            CheckedSize = info.CheckedSize;
            CheckedSizeText = MeasurementUnitConverter.ConvertSizeToString(info.CheckedSize, default(MeasurementSystem));
            Criticality = info.Criticality;
            // The flag is copied with the sizes on each update, so the sizes and the flag come
            // from the same EraserInfo read.
            IsCalculatingSize = info.IsCalculatingSize;
        }

        [DataMember(Name = "eraseCount")]
        public int EraseCount { get; set; }

        [DataMember(Name = "eraseSize")]
        public long EraseSize { get; set; }

        [DataMember(Name = "eraseSizeText")]
        public string EraseSizeText { get; set; }

        [DataMember(Name = "checkedSize")]
        public long CheckedSize { get; set; }

        [DataMember(Name = "checkedSizeText")]
        public string CheckedSizeText { get; set; }

        [DataMember(Name = "criticality")]
        public double Criticality { get; set; }

        [DataMember(Name = "isCalculatingSize")]
        public bool IsCalculatingSize { get; set; }
    }
}
