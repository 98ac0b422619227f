/*
 * Configures the eraser section on top of NodeBasedViewModelSwitcher. Like the other switchers, it
 * supplies the menu item, view model types and node manager, and it labels the menu with the erase
 * size. It also drives the main button itself: the label is Clean, the button is enabled from the
 * service's CanClean flag, and a press records a statistics click before starting CleanAsync. A
 * progress value is reported while the service is updating or still calculating sizes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using McModel.LiteModel;
using MacCleaner2.Jsvm.ViewModels;

using Util.Statistics;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
  internal sealed class EraserViewModelSwitcher : NodeBasedViewModelSwitcher
  {
    public EraserViewModelSwitcher(MCJsApplication app, EraserService service) : base(app, MenuItemId.Eraser, service)
    {
    }

    public new EraserService Service
    {
      get { return (EraserService)base.Service; }
    }

    protected override MCJsNodeManager CreateManager(NodeManager manager)
    {
      return new MCJsEraserNodeManager(manager, this);
    }

    protected override MCJsMenuItem CreateMenuItem()
    {
      return CreateMenuItemImpl(
        Resources.MenuItemResources.EraserMenuLabel, 
        Resources.MenuItemResources.EraserMenuImage);
    }

    protected override IReadOnlyList<ViewModelType> ViewModelTypes
    {
      get { return _viewModelTypes; }
    }

    protected override MCJsViewModel CreateViewModel(ViewModelType type)
    {
      return MCJsEraserViewModel.Create(this, type);
    }

    protected override ViewModelType GetMainViewModelType()
    {
      return ViewModelType.EraserMain;
    }

    protected override ViewModelType GetIntroViewModelType()
    {
      return ViewModelType.EraserIntro;
    }

    private static readonly ViewModelType[] _viewModelTypes = new[]
    {
      ViewModelType.EraserMain, ViewModelType.EraserIntro
    };

    /// <summary>
    /// Returns -1.0 when either the service is in an updating state or a size calculation is
    /// running, and null otherwise. For example, an idle service that is not calculating gives
    /// null.
    /// </summary>
    public override double? GetProgressImpl(MCJsMenuItemStatus status)
    {
      var service = Service;
      var isInProgress = ServiceHelper.IsStateUpdating(service);
      var isCalculatingUsedSize = service.EraserInfo.IsCalculatingSize;
      return isInProgress || isCalculatingUsedSize ? -1.0 : (double?)null;
    }

    public override string GetLabelImpl(MCJsMenuItemStatus status)
    {
      var model = Service.EraserInfo;
      var result = Util.MeasurementUnitConverter.ConvertSizeToString(model.EraseSize);
      return model.EraseSize != 0 ? result : string.Empty;
    }

    internal new MCJsEraserNodeManager Manager
    {
      get
      {
        return (MCJsEraserNodeManager)base.Manager;
      }
    }

    public override string GetMainButtonLabel(MCJsViewModel vm)
    {
      return Resources.EraserMainResources.Clean;
    }

    public override bool IsMainButtonEnabled(MCJsViewModel vm)
    {
      return Service.CanClean;
    }

    public override Task<bool> PerformMainButtonActionAsync(MCJsViewModel vm)
    {
      // The click is recorded before the CanClean check, so it is counted even when the action is
      // then refused.
      App.StatisticsHelper.OnButtonClicked(EventParameter.EraserCleanButton);

      var service = Service;
      // CanClean is checked again at press time rather than trusting the enabled state shown
      // earlier.
      if (service.CanClean)
        return service.CleanAsync();

      // When cleaning is not possible, the method logs the view-model type and completes with
      // false instead of throwing.
      GUILogger.Warn(string.Format(
        "Failed to perform main button action. View-model type: {0}",
        vm.Type));

      return Task.FromResult(false);
    }
  }
}
