/*
 * Wires the large-and-old-files menu entry into the node-based view model framework. The
 * constructor binds it to the large file cleaner service and its menu id, and the overrides supply
 * the node manager, the menu item and the intro and main view models. Read-only queries on the
 * service's LargeFileCleanerInfo decide the menu label, whether a rescan is offered and whether
 * the action can run.
 */
using System.Collections.Generic;
using MacCleaner2.Resources;
using McModel.LiteModel;
using Util;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
    internal sealed class LargeAndOldViewModelSwitcher : NodeBasedViewModelSwitcher
    {
        public LargeAndOldViewModelSwitcher(MCJsApplication app, LargeFileCleanerService service)
            : base(app, MenuItemId.LargeAndOld, service) { }

        /// <summary>
        /// Narrows the base service to its concrete type; the cast holds because the constructor
        /// accepts only a LargeFileCleanerService.
        /// </summary>
        public new LargeFileCleanerService Service => (LargeFileCleanerService)base.Service;

        protected override MCJsNodeManager CreateManager(NodeManager manager)
            => new MCJsLargeAndOldNodeManager(manager, this);

        protected override MCJsMenuItem CreateMenuItem()
            => CreateMenuItemImpl(MenuItemResources.LargeFilesMenuLabel, MenuItemResources.LargeFilesMenuImage);

        protected override IReadOnlyList<ViewModelType> ViewModelTypes => _viewModelTypes;

        protected override MCJsViewModel CreateViewModel(ViewModelType type)
            => Jsvm.ViewModels.MCJsLargeAndOldViewModel.Create(this, type);

        protected override ViewModelType GetMainViewModelType()
            => ViewModelType.LargeAndOldMain;

        protected override ViewModelType GetIntroViewModelType()
            => ViewModelType.LargeAndOldIntro;

        public override string GetLabelImpl(MCJsMenuItemStatus status)
        {
            var info = Service.LargeFileCleanerInfo;
            // The size text is formatted first in every case, using default(MeasurementSystem),
            // the enum's zero value, as the unit system.
            string sizeString = MeasurementUnitConverter.ConvertSizeToString(info.TotalSize, default(MeasurementSystem));
            // A zero total yields an empty label, so no size is shown on the menu; any nonzero
            // total, such as a few hundred megabytes, returns the formatted text instead.
            return info.TotalSize != 0 ? sizeString : string.Empty;
        }

        /// <summary>
        /// Rescan is offered only when a finished scan found nothing: the service has completed, its
        /// last operation was a scan, and the total count is zero.
        /// </summary>
        public override bool IsRescanAllowed(MCJsViewModel vm)
        {
            var service = Service;
            var info = service.LargeFileCleanerInfo;
            if (service.State == ServiceState.Completed && service.IsOperationScan && info.TotalCount == 0)
                return true;

            return false;
        }

        protected override bool CanDoAction(MCJsViewModel vm)
        {
            var info = Service.LargeFileCleanerInfo;
            // The action is allowed once at least one path is recorded: a PathCount of 3 gives
            // true and 0 gives false. File counts and sizes are not consulted here.
            return info.PathCount != 0;
        }

        /// <summary>
        /// Narrows the base manager to the type that CreateManager builds for this switcher.
        /// </summary>
        internal new MCJsLargeAndOldNodeManager Manager => (MCJsLargeAndOldNodeManager)base.Manager;

        /// <summary>
        /// One static array is shared by every instance and lists the intro type before the main
        /// type.
        /// </summary>
        private static readonly ViewModelType[] _viewModelTypes
            = new[]
            {
                ViewModelType.LargeAndOldIntro,
                ViewModelType.LargeAndOldMain
            };
    }
}
