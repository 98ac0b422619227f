/*
 * Runs the single main button of a scan-and-clean screen on top of a plugin service. The button's
 * label, enabled state and action are each chosen by switching on the service state (Ready,
 * Updating, Finished) and on whether the last operation was a scan or a clean. Two flags, updated
 * in HandleServiceStateChanged, decide between first-time and repeat labels. A trial check runs
 * before any of this and replaces the normal action with a trial-limitation event. Subclasses
 * supply the node manager and tune behaviour through the virtual hooks.
 */
using System;
using MacCleaner2.Resources;
using McModel;
using McModel.LiteModel;
using McModel.Node;
using McModel.NodeModel;
using McModel.NodeModel.Core;
using McModel.NodeModel.OperationProgress;
using McModel.OperationProgress;
using McModel.Operations;
using McModel.Scan.Source;
using Util;
using Util.Core;
using System.Threading.Tasks;
using Util.Collections;
using Util.IO;
using MacCleaner2.Jsvm.Confirmations;
using McModel.Scan;
using Util.Scripting.JavaScript;
using McModel.NodeModel.Core.Sort;
using Util.Patterns;
using Util.Os.MacOS;
using McModel.NodeModel.Core.Filter;
using MacCleaner2.Jsvm.Support;
using MacCleaner2.Jsvm.Views;
using Util.Forms;
using Util.Statistics;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
	internal abstract class NodeBasedViewModelSwitcher : ServiceBasedViewModelSwitcher, INodeManagerDelegate
	{
		#region Events


		public event EventHandler<EventArgs> TrialLimitationAchieved;


		#endregion



		#region Fields


		private bool _isFirstClean;
		private readonly Lazy<MCJsNodeManager> _manager;


		#endregion



		#region Constructors

		protected NodeBasedViewModelSwitcher(MCJsApplication app, MenuItemId id, PluginService service)
			: base(app, id, service)
		{
			// Lazy defers the abstract CreateManager call until Manager is first read, so the
			// subclass override does not run while the base constructor is still executing.
			this._manager = new Lazy<MCJsNodeManager>(
				() => this.CreateManager(service.DefaultNodeManager)
			);

			// A service that has already completed a clean shows the repeat-clean title from the
			// start.
			_isFirstClean = !PluginServiceHelper.IsCleanCompleted(Service);
		}


		#endregion



		#region Properties

		public PluginService Service
		{
			get { return (PluginService)base.Service; }
		}

		public MCJsNodeManager Manager
		{
			get { return _manager.Value; }
		}

		/// <summary>
		/// Starts true and, in this class, is only ever cleared, once a scan or a clean completes.
		/// </summary>
		private bool _isFirstScan = true;


		#endregion



		#region Instance Methods

		protected abstract MCJsNodeManager CreateManager(NodeManager manager);

		public virtual bool IsRescanAllowed(MCJsViewModel vm)
		{
			return false;
		}

		/// <summary>
		/// A disabled main button never shows the trial window, even when the limitation has been
		/// reached.
		/// </summary>
		public virtual bool ShouldDisplayTrialLimitationWindow(MCJsViewModel vm)
		{
			if (!IsMainButtonEnabled(vm))
			{
				return false;
			}

			return IsTrialLimitationAchieved(vm);
		}

		public void RaiseTrialLimitationAchieved()
		{
			Log.Info("NodeBasedViewModelSwitcher.RaiseTrialLimitationAchieved");
			EventArgs.Empty.Raise(this, ref TrialLimitationAchieved);
		}

		/// <summary>
		/// An activated licence lifts the limitation. Otherwise the limit applies once one scan has
		/// completed and this view model allows no rescan.
		/// </summary>
		protected virtual bool IsTrialLimitationAchieved(MCJsViewModel vm)
		{
			if (ApplicationHelper.IsLicenseActivated(App))
			{
				return false;
			}

			return PluginServiceHelper.IsScanCompleted(Service) && !IsRescanAllowed(vm);
		}

		/// <summary>
		/// The trial event is raised only while this switcher is enabled.
		/// </summary>
		protected virtual void HandleTrialLimitationMainButtonPressed()
		{
			if (!IsEnabled)
			{
				return;
			}

			RaiseTrialLimitationAchieved();
			return;
		}

		protected virtual bool CanDoAction(MCJsViewModel vm)
		{
			return true;
		}

		protected virtual string CleanButtonTitle
		{
			get { return UninstallerMainResources.Clean; }
		}

		protected virtual string RecleanButtonTitle
		{
			get { return UninstallerMainResources.Clean; }
		}

		protected virtual string ActivateButtonTitle
		{
			get { return UninstallerMainResources.Clean; }
		}

		protected virtual bool IsRecleanAllowed(MCJsViewModel vm)
		{
			return false;
		}

		/// <summary>
		/// The checks run in this order. If the service cannot clean, or registration is required
		/// and the user is not logged on, the task completes with false without cleaning. In the
		/// second case an authentication prompt is shown first.
		/// </summary>
		protected virtual Task<bool> CleanAsync(MCJsViewModel vm)
		{
			if (!Service.CanClean)
			{
				return Task.FromResult(false);
			}

			if (App.ShouldRegisterBeforeClean(Service) && !App.IsLoggedOn)
			{
				App.AskForAuthentication(vm);
				return Task.FromResult(false);
			}

			return Service.CleanAsync();
		}

		/// <summary>
		/// A completed clean clears both first-time flags, and a completed scan clears only the
		/// scan flag. In any other state, a reset can set the clean flag again, but |= never clears
		/// it.
		/// </summary>
		protected override void HandleServiceStateChanged(ServiceState oldState, ServiceState newState)
		{
			var service = this.Service;
			if (PluginServiceHelper.IsCleanCompleted(service))
			{
				_isFirstScan = _isFirstClean = false;
			}
			else if (PluginServiceHelper.IsScanCompleted(service))
			{
				_isFirstScan = false;
			}
			else
			{
				_isFirstClean |= ServiceHelper.IsStateReset(service);
			}

			// This raises the trial event on every state change that leaves a completed scan over
			// the limit, not only on the first one.
			if (PluginServiceHelper.IsScanCompleted(service)
				&& IsTrialLimitationAchieved(CurrentViewModel) && IsEnabled)
			{
				RaiseTrialLimitationAchieved();
			}

			// The base handler runs last, after the flags it may read through the label methods
			// are already updated.
			base.HandleServiceStateChanged(oldState, newState);
		}

		protected virtual string GetScanButtonLabel()
		{
			return _isFirstScan ? SystemStatusResources.StartScan : SystemStatusResources.Rescan;
		}

		private string GetCleanButtonLabel()
		{
			return _isFirstClean ? this.CleanButtonTitle : this.RecleanButtonTitle;
		}

		/// <summary>
		/// After a scan, the button offers a rescan if one is allowed and otherwise offers
		/// cleaning. After a clean, it offers a repeat clean if allowed and otherwise a scan.
		/// </summary>
		private string GetOperationFinishedButtonLabel(MCJsViewModel vm)
		{
			if (Service.IsOperationScan)
			{
				return this.IsRescanAllowed(vm) ? GetScanButtonLabel() : this.CleanButtonTitle;
			}

			if (Service.IsOperationClean)
			{
				return this.IsRecleanAllowed(vm) ? this.GetCleanButtonLabel() : this.GetScanButtonLabel();
			}

			return string.Empty;
		}

		private string GetOperationUpdatingButtonLabel(MCJsViewModel vm)
		{
			if (Service.IsOperationScan)
			{
				// Only the antivirus screen turns the button into a stop control while scanning.
				// This matches the stop branch in IsMainButtonEnabled.
				return this.MenuItemId == MenuItemId.Antivirus ? SystemStatusResources.StopScan : this.GetScanButtonLabel();
			}

			if (Service.IsOperationClean)
			{
				return this.GetCleanButtonLabel();
			}

			return string.Empty;
		}

		/// <summary>
		/// Example: a finished scan with no rescan allowed on an unlicensed service resolves to
		/// ActivateButtonTitle, because the trial check comes before the state switch. Any
		/// unhandled state is logged and returns null.
		/// </summary>
		public override string GetMainButtonLabel(MCJsViewModel vm)
		{
			if (this.IsTrialLimitationAchieved(vm))
			{
				return this.ActivateButtonTitle;
			}

			switch (Service.State)
			{
				case ServiceState.Ready:
					{
						return this.GetScanButtonLabel();
					}
				case ServiceState.Finished:
					{
						return this.GetOperationFinishedButtonLabel(vm);
					}
				case ServiceState.Updating:
					{
						return this.GetOperationUpdatingButtonLabel(vm);
					}
			}

			GUILogger.Error(
				String.Format("Failed to get main button label. View-model type: {0}", vm.Type));

			return null;
		}

		public override bool IsMainButtonEnabled(MCJsViewModel vm)
		{
			if (!CanDoAction(vm))
			{
				return false;
			}

			switch (Service.State)
			{
				case ServiceState.Ready:
					{
						return Service.CanScan;
					}
				case ServiceState.Updating:
					{
						// During Updating, only the antivirus main view model can press the
						// button, and only to stop a scan that is not already stopping.
						if (vm.Type == ViewModelType.AntivirusMain)
						{
							return Service.IsOperationScan && !Service.IsStopping;
						}
						return false;
					}
				case ServiceState.Finished:
					{
						if (Service.IsOperationScan)
						{
							return IsRescanAllowed(vm) || Service.CanClean;
						}

						// After a clean with no repeat clean allowed, the button triggers a
						// rescan, so it stays enabled whatever CanClean says.
						return !IsRecleanAllowed(vm) || Service.CanClean;
					}
			}
			GUILogger.Error(
				String.Format("Failed to define main button state. View-model type: {0}", vm.Type));
			return false;
		}

		public override async Task<bool> PerformMainButtonActionAsync(MCJsViewModel vm)
		{
			var trackAction = new Action<EventParameter>(this.App.StatisticsHelper.OnButtonClicked);

			// The trial path reports true as handled even though no scan or clean ran.
			if (IsTrialLimitationAchieved(vm))
			{
				this.App.StatisticsHelper.OnButtonClicked("MainButtonTrialLimitationAchieved", "main_btn");
				HandleTrialLimitationMainButtonPressed();

				return true;
			}

			var serviceState = this.Service.State;

			switch (serviceState)
			{
				case ServiceState.Ready:
					{
						trackAction(EventParameter.Scanner);

						if (Service.CanScan)
						{
							return await Service.ScanAsync();
						}
						break;
					}
				case ServiceState.Finished:
					{
						if (Service.IsOperationScan)
						{
							if (IsRescanAllowed(vm))
							{
								trackAction(EventParameter.Scanner);

								return await Service.RescanAsync();
							}
							else
							{
								trackAction(EventParameter.Quit);

								// If the user declines the confirmation, the method returns false
								// and no clean runs.
								if (this.ShouldAskForDeleteConfirmation)
								{
									var value = await App.AskForConfirmationAsync(vm,
										ConfirmationResources.DeleteImage,
										ConfirmationResources.DeleteTitle);

									if (value)
									{
										return await this.CleanAsync(vm);
									}

									return false;
								}
								else
								{
									return await this.CleanAsync(vm);
								}
							}
						}
						else if (Service.IsOperationClean)
						{
							if (IsRecleanAllowed(vm))
							{
								trackAction(EventParameter.Quit);

								return await this.CleanAsync(vm);
							}
							else
							{
								trackAction(EventParameter.Scanner);

								return await Service.RescanAsync();
							}
						}
						// Any combination not handled above falls through to the error log and
						// returns false.
						break;
					}
				case ServiceState.Updating:
					{
						// The stop branch runs only while a scan is in progress, so a running
						// clean cannot be stopped from here.
						if (PluginServiceHelper.IsScanning(Service))
						{
							trackAction(EventParameter.Stop);

							return await Service.StopAsync();
						}
						break;
					}
			}

			GUILogger.Error(
				String.Format("Failed to perform main button action. View-model type: {0}", vm.Type));

			return false;
		}

		protected virtual bool ShouldAskForDeleteConfirmation
		{
			get { return false; }
		}

		/// <summary>
		/// The manager argument is ignored, so activity follows only this switcher's enabled flag.
		/// </summary>
		public bool IsActive(MCJsNodeManager manager)
		{
			return IsEnabled;
		}

		public virtual bool IsCheckable(MCJsNodeManager manager, JsDetailsType type)
		{
			return true;
		}

		/// <summary>
		/// By default, nodes can be checked, selected and found, but not expanded.
		/// </summary>
		public virtual bool IsExpandable(MCJsNodeManager manager, JsDetailsType type)
		{
			return false;
		}

		public virtual bool IsSelectable(MCJsNodeManager manager, JsDetailsType type)
		{
			return true;
		}

		public virtual bool IsFindable(MCJsNodeManager manager, JsDetailsType type)
		{
			return true;
		}

		#endregion
	}
}
