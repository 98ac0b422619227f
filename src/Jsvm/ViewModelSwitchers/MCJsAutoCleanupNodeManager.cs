/*
 * Feeds the two grids of the auto-cleanup screens: the first lists cleaning items and the second
 * performance items built from app updates. Each override switches on JsDetailsType and forwards
 * to the matching AutoCleanupManager call. Any type other than the two grids is logged and
 * answered with an empty array when fetching items, and treated as the second grid when toggling
 * or testing check state.
 */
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
                // The cast throws InvalidCastException if the constructor was given any other kind
                // of NodeManager.
                return (McModel.LiteModel.AutoCleanupManager)base.Manager;
            }
        }

        protected override async Task<NodeHolder[]> GetItemsAsyncImpl(JsDetailsType type)
        {
            McModel.LiteModel.AutoCleanupManager manager = this.Manager;

            switch (type)
            {
            case JsDetailsType.FirstGrid:
                return await manager.GetCleaningInfosAsync();

            case JsDetailsType.SecondGrid:
                return await manager.GetPerformanceInfosAsync();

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
                // With no grid given, the item's runtime type decides: app updates get the
                // OptimizationInfo shape and anything else the plain ItemInfo.
                var appUpdate = nodeHolder as AppUpdateInfo;
                return appUpdate == null ? new ItemInfo(nodeHolder) : new OptimizationInfo(appUpdate);

            case JsDetailsType.FirstGrid:
                return new ItemInfo(nodeHolder);

            case JsDetailsType.SecondGrid:
                // Second-grid items must be AppUpdateInfo; the direct cast throws on anything
                // else.
                return new OptimizationInfo((AppUpdateInfo)nodeHolder);

            default:
                return new ItemInfo(nodeHolder);
            }
        }

        protected override Task<bool> ToggleAllItemsCheckStateAsyncImpl(JsDetailsType type)
        {
            var manager = this.Manager;

            switch (type)
            {
            case JsDetailsType.FirstGrid:
                return manager.ToggleCleaningInfosCheckStateAsync();

            case JsDetailsType.SecondGrid:
                return manager.TogglePerformanceInfosCheckStateAsync();

            default:
                return manager.TogglePerformanceInfosCheckStateAsync();
            }
        }

        protected override Task<bool> AreAllItemsCheckedAsyncImpl(JsDetailsType type)
        {
            var manager = this.Manager;

            switch (type)
            {
            case JsDetailsType.FirstGrid:
                return manager.AreAllCleaningInfosCheckedAsync();

            case JsDetailsType.SecondGrid:
                return manager.AreAllPerformanceInfosCheckedAsync();

            default:
                return manager.AreAllPerformanceInfosCheckedAsync();
            }
        }
    }
}
