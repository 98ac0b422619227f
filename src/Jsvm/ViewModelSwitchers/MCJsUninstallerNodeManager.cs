/*
 * Node manager exposed to JavaScript that forwards grid requests to an UninstallerAppManager. The
 * second grid is served leftovers and any other grid type gets app binary infos. The check-all and
 * toggle-all operations accept only the second grid and throw ArgumentException for any other
 * type.
 */
using McModel.LiteModel;
using Util.Scripting.JavaScript;
using System.Threading.Tasks;
using System;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
    [JsClass("JsUninstallerNodeManager")]
    internal sealed class MCJsUninstallerNodeManager : MCJsNodeManager
    {
        #region Constructors

        public MCJsUninstallerNodeManager(NodeManager manager, INodeManagerDelegate @delegate)
            : base(manager, @delegate)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hides the base property with a cast; if the wrapped manager is not an
        /// UninstallerAppManager, this throws InvalidCastException.
        /// </summary>
        public new UninstallerAppManager Manager => (UninstallerAppManager)base.Manager;

        #endregion

        #region Overridden methods

        protected override Task<NodeHolder[]> GetItemsAsyncImpl(JsDetailsType type)
        {
            UninstallerAppManager manager = Manager;

            // Any type other than SecondGrid, FirstGrid included, falls through to the app binary
            // list.
            return (type == JsDetailsType.SecondGrid) ? manager.GetLeftoversAsync() : manager.GetAppBinaryInfosAsync();
        }

        protected override async Task<bool> AreAllItemsCheckedAsyncImpl(JsDetailsType type)
        {
            if (type != JsDetailsType.SecondGrid) throw new ArgumentException(string.Format("Invalid details type. Type: {0}.", type));

            // Awaited, unlike the toggle method, which returns the manager's task directly; both
            // give the manager's result.
            return await Manager.AreAllLeftoversCheckedAsync();
        }

        protected override Task<bool> ToggleAllItemsCheckStateAsyncImpl(JsDetailsType type)
        {
            if (type != JsDetailsType.SecondGrid) throw new ArgumentException(string.Format("Invalid details type. Type: {0}.", type));

            return Manager.ToggleLeftoversCheckStateAsync();
        }

        #endregion
    }
}
