/*
 * Configures the application-updater section on top of NodeBasedViewModelSwitcher. It supplies the
 * menu item, the intro and main view model types, the node manager and the clean-button title. The
 * menu label is the count of out-of-date apps. Rescan is allowed only after a completed scan that
 * found none. Second-grid rows, which the node manager fills with up-to-date apps, can be neither
 * selected nor checked.
 */
using McModel.LiteModel;
using MacCleaner2.Jsvm.ViewModels;
using System.Collections.Generic;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
  internal sealed class ApplicationUpdaterViewModelSwitcher : NodeBasedViewModelSwitcher
  {
    private static readonly ViewModelType[] _viewModelTypes = new[]
    {
      ViewModelType.UpdaterIntro,
      ViewModelType.UpdaterMain,
    };

    public ApplicationUpdaterViewModelSwitcher(MCJsApplication app, ApplicationUpdaterService service)
        : base(app, MenuItemId.Updater, service)
    {
    }

    /// <summary>
    /// Hides the base property with a typed view; the cast holds because the constructor passes an
    /// ApplicationUpdaterService to the base.
    /// </summary>
    public new ApplicationUpdaterService Service
    {
      get
      {
        return (ApplicationUpdaterService) base.Service;
      }
    }

    public override string GetLabelImpl(MCJsMenuItemStatus status)
    {
      var model = Service.UpdateInfo;
      var outOfDateAppCount = model.OutOfDateAppCount;
      // For example, 3 out-of-date apps give the label "3", while 0 gives an empty label.
      return outOfDateAppCount != 0 ? outOfDateAppCount.ToString() : string.Empty;
    }

    protected override string CleanButtonTitle
    {
      get { return Resources.UpdaterResources.Update; }
    }

    protected override MCJsNodeManager CreateManager(NodeManager manager)
    {
      return new MCJsApplicationUpdaterNodeManager(manager, this);
    }

    protected override MCJsMenuItem CreateMenuItem()
    {
      return CreateMenuItemImpl(Resources.MenuItemResources.ApplicationUpdaterMenuLabel, Resources.MenuItemResources.ApplicationUpdaterMenuImage);
    }

    protected override ViewModelType GetMainViewModelType()
    {
      return ViewModelType.UpdaterMain;
    }

    protected override ViewModelType GetIntroViewModelType()
    {
      return ViewModelType.UpdaterIntro;
    }

    protected override MCJsViewModel CreateViewModel(ViewModelType type)
    {
      return MCJsApplicationUpdaterViewModel.Create(this, type);
    }

    /// <summary>
    /// Both conditions must hold. A completed scan with 0 out-of-date apps returns true, and a
    /// completed scan with 2 returns false.
    /// </summary>
    public override bool IsRescanAllowed(MCJsViewModel vm)
    {
      var service = Service;
      var model = service.UpdateInfo;
      var outOfDateAppCount = model.OutOfDateAppCount;
      var isScanCompleted = PluginServiceHelper.IsScanCompleted(service);
      return isScanCompleted && outOfDateAppCount == 0;
    }

    protected override IReadOnlyList<ViewModelType> ViewModelTypes
    {
      get { return _viewModelTypes; }
    }

    /// <summary>
    /// The cast relies on base.Manager being the object built by CreateManager, which is always an
    /// MCJsApplicationUpdaterNodeManager here.
    /// </summary>
    internal new MCJsApplicationUpdaterNodeManager Manager
    {
      get
      {
        return (MCJsApplicationUpdaterNodeManager) base.Manager;
      }
    }

    public override bool IsSelectable(MCJsNodeManager manager, JsDetailsType type)
    {
      return type != JsDetailsType.SecondGrid;
    }

    public override bool IsCheckable(MCJsNodeManager manager, JsDetailsType type)
    {
      return type != JsDetailsType.SecondGrid;
    }
  }
}
