/*
 * Main uninstaller view model and the payload it hands to the JavaScript side. The view model owns
 * one UninstallerMainUpdateInfo for its lifetime. When enabled, it refreshes that payload from the
 * service's aggregate model before returning it; when disabled, it returns the last values
 * unchanged. The DataMember names are the serialized keys. Each size is sent both as the raw long
 * value and as text from ConvertSizeToString with the default measurement system.
 */
using System.Runtime.Serialization;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util;
using Util.Scripting.JavaScript;
using McModel.LiteModel;
using static Util.MeasurementUnitConverter;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsUninstallerMainViewModel")]
    internal sealed class MCJsUninstallerMainViewModel : MCJsUninstallerViewModel
    {
        #region Fields

        private readonly UninstallerMainUpdateInfo _updateInfo;

        #endregion

        #region Constructors

        public MCJsUninstallerMainViewModel(UninstallerViewModelSwitcher switcher)
            : base(switcher, Ensure.ArgumentNotNull(switcher, nameof(switcher)).Service, ViewModelType.UninstallerMain)
        {
            // Built after the base constructor has run, because the update info reads vm.Service
            // in its own constructor.
            _updateInfo = new UninstallerMainUpdateInfo(this);
        }

        #endregion

        #region Overridden methods

        protected override object GetUpdateInfo()
        {
            // A disabled view model skips Update, so the JS side receives the previous snapshot,
            // or initial defaults if Update never ran.
            if (!IsEnabled) return _updateInfo;

            _updateInfo.Update();

            return _updateInfo;
        }

        #endregion
    }

    [DataContract(Name = "UninstallerMainUpdateInfo")]
    [JsDataClass]
    internal sealed class UninstallerMainUpdateInfo : NodeBasedViewModelUpdateInfo
    {
        #region Fields

        /// <summary>
        /// Taken from the view model once, at construction.
        /// </summary>
        private readonly UninstallerService _service;

        #endregion

        #region Constructors

        public UninstallerMainUpdateInfo(MCJsUninstallerMainViewModel vm) : base(vm)
        {
            _service = vm.Service;
        }

        #endregion

        #region Properties

        [DataMember(Name = "appCount")]
        public int AppCount { get; private set; }

        [DataMember(Name = "totalAppSize")]
        public long TotalAppSize { get; private set; }

        [DataMember(Name = "totalAppSizeText")]
        public string TotalAppSizeText { get; private set; }

        [DataMember(Name = "checkedAppCount")]
        public int CheckedAppCount { get; private set; }

        [DataMember(Name = "checkedAppSize")]
        public long CheckedAppSize { get; private set; }

        [DataMember(Name = "checkedAppSizeText")]
        public string CheckedAppSizeText { get; private set; }

        [DataMember(Name = "totalLeftoverSize")]
        public long TotalLeftoverSize { get; private set; }

        [DataMember(Name = "checkedLeftoverSize")]
        public long CheckedLeftoverSize { get; private set; }

        [DataMember(Name = "checkedLeftoverSizeText")]
        public string CheckedLeftoverSizeText { get; private set; }

        [DataMember(Name = "totalLeftoverSizeText")]
        public string TotalLeftoverSizeText { get; private set; }

        /// <summary>
        /// Copied as a raw double with no text form, unlike the size fields.
        /// </summary>
        [DataMember(Name = "totalLeftoverCriticality")]
        public double TotalLeftoverCriticality { get; private set; }

        [DataMember(Name = "totalCheckedSize")]
        public long TotalCheckedSize { get; private set; }

        [DataMember(Name = "totalCheckedSizeText")]
        public string TotalCheckedSizeText { get; private set; }


        [DataMember(Name = "checkedLeftoverCount")]
        public int CheckedLeftoverCount { get; private set; }

        [DataMember(Name = "totalLeftoverCount")]
        public int TotalLeftoverCount { get; private set; }

        [DataMember(Name = "totalCheckedCount")]
        public int TotalCheckedCount { get; private set; }

        #endregion

        #region Public methods

        public override void Update()
        {
            // Base fields are refreshed first so the whole payload reflects the same moment.
            base.Update();

            // AggregateInfo is read once, so every field below comes from the same model object.
            UninstallerModel model = _service.AggregateInfo;

            AppCount          = model.AppCount;
            TotalAppSize      = model.TotalAppSize;
            TotalAppSizeText  = ConvertSizeToString(model.TotalAppSize, MeasurementSystem.Default);
            CheckedAppCount   = model.CheckedAppCount;
            CheckedAppSize    = model.CheckedAppSize;
            CheckedAppSizeText= ConvertSizeToString(model.CheckedAppSize, MeasurementSystem.Default);

            TotalLeftoverCount      = model.TotalLeftoverCount;
            TotalLeftoverSize       = model.TotalLeftoverSize;
            TotalLeftoverSizeText   = ConvertSizeToString(model.TotalLeftoverSize, MeasurementSystem.Default);
            CheckedLeftoverCount    = model.CheckedLeftoverCount;
            CheckedLeftoverSize     = model.CheckedLeftoverSize;
            CheckedLeftoverSizeText = ConvertSizeToString(model.CheckedLeftoverSize, MeasurementSystem.Default);

            TotalLeftoverCriticality = model.TotalLeftoverCriticality;

            TotalCheckedCount       = model.TotalCheckedCount;
            // Read once into a local so the raw size and its text cannot come from two different
            // reads.
            long size               = model.TotalCheckedSize;
            TotalCheckedSize        = size;
            TotalCheckedSizeText    = ConvertSizeToString(size, MeasurementSystem.Default);
        }

        #endregion
    }
}
