/*
 * Adapts a LargeFileCleanerManager to the JavaScript-facing node manager. Both the check-state
 * toggle and the all-checked query forward to the cleaner manager's operations on its files. The
 * Manager property casts the base manager, so this class must be constructed with a
 * LargeFileCleanerManager.
 */
using System;
using System.Threading.Tasks;
using McModel.LiteModel;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
    [JsClass("JsLargeAndOldNodeManager")]
    internal sealed class MCJsLargeAndOldNodeManager : MCJsNodeManager
    {
        public MCJsLargeAndOldNodeManager(NodeManager manager, INodeManagerDelegate @delegate)
            : base(manager, @delegate) { }

        public new LargeFileCleanerManager Manager => (LargeFileCleanerManager)base.Manager;

        protected override Task<bool> ToggleAllItemsCheckStateAsyncImpl(JsDetailsType type)
            => Manager.ToggleAllFilesCheckStateAsync();

        protected override async Task<bool> AreAllItemsCheckedAsyncImpl(JsDetailsType type)
            => await Manager.AreAllFilesCheckedAsync();
    }
}
