/*
 * Configures the duplicate-finder section on top of NodeBasedViewModelSwitcher. It supplies the
 * menu item, the intro and main view model types and its node manager. The menu label shows the
 * total size of the duplicates found. Rescan is permitted only after a completed scan operation
 * that found no duplicates. The action is available whenever the duplicate info reports a nonzero
 * path count, and nodes are expandable in every grid.
 */
using System.Collections.Generic;
using MacCleaner2.Jsvm.ViewModels;

using McModel.LiteModel;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
  internal sealed class DuplicateFinderViewModelSwitcher : NodeBasedViewModelSwitcher
  {
    public DuplicateFinderViewModelSwitcher(MCJsApplication app, DuplicateFinderService service) : base(app, MenuItemId.DuplicateFinder, service)
    {
    }

    public new DuplicateFinderService Service
    {
      get { return (DuplicateFinderService)base.Service; }
    }

    protected override MCJsNodeManager CreateManager(NodeManager manager)
    {
      return new MCJsDuplicateFinderNodeManager(manager, this);
    }

    protected override MCJsMenuItem CreateMenuItem()
    {
      return CreateMenuItemImpl(Resources.MenuItemResources.DuplicateFinderMenuLabel, Resources.MenuItemResources.DuplicateFinderMenuImage);
    }

    protected override IReadOnlyList<ViewModelType> ViewModelTypes
    {
      get { return _viewModelTypes; }
    }

    protected override MCJsViewModel CreateViewModel(ViewModelType type)
    {
      return MCJsDuplicateFinderViewModel.Create(this, type);
    }

    protected override ViewModelType GetMainViewModelType()
    {
      return ViewModelType.DuplicateFinderMain;
    }

    protected override ViewModelType GetIntroViewModelType()
    {
      return ViewModelType.DuplicateFinderIntro;
    }

    private static readonly ViewModelType[] _viewModelTypes = new[]
    {
      ViewModelType.DuplicateFinderMain, ViewModelType.DuplicateFinderIntro
    };

    public override string GetLabelImpl(MCJsMenuItemStatus status)
    {
      var service = Service;
      var model = service.GetDuplicateInfo();
      // The size string is formatted even when the size is zero, but it is then dropped in favour
      // of an empty label.
      var result = Util.MeasurementUnitConverter.ConvertSizeToString(model.DuplicateSize);
      return model.DuplicateSize != 0 ? result : string.Empty;
    }

    public override bool IsRescanAllowed(MCJsViewModel vm)
    {
      var service = Service;
      var model = service.GetDuplicateInfo();
      // All three conditions are required. A completed operation that is not a scan returns false,
      // and so does a completed scan that found duplicates.
      if (service.State == ServiceState.Completed)
      {
        if (service.IsOperationScan && model.DuplicatesCount == 0)
          return true;
      }
      return false;
    }

    protected override bool CanDoAction(MCJsViewModel vm)
    {
      var model = Service.GetDuplicateInfo();
      // Depends only on PathCount, not on DuplicatesCount, so it can differ from the rescan rule
      // above.
      return model.PathCount != 0;
    }

    public override bool IsExpandable(MCJsNodeManager manager, JsDetailsType type)
    {
      return true;
    }

    internal new MCJsDuplicateFinderNodeManager Manager
    {
      get
      {
        return (MCJsDuplicateFinderNodeManager) base.Manager;
      }
    }
  }
}
