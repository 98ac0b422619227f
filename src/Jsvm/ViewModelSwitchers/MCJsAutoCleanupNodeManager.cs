using System;
using System.Threading.Tasks;
using McEngine;
using McModel.LiteModel;
using Util;
using Util.Diagnostics;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
    [JsClass("JsAutoCleanupNodeManager")]
    sealed class MCJsAutoCleanupNodeManager : MCJsNodeManager
    {        
        public MCJsAutoCleanupNodeManager(NodeManager manager, INodeManagerDelegate @delegate)
            : base(manager, @delegate)
        {
        }

        public McModel.LiteModel.AutoCleanupManager Manager
        {
            get
            {
                return (McModel.LiteModel.AutoCleanupManager)base.Manager;
            }
        }

        protected override async Task<NodeHolder[]> GetItemsAsyncImpl(JsDetailsType type)
        {
            McModel.LiteModel.AutoCleanupManager src = this.Manager;

            switch (type)
            {
            case JsDetailsType.FirstGrid:
                // The first grid holds cleaning items and the second holds performance items,
                // which are app updates.
                return await src.GetCleaningInfosAsync();

            case JsDetailsType.SecondGrid:
                return await src.GetPerformanceInfosAsync();

            default:
                GUILogger.Error(string.Format("Unsupported details type. Type: {0}.", type));
                return Util.EmptyArray<NodeHolder>.Value;
            }
        }

        protected override ItemInfo MakeItem(NodeHolder nodeHolder, JsDetailsType type)
        {
            switch (type)
            {
            case JsDetailsType.None:
                // With no grid given, the item type decides. App updates get version details and
                // everything else gets a plain ItemInfo.
                var futureType = nodeHolder as AppUpdateInfo;
                return futureType == null ? new ItemInfo(nodeHolder) : new OptimizationInfo(futureType);

            case JsDetailsType.FirstGrid:
                return new ItemInfo(nodeHolder);

            case JsDetailsType.SecondGrid:
                // The cast assumes that every item in the second grid is an AppUpdateInfo. Any
                // other node type throws InvalidCastException.
                return new OptimizationInfo((AppUpdateInfo)nodeHolder);

            default:
                return new ItemInfo(nodeHolder);
            }
        }

        protected override Task<bool> ToggleAllItemsCheckStateAsyncImpl(JsDetailsType type)
        {
            var src = this.Manager;

            switch (type)
            {
            case JsDetailsType.FirstGrid:
                return src.ToggleCleaningInfosCheckStateAsync();

            case JsDetailsType.SecondGrid:
                return src.TogglePerformanceInfosCheckStateAsync();

            default:
                // Types that are not listed fall back to the performance list, unlike
                // GetItemsAsyncImpl, which returns nothing for them.
                return src.TogglePerformanceInfosCheckStateAsync();
            }
        }

        protected override Task<bool> AreAllItemsCheckedAsyncImpl(JsDetailsType type)
        {
            var src = this.Manager;

            switch (type)
            {
            case JsDetailsType.FirstGrid:
                return src.AreAllCleaningInfosCheckedAsync();

            case JsDetailsType.SecondGrid:
                return src.AreAllPerformanceInfosCheckedAsync();

            default:
                return src.AreAllPerformanceInfosCheckedAsync();
            }
        }
    }
}
