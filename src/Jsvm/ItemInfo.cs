/*
 * Turns one scanned node into a flat record for the JavaScript side. Each value is read once from
 * the node and its info in the constructor, and the data contract names set the lower-camel-case
 * keys it is serialised under. Only HasChildren and IconPath stay writable after construction.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using McModel.LiteModel;
using McModel.NodeModel;
using McModel;
using Util;
using Util.Scripting.JavaScript;
using Util.Os.MacOS;

namespace MacCleaner2.Jsvm
{
    [DataContract(Name = "ItemInfo")]
    [KnownType(typeof(ViewModelSwitchers.OptimizationInfo))]
    [JsDataClass]
    class ItemInfo
    {
        /// <summary>
        /// Takes a snapshot, so later changes to the node are not reflected. IconPath starts as the
        /// item's own full path, and only a public setter can change it.
        /// </summary>
        public ItemInfo(NodeHolder node)
        {
            Check.ArgumentNotNull(node, "node");

            var info = node.Info;
            Id = node.Id;
            Name = info.Name;
            FullPath = info.FullPath;
            Size = info.Size;
            // Size holds the raw byte count for sorting and comparison, while SizeText holds the
            // unit-converted display string.
            SizeText = MeasurementUnitConverter.ConvertSizeToString(info.Size);
            NodeCheckState = EnumHelper.GetJsRepresentation(info.CheckState);
            HasChildren = node.HasChildrenCreated;
            IconPath = info.FullPath;

            // When no last-opened date exists, LastOpenedDate stays 0, LastOpenedDateText stays
            // null and DaysAgo stays 0, so the script side must not read 0 days as "opened today".
            if (info.LastOpenedDate != null)
            {
                var lastOpenedDate = (DateTime)info.LastOpenedDate;
                // Stored as DateTime ticks rather than a date string, so the script side gets a
                // plain sortable number.
                LastOpenedDate = lastOpenedDate.Ticks;
                LastOpenedDateText = info.LastOpenedDate.Value.ToString("MM.dd.yy");
                // TimeSpan.Days truncates, so a file opened 3 days and 20 hours ago gives 3. A
                // date in the future gives a negative span, which the clamp turns into 0.
                DaysAgo = Math.Max(0, (DateTime.Now - lastOpenedDate).Days);
            }
        }

        [DataMember(Name = "id")]
        public long Id
        {
            get;
            private set;
        }

        [DataMember(Name = "name")]
        public string Name
        {
            get;
            private set;
        }

        [DataMember(Name = "fullPath")]
        public string FullPath
        {
            get;
            private set;
        }

        [DataMember(Name = "size")]
        public long Size
        {
            get;
            private set;
        }

        [DataMember(Name = "sizeText")]
        public string SizeText
        {
            get;
            private set;
        }

        [DataMember(Name = "checkState")]
        public string NodeCheckState
        {
            get;
            private set;
        }

        [DataMember(Name = "hasChildren")]
        public bool HasChildren
        {
            get;
            set;
        }

        [DataMember(Name = "lastOpenedDate")]
        public long LastOpenedDate
        {
            get;
            private set;
        }

        [DataMember(Name = "lastOpenedDateText")]
        public string LastOpenedDateText
        {
            get;
            private set;
        }

        [DataMember(Name = "daysAgo")]
        public int DaysAgo
        {
            get;
            private set;
        }

        [DataMember(Name = "iconPath")]
        public string IconPath
        {
            get;
            set;
        }
    }
}
