/*
 * Builds the application updater's main view model and the data object it sends to the JavaScript
 * side. The view model owns a single ApplicationUpdaterMainUpdateInfo. On each update request that
 * object is refreshed from the service's UpdateInfo and returned. While the view is disabled, the
 * same object is returned without a refresh. Serialized member names come from the DataMember
 * attributes.
 */
using System.Runtime.Serialization;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;
using McModel.LiteModel;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsApplicationUpdaterMainViewModel")]
    internal sealed class MCJsApplicationUpdaterMainViewModel : MCJsApplicationUpdaterViewModel
    {
        private readonly ApplicationUpdaterMainUpdateInfo _updateInfo;

        public MCJsApplicationUpdaterMainViewModel(ApplicationUpdaterViewModelSwitcher switcher)
            : base(switcher, Ensure.ArgumentNotNull(switcher, nameof(switcher)).Service, ViewModelType.UpdaterMain)
        {
            _updateInfo = new ApplicationUpdaterMainUpdateInfo(this);
        }

        protected override object GetUpdateInfo()
        {
            // A disabled view returns the previous values unchanged; if no update has run yet, the
            // counts and size are zero and the text is null.
            if (!IsEnabled)
                return _updateInfo;
            _updateInfo.Update();
            return _updateInfo;
        }
    }

    [JsDataClass]
    [DataContract(Name = "ApplicationUpdaterMainUpdateInfo")]
    internal sealed class ApplicationUpdaterMainUpdateInfo : NodeBasedViewModelUpdateInfo
    {
        private readonly ApplicationUpdaterService _service;

        public ApplicationUpdaterMainUpdateInfo(MCJsApplicationUpdaterMainViewModel vm)
            : base(vm)
        {
            // The service is captured once, so every later update reads the service this view
            // model was built with.
            _service = vm.Service;
        }

        public override void Update()
        {
            // The base fields are refreshed first, and then the updater counts, size and
            // criticality are copied from the service.
            base.Update();
            var info = _service.UpdateInfo;
            TotalOutOfDateAppCount = info.OutOfDateAppCount;
            TotalUpdateSize = info.TotalUpdateSize;
            // Uses the converter overload that takes no measurement system, unlike the other main
            // views.
            TotalUpdateSizeText = MeasurementUnitConverter.ConvertSizeToString(info.TotalUpdateSize);
            TotalUpToDateAppCount = info.UpToDateAppCount;
            CheckedOutOfDateAppCount = info.CheckedAppCount;
            Criticality = info.Criticality;
        }

        [DataMember(Name = "totalOutOfDateAppCount")]
        public int TotalOutOfDateAppCount { get; private set; }

        [DataMember(Name = "totalUpdateSize")]
        public long TotalUpdateSize { get; private set; }

        [DataMember(Name = "totalUpdateSizeText")]
        public string TotalUpdateSizeText { get; private set; }

        [DataMember(Name = "checkedOutOfDateAppCount")]
        public int CheckedOutOfDateAppCount { get; private set; }

        [DataMember(Name = "totalUpToDateAppCount")]
        public int TotalUpToDateAppCount { get; private set; }

        [DataMember(Name = "criticality")]
        public double Criticality { get; private set; }
    }
}
