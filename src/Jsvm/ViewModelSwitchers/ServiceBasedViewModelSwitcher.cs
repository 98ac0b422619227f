/*
 * Ties a menu item switcher to a service. The constructor subscribes to the service's StateChanged
 * and DataChanged events, and each event refreshes the menu item before calling an overridable
 * hook. A state change also reruns Update while the switcher is enabled, so the current view model
 * can move between intro and main. The choice between those types depends on license activation
 * and on whether this item is the default menu item. Menu label and progress are reported only
 * when the item counts as updatable; otherwise both are null.
 */
using System;

using McEngine;

using McModel.Model;

using Util;

using MacCleaner2.Jsvm.ViewModels;
using McModel.LiteModel;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
    internal abstract class ServiceBasedViewModelSwitcher : ViewModelSwitcher
    {
        private readonly ServiceBase _service;

        protected abstract ViewModelType GetMainViewModelType();

        protected ServiceBasedViewModelSwitcher(MCJsApplication app, MenuItemId id, ServiceBase service)
            : base(app, id)
        {
            Check.ArgumentNotNull(service, "service");
            _service = service;
            // The constructor already requires a service, so both handlers are attached for every
            // instance.
            _service.StateChanged += HandleServiceStateChanged;
            _service.DataChanged += HandleServiceDataChanged;
        }

        public ServiceBase Service
        {
            get { return _service; }
        }

        //////////////////////////////////////////////////////////////////////
        // Overrides

        protected virtual ViewModelType GetIntroViewModelType()
        {
            // By default the intro type is the main type, so subclasses that do not override this
            // show the main view even when unlicensed.
            return GetMainViewModelType();
        }

        protected override ViewModelType GetViewModelType()
        {
            if (ApplicationHelper.IsLicenseActivated(App))
                return GetMainViewModelType();

            // App is not licensed.
            return IsDefaultMenuItem ? GetMainViewModelType() : GetIntroViewModelType();
        }

        protected virtual bool IsDefaultMenuItem
        {
            get
            {
                var id = App.GetDefaultMenuItemId();
                // Start is treated as SystemScan. Example: if the default id is Start, the
                // SystemScan switcher counts as default and the FindFix switcher does not.
                return (id == MenuItemId.Start ? MenuItemId.SystemScan : id) == MenuItemId;
            }
        }

        protected bool IsAutoCleanupMenuItem
        {
            get
            {
                return MenuItemId == MenuItemId.FindFix ||
                       MenuItemId == MenuItemId.SystemStatus2 ||
                       MenuItemId == MenuItemId.SystemScan;
            }
        }

        protected virtual bool IsMenuItemUpdatable
        {
            get
            {
                // Licensed items always update. Unlicensed, only the default item and the three
                // auto-cleanup items keep a live label and progress.
                if (ApplicationHelper.IsLicenseActivated(App))
                    return true;

                // App is not licensed.
                return IsDefaultMenuItem || IsAutoCleanupMenuItem;
            }
        }

        //////////////////////////////////////////////////////////////////////
        // Handlers

        protected virtual void HandleServiceDataChanged()
        {
            // A data change only refreshes the current view model's content; the view-model type
            // is not recomputed.
            if (IsEnabled)
                CurrentViewModel.Update();
        }
        private void HandleServiceDataChanged(object sender, EventArgs args)
        {
            UpdateMenuItem();
            HandleServiceDataChanged();
        }

        protected virtual void HandleServiceStateChanged(ServiceState oldState, ServiceState newState)
        {
            if (IsEnabled)
                CurrentViewModel.Update();
        }
        private void HandleServiceStateChanged(object sender, ServiceStateChangedEventArgs args)
        {
            // Order matters: the menu item refreshes first, then Update may switch the current
            // view model, and the hook then updates whichever view model is now current.
            UpdateMenuItem();
            if (IsEnabled)
                Update();
            HandleServiceStateChanged(args.PrevState, args.State);
        }

        public void UpdateMenuItem()
        {
            if (IsMenuItemUpdatable)
                MenuItem.Update();
        }

        /// <summary>
        /// Sealed so that the updatable gate always applies. Subclasses customise the label through
        /// GetLabelImpl instead.
        /// </summary>
        public sealed override string GetLabel(MCJsMenuItemStatus status)
        {
            if (!IsMenuItemUpdatable)
                return null;

            return GetLabelImpl(status);
        }

        public sealed override double? GetProgress(MCJsMenuItemStatus status)
        {
            if (!IsMenuItemUpdatable)
                return null;

            return GetProgressImpl(status);
        }

        //////////////////////////////////////////////////////////////////////
        // Overrides

        public virtual string GetLabelImpl(MCJsMenuItemStatus status)
        {
            return null;
        }

        public virtual double? GetProgressImpl(MCJsMenuItemStatus status)
        {
            // Reports -1.0 while the service is updating and no progress otherwise.
            return ServiceHelper.IsStateUpdating(Service) ? -1.0 : (double?)null;
        }
    }
}
