/*
 * Exposes the application object to the JavaScript UI. The constructor caches the app's services,
 * builds one view-model switcher per switchable menu id, and builds a root, group and leaf menu
 * from those switchers. It then subscribes to app and service events and selects the default menu
 * item. JavaScript calls the JsMethod members and connects to the JsEvent properties, which create
 * the CNJsEvent fields on demand. The C# handlers turn app events into raises on those fields. The
 * selected menu item decides the current switcher and view model. The checkout and buy-now iframe
 * flags are static, shared by the iframe methods near the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApplicationFramework;
using ApplicationFramework.Controls;
using ApplicationFramework.Licensing;
using MacCleaner2.Jsvm.Windows;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Jsvm.ViewModels;
using MacCleaner2.Resources;
using McModel;
using McModel.LiteModel;
using McModel.Model;
using MonoMac.Foundation;
using MonoMac.WebKit;
using Util;
using Util.Cyan;
using Util.IO;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Net;
using Util.Net.Auth;
using Util.Scripting.JavaScript;
using Util.Statistics;
using Util.WebX;

namespace MacCleaner2.Jsvm {
	[JsClass("JsApplication")]
	public sealed class MCJsApplication : CNJsObject, IInitialViewModelDelegate {

		/// <summary>
		/// Fixed thirds of a 0 to 1 range, exposed through the static threshold properties: 0.5 is
		/// above the medium value (about 0.333) and below the serious value (about 0.667).
		/// </summary>
		const double s_mediumLevelThreshold = 1.0 / 3;
		const double s_seriousLevelThreshold = 2.0 / 3;

		readonly MCJsMenuItem _menu;
		/// <summary>
		/// Snapshot of the root item's direct children, taken once in the constructor. The
		/// menuItems call returns this same array.
		/// </summary>
		readonly NSArray _nsMenuItems;

		/// <summary>
		/// Holds one switcher per id in the product model's switchable list, in that list's order.
		/// Menu building, default selection and view-model lookup all search this array.
		/// </summary>
		readonly ViewModelSwitcher[] _switchers;
		internal readonly MacCleaner2Application _app;
		readonly AntivirusService _antivirusService;
		readonly AutoCleanupService _autoCleanupService;
		readonly UninstallerService _uninstallerService;
		readonly DuplicateFinderService _duplicateFinderService;
		readonly LargeFileCleanerService _largeFileCleanerService;
		readonly ExtensionCleanupService _extensionCleanupService;
		readonly TrashCleanupService _trashCleanupService;
		readonly EraserService _eraserService;
		readonly ApplicationUpdaterService _applicationUpdaterService;
		readonly AntitheftManager _antitheftManager;
		readonly Lazy<MCJsLiveSupportPaneViewModel> _liveSupportPane;
		readonly Lazy<MCJsFooterViewModel> _footerViewModel;
		readonly Lazy<MCJsRegistrationWindow> _registrationWindow;
		readonly Lazy<MCJsActivationWindow> _activationWindow;
		readonly ApplicationInfo _applicationInfo;
		readonly StatisticsHelper _statisticsHelper;
		readonly Lazy<MCJsStatisticsHelper> _jsStatisticsHelper;
		readonly AuthenticationManager _authenticationManager;
		readonly Lazy<MCJsAuthenticationManager> _jsAuthenticationManager;
		readonly Lazy<MCJsActivationManager> _jsActivationManager;
		readonly JsAppSettings _settings;

		/// <summary>
		/// When nonzero, getShowNagPAFunnel returns true for any license status other than
		/// Activated, before the app's own flag is consulted.
		/// </summary>
		[Util.Diagnostics.ExternalField( "ShowNagPAFunnel" )]
		static int _ext_ShowNagPAFunnel = 0;

		bool _shouldBeUnknownStatusInResetState = true;
		MCJsInitialViewModel _initialViewModel;
		MCJsMenuItem _selectedMenuItem;
		bool _isNavigationAvailable = true;
		/// <summary>
		/// Holds the exit confirmation that is still pending. While it is set, further exit
		/// requests return true at once instead of raising a second dialog.
		/// </summary>
		Task<bool> _exitPopupTask;
		/// <summary>
		/// When false, AskForExitPopupAsync returns false at its first check, so no exit dialog is
		/// ever raised.
		/// </summary>
		[Util.Diagnostics.ExternalField( "AskForExit" )]
		static bool s_askForExit = false;

		/// <summary>
		/// Started once, either by the auto-cleanup scan handler or by getSystemInfo, then reused
		/// by every later request. A task that faulted stays cached, so awaiting it again rethrows
		/// the same failure.
		/// </summary>
		Task<string> _systemInfoTask = null;

		/// <summary>
		/// Each event field stays null until JavaScript reads the matching Js_ property, whose
		/// GetOrCreateEvent call fills it in.
		/// </summary>
		CNJsEvent<NSString> _onSimulationStateChanged;
		CNJsEvent<CNJsEventArgs> _onHideStartView;
		CNJsEvent<CNJsEventArgs> _onSecurityActivated;
		CNJsEvent<CNJsEventArgs> _onAntivirusActivated;
		CNJsEvent<MCJsConfirmation> _onConfirmationRequested;
		CNJsEvent<MCJsViewModel> _onAuthenticationRequested;
		CNJsEvent<NSNumber> _onNavigationAbilityChanged;
		CNJsEvent<NSNumber> _onLogOnStateToggled;
		CNJsEvent<CNJsEventArgs> _onShowNagPAFunnel;
		CNJsEvent<CNJsEventArgs> _onActivated;
		CNJsEvent<NSString> _onLicenseStatusChanged;
		CNJsEvent<NSString> _onModalWindowOpened;
		CNJsEvent<NSString> _onModalWindowClosed;
		CNJsEvent<CNJsChangedEventArgs<MCJsMenuItem>> _onSelectedMenuItemChanged;
		CNJsEvent<CNJsChangedEventArgs<MCJsViewModel>> _onCurrentViewChanged;
		CNJsEvent<NSNumber> _onInternetConnection_Toggled;
		CNJsEvent<MCJsEventArgs_WebFrame_LoadError> _on_WebFrame_LoadError;

		public MCJsApplication( MacCleaner2Application app ) {
			Check.ArgumentNotNull( app, "app" );
			_app = app;
			this._settings = new JsAppSettings( app );
			// Hands this object to the app as its command executor, so the app holds a reference
			// back to it from here on.
			_app.CommandExecutor = this;

			_antivirusService = app.AntivirusService;
			_autoCleanupService = app.AutoCleanupService;
			_uninstallerService = app.UninstallerService;
			_duplicateFinderService = app.DuplicateFinderService;
			_largeFileCleanerService = app.LargeFileCleanerService;
			_extensionCleanupService = app.ExtensionCleanupService;
			_trashCleanupService = app.TrashCleanupService;
			_authenticationManager = app.AuthenticationManager;
			_antitheftManager = app.AntitheftManager;
			_eraserService = app.EraserService;
			_applicationUpdaterService = app.ApplicationUpdaterService;
			// The statistics helper receives this object as well as the app. The Lazy JavaScript
			// statistics wrapper below shares this same helper.
			_statisticsHelper = new StatisticsHelper( this, app );

			_applicationInfo = new ApplicationInfo();

			// The Lazy wrappers defer each JavaScript-facing object until it is first requested.
			// The footer factory reads LiveSupportPane, so creating the footer also creates the
			// live support pane.
			_jsStatisticsHelper = new Lazy<MCJsStatisticsHelper>( () => new MCJsStatisticsHelper( _statisticsHelper ) );

			_liveSupportPane = new Lazy<MCJsLiveSupportPaneViewModel>( () => new MCJsLiveSupportPaneViewModel( this ) );
			_footerViewModel = new Lazy<MCJsFooterViewModel>( () => new MCJsFooterViewModel( this, LiveSupportPane ) );
			// Both window objects receive RaiseModalWindowOpenedOrClosed as their callback.
			// Opening or closing either window is therefore reported to JavaScript as
			// onModalWindowOpened or onModalWindowClosed.
			_activationWindow = new Lazy<MCJsActivationWindow>( () => new MCJsActivationWindow( this, RaiseModalWindowOpenedOrClosed ) );
			_registrationWindow = new Lazy<MCJsRegistrationWindow>( () => new MCJsRegistrationWindow( this, _app, RaiseModalWindowOpenedOrClosed ) );
			_jsAuthenticationManager = new Lazy<MCJsAuthenticationManager>( () => new MCJsAuthenticationManager( this, _authenticationManager ) );
			_jsActivationManager = new Lazy<MCJsActivationManager>( () => new MCJsActivationManager( this ) );

			// Order matters here. CreateMenu filters _switchers and takes each switcher's
			// MenuItem, so the switchers must exist first. The NSArray snapshot is taken only
			// after the root exists.
			_switchers = CreateSwitchers();
			_menu = CreateMenu();
			_nsMenuItems = ( from item in _menu.Children
							 select ( NSObject )item ).ToNSArray();

			_app.Observers_InternetConnection_Toggled += Handle_InternetConnection_Toggled;
			_app.Observers_WebFrame_LoadError += Handle_WebFrame_LoadError;

			_autoCleanupService.StateChanged += HandleAutoCleanupStateChanged;
			_app.LogOnStateChanged += HandleLogOnStateChanged;
			_app.LicenseStatusChanged += HandleLicenseStatusChanged;
			_app.ShowNagPAFunnel_Changed += Handle_ShowNagPAFunnel_Changed;
			_app.HideStartView_Event += Handle_HideStartView_Event;
			_antivirusService.ActivationService.StatusChanged += HandleAntivirusStatusChanged;
			_antitheftManager.StatusChanged += HandleSecurityStatusChanged;

			// Simulation-state changes are forwarded only in QA sessions. In other sessions
			// onSimulationStateChanged is never raised from here.
			if( _app.IsQASession )
				_app.SimulationStateChanged += HandleSimulationStateChanged;

			// Only an unactivated app watches the default service, to lock and unlock navigation.
			// The service is resolved once, now, and the handler is not removed if activation
			// happens later.
			if( !_app.IsActivated ) {
				// GetDefaultService throws InvalidOperationException when no node-based switcher
				// matches the default id, and that exception would abort construction.
				var service = GetDefaultService();
				service.StateChanged += HandleDefaultServiceStateChanged;
			}

			// The default item is selected before navigation availability is set. The field is
			// written directly, so no onNavigationAbilityChanged event fires during construction.
			// Navigation starts locked whenever the start view should show.
			SelectDefaultMenuItem();
			_isNavigationAvailable = !ShouldShowStartView;
		}

		#region Events

		public event EventHandler<SelectedMenuItemChangedEventArgs> SelectedMenuItemChanged;

		public event EventHandler<CurrentViewModelChangedEventArgs> CurrentViewModelChanged;

		public event EventHandler<EventArgs<string>> LinkOpened;

		#endregion

		#region Properties

		public static double MediumLevelThreshold {
			get {
				return s_mediumLevelThreshold;
			}
		}

		public static double SeriousLevelThreshold {
			get {
				return s_seriousLevelThreshold;
			}
		}

		public MacCleaner2Application MainApp {
			get {
				return _app;
			}
		}

		public SynchronizationContext GuiContext {
			get {
				return _app.MainThreadContext;
			}
		}

		internal StatisticsService StatisticsService {
			get {
				return _app.StatisticsService;
			}
		}

		internal StatisticsHelper StatisticsHelper {
			get {
				return _statisticsHelper;
			}
		}

		public IReadOnlyList<ViewModelSwitcher> Switchers {
			get {
				return _switchers;
			}
		}

		public MCJsMenuItem SelectedMenuItem {
			get {
				return _selectedMenuItem;
			}
		}

		/// <summary>
		/// Null until a menu item has been selected. The constructor's default selection normally
		/// fills it in.
		/// </summary>
		public ViewModelSwitcher CurrentViewModelSwitcher {
			get {
				return _selectedMenuItem == null ? null : _selectedMenuItem.ViewModelSwitcher;
			}
		}

		public MCJsViewModel CurrentViewModel {
			get {
				var switcher = CurrentViewModelSwitcher;
				return switcher == null ? null : switcher.CurrentViewModel;
			}
		}

		public bool ShouldBeUnknownStatusInResetState {
			get {
				return _shouldBeUnknownStatusInResetState;
			}
		}

		public string Name {
			get {
				return _app.Name;
			}
		}

		/// <summary>
		/// Reads a static member of the JavaScript authentication manager type, not the Lazy
		/// instance held in _jsAuthenticationManager.
		/// </summary>
		public bool IsLoggedOn {
			get {
				return MCJsAuthenticationManager.IsLoggedOn;
			}
		}

		public string AccountEmail {
			get {
				return _app.AccountEmail;
			}
		}

		public AuthenticationManager AuthenticationManager {
			get {
				return _authenticationManager;
			}
		}

		public AntivirusService AntivirusService {
			get {
				return _antivirusService;
			}
		}

		public AutoCleanupService AutoCleanupService {
			get {
				return _autoCleanupService;
			}
		}

		public UninstallerService UninstallerService {
			get {
				return _uninstallerService;
			}
		}

		public DuplicateFinderService DuplicateFinderService {
			get {
				return _duplicateFinderService;
			}
		}

		public LargeFileCleanerService LargeFileCleanerService {
			get {
				return _largeFileCleanerService;
			}
		}

		public ExtensionCleanupService ExtensionCleanupService {
			get {
				return _extensionCleanupService;
			}
		}

		public TrashCleanupService TrashCleanupService {
			get {
				return _trashCleanupService;
			}
		}

		public EraserService EraserService {
			get {
				return _eraserService;
			}
		}

		public ApplicationUpdaterService ApplicationUpdaterService {
			get {
				return _applicationUpdaterService;
			}
		}

		public AntitheftManager AntitheftManager {
			get {
				return _antitheftManager;
			}
		}

		#endregion

		#region Binding Methods

		/// <summary>
		/// For an activated app, ThreeSliders gives SystemScan and any other style gives FindFix.
		/// For an unactivated app the flow decides first: the DuplicateFinder and Uninstaller flows
		/// open their own tools. Otherwise ThreeSliders gives Start while the start view should
		/// show and SystemScan after that, and other styles give FindFix. For example, an
		/// unactivated app in the normal flow on first launch gets Start.
		/// </summary>
		public MenuItemId GetDefaultMenuItemId() {
			var style = _app.SystemStatusStyle;

			if( _app.IsActivated ) {
				return style == SystemStatusStyle.ThreeSliders ? MenuItemId.SystemScan : MenuItemId.FindFix;
			}

			switch( _app.Flow ) {
			case Flow.DuplicateFinder:
				return MenuItemId.DuplicateFinder;
			case Flow.Uninstaller:
				return MenuItemId.Uninstaller;
			default:
				return style == SystemStatusStyle.ThreeSliders
					? ShouldShowStartView ? MenuItemId.Start : MenuItemId.SystemScan
					: MenuItemId.FindFix;
			}
		}

		internal NodeBasedViewModelSwitcher GetDefaultSwitcher() {
			var id = GetDefaultMenuItemId();
			// Start has no switcher of its own and shares the SystemScan switcher. The as-cast
			// also yields null for a matching switcher that is not node-based, and that case
			// throws as well.
			var switcher = _switchers.FirstOrDefault( s => s.MenuItemId == ( id == MenuItemId.Start ? MenuItemId.SystemScan : id ) ) as NodeBasedViewModelSwitcher;
			if( switcher == null )
				throw new InvalidOperationException( "Failed to get default switcher." );
			return switcher;
		}

		public PluginService GetDefaultService() {
			var switcher = GetDefaultSwitcher();
			return switcher.Service;
		}

		internal bool ShouldRegisterBeforeClean( PluginService service ) {
			return _app.ShouldRegisterBeforeClean( service );
		}

		#endregion

		internal void AskForAuthentication( MCJsViewModel vm ) {
			RaiseAuthenticationRequested( vm );
		}

		/// <summary>
		/// Returns at once with a task that stays pending until JavaScript invokes the accept or
		/// reject callback on the raised confirmation object. TrySetResult keeps the first answer,
		/// so a second callback is ignored. If nothing is connected to onConfirmationRequested, the
		/// task simply waits.
		/// </summary>
		internal Task<bool> AskForConfirmationAsync( MCJsViewModel vm, string image, string[] titles, Action displayed = null, DialogType type = DialogType.Default ) {
			var tcs = new TaskCompletionSource<bool>();
			var confirm = new MCJsConfirmation( vm, image, titles, () => _ = tcs.TrySetResult( true ), () => _ = tcs.TrySetResult( false ), displayed, type );
			GUILogger.JsEvent( "_onConfirmationRequested" );
			_onConfirmationRequested.Raise( confirm );
			return tcs.Task;
		}

		/// <summary>
		/// Wraps the single title in a one-element array for the overload above.
		/// </summary>
		internal Task<bool> AskForConfirmationAsync( MCJsViewModel vm, string image, string title, Action displayed = null, DialogType type = DialogType.Default ) {
			return AskForConfirmationAsync( vm, image, new[] { title }, displayed, type );
		}

		internal async Task<bool> AskForExitPopupAsync( string action ) {
			//Ask the user to confirm leaving when the app is not activated,
			//runs the normal three-slider flow
			//and the system scan has not been started or was stopped

			if( !s_askForExit )
				return false;
			// The guards below return false, meaning no dialog was shown, for activated apps, for
			// non-normal flows and for styles other than ThreeSliders.
			if( _app.IsActivated )
				return false;
			if( _app.Flow != Flow.Normal )
				return false;
			if( _app.SystemStatusStyle != SystemStatusStyle.ThreeSliders )
				return false;

			// First throws when there is no SystemScan switcher. The cast below requires that
			// switcher's current view model to be an auto-cleanup view model.
			var switcher =
				_switchers.First( s => s.MenuItemId == MenuItemId.SystemScan );

			var viewModel = ( MCJsAutoCleanupViewModel )switcher.CurrentViewModel;

			var state = viewModel.Service.State;

			// A scan that is running or completed suppresses the dialog. Only the Default and
			// Stopped states go on.
			if( state != ServiceState.Default &&
				state != ServiceState.Stopped ) {
				return false;
			}

			//return true if task has already been created
			if( _exitPopupTask != null )
				return true;

			// The action text becomes the dialog's only title, and the image is an empty string.
			// The task is stored before it is awaited, so concurrent callers see it and return
			// true.
			_exitPopupTask =
				AskForConfirmationAsync( viewModel,
										 string.Empty,
										 action,
										 type: DialogType.ExitPopup );

			var confirmed = await _exitPopupTask;
			// Cleared after the user answers, so the next exit attempt raises a fresh dialog.
			_exitPopupTask = null;

			return confirmed;
		}

		public bool IsNavigationAvailable {
			get {
				return _isNavigationAvailable;
			}

			// Raises onNavigationAbilityChanged only on a real change, so assigning the current
			// value again is silent.
			private set {
				if( _isNavigationAvailable != value ) {
					_isNavigationAvailable = value;
					_onNavigationAbilityChanged.Raise( ( NSNumber )_isNavigationAvailable );
				}
			}
		}

		/// <summary>
		/// Reflects the app's nag-funnel flag directly: true while that flag is set.
		/// </summary>
		public bool DisableSystemReboot {
			get {
				if( _app._showNagPAFunnel ) {
					return true;
				}
				return false;
			}
		}

		MCJsLiveSupportPaneViewModel LiveSupportPane {
			get {
				return _liveSupportPane.Value;
			}
		}

		MCJsFooterViewModel FooterViewModel {
			get {
				return _footerViewModel.Value;
			}
		}

		/// <summary>
		/// Created on first read and cached for the object's lifetime. Unlike the Lazy members,
		/// this is a plain null check.
		/// </summary>
		MCJsInitialViewModel InitialViewModel {
			get {
				if( _initialViewModel != null )
					return _initialViewModel;

				_initialViewModel = new MCJsInitialViewModel( this );

				return _initialViewModel;
			}
		}

		/// <summary>
		/// An async void wrapper, so callers cannot await it. Every failure in resolving the
		/// browser or opening the URL is caught and logged as a warning, and the caller gets no
		/// result.
		/// </summary>
		internal async void OpenLinkInWebBrowser( string link ) {
			try {
				await OpenLinkInWebBrowserImplAsync( link );
			} catch( Exception ex ) {
				Log.Warn( "Failed to open link in browser", ex );
			}
		}

		async Task OpenLinkInWebBrowserImplAsync( string link ) {
			// The preferred browser is resolved asynchronously before the URL is opened, so the
			// link opens only after that lookup finishes.
			var browserInfo = await _app.GetPreferredBrowserAsync();
			OpenLinkInWebBrowserImpl( link, browserInfo._webBrowserType );
		}

		void OpenLinkInWebBrowserImpl( string link, WebBrowserType preferredBrowser ) {
			var result = _app.OpenUrlInWebBrowser( link, preferredBrowser );
			// LinkOpened is raised only when the app reports that the URL was opened successfully.
			if( result ) {
				var e = new EventArgs<string>( link );
				e.Raise( this, ref LinkOpened );
			}
		}

		void HandleAutoCleanupStateChanged( object sender, ServiceStateChangedEventArgs e ) {
			var service = ( AutoCleanupService )sender;

			// While a scan runs under the ChatBox or TPA markup style, system information is
			// gathered ahead of time. The null check makes sure the system_profiler call starts at
			// most once.
			if( PluginServiceHelper.IsScanning( service ) ) {
				var markupStyle = _app.SystemScanMarkupStyle;
				bool show = markupStyle == util_AppConfig.enFunnelStyle.ChatBox || markupStyle == util_AppConfig.enFunnelStyle.TPA;

				if( show && _systemInfoTask == null )
					_systemInfoTask = GetSystemInfoAsync();
			}
		}

	#region Create Menu Structure

		/// <summary>
		/// Walks the model's group ids in order. Each group's children are the switchers whose ids
		/// the group lists, taken in switcher-array order rather than in the group's own order.
		/// Groups with no switchable children are dropped, so a group that lists only
		/// non-switchable ids produces no menu entry. The root wraps the groups that remain.
		/// </summary>
		MCJsMenuItem CreateMenu() {
			var model = ProductHelper.SharedHelper;
			var groups = new List<MCJsMenuItem>();

			foreach( var groupId in model.MenuItemGroups ) {
				var subMenuItemIds = model.GetGroupItems( groupId );

				var switchers
					= from sw in _switchers
					  where subMenuItemIds.Contains( sw.MenuItemId )
					  select sw;

				var subItems = switchers.Select( sw => sw.MenuItem ).ToList();

				if( subItems.Count == 0 )
					continue;

				var group = CreateGroupMenuItem( groupId, subItems );
				groups.Add( group );
			}

			return MCJsMenuItem.Create( this, MenuItemId.Root, MenuItemResources.RootLabel, MenuItemResources.UndefinedMenuImage, groups );
		}

		/// <summary>
		/// Maps each known group id to its label resource. An id without a case throws
		/// ArgumentException, and that would abort CreateMenu and the constructor. This is reached
		/// only for groups that have at least one child.
		/// </summary>
		MCJsMenuItem CreateGroupMenuItem( MenuItemId id, IEnumerable<MCJsMenuItem> children ) {
			switch( id ) {
			case MenuItemId.SystemStatusGroup:
				return MCJsMenuItem.Create( this, MenuItemId.SystemStatusGroup, MenuItemResources.SystemStatusGroupLabel, MenuItemResources.UndefinedMenuImage, children );

			case MenuItemId.HumanAssistance:
				return MCJsMenuItem.Create( this, MenuItemId.HumanAssistance, MenuItemResources.HumanAssistanceLabel, MenuItemResources.UndefinedMenuImage, children );

			case MenuItemId.SecurityGroup:
				return MCJsMenuItem.Create( this, MenuItemId.SecurityGroup, MenuItemResources.SecurityLabel, MenuItemResources.UndefinedMenuImage, children );

			case MenuItemId.FindFixGroup:
				return MCJsMenuItem.Create( this, MenuItemId.FindFixGroup, MenuItemResources.FindFixGroupLabel, MenuItemResources.UndefinedMenuImage, children );

			case MenuItemId.AdvancedUtilitiesGroup:
				return MCJsMenuItem.Create( this, MenuItemId.AdvancedUtilitiesGroup, MenuItemResources.AdvancedUtilitiesGroupLabel, MenuItemResources.UndefinedMenuImage, children );

			case MenuItemId.ExperimentalGroup:
				return MCJsMenuItem.Create( this, MenuItemId.ExperimentalGroup, MenuItemResources.ExperimentalGroupLabel, MenuItemResources.UndefinedMenuImage, children );

			default:
				throw new ArgumentException( "Unknown group id", "id" );
			}
		}

		ViewModelSwitcher[] CreateSwitchers() {
			var model = ProductHelper.SharedHelper;
			var switchableItemIds = model.SwitchableMenuItems;
			var switchers = new List<ViewModelSwitcher>( switchableItemIds.Count );

			foreach( var id in switchableItemIds ) {
				var sw = ViewModelSwitcher.Create( this, id );
				// Every switcher reports view-type changes to one handler, which then filters them
				// down to the selected switcher.
				sw.CurrentViewModelTypeChanged += HandleCurrentViewModelTypeChanged;
				switchers.Add( sw );
			}
			return switchers.ToArray();
		}

		/// <summary>
		/// Changes from switchers that are not selected are ignored. When such a switcher is
		/// selected later, SelectMenuItem reports its current view model. Statistics are recorded
		/// before the change event is raised.
		/// </summary>
		void HandleCurrentViewModelTypeChanged( object sender, CurrentViewModelTypeChangedEventArgs e ) {
			var switcher = _selectedMenuItem.ViewModelSwitcher;
			if( sender != switcher )
				return;
			var oldVm = switcher.GetViewModel( e.OldType );
			var newVm = switcher.GetViewModel( e.NewType );
			StatisticsHelper.OnViewTypeChanged( newVm.Type );
			RaiseCurrentViewModelChanged( oldVm, newVm );
		}

		/// <summary>
		/// Raises the C# event first, then logs, then raises the JavaScript event. Either view
		/// model may be null, and the log writes "null" for a missing one.
		/// </summary>
		void RaiseCurrentViewModelChanged( MCJsViewModel oldViewModel, MCJsViewModel newViewModel ) {
			var e = new CurrentViewModelChangedEventArgs( oldViewModel, newViewModel );
			e.Raise( this, ref CurrentViewModelChanged );
			GUILogger.JsEvent( string.Format( "_onCurrentViewChanged: old = {0}, new = {1}",
								oldViewModel != null ? oldViewModel.Type.ToString() : "null",
								newViewModel != null ? newViewModel.Type.ToString() : "null" ) );
			_onCurrentViewChanged.RaiseChanged( oldViewModel, newViewModel );
		}

		#endregion

		#region Menu Item Selection

		public MCJsMenuItem GetMenuItem( MenuItemId id ) {
			// Requests for Start resolve to the SystemScan item, the same mapping
			// GetDefaultSwitcher uses.
			return _menu.FindItemById( id == MenuItemId.Start ? MenuItemId.SystemScan : id );
		}

		/// <summary>
		/// An unknown id is logged as an error and returns false without touching the current
		/// selection.
		/// </summary>
		internal bool SelectMenuItemById( MenuItemId id ) {
			var item = GetMenuItem( id );
			if( item == null ) {
				Log.Error( "SelectMenuItemById not found: {0}", id );
				return false;
			}
			return SelectMenuItem( item );
		}

		internal bool SelectDefaultMenuItem() {
			var id = GetDefaultMenuItemId();
			return SelectMenuItemById( id );
		}

		/// <summary>
		/// Returns true only for a real change to an item that has a switcher. Root and group items
		/// have none and return false. A repeated selection also returns false, but only after any
		/// open activation window has been closed.
		/// </summary>
		public bool SelectMenuItem( MCJsMenuItem menuItem ) {
			if( menuItem == null ) {
				Log.Error( "SelectMenuItemById: null" );
				return false;
			}
			Log.Info( "SelectMenuItemById: {0}", menuItem.Id );

			if( menuItem.ViewModelSwitcher == null ) {
				Log.Info( "SelectMenuItemById: {0} menuItem.ViewModelSwitcher == null", menuItem.Id );
				return false;
			}

			// Reading Value creates the activation window object if it does not exist yet, even
			// when the window is never shown.
			var activationWindow = _activationWindow.Value;
			if( activationWindow.IsOpened ) {
				activationWindow.Close();
			}

			if( _selectedMenuItem == menuItem ) {
				return false;
			}

			var oldMenuItem = _selectedMenuItem;
			// The field is updated before any event is raised, so handlers that read
			// SelectedMenuItem or CurrentViewModel already see the new item.
			_selectedMenuItem = menuItem;

			RaiseSelectedMenuItemChanged( oldMenuItem, menuItem );

			var oldSwitcher = oldMenuItem == null ? null : oldMenuItem.ViewModelSwitcher;
			var newSwitcher = menuItem.ViewModelSwitcher;
			// Only the selected switcher stays enabled. The previous one is disabled before the
			// new one is enabled.
			if( oldSwitcher != null )
				oldSwitcher.IsEnabled = false;
			if( newSwitcher != null )
				newSwitcher.IsEnabled = true;

			if( ProductHelper.SharedHelper.ProductType == InternalProductType.P2 )
				UpdateLiveSupport( menuItem.Id );

			// A view change is reported only when both the switcher and its current view model
			// differ. Two items sharing one switcher raise no view change.
			if( oldSwitcher != newSwitcher ) {
				var oldVm = oldSwitcher == null ? null : oldSwitcher.CurrentViewModel;
				var newVm = newSwitcher == null ? null : newSwitcher.CurrentViewModel;

				if( oldVm != newVm ) {
					RaiseCurrentViewModelChanged( oldVm, newVm );
				}
			}

			StatisticsHelper.OnMenuItemSelected( menuItem.Id );
			return true;
		}

		/// <summary>
		/// The pane is visible only when the item is not FindFix and the pane is open. For example,
		/// FindFix hides it even when it is open. A visible pane moves to the About tab and
		/// refreshes, unless it is on the Contact tab with live chat shown.
		/// </summary>
		void UpdateLiveSupport( MenuItemId id ) {
			var liveSupport = LiveSupportPane;
			liveSupport.IsVisible = ( id != MenuItemId.FindFix ) && liveSupport.IsOpened;

			if( !liveSupport.IsVisible )
				return;
			var contactVisible =
				liveSupport.CurrentTab.Id == LiveSupportTabId.ContactTab &&
				liveSupport.ContactTab.IsLiveChatVisible;
			if( contactVisible ) {
				//Do not update if user is on Contact tab and Live chat link is visible
				return;
			}
			liveSupport.SelectAboutTab();
			liveSupport.Update();
		}

		void RaiseSelectedMenuItemChanged( MCJsMenuItem oldMenuItem, MCJsMenuItem newMenuItem ) {
			var e = new SelectedMenuItemChangedEventArgs( oldMenuItem, newMenuItem );
			e.Raise( this, ref SelectedMenuItemChanged );

			GUILogger.JsEvent( string.Format( "_onSelectedMenuItemChanged: old = {0}, new = {1}",
								oldMenuItem != null ? oldMenuItem.Id.ToString() : "null",
								newMenuItem != null ? newMenuItem.Id.ToString() : "null" ) );

			_onSelectedMenuItemChanged.RaiseChanged( oldMenuItem, newMenuItem );
		}

		#endregion

		#region Activation

		public void HideStartView() {
			_onHideStartView.Raise();
		}

		public void ActivateAsync( string serial, Action<ActivationResult> callback ) {
			_app.ActivateAsync( serial, callback );
		}

		public void SignUp( string email, bool shouldSubscribe ) {
			_app.SignUp( email, shouldSubscribe );
		}

		public void LogOn( string email, string password ) {
			_app.LogOn( email, password );
		}

		public void LogOff() {
			_app.LogOff();
		}

		public void RequestPasswordReset( string email, Action<AuthenticationFailedException> callback ) {
			_app.RequestPasswordReset( email, callback );
		}

		/// <summary>
		/// While the default service is updating, navigation is locked unless the app is activated:
		/// true becomes false, and activation leaves the value unchanged. Outside updating,
		/// navigation is unlocked only when the state is completed. Other states keep whatever
		/// value is already set, so a locked panel stays locked until completion.
		/// </summary>
		void HandleDefaultServiceStateChanged( object sender, ServiceStateChangedEventArgs e ) {
			var service = ( PluginService )sender;
			if( ServiceHelper.IsStateUpdating( service ) ) {
				IsNavigationAvailable &= _app.IsActivated;
			} else {
				IsNavigationAvailable |= ServiceHelper.IsStateCompleted( service );
			}
		}

		void Handle_ShowNagPAFunnel_Changed( object sender, ShowNagPAFunnel_EventArgs e ) {
			GUILogger.JsEvent( "Handle_ShowNagPAFunnel_Changed" );
			_onShowNagPAFunnel.Raise();
		}

		/// <summary>
		/// Sets the flag that makes ShouldShowStartView false for the rest of the session, then
		/// raises onHideStartView. The selected id is logged, or left empty when nothing is
		/// selected.
		/// </summary>
		void Handle_HideStartView_Event( object sender, ApplicationEventArgs e ) {
			MenuItemId? mi = null;
			if( this._selectedMenuItem != null ) {
				mi = this._selectedMenuItem.Id;
			}
			Log.Info( string.Format( "Handle_HideStartView_Event selected menu item: {0}", mi ) );
			_hideStartView_Event_Received = true;
			HideStartView();
		}

		bool _hideStartView_Event_Received = false;

		/// <summary>
		/// onActivated fires only for the Activated status. Statistics and onLicenseStatusChanged
		/// run for every status. After that, the current switcher and its view model refresh,
		/// followed by every switcher's menu item, so license-dependent labels update together.
		/// </summary>
		void HandleLicenseStatusChanged( object sender, LicenseStatusChangedEventArgs e ) {
			if( e.Status == LicenseStatus.Activated ) {
				GUILogger.JsEvent( "_onActivated" );
				_onActivated.Raise();
			} else {
				Log.Info( "MCJsApplication. HandleLicenseStatusChanged {0}", e.Status );
			}

			StatisticsHelper.OnLicenseStatusChanged( e.Status );
			RaiseLicenseStatusChanged( e.Status );

			var switcher = CurrentViewModelSwitcher;
			if( switcher != null ) {
				switcher.Update();
				// Relies on the current switcher always having a current view model after Update.
				switcher.CurrentViewModel.Update();
			}

			UpdateNavigationPanel();
		}

		void UpdateNavigationPanel() {
			foreach( var switcher in _switchers ) {
				switcher.MenuItem.Update();
			}
		}

		/// <summary>
		/// Any log-on change resets the AntiTheft page to its initial view, where the edition has one.
		/// </summary>
		void HandleLogOnStateChanged( object sender, LogOnStateEventArgs e ) {
			var isLoggedOn = e.IsLoggedOn;

			GUILogger.JsEvent( string.Format( "_onLogOnStateToggled: {0}", isLoggedOn ) );
			_onLogOnStateToggled.Raise( CNConsts.NumberFromBool( isLoggedOn ) );

			var switcher = _switchers.FirstOrDefault( s => s.MenuItemId == MenuItemId.AntiTheft );
			switcher?.SwitchToInitialView();
		}

		void HandleAntivirusStatusChanged( object sender, ActivationStatusChangedEventArgs e ) {
			if( e.Status == PluginActivationStatus.Activated ) {
				RaiseAntivirusActivated();
			}
		}

		void HandleSecurityStatusChanged( object sender, AntitheftStatusChangedEventArgs e ) {
			if( e.Status == AntitheftStatus.Activated ) {
				RaiseSecurityActivated();
			}
		}

		void HandleSimulationStateChanged( object sender, SimulationStateChangedEventArgs e ) {
			RaiseSimulationStateChanged( e.State );
		}

		#endregion

		#region Modal Windows

		public void ShowActivationWindow() {
			var win = _activationWindow.Value;
			win.Open();
		}

		/// <summary>
		/// A null callback keeps whatever callback the window already had. Type and state are set
		/// before Open, so the window opens in the requested configuration.
		/// </summary>
		public void ShowRegistrationWindow( RegistrationWindowType type, RegistrationWindowState state, Action callback ) {
			var win = _registrationWindow.Value;
			win.SetWindowTypeAndState( type, state );
			if( callback != null )
				win.Callback = callback;
			win.Open();
		}

		/// <summary>
		/// Sends the name of the JavaScript-facing license enum value, not the C# LicenseStatus
		/// name.
		/// </summary>
		void RaiseLicenseStatusChanged( LicenseStatus status ) {
			var jsLicenseStatus = EnumHelper.GetJsLicenseStatus( status ).ToString();
			_onLicenseStatusChanged.Raise( ( NSString )jsLicenseStatus );
		}

		/// <summary>
		/// Turns the window type into its JavaScript id and raises either the opened or the closed
		/// event, never both.
		/// </summary>
		void RaiseModalWindowOpenedOrClosed( WindowType windowType, bool isOpened ) {
			var jsWindowId = ( NSString )EnumHelper.GetJsRepresentationOf( windowType );

			if( isOpened ) {
				GUILogger.JsEvent( string.Format( "_onModalWindowOpened: {0}", jsWindowId ) );
				_onModalWindowOpened.Raise( jsWindowId );
			} else {
				GUILogger.JsEvent( string.Format( "_onModalWindowClosed: {0}", jsWindowId ) );
				_onModalWindowClosed.Raise( jsWindowId );
			}
		}

		void RaiseAuthenticationRequested( MCJsViewModel vm ) {
			GUILogger.JsEvent( "_onAuthenticationRequested" );
			_onAuthenticationRequested.Raise( vm );
		}

		void RaiseSecurityActivated() {
			_onSecurityActivated.Raise();
		}

		void RaiseAntivirusActivated() {
			_onAntivirusActivated.Raise();
		}

		#endregion

		#region Bound Methods

		/// <summary>
		/// Starts a scan only from the reset state and returns the scan task. Any other state logs
		/// a warning and returns a completed false. The button-click statistic is recorded only
		/// when a scan starts.
		/// </summary>
		public Task<bool> DoAction() {
			if( !ServiceHelper.IsStateReset( _autoCleanupService ) ) {
				GUILogger.Warn( "Failed to start scanning due to the AutoCleanup service state is not Reset." );
				return Task.FromResult( false );
			}

			_statisticsHelper.OnSecondaryWindowButtonClicked( "MainButtonScan", "FirstLaunchWindow", string.Empty );
			return _autoCleanupService.ScanAsync();
		}

		/// <summary>
		/// Always returns true and hides the start view. From reset it starts a scan without
		/// awaiting it. After a completed scan with zero issues it starts a rescan and logs once
		/// that rescan reports true. A completed scan that found issues, or any other state,
		/// changes nothing.
		/// </summary>
		public bool StartAutomaticScan() {
			HideStartView();

			var service = _autoCleanupService;

			if( ServiceHelper.IsStateReset( service ) ) {
				service.ScanAsync();
			} else if( PluginServiceHelper.IsScanCompleted( service ) ) {
				var hasIssues = service.GetIssues().TotalCount != 0;
				if( !hasIssues ) {
					var task = service.RescanAsync();
					task.ContinueWith( t => {
						if( t.Result ) {
							Log.Info( "Rescan via notification has been started." );
						}
					} );
				}
			}

			return true;
		}

		public bool ShowLicenseWindow() {
			return false;
		}

		public bool SelectTrashCleaner( bool isRootChecked ) {
			HideStartView();
			return SelectMenuItemById( MenuItemId.Trash );
		}

		public bool SelectUninstaller() {
			HideStartView();
			return SelectMenuItemById( MenuItemId.Uninstaller );
		}

		/// <summary>
		/// Uses the same style rule as the activated branch of GetDefaultMenuItemId: SystemScan for
		/// ThreeSliders, FindFix otherwise.
		/// </summary>
		public bool SelectAutoCleanup() {
			HideStartView();
			return _app.SystemStatusStyle == SystemStatusStyle.ThreeSliders ? SelectMenuItemById( MenuItemId.SystemScan ) : SelectMenuItemById( MenuItemId.FindFix );
		}

		#endregion

		public static bool _test_ShouldShowStartView = false;

		/// <summary>
		/// The start view is suppressed after the hide event, while the nag funnel is set, in QA
		/// sessions and outside the normal flow. Otherwise it shows on first launch or for an
		/// unactivated app whose auto-cleanup is still in Default. So an unactivated app that has
		/// never scanned shows it even on later launches.
		/// </summary>
		bool ShouldShowStartView {
			get {
				if( _hideStartView_Event_Received )
					return false;
				if( _app._showNagPAFunnel )
					return false;
				if( _app.IsQASession )
					return false;
				if( _app.Flow != Flow.Normal )
					return false;
				var isFirstUse = !_app.IsActivated && _autoCleanupService.State == ServiceState.Default;
				return _app.IsFirstLaunch || isFirstUse;
			}
		}

		/// <summary>
		/// Runs the macOS system_profiler command for the listed data types on a long-running task.
		/// The 15-second token is passed to the script runner. A nonzero exit code faults the task
		/// with InvalidOperationException, and that fault stays cached in _systemInfoTask.
		/// </summary>
		Task<string> GetSystemInfoAsync() {
			return Task.Factory.StartNew( () => {
				string[] datatypes = {
					"SPHardwareDataType",
					"SPDisplaysDataType",
					"SPMemoryDataType",
					"SPFirewallDataType",
					"SPNetworkLocationDataType",
					"SPSoftwareDataType"
				};

				var cts = new CancellationTokenSource( TimeSpan.FromSeconds( 15 ) );

				string output;
				var exitCode = Bash.ExecuteScriptAndReadOutput( string.Format( "system_profiler {0}", String.Join( " ", datatypes ) ), out output, cts.Token );
				if( exitCode != 0 ) {
					throw new InvalidOperationException( "Failed to get system info via system_profiler." );
				}

				return output;
			}, TaskCreationOptions.LongRunning );
		}

		/// <summary>
		/// A promise-style bridge: CallAsync receives both JavaScript callbacks, and the delegate
		/// invokes resolve with the profiler output. The collection starts here if the scan handler
		/// has not already started it. Failures from the await are left to CallAsync, which also
		/// receives the reject callback.
		/// </summary>
		[JsMethod( "getSystemInfo:a1:a2" )]
		void Js_GetSystemInfo( [JsParameter( "onFulfilled(info)", typeof( Action<string> ) )] NSObject nsResolve, [JsParameter( "onRejected(error)", typeof( Action<string> ) )] NSObject nsReject ) {
			CallAsync<Action<string>>(
				async resolve => {
					if( _systemInfoTask == null )
						_systemInfoTask = GetSystemInfoAsync();

					var info = await _systemInfoTask;
					resolve( info );
				}, nsResolve, nsReject );
		}

		[JsMethod( "isSimulationEnabled", ReturnType = typeof( bool ) )]
		NSNumber Js_IsSimulationEnabled() {
			return ( NSNumber )_app.IsQASession;
		}

		/// <summary>
		/// Each JsEvent property below follows one pattern. JavaScript connects by reading it, and
		/// GetOrCreateEvent fills the backing field that the Raise methods use.
		/// </summary>
		[JsEvent( "onSimulationStateChanged" )]
		[Connect( "onSimulationStateChanged" )]
		CNJsEvent<NSString> Js_OnSimulationStateChanged {
			get {
				return GetOrCreateEvent<NSString>( ref _onSimulationStateChanged );
			}
		}

		[JsEvent( "onHideStartView" )]
		[Connect( "onHideStartView" )]
		CNJsEvent<CNJsEventArgs> Js_OnHideStartView {
			get {
				return GetOrCreateEvent<CNJsEventArgs>( ref _onHideStartView );
			}
		}

		public SimulationState SimulationState {
			get {
				return _app.SimulationState;
			}
		}

		[JsMethod( "getSimulationState" )]
		NSString Js_GetSimulationState() {
			return ( NSString )SimulationState.ToString();
		}

		/// <summary>
		/// Returns an empty string when the macOS version cannot be read, so callers never receive
		/// null.
		/// </summary>
		[JsMethod( "getOSVersion" )]
		NSString Js_GetOSVersion() {
			string macOsVersion;
			if( !CyanApplication.TryGet_MacOs_Version( out macOsVersion ) ) {
				return NSString.Empty;
			}
			return ( NSString )macOsVersion;
		}

		void RaiseSimulationStateChanged( SimulationState state ) {
			_onSimulationStateChanged.Raise( ( NSString )state.ToString() );
		}

		[JsMethod( "isSecurityActivated", ReturnType = typeof( bool ) )]
		NSNumber Js_IsSecurityActivated() {
			return ( NSNumber )_antitheftManager.IsActivated;
		}

		[JsEvent( "onSecurityActivated" )]
		[Connect( "onSecurityActivated" )]
		CNJsEvent<CNJsEventArgs> Js_OnSecurityActivated {
			get {
				return GetOrCreateEvent<CNJsEventArgs>( ref _onSecurityActivated );
			}
		}

		[JsMethod( "isAntivirusActivated", ReturnType = typeof( bool ) )]
		NSNumber Js_IsAntivirusActivated() {
			return ( NSNumber )_antivirusService.ActivationService.IsActivated;
		}

		[JsEvent( "onAntivirusActivated" )]
		[Connect( "onAntivirusActivated" )]
		CNJsEvent<CNJsEventArgs> Js_OnAntivirusActivated {
			get {
				return GetOrCreateEvent<CNJsEventArgs>( ref _onAntivirusActivated );
			}
		}

		[JsEvent( "onConfirmationRequested" )]
		[Connect( "onConfirmationRequested" )]
		CNJsEvent<MCJsConfirmation> Js_OnConfirmationRequested {
			get {
				return GetOrCreateEvent<MCJsConfirmation>( ref _onConfirmationRequested );
			}
		}

		[JsEvent( "onAuthenticationRequested" )]
		[Connect( "onAuthenticationRequested" )]
		CNJsEvent<MCJsViewModel> Js_OnAuthenticationRequested {
			get {
				return GetOrCreateEvent<MCJsViewModel>( ref _onAuthenticationRequested );
			}
		}

		[JsMethod( "getAuthenticationManager" )]
		MCJsAuthenticationManager Js_GetAuthenticationManager() {
			return _jsAuthenticationManager.Value;
		}

		[JsEvent( "onNavigationAbilityChanged", ArgType = typeof( bool ) )]
		[Connect( "onNavigationAbilityChanged" )]
		CNJsEvent<NSNumber> Js_OnNavigationAbilityChanged {
			get {
				return GetOrCreateEvent<NSNumber>( ref _onNavigationAbilityChanged );
			}
		}

		[JsEvent( "onLogOnStateToggled", ArgType = typeof( bool ) )]
		[Connect( "onLogOnStateToggled" )]
		CNJsEvent<NSNumber> Js_OnLogOnStateToggled {
			get {
				return GetOrCreateEvent<NSNumber>( ref _onLogOnStateToggled );
			}
		}

		[JsEvent( "onShowNagPAFunnel" )]
		[Connect( "onShowNagPAFunnel" )]
		CNJsEvent<CNJsEventArgs> Js_onShowNagPAFunnel {
			get {
				// Logs the field's value before it may be created, so the first connection logs
				// the not-yet-created field.
				Log.Info( "Js_onShowNagPAFunnel: {0}", _onShowNagPAFunnel );
				return GetOrCreateEvent<CNJsEventArgs>( ref _onShowNagPAFunnel );
			}
		}

		/// <summary>
		/// Precedence runs in this order. An activated license always gives false. Otherwise a
		/// nonzero external setting gives true. Otherwise the app's nag-funnel flag decides.
		/// </summary>
		[JsMethod( "getShowNagPAFunnel", ReturnType = typeof( bool ) )]
		NSNumber Js_getShowNagPAFunnel() {
			//if activated
			if( _app.LicenseStatus == LicenseStatus.Activated ) {
				Log.Info( "Js_getShowNagPAFunnel: false LicenseStatus.Activated" );
				return NSNumber.FromBoolean( false );
			}

			if( _ext_ShowNagPAFunnel != 0 ) {
				Log.Info( "Js_getShowNagPAFunnel: true from xml" );
				return NSNumber.FromBoolean( true );
			}
			Log.Info( "Js_getShowNagPAFunnel: {0} from _app._showNagPAFunnel", _app._showNagPAFunnel );
			if( _app._showNagPAFunnel ) {

				return NSNumber.FromBoolean( true );
			}
			return NSNumber.FromBoolean( false );
		}

		[JsEvent( "onActivated" )]
		[Connect( "onActivated" )]
		CNJsEvent<CNJsEventArgs> Js_OnActivated {
			get {
				return GetOrCreateEvent<CNJsEventArgs>( ref _onActivated );
			}
		}

		[JsEvent( "onLicenseStatusChanged", ArgType = typeof( JsLicenseStatus ) )]
		[Connect( "onLicenseStatusChanged" )]
		CNJsEvent<NSString> Js_OnLicenseStatusChanged {
			get {
				return GetOrCreateEvent<NSString>( ref _onLicenseStatusChanged );
			}
		}

		[JsEvent( "onModalWindowOpened" )]
		[Connect( "onModalWindowOpened" )]
		CNJsEvent<NSString> Js_OnModalWindowOpened {
			get {
				return GetOrCreateEvent<NSString>( ref _onModalWindowOpened );
			}
		}

		[JsEvent( "onModalWindowClosed" )]
		[Connect( "onModalWindowClosed" )]
		CNJsEvent<NSString> Js_OnModalWindowClosed {
			get {
				return GetOrCreateEvent<NSString>( ref _onModalWindowClosed );
			}
		}

		[JsEvent( "onSelectedMenuItemChanged" )]
		[Connect( "onSelectedMenuItemChanged" )]
		CNJsEvent<CNJsChangedEventArgs<MCJsMenuItem>> Js_OnSelectedMenuItemChanged {
			get {
				return GetOrCreateEvent<CNJsChangedEventArgs<MCJsMenuItem>>( ref _onSelectedMenuItemChanged );
			}
		}

		[JsEvent( "onCurrentViewChanged" )]
		[Connect( "onCurrentViewChanged" )]
		CNJsEvent<CNJsChangedEventArgs<MCJsViewModel>> Js_OnCurrentViewChanged {
			get {
				return GetOrCreateEvent<CNJsChangedEventArgs<MCJsViewModel>>( ref _onCurrentViewChanged );
			}
		}

		[JsMethod( "selectedMenuItem" )]
		MCJsMenuItem Js_GetSelectedMenuItem() {
			return SelectedMenuItem;
		}

		[JsMethod( "getAppSettings", ReturnType = typeof( JsAppSettings ) )]
		NSString Js_GetAppSettings() {
			return ( NSString )JsonHelper.MakeJson( this._settings );
		}

		/// <summary>
		/// A wrong object records the MenuItem_WRONG statistic, reports an error and selects
		/// nothing. A valid item records MenuItem_ followed by its id and notifies the app's event
		/// manager, even when SelectMenuItem returned false for a repeat. User activity is tracked
		/// either way, and this object is returned for chaining.
		/// </summary>
		[JsMethod( "selectMenuItem:" )]
		MCJsApplication Js_SelectMenuItem( [JsParameter( "menuItem", typeof( MCJsMenuItem ) )] NSObject menuItemJsObj ) {
			var menuItem = menuItemJsObj as MCJsMenuItem;
			if( menuItem == null ) {
				_statisticsHelper.OnNavigationMenuButtonClicked( "MenuItem_WRONG" );
				GUILogger.JsCall( "selectMenuItem: The specified object is not a menu item" );
				NotifyError( "The specified object is not a menu item" );
			} else {
				var id = menuItem.Id;
				_statisticsHelper.OnNavigationMenuButtonClicked( string.Format( "MenuItem_{0}", id ) );
				GUILogger.JsCall( string.Format( "selectMenuItem: {0}", id ) );
				SelectMenuItem( menuItem );
				_app.AppEventManager.OnMenuItemSelected( menuItem.Id );
			}
			AppStatistics.TrackUserActivity( false, false );
			return this;
		}

		[JsMethod( "menuItem:" )]
		MCJsMenuItem Js_GetMenuItem( [JsParameter( "id", typeof( NSString ) )] NSObject obj ) {
			var id = obj as NSString;
			// The cast to NSString selects the NSString equality operator, so both a null argument
			// and a non-string argument count as invalid.
			if( id == ( NSString )null ) {
				NotifyError( "Invalid menu item id" );
				return null;
			}
			return _menu.FindItemById( id );
		}

		/// <summary>
		/// Returns the constructor's snapshot of the root's children, which are the group items.
		/// Leaf items are reached through each group.
		/// </summary>
		[JsMethod( "menuItems", ReturnType = typeof( MCJsMenuItem[] ) )]
		NSArray Js_GetMenuItems() {
			return _nsMenuItems;
		}

		/// <summary>
		/// Counts the root's direct children, meaning groups that survived the empty-group filter,
		/// not leaf items.
		/// </summary>
		[JsMethod( "menuItemCount" )]
		NSNumber Js_GetMenuItemCount() {
			return NSNumber.FromInt32( _menu.Children.Count );
		}

		/// <summary>
		/// The id is parsed case-insensitively into a ViewModelType. The view model is the first
		/// one of that type already created in any switcher, in switcher order. SystemStatus2 falls
		/// back to a static switcher instance. When no match is found, the code logs switchers that
		/// hold no view models before reporting an error.
		/// </summary>
		[JsMethod( "viewModel:" )]
		MCJsViewModel Js_GetViewModel( [JsParameter( "id", typeof( NSString ) )] NSObject id ) {
			if( id == null ) {
				NotifyError( "View model name is not specified" );
				return null;
			}
			ViewModelType viewModelType;

			if( Enum.TryParse<ViewModelType>( id.ToString(), true, out viewModelType ) ) {
				// FirstOrDefault on key-value pairs yields a default pair whose Value is null, so
				// reading Value is fine when nothing matches.
				var vm = ( from s in _switchers
						  from pair in s.ViewModels
						  where pair.Key == viewModelType
						  select pair ).FirstOrDefault().Value;

				if( vm == null ) {
					if( viewModelType == ViewModelType.SystemStatus2 ) {
						if( SystemStatus2ViewModelSwitcher._instance == null ) {
							Log.Error( "SystemStatus2ViewModelSwitcher._instance == null" );
						} else {
							vm = SystemStatus2ViewModelSwitcher._instance.CurrentViewModel;
						}
					}
				}

				if( vm == null ) {
					foreach( var switcher in _switchers ) {
						var type = switcher.CurrentViewModelType;
						var viewModels = switcher.ViewModels;
						if( viewModels.Count == 0 ) {
							Log.Info( string.Format( "Js_GetViewModel no ViewModel created in {0}", type ) );
						}
					}
				}

				if( vm == null ) {
					NotifyError( string.Format( "View model is not found. Type: {0}.", viewModelType ) );
					return null;
				}

				return vm;
			}
			NotifyError( string.Format( "BUG: View model is not of enum ViewModelType Id: '{0}'.", id ) );
			return null;
		}

		[JsMethod( "modalWindow:" )]
		MCJsWindow Js_GetModalWindow( [JsParameter( "id", typeof( NSString ) )] NSObject id ) {
			if( id == null ) {
				NotifyError( "Modal window type is not specified." );
				return null;
			}

			WindowType windowType;
			// Parsing is case-insensitive. Only Activation and Registration are served, and both
			// are returned as Lazy instances that may be created here.
			if( Enum.TryParse<WindowType>( id.ToString(), true, out windowType ) ) {
				switch( windowType ) {
				case WindowType.Activation:
					return _activationWindow.Value;
				case WindowType.Registration:
					return _registrationWindow.Value;
				default:
					NotifyError( string.Format( "Modal window is not found. Type: {0}.", windowType ) );
					return null;
				}
			}
			NotifyError( string.Format( "Modal window is not found. Id: '{0}'.", id ) );
			return null;
		}

		[JsMethod( "currentViewModel" )]
		MCJsViewModel Js_GetCurrentViewModel() {
			return CurrentViewModel;
		}

		[JsMethod( "isOldOs", ReturnType = typeof( bool ) )]
		NSNumber Js_IsOldOs() {
			return NSNumber.FromBoolean( true );
		}

		[JsMethod( "isFirstLaunch", ReturnType = typeof( bool ) )]
		NSNumber Js_IsFirstLaunch() {
			return CNConsts.NumberFromBool( _app.IsFirstLaunch );
		}

		[JsMethod( "shouldShowStartView", ReturnType = typeof( bool ) )]
		NSNumber Js_ShouldShowStartView() {
			return CNConsts.NumberFromBool( ShouldShowStartView );
		}

		[JsMethod( "nagStyle", ReturnType = typeof( string ) )]
		NSString Js_NagStyle() {
			return ( NSString )_app.NagStyle.ToString();
		}

		[JsMethod( "isLoggedOn", ReturnType = typeof( bool ) )]
		NSNumber Js_IsLoggedOn() {
			return NSNumber.FromBoolean( IsLoggedOn );
		}

		[JsMethod( "isActivated", ReturnType = typeof( bool ) )]
		NSNumber Js_IsActivated() {
			// Reads activation from the shared application object rather than from _app.
			var app = MacCleaner2Application.SharedApplication;
			return NSNumber.FromBoolean( app.IsActivated );
		}

		[JsMethod( "getLicenseStatus", ReturnType = typeof( JsLicenseStatus ) )]
		NSString Js_GetLicenseStatus() {
			return ( NSString )EnumHelper.GetJsLicenseStatus( _app.LicenseStatus ).ToString();
		}

		[JsMethod( "getInitialViewModel" )]
		MCJsInitialViewModel Js_GetInitialViewModel() {
			return InitialViewModel;
		}

		void Handle_InternetConnection_Toggled( object sender, InternetConnectionStateChangedEventArgs e ) {
			GUILogger.JsEvent( string.Format( "_onInternetConnectionStateToggled: isInternetConnected = {0}", e.IsConnected ) );
			_onInternetConnection_Toggled.Raise( CNConsts.NumberFromBool( e.IsConnected ) );
		}

		[JsEvent( "onInternetConnectionStateToggled", ArgType = typeof( bool ) )]
		[Connect( "onInternetConnectionStateToggled" )]
		CNJsEvent<NSNumber> Js_OnInternetConnectionStateToggled {
			get {
				return GetOrCreateEvent<NSNumber>( ref _onInternetConnection_Toggled );
			}
		}

		[JsMethod( "isInternetConnected", ReturnType = typeof( bool ) )]
		NSNumber Js_IsInternetConnected() {
			bool v;

			// The static override reports a connection without running the real connectivity
			// check.
			if( MacCleaner2Application._internetConnected_Always ) {
				v = true;
			} else {
				v = AppStatisticsManager.Check_HasInternetConnection();
			}
			return NSNumber.FromBoolean( v );
		}

		[JsMethod( "isInternetConnected2:", ReturnType = typeof( bool ) )]
		NSNumber Js_isInternetConnected2( [JsParameter( "inetCheck_LastMax", typeof( int ) )] NSObject inetCheck_LastMaxObj ) {
			bool v;

			if( MacCleaner2Application._internetConnected_Always ) {
				v = true;
			} else {
				int lastMaxMS = int.MaxValue;
				if( IsNsObjectDefined( inetCheck_LastMaxObj ) ) {
					var lastMax = Cast<NSNumber>( inetCheck_LastMaxObj );
					if( lastMax != null )
						lastMaxMS = lastMax.Int32Value;
				}
				v = AppStatisticsManager.Check_HasInternetConnection();

				// When the check fails, the failure is logged and a NoInternetConnection event is
				// appended, but only if the app has a statistics controller.
				if( !v ) {
					Log.Error( "No internetconnected2" );
					if( _app.StatisticsController != null )
						_app.StatisticsController.Append( EventKey.NoInternetConnection, EventParameter.InternetConnectionStatus.ToString() );
				}
			}
			return NSNumber.FromBoolean( v );
		}

		[JsMethod( "isNavigationAvailable", ReturnType = typeof( bool ) )]
		NSNumber Js_IsNavigationAvailable() {
			return ( NSNumber )IsNavigationAvailable;
		}

		[JsMethod( "getStatisticsHelper" )]
		MCJsStatisticsHelper Js_GetStatisticsHelper() {
			return _jsStatisticsHelper.Value;
		}

		[JsMethod( "accountEmail" )]
		NSString Js_GetAccountEmail() {
			return ( NSString )AccountEmail;
		}

		[JsMethod( "liveSupportPaneViewModel" )]
		MCJsLiveSupportPaneViewModel Js_GetLiveSupportPaneViewModel() {
			return LiveSupportPane;
		}

		[JsMethod( "footerViewModel" )]
		MCJsFooterViewModel Js_GetFooterViewModel() {
			return FooterViewModel;
		}

		[JsMethod( "registrationWindowViewModel" )]
		MCJsRegistrationWindow Js_GetRegistrationWindowViewModel() {
			return _registrationWindow.Value;
		}

		[JsMethod( "activationWindowViewModel" )]
		MCJsActivationWindow Js_GetActivationWindowViewModel() {
			return _activationWindow.Value;
		}

		[JsMethod( "getApplicationInfo", ReturnType = typeof( ApplicationInfo ) )]
		NSString Js_GetApplicationInfo() {
			return ( NSString )JsonHelper.MakeJson( _applicationInfo );
		}

		[JsMethod( "openLinkInWebBrowser:a1" )]
		void Js_OpenLinkInWebBrowser( [JsParameter( "url", typeof( string ) )] NSObject nsUrl ) {
			Call<string>( OpenLinkInWebBrowser, nsUrl );
		}

		[JsMethod( "openActivationLink:a1" )]
		void Js_OpenActivationLink( [JsParameter( "keyValuePairs", typeof( string ), IsOptional = true )] NSObject nsKeyValuePairs ) {
			var link = MacCleaner2Application.SharedApplication.FormatUrl_Buy_WithAppVer();

			if( WebHelper.IsNullOrUndefined( nsKeyValuePairs ) ) {
				OpenLinkInWebBrowser( link );
			} else {
				Call<string>(
					( string keyValuePairs ) => {

						foreach( string keyValue in keyValuePairs.Split( new[] { ',' } ) ) {
							link = String.Format( link + "&{0}", keyValue.Trim() );
						}

						// The fallback statistic is sent only when the marker is found after the
						// first character of the finished link.
						if( link.IndexOf( "inappFallback=1" ) > 0 ) {
							_statisticsHelper.OnInappBuyNowFallback();
						}

						OpenLinkInWebBrowser( link );
					},
					nsKeyValuePairs );
			}
		}

		/// <summary>
		/// The statistic is recorded before the argument is checked, so even invalid calls count.
		/// The window opens only when the value passed is false. A true value, or an argument that
		/// is missing or not a number, opens nothing. This object is always returned.
		/// </summary>
		[JsMethod( "openActivationWindow:" )]
		MCJsApplication Js_OpenActivationWindow( [JsParameter( "isVisible", typeof( bool ) )] NSObject isVisibleObj ) {
			GUILogger.JsCall( "openActivationWindow" );
			_statisticsHelper.OnNavigationMenuButtonClicked( EventParameter.RegisterNowButton.ToString() );

			if( !VerifyDefined( isVisibleObj, "isVisibleObj" ) )
				return this;

			var isVisibleNum = Cast<NSNumber>( isVisibleObj );
			if( isVisibleNum == null )
				return this;

			var isVisible = isVisibleNum.BoolValue;

			if( !isVisible ) {
				ShowActivationWindow();
			}
			return this;
		}

		/// <summary>
		/// When the personal assistant is activated it is simply opened. Otherwise the running
		/// support wizard processes are ended, waiting up to 15 seconds, and it is relaunched and
		/// awaited, then an action statistic is appended. Any exception is logged, and resolve runs
		/// in every case because no reject callback is passed.
		/// </summary>
		[JsMethod( "personalAssistant:a1" )]
		void Js_PersonalAssistant( [JsParameter( "onFulfilled()", typeof( Action ) )] NSObject nsResolve ) {
			CallAsync<Action>(
				async resolve => {
					try {
						if( _app.IsPersonalAssistantActivated ) {
							_app.OpenPersonalAssistant();
						} else {
							// Kill SupportWizard process.
							await Task.Factory.StartNew( () => {
								var processes = new List<Process>( Process.GetProcessesByName( "SupportWizardMo" ) );
								try {
									if( !KillAndWait( processes, TimeSpan.FromSeconds( 15 ) ) ) {
										throw new IOException( "Failed to kill and wait SupportWizard" );
									}
								} finally {
									// Every Process object is disposed whether or not the kill
									// succeeded.
									processes.ForEach( process => process.Dispose() );
								}
							},
							TaskCreationOptions.LongRunning );

							await _app.LaunchAndWaitSupportWizardAsFeedback();

							_app.StatisticsService.Append( EventKey.Action,
															"SupportWizard",
															EventParameter.ActionResult,
															"MacShiny" );
						}
					} catch( Exception ex ) {
						Log.Warn( "Exception occured while opening personal assistant.", ex );
					}

					resolve();
				}, nsResolve, null );
		}

		/// <summary>
		/// Kills each process that has not exited, then polls each one every 500 ms on its own task
		/// for up to timeout plus one second. With 15 seconds that is 16000 ms, or 32 polls. The
		/// overall wait is capped at the timeout itself and returns false if any process is still
		/// running at that point.
		/// </summary>
		public static bool KillAndWait( IList<Process> processes, TimeSpan timeout ) {
			foreach( var process in processes ) {
				try {
					if( !process.HasExited ) {
						process.Kill();
					}
				} catch( InvalidOperationException ) {
					// Process is already exited.
				}
			}

			// The query is deferred: the polling tasks start only when ToArray runs in the return
			// statement.
			var waitProcesses = from p in processes
								select Task.Factory.StartNew( () => {
									var msec = ( int )timeout.TotalMilliseconds + 1000;
									while( msec > 0 ) {
										if( p.HasExited ) {
											return;
										}
										Thread.Sleep( 500 );
										msec -= 500;
									}
								} );

			return Task.WaitAll( waitProcesses.ToArray(), timeout );
		}

		/// <summary>
		/// Resolves the resource file for the product, the current UI culture and the skin, and
		/// returns the paths as an array of strings.
		/// </summary>
		[JsMethod( "getResourcePaths", ReturnType = typeof( NSString[] ) )]
		NSArray Js_GetResourcePaths() {
			var paths = _app.GetResourcePaths( _app.ResourceFileName,
												_app.InternalProductName,
												System.Globalization.CultureInfo.CurrentUICulture,
												_app.SkinName );
			return NSArray.FromStrings( paths );
		}

		[JsMethod( "getResourceContents", ReturnType = typeof( NSString[] ) )]
		NSArray Js_GetResourceContents() {
			var contents = _app.GetResourceContents( _app.ResourceFileName,
														_app.InternalProductName,
														System.Globalization.CultureInfo.CurrentUICulture,
														_app.SkinName ).ToArray();
			return NSArray.FromStrings( contents );
		}

		[JsMethod( "getActivationManager" )]
		MCJsActivationManager Js_GetActivationManager() {
			return _jsActivationManager.Value;
		}

		[JsMethod( "getInAppBuyNowUrl", ReturnType = typeof( NSString ) )]
		NSString Js_GetInAppBuyNowUrl() {
			string link = _app.InAppBuyNowUrl;
			if( !string.IsNullOrEmpty( link ) ) {
				link = _app.FormatUrl( link, false );
			}
			return new NSString( link );
		}

		[JsMethod( "logToConsole:a1" )]
		void Js_LogToConsole( [JsParameter( "text", typeof( string ) )] NSObject nsText ) {
			Log.Info( nsText );
		}

		[JsMethod( "loadingIFrame:a1" )]
		void Js_LoadingIFrame( [JsParameter( "url", typeof( string ) )] NSObject nsText ) {
			Log.Info( nsText );
		}

		/// <summary>
		/// Acts only when a checkout id has been recorded and that iframe is registered in the load
		/// delegate's dictionary. It shows the buy-now iframe's content element with the class
		/// js-bn-content and hides the checkout iframe. The buy-now iframe and that element are
		/// used without null checks.
		/// </summary>
		void Hide_CheckoutFrame() {
			if( _iframeCheckout_id != null && MainWindowWebFrameLoadDelegate._dict_iframes.TryGetValue( _iframeCheckout_id, out DomHtmlIFrameElement iframeCheckout ) ) {

				DomHtmlIFrameElement iframeBuynow = null;
				MainWindowWebFrameLoadDelegate._dict_iframes.TryGetValue( "iframeBuynow", out iframeBuynow );
				var iframeBuynow_Document = iframeBuynow.ContentDocument as DomHtmlDocument;
				var content = iframeBuynow_Document.GetElementsByClassName( "js-bn-content" )[ 0 ] as DomHtmlElement;
				content.Style.CssText = "display:block;";

				iframeCheckout.Style.CssText = "display:none;";
			}
		}

		/// <summary>
		/// Static iframe state shared by the showing, closing and GetIFrameId methods. The checkout
		/// id is kept after closing, so a later buy-now display can still hide that checkout frame.
		/// </summary>
		DomElement _iframeBuynow = null;
		public static string _iframeCheckout_id = null;
		public static bool _iframe_Showing_checkout = false;
		static bool _iframe_Showing_buynow = false;

		/// <summary>
		/// A name starting with iframeCheckout, matched case-insensitively, marks checkout as
		/// showing and stores that exact id. The exact name iframeBuynow marks buy-now, keeps its
		/// DOM element and hides any checkout frame. The two flags are set so that at most one is
		/// true. Other names are logged as errors, and exceptions that reach this method are
		/// logged.
		/// </summary>
		[JsMethod( "showingIFrame:a1:a2" )]
		void Js_ShowingIFrame( [JsParameter( "url", typeof( string ) )] NSObject nsText, [JsParameter( "domeEl", typeof( NSObject ) )] NSObject domeEl ) {
			try {
				if( WebHelper.IsNullOrUndefined( nsText ) ) {
					Log.Error( "showingIFrame no url param" );
				} else {
					Call<string>(
						( string iframeName ) => {
							Log.Info( iframeName );
							if( !String.IsNullOrEmpty( iframeName ) ) {
								if( iframeName.StartsWith( "iframeCheckout", StringComparison.CurrentCultureIgnoreCase ) ) {
									_iframe_Showing_buynow = false;
									_iframe_Showing_checkout = true;
									_iframeCheckout_id = iframeName;

									MainWindowWebFrameLoadDelegate.SendStats_ShowingIFrame( iframeName );
								} else if( iframeName == "iframeBuynow" ) {
									_iframe_Showing_buynow = true;
									_iframe_Showing_checkout = false;
									MainWindowWebFrameLoadDelegate.SendStats_ShowingIFrame( iframeName );

									_iframeBuynow = domeEl as DomElement;

									Hide_CheckoutFrame();
								} else {
									Log.Error( "unkown iframeName {0}", iframeName );
								}
							} else {
								Log.Error( "showingIFrame no url param" );
							}
						},
						nsText );
				}
			} catch( Exception ex ) {
				Log.Error( ex );
			}
		}

		/// <summary>
		/// Checkout takes precedence over buy-now. The method returns null when neither flag is
		/// set.
		/// </summary>
		public static string GetIFrameId() {
			if( _iframe_Showing_checkout ) {
				return _iframeCheckout_id;
			}
			if( _iframe_Showing_buynow ) {
				return "iframeBuynow";
			}
			return null;
		}

		/// <summary>
		/// Sends the closing statistic with the checkout flag before both flags are cleared, then
		/// resets state. The checkout id itself is not cleared.
		/// </summary>
		[JsMethod( "closingIFrame" )]
		void Js_ClosingIFrame() {
			var iframeId = GetIFrameId();
			if( iframeId == null )
				iframeId = "unkown";
			MainWindowWebFrameLoadDelegate.SendStats_ClosingIFrame( _iframe_Showing_checkout, iframeId );
			_iframe_Showing_buynow = false;
			_iframe_Showing_checkout = false;
		}

		/// <summary>
		/// The URL is passed through the app's formatter and sent on a thread-pool task that is not
		/// awaited, so send failures do not reach this catch block.
		/// </summary>
		[JsMethod( "sendEventToSite:a1:a2" )]
		void Js_SendEventToSite( [JsParameter( "url", typeof( string ) )] NSObject nsUrl, [JsParameter( "senderName", typeof( string ) )] NSObject nsSenderName ) {
			try {
				Call<string>(
					( string url ) => {
						Log.Info( "sendEventToSite: " + url );
						url = _app.FormatUrl( url, false );
						Task.Run( () => {
							MainWindowWebFrameLoadDelegate.Send_UrlEvent( url, false );
						} );
					},
					nsUrl );
			} catch( Exception ex ) {
				Log.Error( ex );
			}
		}

		/// <summary>
		/// Copies the native load-error details into NSNumber and NSString fields so that
		/// JavaScript receives them as an event object.
		/// </summary>
		void Handle_WebFrame_LoadError( object sender, EventArgs_WebFrame_LoadError e ) {
			GUILogger.JsEvent( string.Format( "Handle_WebFrame_LoadError: status = {0} requestUrl={1} loadedUrl={2}", e.HttpStatus, e.RequestUrl, e.LoadedUrl ) );
			var args = new MCJsEventArgs_WebFrame_LoadError {
				HttpStatus = ( NSNumber )e.HttpStatus,
				RequestUrl = ( NSString )e.RequestUrl,
				LoadedUrl = ( NSString )e.LoadedUrl
			};
			_on_WebFrame_LoadError.Raise( args );
		}

		[JsEvent( "on_WebFrame_LoadError", ArgType = typeof( bool ) )]
		[Connect( "on_WebFrame_LoadError" )]
		CNJsEvent<MCJsEventArgs_WebFrame_LoadError> Js_On_WebFrame_LoadError {
			get {
				Log.Info( "get on_WebFrame_LoadError" );
				return GetOrCreateEvent<MCJsEventArgs_WebFrame_LoadError>( ref _on_WebFrame_LoadError );
			}
		}
	}
}
