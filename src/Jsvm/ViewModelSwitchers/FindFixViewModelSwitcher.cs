/*
 * Picks which find-and-fix screen the script GUI shows, based on the auto-cleanup service's state
 * and operation, and owns that tool's lazily built chat client and no-internet window. A completed
 * scan leads to the chat screen while _shouldShowChatView is set. Finishing the chat clears the
 * flag, refreshes the view if this tool is enabled, and raises TimeLimitedChatFinished. A running
 * clean is shown as the result screen, although GetFactualViewModelType still reports the clean
 * type. Internet connection changes open or close the no-internet window.
 */
using System;
using System.Collections.Generic;
using ApplicationFramework;
using ApplicationFramework.Extensions.MonoMac.TableView;
using McModel.LiteModel;
using Util;
using MacCleaner2.Jsvm.Windows;
using MacCleaner2.Jsvm.ViewModels;
using Util.Diagnostics;
using Util.Statistics;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
    sealed class FindFixViewModelSwitcher : AutoCleanupViewModelSwitcher
    {
        /// <summary>
        /// Forces the chat screen after every scan whatever ProductHelper says. It is read only in
        /// the constructor.
        /// </summary>
        [ExternalField("AlwaysShowTimeLimitedChat")]
        static bool _alwaysShowTimeLimitedChat = false;

        /// <summary>
        /// FindFixClean is left out because GetViewModelType maps it to FindFixResult.
        /// </summary>
        static readonly ViewModelType[] _viewModelTypes = new ViewModelType[]
        {
            ViewModelType.FindFixStart,
            ViewModelType.FindFixScan,
            ViewModelType.FindFixChat,
            ViewModelType.FindFixResult,
            ViewModelType.FindFixIntro
        };

        /// <summary>
        /// Starts from the setting or the product helper and afterwards is only ever cleared, by
        /// HandleChatViewModelFinished.
        /// </summary>
        bool _shouldShowChatView;
        /// <summary>
        /// Lazy, so neither the chat client nor the window is built until first used.
        /// </summary>
        readonly Lazy<MCJsChatClient> _chatClient;
        readonly Lazy<MCJsNoInternetWindow> _noInternetWindow;

        public FindFixViewModelSwitcher(MCJsApplication app, AutoCleanupService service)
            : base(app, MenuItemId.FindFix, service)
        {
            // The no-internet window opens when the connection drops while this tool shows its chat
            // or result screen, and closes when the connection comes back.
            app.MainApp.Observers_InternetConnection_Toggled += (sender, e) =>
            {
                if (!e.IsConnected)
                {
                    if (IsEnabled && IsCurrentViewSupportNoInternetWindow())
                        ShowNoInternetWindow();
                }
                else
                {
                    // Runs on every reconnect, even if the window was never opened, and so creates
                    // the lazy window on first reconnect.
                    CloseNoInternetWindow();
                }
            };
            _shouldShowChatView = _alwaysShowTimeLimitedChat || ProductHelper.SharedHelper.ShouldShowChatAfterScan;

            _chatClient = new Lazy<MCJsChatClient>(() =>
            {
                var chatClient = MCJsChatClient.Create(string.Format("{0}.FindAndFixPlugin", App.Name));
                chatClient.MessagesReceived += (sender, e) =>
                {
                    // Incoming chat messages raise the menu notification only while this tool is
                    // not the enabled one.
                    if (IsEnabled)
                    {
                        return;
                    }

                    HasNotification = true;
                };

                return chatClient;
            });
            _noInternetWindow = new Lazy<MCJsNoInternetWindow>(() =>
                                                               {
                                                                   return new MCJsNoInternetWindow(app, null);
                                                               });
        }

        public event EventHandler<EventArgs> TimeLimitedChatFinished;


        /// <summary>
        /// True only when rescanning is not allowed for vm, the service has completed, and the
        /// license has expired.
        /// </summary>
        public bool IsInstantActivationVisible(MCJsViewModel vm)
        {
            return !IsRescanAllowed(vm) && (Service.IsStateCompleted() && App.IsLicenseExpired());
        }

        protected override MCJsMenuItem CreateMenuItem()
        {
            return CreateMenuItemImpl(Resources.MenuItemResources.SystemStatusLabel, Resources.MenuItemResources.SystemStatusMenuImage);
        }

        public bool ShouldShowChatView
        {
            get
            {
                return _shouldShowChatView;
            }
        }

        public MCJsChatClient ChatClient
        {
            get
            {
                return _chatClient.Value;
            }
        }

        public MCJsNoInternetWindow NoInternetWindow
        {
            get
            {
                return _noInternetWindow.Value;
            }
        }

        bool IsCurrentViewSupportNoInternetWindow()
        {
            ViewModelType vmType = CurrentViewModel.Type;
            return vmType == ViewModelType.FindFixChat || vmType == ViewModelType.FindFixResult;
        }

        void ShowNoInternetWindow()
        {
            NoInternetWindow.Open();
        }

        void CloseNoInternetWindow()
        {
            NoInternetWindow.Close();
        }

        protected override IReadOnlyList<ViewModelType> ViewModelTypes
        {
            get
            {
                return _viewModelTypes;
            }
        }

        protected override MCJsNodeManager CreateManager(NodeManager manager)
        {
            return new MCJsAutoCleanupNodeManager(manager, this);
        }

        protected override MCJsViewModel CreateViewModel(ViewModelType type)
        {
            if (type == ViewModelType.FindFixChat)
            {
                // Only the chat screen gets its own view-model class, and its Finished event is
                // what ends the time-limited chat.
                var vm = new MCJsFindFixChatViewModel(this);
                vm.Finished += HandleChatViewModelFinished;

                return vm;
            }

            return MCJsFindFixViewModel.Create(this, type);
        }

        void HandleChatViewModelFinished(object sender, EventArgs e)
        {
            _shouldShowChatView = false;
            // While another tool is shown, Update is skipped; the cleared flag takes effect the
            // next time this switcher chooses a screen.
            if (IsEnabled)
            {
                Update();
            }

            EventArgs.Empty.Raise(this, ref TimeLimitedChatFinished);
        }

        ViewModelType GetViewModelTypeImpl()
        {
            AutoCleanupService srv = Service;

            switch (srv.State)
            {
            case ServiceState.Reset:
                // Once a screen has been shown, Reset keeps it rather than jumping back; with none
                // yet, it starts at FindFixStart.
                return CurrentViewModelType != ViewModelType.None ? CurrentViewModelType : ViewModelType.FindFixStart;

            case ServiceState.Completed:
                // Chat only ever follows a completed scan; a completed clean goes straight to the
                // results.
                if (srv.IsOperationScan && _shouldShowChatView)
                {
                    return ViewModelType.FindFixChat;
                }

                return ViewModelType.FindFixResult;

            case  ServiceState.Updating:
                return srv.IsOperationClean ? ViewModelType.FindFixClean : ViewModelType.FindFixScan;
            }

            // Any service state not listed above keeps the current screen type unchanged.
            return CurrentViewModelType;
        }

        internal ViewModelType GetFactualViewModelType()
        {
            return GetViewModelTypeImpl();
        }

        protected override ViewModelType GetViewModelType()
        {
            // The clean is shown on the result screen, which carries its progress.
            var type = GetViewModelTypeImpl();
            return type == ViewModelType.FindFixClean ? ViewModelType.FindFixResult : type;
        }

        protected override ViewModelType GetMainViewModelType()
        {
            return ViewModelType.FindFixStart;
        }

        #region MCJsManagerDelegate Members

        /// <summary>
        /// Items can be ticked only with an activated license, and they are never selectable or
        /// findable from scripts.
        /// </summary>
        public override bool IsCheckable(MCJsNodeManager manager, JsDetailsType type)
        {
            return App.IsLicenseActivated();
        }

        public override bool IsSelectable(MCJsNodeManager manager, JsDetailsType type)
        {
            return false;
        }

        public override bool IsFindable(MCJsNodeManager manager, JsDetailsType type)
        {
            return false;
        }

        #endregion
    }
}
