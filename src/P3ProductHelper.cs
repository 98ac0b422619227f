/*
 * Configuration for the P3 product type. It sets which engine plugins load, which of them start
 * automatically, the menu groups and their members, and the switchable menu. That menu is picked
 * by system status style and then filtered by feature flags on every read. It also supplies stub
 * authentication and antitheft managers. The antitheft stub keeps its activation flag in user
 * defaults and raises its status event through the synchronization context captured when it was
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MacCleaner2.Jsvm;
using MacShinyEngine;
using Util;
using Util.Threading;
using McModel;
using McModel.Model;

namespace MacCleaner2
{
    internal sealed class P3ProductHelper : ProductHelper
    {
        private static readonly PluginType[] s_enginePlugins = new PluginType[]
        {
            PluginType.AppRegistry,
            PluginType.ApplicationsUsageService,
            PluginType.FileFinder,
            PluginType.DiskSensorContoller,
            PluginType.SystemUpgradeMtr,
            PluginType.UpdatesManager,
            PluginType.FindMalware,
			PluginType.QuarantineManager,
            PluginType.InstalledAppsService,
            PluginType.JunkManager,
            PluginType.MemoryController,
            PluginType.FilesManager,
            PluginType.IncognitoCleaner,
            PluginType.ExtensionsManager,
            PluginType.RootKitManager,
            PluginType.SPCMalwareScaner,
			PluginType.AdBlockerManager,
            PluginType.ActivityMonitorService,
			PluginType.NetworkController,
			PluginType.LaunchedAppListener,
            PluginType.NotificationsManager,
            PluginType.CurrentLocation,
            PluginType.SpeedUpUserAgent,
            PluginType.Cpu,
            PluginType.FileShredder,
            PluginType.VirusesHallOfFame,
            PluginType.BlacklistedFiles,
            PluginType.OpenedFiles,
            PluginType.DataUsageController,
            PluginType.Chat,
            PluginType.MalwareScanWithoutQtn,
            PluginType.ProcessTerminator,
            PluginType.WhiteListManager,
            PluginType.AntilogManager,
            PluginType.AntababyManager,
            PluginType.ThreatVisibilityNetwork,
        };

        /// <summary>
        /// Every entry here also appears in s_enginePlugins.
        /// </summary>
        private static readonly PluginType[] s_autoStartingEnginePlugins = new PluginType[]
        {
            PluginType.FindMalware,
            PluginType.QuarantineManager,
            PluginType.IncognitoCleaner,
            PluginType.RootKitManager,
            PluginType.ActivityMonitorService,
            PluginType.NotificationsManager,
            PluginType.OpenedFiles,
            PluginType.BlacklistedFiles,
            PluginType.Chat,
            PluginType.ProcessTerminator,
            PluginType.WhiteListManager,
            PluginType.AntilogManager,
            PluginType.AntababyManager,
            PluginType.ThreatVisibilityNetwork
        };

        /// <summary>
        /// Each group listed here is expanded into its members by GetGroupItemsImpl.
        /// </summary>
        private static readonly MenuItemId[] s_menuItemGroups = new MenuItemId[]
        {
            MenuItemId.FindFixGroup,
            MenuItemId.AdvancedUtilitiesGroup,
            MenuItemId.ExperimentalGroup
        };

        /// <summary>
        /// Menu of the TwoCircles style. It differs from the other list only in its first
        /// entries, so keep the two lists in step.
        /// </summary>
        private static readonly MenuItemId[] s_twoCirclesMenuItems = new MenuItemId[]
        {
            MenuItemId.SystemStatus,
            MenuItemId.FindFix,
            MenuItemId.Trash,
            MenuItemId.Antivirus,
            MenuItemId.DuplicateFinder,
            MenuItemId.ExtensionManager,
            MenuItemId.LargeAndOld,
            MenuItemId.Security,
            MenuItemId.Updater,
            MenuItemId.Chat,
            MenuItemId.Eraser,
            MenuItemId.Uninstaller,
        };

        /// <summary>
        /// Menu of the ThreeSliders style; it opens with SystemStatus2 and SystemScan,
        /// the style's default item, rather than SystemStatus.
        /// </summary>
        private static readonly MenuItemId[] s_threeSlidersMenuItems = new MenuItemId[]
        {
            MenuItemId.SystemStatus2,
            MenuItemId.SystemScan,
            MenuItemId.FindFix,
            MenuItemId.Trash,
            MenuItemId.Antivirus,
            MenuItemId.DuplicateFinder,
            MenuItemId.ExtensionManager,
            MenuItemId.LargeAndOld,
            MenuItemId.Security,
            MenuItemId.Updater,
            MenuItemId.Chat,
            MenuItemId.Eraser,
            MenuItemId.Uninstaller,
        };

        public P3ProductHelper(MacCleaner2Application app) :
            base(app, InternalProductType.P3)
        {
        }

        public override IReadOnlyList<PluginType> EnginePlugins => s_enginePlugins;

        public override IReadOnlyList<PluginType> AutoStartingEnginePlugins => s_autoStartingEnginePlugins;

        /// <summary>
        /// Recomputed on each read into a new array. TwoCircles uses its own list and every other
        /// style uses the ThreeSliders list; for example, TwoCircles with the anti-malware tool and
        /// chat both off yields 10 of its 12 items.
        /// </summary>
        public override IReadOnlyList<MenuItemId> SwitchableMenuItems
        {
            get
            {
                // Built fresh on each read, so flag changes take effect on the next access.
                IEnumerable<MenuItemId> disabledMenuItems = GetDisabledMenuItems();

                return (App.SystemStatusStyle == SystemStatusStyle.TwoCircles ? s_twoCirclesMenuItems : s_threeSlidersMenuItems)
                    .Where(menuItem => !disabledMenuItems.Contains(menuItem))
                    .ToArray();
            }
        }

        public override IReadOnlyList<MenuItemId> MenuItemGroups => s_menuItemGroups;

        /// <summary>
        /// Group members are fixed arrays; SystemScan and SystemStatus2 appear in the menu lists
        /// only for the ThreeSliders style.
        /// </summary>
        protected override MenuItemId[] GetGroupItemsImpl(MenuItemId groupMenuItemId)
        {
            switch (groupMenuItemId)
            {
                case MenuItemId.FindFixGroup:
                    // SystemStatus and SystemStatus2 are both listed; the menu keeps the one the active style has a switcher for.
                    return new[]
                    {
                        MenuItemId.SystemStatus,
                        MenuItemId.FindFix,
                        MenuItemId.SystemStatus2,
                        MenuItemId.SystemScan
                    };
                case MenuItemId.AdvancedUtilitiesGroup:
                    return new[]
                    {
                        MenuItemId.Trash,
                        MenuItemId.Security,
                        MenuItemId.LargeAndOld,
                        MenuItemId.DuplicateFinder,
                        MenuItemId.Uninstaller,
                        MenuItemId.ExtensionManager,
                        MenuItemId.Eraser,
                        MenuItemId.Updater,
                    };
                case MenuItemId.ExperimentalGroup:
                    return new[]
                    {
                        MenuItemId.Antivirus,
                        MenuItemId.Chat
                    };
                // Any id that is not one of the three groups has no members and yields a shared
                // empty array.
                default:
                    return EmptyArray<MenuItemId>.Value;
            }
        }

        /// <summary>
        /// Both managers are stubs: authentication uses CreateDummy and antitheft uses the class
        /// below.
        /// </summary>
        public override AuthenticationManager GetAuthenticationManager() => AuthenticationManager.CreateDummy();

        public override AntitheftManager GetAntitheftManager() => new AntitheftManagerDummy();

        private IEnumerable<MenuItemId> GetDisabledMenuItems()
        {
            var disabledItems = new List<MenuItemId>();

            // Antivirus depends on the app's anti-malware setting; Chat depends on the base
            // helper's IsChatMenuItemEnabled.
            if (!App.EnableAntiMalwareTool) disabledItems.Add(MenuItemId.Antivirus);
            if (!IsChatMenuItemEnabled) disabledItems.Add(MenuItemId.Chat);

            return disabledItems;
        }
    }

    /// <summary>
    /// Antitheft manager with no real protection. Activation stores "true" under a user-defaults
    /// key, and Status derives its answer from that stored value.
    /// </summary>
    internal sealed class AntitheftManagerDummy : AntitheftManager
    {
        /// <summary>
        /// User-defaults key that ActivateAsync writes and Status reads; the stored value is the
        /// string "true".
        /// </summary>
        private static readonly string s_securityKey = "_isSecurityActivated";

        private readonly System.Threading.SynchronizationContext _context;

        #region Constructors

        public AntitheftManagerDummy() : base()
        {
            // Captures the constructing thread's context; ActivateAsync posts to it, so an
            // instance built where Current is null cannot activate.
            _context = System.Threading.SynchronizationContext.Current;
        }

        #endregion

        #region Public methods

        public override System.Threading.Tasks.Task ActivateAsync(System.Threading.CancellationToken token)
        {
            // Saved before the event is posted, so Status already reflects activation when
            // handlers run.
            Util.Configuration.UserDefaultsPreferences.SaveKey(s_securityKey, "true");
            _context.Post(() =>
            {
                // Arguments are (previous, new), so handlers see the status move from Active to
                // Installing.
                RaiseStatusChanged(AntitheftStatus.Active, AntitheftStatus.Installing);
            });

            // Returns an already completed task; the cancellation token is never consulted.
            return System.Threading.Tasks.Task.FromResult(0);
        }

        #endregion

        #region Properties

        public override AntitheftStatus Status
        {
            get
            {
                string securityActivated;

                // A missing key reads as Active; a stored "true" reads as Installing, and any
                // other stored value reads as Active.
                if (!Util.Configuration.UserDefaultsPreferences.TryReadString(s_securityKey, out securityActivated)) return AntitheftStatus.Active;

                return securityActivated == "true" ? AntitheftStatus.Installing : AntitheftStatus.Active;
            }
        }

        #endregion

        #region Events

        public override event EventHandler<AntitheftStatusChangedEventArgs> StatusChanged;

        #endregion

        private void RaiseStatusChanged(AntitheftStatus prevStatus, AntitheftStatus newStatus)
        {
            AntitheftStatusChangedEventArgs args = new AntitheftStatusChangedEventArgs(prevStatus, newStatus);
            // StatusChanged is passed by ref to the args' Raise helper; RaiseStatusChanged is the
            // only place that raises it.
            args.Raise(this, ref StatusChanged);
        }
    }
}
