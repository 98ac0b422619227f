/*
 * Builds the duplicate finder's main view model and the data object it sends to the JavaScript
 * side. The view model owns one DuplicateFinderMainUpdateInfo. On each update request, that object
 * is refilled from the service's duplicate info and returned. While the view is disabled, the
 * object is returned as it stands. Serialized member names come from the DataMember attributes.
 */
using System.Runtime.Serialization;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;
using McModel.LiteModel;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsDuplicateFinderMainViewModel")]
    internal sealed class MCJsDuplicateFinderMainViewModel : MCJsDuplicateFinderViewModel
    {
        private readonly DuplicateFinderMainUpdateInfo _updateInfo;

        public MCJsDuplicateFinderMainViewModel(
            DuplicateFinderViewModelSwitcher switcher,
            DuplicateFinderService service)
            : base(switcher, service, ViewModelType.DuplicateFinderMain)
        {
            _updateInfo = new DuplicateFinderMainUpdateInfo(this);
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
    [DataContract(Name = "DuplicateFinderMainUpdateInfo")]
    internal sealed class DuplicateFinderMainUpdateInfo : NodeBasedViewModelUpdateInfo
    {
        private readonly DuplicateFinderService _service;

        public DuplicateFinderMainUpdateInfo(MCJsDuplicateFinderMainViewModel vm)
            : base(vm)
        {
            // The service is captured once at construction, so updates always query that same
            // service.
            _service = vm.Service;
        }

        public override void Update()
        {
            base.Update();
            // GetDuplicateInfo is called once per update, and every field below is filled from
            // that one returned object.
            var info = _service.GetDuplicateInfo();
            DuplicateCount = info.DuplicatesCount;
            DuplicateSize = info.DuplicateSize;
            // Both size texts use default(MeasurementSystem), the enum's zero value, as the unit
            // system.
            DuplicateSizeText = MeasurementUnitConverter.ConvertSizeToString(info.DuplicateSize, default(MeasurementSystem));
            CheckedSize = info.CheckedSize;
            CheckedSizeText = MeasurementUnitConverter.ConvertSizeToString(info.CheckedSize, default(MeasurementSystem));
            Criticality = info.Criticality;
        }

        [DataMember(Name = "duplicateCount")]
        public int DuplicateCount { get; set; }

        [DataMember(Name = "duplicateSize")]
        public long DuplicateSize { get; set; }

        [DataMember(Name = "duplicateSizeText")]
        public string DuplicateSizeText { get; set; }

        [DataMember(Name = "checkedSize")]
        public long CheckedSize { get; set; }

        [DataMember(Name = "checkedSizeText")]
        public string CheckedSizeText { get; set; }

        [DataMember(Name = "criticality")]
        public double Criticality { get; set; }
    }
}
