/*
 * Adapts an EraserManager to the JavaScript-facing node manager. Both the check-state toggle and
 * the all-checked query forward to the eraser manager's operations on erase items. The Manager
 * property casts the base manager, so this class must be constructed with an EraserManager.
 */
using System;
using System.Threading.Tasks;
using McModel.LiteModel;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
    [JsClass("JsEraserNodeManager")]
    internal sealed class MCJsEraserNodeManager : MCJsNodeManager
    {
        public MCJsEraserNodeManager(NodeManager manager, INodeManagerDelegate @delegate)
            : base(manager, @delegate) { }

        public new EraserManager Manager => (EraserManager)base.Manager;

        protected override Task<bool> ToggleAllItemsCheckStateAsyncImpl(JsDetailsType type)
            => Manager.ToggleAllErasesCheckStateAsync();

        protected override async Task<bool> AreAllItemsCheckedAsyncImpl(JsDetailsType type)
            => await Manager.AreAllErasesCheckedAsync();
    }
}
