/*
 * Feeds the updater's two grids from ApplicationUpdaterAppManager: out-of-date apps for the first
 * grid and up-to-date apps for the second. AppUpdateInfo nodes become OptimizationInfo items, and
 * any other node becomes a plain ItemInfo. Bulk check toggling and the all-checked query are
 * supported for the first grid only.
 */
using System.Linq;
using System.Threading.Tasks;
using System;
using McModel.LiteModel;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
  [JsClass("JsApplicationUpdaterNodeManager")]
  internal sealed class MCJsApplicationUpdaterNodeManager : MCJsNodeManager
  {
    public MCJsApplicationUpdaterNodeManager(NodeManager manager, INodeManagerDelegate @delegate)
           : base(manager, @delegate)
    {
    }

    public new ApplicationUpdaterAppManager Manager
    {
      get
      {
        return (ApplicationUpdaterAppManager) base.Manager;
      }
    }

    protected override async Task<NodeHolder[]> GetItemsAsyncImpl(JsDetailsType type)
    {
      var manager = Manager;
      // Any type other than SecondGrid reads the out-of-date list. ConfigureAwait(false) lets the
      // cast and copy run without returning to the captured context.
      var nodes = await (
          type == JsDetailsType.SecondGrid
          ? manager.GetUpToDateAppsAsync()
          : manager.GetOutOfDateAppsAsync())
              .ConfigureAwait(continueOnCapturedContext: false);
      return nodes.Cast<NodeHolder>().ToArray();
    }

    protected override ItemInfo MakeItem(NodeHolder nodeHolder, JsDetailsType type)
    {
      var node = nodeHolder as AppUpdateInfo;
      if (node == null)
        return new ItemInfo(nodeHolder);

      return new OptimizationInfo(node);
    }

    protected override Task<bool> ToggleAllItemsCheckStateAsyncImpl(JsDetailsType type)
    {

      // This method is not async, so the ArgumentException reaches the caller directly instead of
      // being stored in a returned task.
      if (type != JsDetailsType.FirstGrid)
        throw new ArgumentException(
          string.Format(
            "Invalid details type. Type: {0}.",
            type));

      return Manager.ToggleOutOfDateAppsCheckStateAsync();
    }

    protected override async Task<bool> AreAllItemsCheckedAsyncImpl(JsDetailsType type)
    {
      // Because this method is async, the same ArgumentException is stored in the returned task
      // rather than thrown at the call.
      if (type != JsDetailsType.FirstGrid)
        throw new ArgumentException(
          string.Format(
            "Invalid details type. Type: {0}.",
            type));

      var result = await Manager.AreAllOutOfDateAppsCheckedAsync()
        .ConfigureAwait(continueOnCapturedContext: false);
      return result;
    }
  }
}
