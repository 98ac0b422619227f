using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MacCleaner2.Jsvm.ViewModels;
using McModel.LiteModel;
using MacCleaner2.Resources;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
	/// <summary>
	/// Represents JavaScript view model switcher for antivirus.
	/// </summary>
	internal sealed class AntivirusViewModelSwitcher : NodeBasedViewModelSwitcher
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AntivirusViewModelSwitcher"/> class.
		/// </summary>
		/// <param name="app">The app.</param>
		/// <param name="antivirusService">The antivirus service.</param>
		public AntivirusViewModelSwitcher(
			MCJsApplication app,
			AntivirusService antivirusService)
			: base(app, MenuItemId.Antivirus, antivirusService)
		{
			// The service is checked again here because the base constructor has already taken it,
			// and the handlers below need it not null.
			Check.ArgumentNotNull(antivirusService, "antivirusService");

			antivirusService.ActivationService.StatusChanged
				+= (sender, e) =>
					{
						// Only a change to the active state refreshes the page; other status
						// changes are ignored.
						if (e.Status == PluginActivationStatus.Active)
							this.CurrentViewModel.Update();
					};

			// An install failure shows a notification dialog with the not-downloaded and
			// check-connection titles; the returned task is not awaited.
			antivirusService.ServiceInstallationExceptionOccurred
				+= (sender, e) => this.App.AskForConfirmationAsync(
					this.CurrentViewModel,
					ConfirmationResources.AvInstallationFailedImage,
					new[]
					{
						ConfirmationResources.AvNotDownloadedTitle,
						ConfirmationResources.CheckConnectionTitle,
					},
					null,
					DialogType.Notification);

			// Install state changes refresh the menu item so its progress and label follow the
			// install.
			antivirusService.ServiceInstallationStateChanged
				+= (sender, e) => this.UpdateMenuItem();
		}
		
		/// <summary>
		/// Gets the antivirus service.
		/// </summary>
		/// <value>The antivirus service.</value>
		public AntivirusService Service
		{
			get { return (AntivirusService)base.Service; }
		}
		
		/// <summary>
		/// Creates the manager.
		/// </summary>
		/// <param name="manager">The node manager.</param>
		/// <returns>Returns the node manager.</returns>
		protected override MCJsNodeManager CreateManager(NodeManager manager)
		{
			return new MCJsAntivirusNodeManager(manager, this);
		}

		/// <summary>
		/// Gets the type of the main view model.
		/// </summary>
		/// <returns>Returns the type of the main view model.</returns>
		protected override ViewModelType GetMainViewModelType()
		{
			return ViewModelType.AntivirusMain;
		}

		/// <summary>
		/// Creates the menu item.
		/// </summary>
		/// <returns>Returns the menu item.</returns>
		protected override MCJsMenuItem CreateMenuItem()
		{
			return CreateMenuItemImpl(
				MenuItemResources.AntivirusLabel,
				MenuItemResources.AntivirusMenuImage);
		}

		/// <summary>
		/// Gets the type of the view model.
		/// </summary>
		/// <returns>Returns the view model type.</returns>
		protected override ViewModelType GetViewModelType()
		{
			return ViewModelType.AntivirusMain;
		}

		/// <summary>
		/// Creates the view model.
		/// </summary>
		/// <param name="type">The type of the view model.</param>
		/// <returns>The view model.</returns>
		protected override MCJsViewModel CreateViewModel(ViewModelType type)
		{
			return MCJsAntivirusViewModel.Create(this, type);
		}

		/// <summary>
		/// Gets the view model types.
		/// </summary>
		/// <value>The view model types.</value>
		protected override IReadOnlyList<ViewModelType> ViewModelTypes
		{
			get { return s_viewModelTypes; }
		}

		/// <summary>
		/// Determines whether the main button is enabled.
		/// </summary>
		/// <param name="vm">The view model.</param>
		/// <returns>Returns true if the main button is enabled, false otherwise.</returns>
		public override bool IsMainButtonEnabled(MCJsViewModel vm)
		{
			// The main button is off while the engine installs so a second install cannot start.
			if (this.Service.ServiceInstallationState == ServiceInstallationState.Installing)
				return false;

			return base.IsMainButtonEnabled(vm);
		}

		/// <summary>
		/// Gets the main button label.
		/// </summary>
		/// <param name="vm">The view model.</param>
		/// <returns>Returns the main button label.</returns>
		public override string GetMainButtonLabel(MCJsViewModel vm)
		{
			// The order matters: activation comes first, then download, and only a fully installed
			// engine gets the base label.
			if (!this.IsActivated)
				return AntivirusResources.Activate;

			if (this.Service.ServiceInstallationState != ServiceInstallationState.Installed)
				return AntivirusResources.DownloadAntivirus;

			return base.GetMainButtonLabel(vm);
		}

		/// <summary>
		/// Perform main button action.
		/// </summary>
		/// <param name="vm">The view model.</param>
		/// <returns>Returns the task with value; true if the action is performed, false otherwise.</returns>
		public override Task<bool> PerformMainButtonActionAsync(MCJsViewModel vm)
		{
			// These checks follow the same order as the label so the button does what it says.
			if (!this.IsActivated)
				return ActivateAsync();

			// Any state other than Installed, including Installing, starts the install here,
			// though the button is disabled while installing.
			if (this.Service.ServiceInstallationState != ServiceInstallationState.Installed)
				return this.Service.InstallAsync();

			return base.PerformMainButtonActionAsync(vm);
		}

		/// <summary>
		/// Gets the label.
		/// </summary>
		/// <param name="status">The menu item status.</param>
		/// <returns>Returns the label.</returns>
		public override string GetLabelImpl(MCJsMenuItemStatus status)
		{
			int totalCount = this.Service.AntivirusInfo.TotalCount;
			// Zero found files gives an empty label, not "0".
			return totalCount != 0 ? totalCount.ToString() : string.Empty;
		}

		/// <summary>
		/// Gets the progress.
		/// </summary>
		/// <param name="status">The menu item status.</param>
		/// <returns>Returns the progress.</returns>
		public override double? GetProgressImpl(MCJsMenuItemStatus status)
		{
			bool showIndeterminateProgress =
				ServiceHelper.IsStateUpdating(this.Service) ||
				this.Service.ServiceInstallationState == ServiceInstallationState.Installing;

			// -1 stands for indeterminate progress; null hides the progress indicator.
			return showIndeterminateProgress ? (double?)-1 : null;
		}

		/// <summary>
		/// Determines whether to ask for delete confirmation.
		/// </summary>
		/// <value><c>true</c> if delete confirmation must be asked; <c>false</c> otherwise.</value>
		protected override bool ShouldAskForDeleteConfirmation
		{
			get { return true; }
		}

		/// <summary>
		/// Activates this instance.
		/// </summary>
		/// <returns>The task.</returns>
		private async Task<bool> ActivateAsync()
		{
			this.App.StatisticsHelper.OnButtonClicked("MainButtonActivate");

			// Without a license the activation link is opened; the plugin is only activated when
			// the license already is.
			if (!ApplicationHelper.IsLicenseActivated(this.App))
			{
				ApplicationHelper.OpenActivationLink(this.App);
			}
			else
			{
				await this.Service.ActivationService.ActivateAsync().ConfigureAwait(false);
			}

			// True is returned in both branches, even when only the link was opened.
			return true;
		}

		private bool IsActivated
		{
			get { return this.Service.ActivationService.IsActivated; }
		}

		/// <summary>
		/// Determines whether scans can be repeated for this node manager.
		/// </summary>
		/// <param name="vm">The vm.</param>
		/// <returns>Returns true if re-scans are allowed for this node manager, false otherwise.</returns>
		public override bool IsRescanAllowed(MCJsViewModel vm)
		{
			AntivirusService service = this.Service;
			AntivirusModel antivirusInfo = service.AntivirusInfo;
			bool hasFiles = antivirusInfo.TotalCount != 0;

			return PluginServiceHelper.IsScanCompleted(service) && !hasFiles;
		}

		/// <summary>
		/// Determines whether an item is selectable in the specified manager and details type.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="type">The details type.</param>
		/// <returns>Returns true if an item is selectable, false otherwise.</returns>
		public override bool IsSelectable(MCJsNodeManager manager, JsDetailsType type)
		{
			// Antivirus items can never be selected, whatever the manager or details type.
			return false;
		}

		private static readonly ViewModelType[] s_viewModelTypes = new[]
		{
			ViewModelType.AntivirusMain,
		};
	}

	/// <summary>
	/// Represents managed node manager.
	/// </summary>
	[JsClass("JsAntivirusNodeManager")]
	internal sealed class MCJsAntivirusNodeManager : MCJsNodeManager
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MCJsAntivirusNodeManager"/> class.
		/// </summary>
		/// <param name="manager">The node manager.</param>
		/// <param name="delegate">The node manager delegate.</param>
		public MCJsAntivirusNodeManager(NodeManager manager, INodeManagerDelegate @delegate)
			: base(manager, @delegate)
		{
		}

		/// <summary>
		/// Gets the antivirus manager.
		/// </summary>
		/// <value>The antivirus manager.</value>
		public AntivirusManager Manager
		{
			get { return (AntivirusManager)base.Manager; }
		}
		/// <summary>
		/// Toggles the check state of all items asynchronously.
		/// </summary>
		/// <param name="type">The details type.</param>
		/// <returns>Returns the task.</returns>
		protected override Task<bool> ToggleAllItemsCheckStateAsyncImpl(JsDetailsType type)
		{
			return this.Manager.ToggleAllFilesCheckStateAsync();
		}

		/// <summary>
		/// Determines whether all items are checked.
		/// </summary>
		/// <param name="type">The details type.</param>
		/// <returns>Returns a task with value; true if all items are checked, false otherwise.</returns>
		protected override async Task<bool> AreAllItemsCheckedAsyncImpl(JsDetailsType type)
		{
			return await this.Manager.AreAllFilesCheckedAsync();
		}
	}
}
