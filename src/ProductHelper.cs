using System;
using System.Collections.Generic;
using System.Linq;

using Util;
using Util.Cyan;
using Util.Diagnostics;
using Util.IO;
using Util.Net.Auth;

using McModel;
using McModel.Model;

using TaldaNoEngine;

namespace MacCleaner2
{
    ////////////////////////////////////////////////////////////////////////////
    //
    internal sealed class P2ProductHelper : ProductHelper
    {
        private static readonly Jsvm.MenuItemId[] s_menuItems =
        {
            Jsvm.MenuItemId.SystemStatus,
            Jsvm.MenuItemId.FindFix,
            Jsvm.MenuItemId.AntiTheft,
        };
        private static readonly Jsvm.MenuItemId[] s_menuItemGroups =
        {
            Jsvm.MenuItemId.SystemStatusGroup,
            Jsvm.MenuItemId.HumanAssistance,
            Jsvm.MenuItemId.SecurityGroup,
        };

        private static readonly PluginType[] s_enginePlugins =
        {
            PluginType.AppUninstaller,
            PluginType.AppsUpdater,
            PluginType.TrashCleaner,
            PluginType.DuplicateFinder,
            PluginType.LargeFileCleaner,
            PluginType.LooseExtensionCleaner,
            PluginType.SafeEraser,
            #if EXPERIMENTS
            PluginType.ForensicAnalytics,
            PluginType.ForensicRunner,
            PluginType.ForensicRecovery,
            #endif
        };

        private static readonly PluginType[] s_autoStartingEnginePlugins =
        {
            PluginType.LooseExtensionCleaner,
            PluginType.DuplicateFinder,
            PluginType.LargeFileCleaner,
            PluginType.TrashCleaner,
            PluginType.SafeEraser,
            #if EXPERIMENTS
            PluginType.ForensicAnalytics,
            PluginType.ForensicRunner,
            PluginType.ForensicRecovery,
            #endif
        };

        private readonly AuthenticationManager _authenticationManager;
        private readonly AntitheftManager _antitheftManager;

        public P2ProductHelper(MacCleaner2Application app)
            : base(app, InternalProductType.P2)
        {
            var secureStorage = new SimpleSecureStorage(app);

            const string serverUri = "https://crm-api.example/token";

            _authenticationManager = AuthenticationManager.Create(secureStorage, serverUri);

            // Create managers.
            var antitheftServiceClient = AntitheftServiceClient.Create(_authenticationManager);
            var serviceLauncher = ServiceLauncher.Create(CyanProductInfo.Create(Util.Cyan.ProductType.MacCleaner2), CreateRemoteExecutor());
            _antitheftManager = AntitheftManager.Create(secureStorage, _authenticationManager, antitheftServiceClient, serviceLauncher);
        }

        public override IReadOnlyList<PluginType> EnginePlugins
        {
            get { return s_enginePlugins; }
        }

        public override IReadOnlyList<PluginType> AutoStartingEnginePlugins
        {
            get { return s_autoStartingEnginePlugins; }
        }

        public override IReadOnlyList<Jsvm.MenuItemId> SwitchableMenuItems
        {
            get { return s_menuItems; }
        }

        public override IReadOnlyList<Jsvm.MenuItemId> MenuItemGroups
        {
            get { return s_menuItemGroups; }
        }

        protected override Jsvm.MenuItemId[] GetGroupItemsImpl(Jsvm.MenuItemId groupMenuItemId)
        {
            switch (groupMenuItemId)
            {
                case Jsvm.MenuItemId.SystemStatusGroup:
                    return new[] { Jsvm.MenuItemId.SystemStatus };
                case Jsvm.MenuItemId.HumanAssistance:
                    return new[] { Jsvm.MenuItemId.FindFix };
                case Jsvm.MenuItemId.SecurityGroup:
                    return new[] { Jsvm.MenuItemId.AntiTheft };
                default:
                    return EmptyArray<Jsvm.MenuItemId>.Value;
            }
        }

        public override bool ShouldShowChatAfterScan
        {
            get { return App.IsFirstLaunch; }
        }

        public override AuthenticationManager GetAuthenticationManager()
        {
            return _authenticationManager;
        }

        public override AntitheftManager GetAntitheftManager()
        {
            return _antitheftManager;
        }

        private static RemoteExecutor CreateRemoteExecutor()
        {
            return new StandardRemoteExecutor(OutputType.SeparatedStdOutStdErr);
        }
    }

    ////////////////////////////////////////////////////////////////////////////
    //
    public abstract class ProductHelper
    {
        [ExternalField("IsChatMenuItemEnabled", Description = "Adds chat menu-item to navigation panel.")]
        private static bool s_isChatMenuItemEnabled;

        private static readonly Lazy<ProductHelper> _sharedHelper = new Lazy<ProductHelper>(() =>
            {
                var app = MacCleaner2Application.SharedApplication;
                var productName = app.InternalProductName;

                if (String.Compare(productName, "P2", true) == 0)
                {
                    return new P2ProductHelper(app);
                }
                else if (String.Compare(productName, "P3", true) == 0)
                {
                    return new P3ProductHelper(app);
                }
                else
                {
                    // By default - P3.
                    return new P3ProductHelper(app);
                }
            });

        private readonly MacCleaner2Application _app;
        private readonly InternalProductType _productType;

        protected ProductHelper(MacCleaner2Application app, InternalProductType productType)
        {
            _app = app;
            _productType = productType;
        }

        public static ProductHelper SharedHelper
        {
            get { return _sharedHelper.Value; }
        }

        public InternalProductType ProductType
        {
            get { return _productType; }
        }

        public virtual bool IsChatMenuItemEnabled
        {
            get { return s_isChatMenuItemEnabled; }
        }
        public virtual bool ShouldShowChatAfterScan
        {
            get { return false; }
        }

        public abstract IReadOnlyList<Jsvm.MenuItemId> SwitchableMenuItems { get; }

        public virtual IReadOnlyList<Jsvm.MenuItemId> MenuItemGroups
        {
            get { return EmptyArray<Jsvm.MenuItemId>.Value; }
        }

        public Jsvm.MenuItemId[] GetGroupItems(Jsvm.MenuItemId groupMenuItemId)
        {
            var groups = MenuItemGroups;
            if (!groups.Contains(groupMenuItemId))
                return EmptyArray<Jsvm.MenuItemId>.Value;

            return GetGroupItemsImpl(groupMenuItemId);
        }

        protected virtual Jsvm.MenuItemId[] GetGroupItemsImpl(Jsvm.MenuItemId groupMenuItemId)
        {
            return EmptyArray<Jsvm.MenuItemId>.Value;
        }

        public abstract IReadOnlyList<PluginType> EnginePlugins { get; }
        public abstract IReadOnlyList<PluginType> AutoStartingEnginePlugins { get; }

        public abstract AuthenticationManager GetAuthenticationManager();

        public abstract AntitheftManager GetAntitheftManager();

        protected MacCleaner2Application App
        {
            get { return _app; }
        }
    }
}
