/*
 * Feeds the duplicate-finder grids from DuplicateManager. Bulk toggling and the all-checked query
 * ignore the grid type and always act on all duplicates. A duplicate group whose children already
 * exist uses its first child's full path as the item's icon path.
 */
using System.Threading.Tasks;

using McModel.LiteModel;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
  [JsClass("JsDuplicateFinderNodeManager")]
  internal sealed class MCJsDuplicateFinderNodeManager : MCJsNodeManager
  {
    public MCJsDuplicateFinderNodeManager(NodeManager manager, INodeManagerDelegate @delegate)
      : base(manager, @delegate)
    {
    }

    public new DuplicateManager Manager
    {
      get
      {
        return (DuplicateManager) base.Manager;
      }
    }

    protected override Task<bool> ToggleAllItemsCheckStateAsyncImpl(JsDetailsType type)
    {
      return Manager.ToggleAllDuplicatesCheckStateAsync();
    }

    protected override async Task<bool> AreAllItemsCheckedAsyncImpl(JsDetailsType type)
    {
      var result = await Manager.AreAllDuplicatesCheckedAsync()
        .ConfigureAwait(continueOnCapturedContext: false);

      return result;
    }

    protected override ItemInfo MakeItem(NodeHolder nodeHolder, JsDetailsType type)
    {
      var item = new ItemInfo(nodeHolder);
      var isDupGroup = nodeHolder is DuplicateGroupInfo;
      // Children are only read once they have been created, so building an item does not depend on
      // the group's children being loaded; other nodes keep ItemInfo's default icon.
      if (isDupGroup && nodeHolder.HasChildrenCreated)
      {
        item.IconPath = nodeHolder.Children[0].Info.FullPath;
      }

      return item;
    }
  }
}
