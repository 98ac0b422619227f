/*
 * Extends the script-facing item record with an app update's current and available versions,
 * update size and last update time. All of these are filled once in the constructor and serialized
 * under camel-case names.
 */
using System.Runtime.Serialization;
using McEngine;
using McModel.LiteModel;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
    [JsDataClass]
    [DataContract(Name = "OptimizationInfo")]
    sealed class OptimizationInfo: ItemInfo
    {
        public OptimizationInfo(AppUpdateInfo info)
            : base(info)
        {
            // Versions are flattened to strings. The size is kept both as the raw number and as
            // the converter's display text.
            this.CurrentVersion = info.CurrentVersion.ToString();
            this.AvailableVersion = info.AvailableVersion.ToString();
            long updateSize = info.UpdateSize;
            this.UpdateSize = updateSize;
            this.UpdateSizeText = MeasurementUnitConverter.ConvertSizeToString(updateSize);

            System.DateTime? date = info.LastUpdateTime;
            // Without a last update time, both date fields stay at their defaults, 0 and null.
            if (date != null)
            {
                System.DateTime dateTime = date.Value;

                // Ticks give scripts a sortable number, while the text is month, day and two-digit
                // year joined by dots.
                this.LastUpdateDate = dateTime.Ticks;
                this.LastUpdateDateText = dateTime.ToString("MM.dd.yy");
            }
        }

        [DataMember(Name = "currentVersion")]
        public string CurrentVersion { get; private set; }

        [DataMember(Name = "availableVersion")]
        public string AvailableVersion { get; private set; }

        [DataMember(Name = "updateSize")]
        public long UpdateSize { get; private set; }

        [DataMember(Name = "updateSizeText")]
        public string UpdateSizeText { get; private set; }

        [DataMember(Name = "lastUpdateDate")]
        public long LastUpdateDate { get; private set; }

        [DataMember(Name = "lastUpdateDateText")]
        public string LastUpdateDateText { get; private set; }
    }
}
