/*
 * Binds the Uninstaller menu item to the uninstaller service. It supplies the menu label and
 * image, the rescan rule and grid selectability, and creates the uninstaller node manager and the
 * intro and main view models. The base switcher calls the overridden factory methods; the view
 * model types it may create are the two listed in _viewModelTypes.
 */
using System.Collections.Generic;
using Util;
using Util.Scripting.JavaScript;
using Util.Threading;
using Util.WebX;
using McModel.LiteModel;
using McModel.Model;
using MacCleaner2.Jsvm.ViewModels;
using MacCleaner2.Resources;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
    internal sealed class UninstallerViewModelSwitcher : NodeBasedViewModelSwitcher
    {
        /// <summary>
        /// Each type listed here must be accepted by MCJsUninstallerViewModel.Create, which throws
        /// for any other type.
        /// </summary>
        private static readonly ViewModelType[] _viewModelTypes = new[]
        {
            ViewModelType.UninstallerIntro,
            ViewModelType.UninstallerMain
        };

        public UninstallerViewModelSwitcher(MCJsApplication app, UninstallerService service)
            : base(app, MenuItemId.Uninstaller, service)
        {
        }

        public UninstallerService Service => (UninstallerService)base.Service;

        internal new MCJsUninstallerNodeManager Manager => (MCJsUninstallerNodeManager)base.Manager;

        public override string GetLabelImpl(MCJsMenuItemStatus status)
        {
            int labelValue = Service.AggregateInfo.AppCount;
            // Label shows the app count, or nothing when it is zero: 12 apps gives "12", 0 gives
            // "".
            return labelValue != 0 ? labelValue.ToString() : string.Empty;
        }

        /// <summary>
        /// Rescan is allowed only when a finished scan found no apps and no leftovers.
        /// </summary>
        public override bool IsRescanAllowed(MCJsViewModel vm)
        {
            UninstallerService service = Service;
            UninstallerModel model = service.AggregateInfo;

            // Despite its name, this sums apps and leftovers: 0 apps and 3 leftovers give 3, so
            // rescan is refused.
            var leftoversCount = model.AppCount + model.TotalLeftoverCount;
            // A completed operation that was not a scan does not count, and neither does a scan
            // still running.
            var isScanned = service.State == ServiceState.Completed && service.IsOperationScan;

            return isScanned && leftoversCount == 0;
        }

        public override bool IsSelectable(MCJsNodeManager manager, JsDetailsType type)
        {
            // Only the first grid, which lists app binaries, cannot be selected; every other grid
            // type can.
            return type != JsDetailsType.FirstGrid;
        }

        protected override MCJsNodeManager CreateManager(NodeManager manager)
        {
            // The switcher itself is passed as the manager's delegate.
            return new MCJsUninstallerNodeManager(manager, this);
        }

        protected override MCJsMenuItem CreateMenuItem()
        {
            return CreateMenuItemImpl(
                MenuItemResources.UninstallerMenuLabel,
                MenuItemResources.UninstallerMenuImage);
        }

        protected override ViewModelType GetMainViewModelType()
        {
            return ViewModelType.UninstallerMain;
        }

        protected override ViewModelType GetIntroViewModelType()
        {
            return ViewModelType.UninstallerIntro;
        }

        protected override MCJsViewModel CreateViewModel(ViewModelType type)
        {
            return MCJsUninstallerViewModel.Create(this, type);
        }

        protected override IReadOnlyList<ViewModelType> ViewModelTypes => _viewModelTypes;
    }
}
