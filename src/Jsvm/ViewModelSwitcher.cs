/*
 * Builds one controller per navigation menu item that creates, caches and switches that item's
 * view models. Create picks a concrete subclass by menu id and then runs PostInitialize to seed
 * the current view-model type. Setting IsEnabled, or changing ViewType while enabled, runs Update.
 * Update asks the subclass which type should be current, raises CurrentViewModelTypeChanged when
 * the type changes, flips the IsEnabled flag of the cached view models and clears HasNotification.
 * The menu item is created lazily and refreshed whenever HasNotification changes. DummySwitcher is
 * a single-view-model placeholder that shows a static intro depiction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Util;
using Util.Scripting.JavaScript;

using MacCleaner2.Jsvm.ViewModels;
using MacCleaner2.Jsvm.ViewModelSwitchers;

namespace MacCleaner2.Jsvm
{
    /// <summary>
    /// Carries the previous and the new value of CurrentViewModelType for the
    /// CurrentViewModelTypeChanged event.
    /// </summary>
    public class CurrentViewModelTypeChangedEventArgs : EventArgs
    {
        private readonly ViewModelType _oldType;
        private readonly ViewModelType _newType;

        public CurrentViewModelTypeChangedEventArgs(ViewModelType oldType, ViewModelType newType)
        {
            _oldType = oldType;
            _newType = newType;
        }

        public ViewModelType OldType
        {
            get { return _oldType; }
        }
        public ViewModelType NewType
        {
            get { return _newType; }
        }
    }

    //////////////////////////////////////////////////////////////////////////
    // ViewModelSwitcher
    public abstract class ViewModelSwitcher : IMenuItemStatusDelegate
    {
        private readonly MCJsApplication _app;
        private readonly MenuItemId _menuItemId;
        /// <summary>
        /// Cache of view models keyed by type. GetViewModel fills it on first request, and the
        /// shown code never removes entries.
        /// </summary>
        private readonly Dictionary<ViewModelType, MCJsViewModel> _viewModels;
        /// <summary>
        /// First set directly by PostInitialize without raising the event. Later changes go through
        /// the CurrentViewModelType setter.
        /// </summary>
        private ViewModelType _currentViewModelType;
        /// <summary>
        /// Starts at Intro. The setter rejects Undefined, so it is never Undefined.
        /// </summary>
        private ViewType _viewType;
        /// <summary>
        /// Created on first read of MenuItem, which the HasNotification setter can also trigger.
        /// </summary>
        private MCJsMenuItem _menuItem;
        private bool _isEnabled;
        private bool _hasNotification;

        /// <summary>
        /// Called at most once, by the MenuItem getter on first access.
        /// </summary>
        protected abstract MCJsMenuItem CreateMenuItem();
        /// <summary>
        /// Decides which view model should be current from the subclass's own state. It is read by
        /// PostInitialize and by every enabled Update.
        /// </summary>
        protected abstract ViewModelType GetViewModelType();

        //////////////////////////////////////////////////////////////////////
        // Init
        protected ViewModelSwitcher(MCJsApplication app, MenuItemId id)
        {
            Check.ArgumentNotNull(app, "app");

            // A new switcher is disabled, so no Update runs until IsEnabled is first set to true.
            _isEnabled = false;
            _menuItemId = id;
            _app = app;
            _viewType = ViewType.Intro;
            _viewModels = new Dictionary<ViewModelType, MCJsViewModel>();
        }

        /// <summary>
        /// PostInitialize runs only after the whole constructor chain has finished. Abstract
        /// GetViewModelType therefore sees fields that derived constructor bodies assign, which a
        /// call from the base constructor would not.
        /// </summary>
        public static ViewModelSwitcher Create(MCJsApplication app, MenuItemId id)
        {
            var switcher = CreateImpl(app, id);
            switcher.PostInitialize();
            return switcher;
        }

        /// <summary>
        /// Maps each supported menu id to its concrete switcher, handing most of them the matching
        /// service from the application. Ids not listed throw an ArgumentException that names the
        /// id.
        /// </summary>
        private static ViewModelSwitcher CreateImpl(MCJsApplication app, MenuItemId id)
        {
            switch (id)
            {
                case MenuItemId.FindFix:
                    return new ViewModelSwitchers.FindFixViewModelSwitcher(app, app.AutoCleanupService);

                case MenuItemId.SystemStatus:
                    return new ViewModelSwitchers.SystemStatusViewModelSwitcher(app, app.AutoCleanupService);

                case MenuItemId.AntiTheft:
                    return new ViewModelSwitchers.AntiTheftViewModelSwitcher(app);

                case MenuItemId.Uninstaller:
                    return new ViewModelSwitchers.UninstallerViewModelSwitcher(app, app.UninstallerService);

                case MenuItemId.DuplicateFinder:
                    return new ViewModelSwitchers.DuplicateFinderViewModelSwitcher(app, app.DuplicateFinderService);

                case MenuItemId.Security:
                    return new ViewModelSwitchers.SecurityViewModelSwitcher(app, app.AntitheftManager);

                case MenuItemId.ExtensionManager:
                    return new ViewModelSwitchers.ExtensionManagerViewModelSwitcher(app, app.ExtensionCleanupService);

                case MenuItemId.LargeAndOld:
                    return new ViewModelSwitchers.LargeAndOldViewModelSwitcher(app, app.LargeFileCleanerService);

                case MenuItemId.SystemStatus2:
                    return new ViewModelSwitchers.SystemStatus2ViewModelSwitcher(app, app.AutoCleanupService);

                case MenuItemId.SystemScan:
                    return new ViewModelSwitchers.SystemScanViewModelSwitcher(app, app.AutoCleanupService);

                case MenuItemId.Trash:
                    return new ViewModelSwitchers.TrashCleanupViewModelSwitcher(app, app.TrashCleanupService);

                case MenuItemId.Antivirus:
                    return new ViewModelSwitchers.AntivirusViewModelSwitcher(app, app.AntivirusService);
                    
                case MenuItemId.Eraser:
                    return new ViewModelSwitchers.EraserViewModelSwitcher(app, app.EraserService);

                case MenuItemId.Updater:
                    return new ViewModelSwitchers.ApplicationUpdaterViewModelSwitcher(app, app.ApplicationUpdaterService);

                case MenuItemId.Chat:
                    return new ViewModelSwitchers.ChatViewModelSwitcher(app);

                default:
                    throw new ArgumentException("Invalid menu item id: " + id, "id");
            }
        }

        //////////////////////////////////////////////////////////////////////
        // Props

        public MCJsApplication App
        {
            get { return _app; }
        }

        public MenuItemId MenuItemId
        {
            get { return _menuItemId; }
        }

        //////////////////////////////////////////////////////////////////////
        // MenuItem

        public MCJsMenuItem MenuItem
        {
            get
            {
                // Lazy creation: the first read builds the menu item through the subclass, and
                // later reads reuse it.
                if (_menuItem != null)
                    return _menuItem;
                _menuItem = CreateMenuItem();
                return _menuItem;
            }
        }

        protected MCJsMenuItem CreateMenuItemImpl(string title, string iconPath)
        {
            // Passes this switcher, which implements IMenuItemStatusDelegate, so the menu item can
            // query GetLabel, GetProgress and GetLabelType here.
            return MCJsMenuItem.Create(_app, this, _menuItemId, title, iconPath);
        }

        //////////////////////////////////////////////////////////////////////
        // View-models & views

        public IReadOnlyDictionary<ViewModelType, MCJsViewModel> ViewModels
        {
            // Holds only the view models created so far, not every type in ViewModelTypes.
            get { return _viewModels; }
        }

        public ViewType ViewType
        {
            get { return _viewType; }
            private set
            {
                // Undefined is refused and an unchanged value is a no-op. While disabled, the new
                // view type is only stored, and GetViewModelType is not re-queried until the next
                // Update.
                Check.Argument(value, "value", v => v != ViewType.Undefined);

                if (_viewType == value)
                    return;

                _viewType = value;

                if (IsEnabled)
                    Update();
            }
        }

        public void SwitchToInitialView()
        {
            ViewType = ViewType.Intro;
        }
        public void SwitchToMainView()
        {
            ViewType = ViewType.Main;
        }

        public MCJsViewModel CurrentViewModel
        {
            get
            {
                // Reading this property creates the view model if needed and overwrites its
                // IsEnabled with the switcher's flag each time. A view model first created here
                // after Update already ran therefore still gets the right state.
                var viewModel = GetViewModel(_currentViewModelType);
                viewModel.IsEnabled = _isEnabled;
                return viewModel;
            }
        }

        public MCJsViewModel GetViewModel(ViewModelType type)
        {
            // Only types listed in ViewModelTypes are accepted. Each accepted type maps to one
            // cached instance, so repeated calls return the same object.
            Check.Argument(type, "type", t => ViewModelTypes.Contains(t));

            MCJsViewModel viewModel;
            if (!_viewModels.TryGetValue(type, out viewModel))
            {
                viewModel = CreateViewModel(type);
                _viewModels[type] = viewModel;
            }
            return viewModel;
        }

        public ViewModelType CurrentViewModelType
        {
            get { return _currentViewModelType; }
            private set
            {
                // The event is raised only on a real change and after the field is written, so
                // handlers that read CurrentViewModelType see the new value.
                if (_currentViewModelType == value)
                    return;

                var oldType = _currentViewModelType;
                _currentViewModelType = value;
                RaiseCurrentViewModelTypeChanged(oldType, value);
            }
        }

        /// <summary>
        /// The allowed types that the argument check in GetViewModel tests against.
        /// </summary>
        protected abstract IReadOnlyList<ViewModelType> ViewModelTypes { get; }

        protected abstract MCJsViewModel CreateViewModel(ViewModelType type);

        //////////////////////////////////////////////////////////////////////
        // State

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled == value)
                    return;

                _isEnabled = value;

                // On a change, the new state is logged and then Update runs, so enabling activates
                // the current view model and disabling deactivates every cached one.
                GUILogger.Debug(String.Format("Switcher {0}: {1}", _isEnabled ? "enabled" : "disabled", _menuItemId));

                Update();
            }
        }

        internal void Update()
        {
            // When disabled, every cached view model is switched off and the type is not
            // recomputed, so CurrentViewModelType keeps its last value.
            if (!_isEnabled)
            {
                foreach (var viewModel in _viewModels.Values)
                {
                    viewModel.IsEnabled = false;
                }
                return;
            }

            // Example: current type A, subclass now returns B. The setter raises the event with
            // (A, B), A is disabled if cached, and B is enabled if cached.
            var newType = GetViewModelType();
            var oldType = _currentViewModelType;
            if (oldType != newType)
            {
                CurrentViewModelType = newType;

                MCJsViewModel viewModel;
                // Only cached view models are touched here; Update never creates one.
                if (_viewModels.TryGetValue(oldType, out viewModel))
                    viewModel.IsEnabled = false;
            }
            {
                // If the current view model does not exist yet, nothing is enabled here. The
                // CurrentViewModel getter sets its flag when it is first read.
                MCJsViewModel viewModel;
                if (_viewModels.TryGetValue(_currentViewModelType, out viewModel))
                    viewModel.IsEnabled = true;
            }

            // An enabled Update counts as the user seeing the item, so any pending notification is
            // cleared, which refreshes the menu item if the flag was set.
            HasNotification = false;
        }

        protected virtual void PostInitialize()
        {
            // Writes the field directly, so no change event is raised and no view model is created
            // at startup.
            _currentViewModelType = GetViewModelType();
        }

        //////////////////////////////////////////////////////////////////////
        // Actions

        public virtual string GetMainButtonLabel(MCJsViewModel vm)
        {
            // Default label for the main button. Subclasses override this to show their own text.
            return Resources.SystemStatusResources.StartScan;
        }

        public virtual bool IsMainButtonEnabled(MCJsViewModel vm)
        {
            return true;
        }

        public virtual Task<bool> PerformMainButtonActionAsync(MCJsViewModel vm)
        {
            // Default action: records the click statistic and selects the application's default
            // menu item. The selection result is wrapped in an already completed task.
            App.StatisticsHelper.OnButtonClicked("MainButtonScan");

            var result = App.SelectDefaultMenuItem();
            return Task.FromResult(result);
        }

        //////////////////////////////////////////////////////////////////////
        // Misc

        private void RaiseCurrentViewModelTypeChanged(ViewModelType oldType, ViewModelType newType)
        {
            var args = new CurrentViewModelTypeChangedEventArgs(oldType, newType);
            args.Raise(this, ref CurrentViewModelTypeChanged);
        }
        public event EventHandler<CurrentViewModelTypeChangedEventArgs> CurrentViewModelTypeChanged;

        //////////////////////////////////////////////////////////////////////
        // Menu item status

        public virtual string GetLabel(MCJsMenuItemStatus status)
        {
            // Status-delegate defaults: no label text, no progress and a plain text label type
            // until a subclass overrides them.
            return null;
        }

        public virtual double? GetProgress(MCJsMenuItemStatus status)
        {
            return null;
        }

        public virtual MenuItemLabelType GetLabelType(MCJsMenuItemStatus status)
        {
            return MenuItemLabelType.Text;
        }

        public bool HasNotification
        {
            get { return _hasNotification; }
            protected set
            {
                if (_hasNotification == value)
                    return;

                _hasNotification = value;
                // A change pushes a refresh to the menu item, creating it if it has not been read
                // yet.
                MenuItem.Update();
            }
        }

        //////////////////////////////////////////////////////////////////////
        // Dummy implementation

        private sealed class DummySwitcher : ViewModelSwitcher
        {
            /// <summary>
            /// The single view-model type this dummy serves. It is also the only entry in
            /// _viewModelTypes.
            /// </summary>
            private readonly ViewModelType _viewModelType;
            private readonly ViewModelType[] _viewModelTypes;
            private readonly Depiction _depiction;

            private DummySwitcher(MCJsApplication app, MenuItemId id, ViewModelType viewModelType, Depiction depiction)
                : base(app, id)
            {
                _viewModelType = viewModelType;
                // Because the list holds only this type, GetViewModel rejects any other type for a
                // dummy switcher.
                _viewModelTypes = new[] { _viewModelType };
                _depiction = depiction;
            }

            //////////////////////////////////////////////////////////////////
            // Public

            public static ViewModelSwitcher CreateDummy(MCJsApplication app, MenuItemId id)
            {
                // Only Trash and Eraser can be built. Their depiction uses the intro image name,
                // the menu label upper-cased with invariant culture, and the intro description.
                // Any other id throws.
                switch (id)
                {
                    case MenuItemId.Trash:
                        return new DummySwitcher(
                            app,
                            id,
                            ViewModelType.TrashIntro,
                            new Depiction(Resources.IntroViewResources.TrashCleanupImage,
                                          Resources.MenuItemResources.TrashCleanupMenuLabel.ToUpperInvariant(),
                                          Resources.IntroViewResources.TrashCleanupDescription));

                    case MenuItemId.Eraser:
                        return new DummySwitcher(
                            app,
                            id,
                            ViewModelType.EraserIntro,
                            new Depiction(Resources.IntroViewResources.EraserImage,
                                          Resources.MenuItemResources.EraserMenuLabel.ToUpperInvariant(),
                                          Resources.IntroViewResources.EraserDescription));

                    default:
                        throw new ArgumentException("Invalid menu item id", "id");
                }
            }

            //////////////////////////////////////////////////////////////////
            // Overrides

            protected override MCJsMenuItem CreateMenuItem()
            {
                // Chooses the menu label and icon by the switcher's menu id. Ids without a case
                // throw an ArgumentException.
                switch (MenuItemId)
                {
                    case MenuItemId.Trash:
                        return CreateMenuItemImpl(
                            Resources.MenuItemResources.TrashCleanupMenuLabel,
                            Resources.MenuItemResources.TrashCleanupMenuImage);

                    case MenuItemId.LargeAndOld:
                        return CreateMenuItemImpl(
                            Resources.MenuItemResources.LargeFilesMenuLabel,
                            Resources.MenuItemResources.LargeFilesMenuImage);

                    case MenuItemId.Eraser:
                        return CreateMenuItemImpl(
                            Resources.MenuItemResources.EraserMenuLabel,
                            Resources.MenuItemResources.EraserMenuImage);

                    default:
                        throw new ArgumentException("Invalid menu item id", "id");
                }
            }

            protected override ViewModelType GetViewModelType()
            {
                // Returns the fixed type given at construction.
                return _viewModelType;
            }

            protected override MCJsViewModel CreateViewModel(ViewModelType type)
            {
                // All view models created by one dummy share the same depiction instance.
                return new MCJsDummyViewModel(this, type, _depiction);
            }

            protected override IReadOnlyList<ViewModelType> ViewModelTypes
            {
                get { return _viewModelTypes; }
            }

            //////////////////////////////////////////////////////////////////
            // ViewModel. JS API

            [JsClass("JsDummyViewModel")]
            private sealed class MCJsDummyViewModel : MCJsIntroViewModel
            {
                private readonly Depiction _depiction;

                public MCJsDummyViewModel(ViewModelSwitcher switcher, ViewModelType type, Depiction depiction)
                    : base(switcher, type)
                {
                    _depiction = depiction;
                }

                /// <summary>
                /// Supplies the stored depiction as the intro view model's initial info. The class
                /// is exposed to scripts as JsDummyViewModel.
                /// </summary>
                protected override object InitialInfo
                {
                    get { return _depiction; }
                }
            }
        }
    }
}
