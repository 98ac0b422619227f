// Working replacement of the engine library's Find & Fix (AutoCleanupService) and Antivirus services:
// their members as the view models call them. The scans themselves are in the tools' own files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace McModel.LiteModel
{
	public partial class AutoCleanupService : PluginService
	{
		const string LastScanKey = "AutoCleanup.LastScanUtc";
		const string LastCleanKey = "AutoCleanup.LastCleanUtc";
		readonly ProgressTracker _progress = new ProgressTracker ();
		readonly List<OperationIssue> _issues = new List<OperationIssue> ();
		readonly AutoCleanupModel _model = new AutoCleanupModel ();
		volatile string _location;

		public AutoCleanupService () : base (new AutoCleanupManager ())
		{
		}

		AutoCleanupManager Manager { get { return (AutoCleanupManager)DefaultNodeManager; } }

		public AutoCleanupModel GetIssues ()
		{
			_model.TotalFixedCount = TotalFixed ();
			return _model;
		}

		public ProgressModel GetProgress ()
		{
			return _progress.Snapshot ();
		}

		public DateTime? LastScanDateTimeUtc { get { return PersistedDate.Read (LastScanKey); } }

		public DateTime? LastCleanDateTimeUtc { get { return PersistedDate.Read (LastCleanKey); } }

		/// <summary>The path being scanned or cleaned now, or null.</summary>
		public string GetOperationLocation ()
		{
			return _location;
		}

		/// <summary>The paths processed since the given id, in id order.</summary>
		public OperationIssue [] GetOperationIssues (int fromId)
		{
			lock (_issues)
				return _issues.Where (i => i.Id >= fromId).ToArray ();
		}

		public void StartScan ()
		{
			ScanAsync ();
		}

		public void FixIssues ()
		{
			CleanAsync ();
		}

		/// <summary>Notes a path as the current location and in the list of processed paths.</summary>
		void Visit (string path)
		{
			_location = path;
			lock (_issues)
				_issues.Add (new OperationIssue (_issues.Count, path));
			RaiseDataChanged ();
		}
	}

	public enum PluginActivationStatus
	{
		Active,
		Activated
	}

	public class ActivationStatusChangedEventArgs : EventArgs
	{
		public ActivationStatusChangedEventArgs (PluginActivationStatus status)
		{
			Status = status;
		}

		public PluginActivationStatus Status { get; private set; }
	}

	/// <summary>
	/// The antivirus entitlement, bought apart from the app. Stand-in for the store: it answers unpaid;
	/// only a test's own call (SimulatePurchaseForTest) marks it paid.
	/// </summary>
	public class PluginActivationService
	{
		public bool IsActivated { get; private set; }

		public event EventHandler<ActivationStatusChangedEventArgs> StatusChanged;

		/// <summary>Asks the store: unpaid, so the entitlement stays as it is.</summary>
		public Task ActivateAsync ()
		{
			Util.IO.Log.Info ("The antivirus entitlement is not purchased.");
			Raise (IsActivated ? PluginActivationStatus.Activated : PluginActivationStatus.Active);
			return Task.FromResult (0);
		}

		/// <summary>For tests only: the purchase a test makes.</summary>
		public void SimulatePurchaseForTest ()
		{
			IsActivated = true;
			Raise (PluginActivationStatus.Activated);
		}

		void Raise (PluginActivationStatus status)
		{
			var h = StatusChanged;
			if (h != null)
				h (this, new ActivationStatusChangedEventArgs (status));
		}
	}

	public enum ServiceInstallationState
	{
		NotInstalled,
		Installing,
		Finished,
		Installed = Finished,
	}

	public class ServiceInstallationStateChangedEventArgs : EventArgs
	{
		public ServiceInstallationStateChangedEventArgs (ServiceInstallationState oldState, ServiceInstallationState newState)
		{
			OldState = oldState;
			NewState = newState;
		}

		public ServiceInstallationState OldState { get; private set; }
		public ServiceInstallationState NewState { get; private set; }
	}

	public class ServiceInstallationExceptionEventArgs : EventArgs
	{
		public ServiceInstallationExceptionEventArgs (Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; private set; }
	}

	public class AntivirusModel : PluginModel
	{
		public int ScannedFiles { get; set; }
	}

	public partial class AntivirusManager : NodeManager
	{
		public Task<bool> ToggleAllFilesCheckStateAsync () { return ToggleAllAsync (Roots); }
		public Task<bool> AreAllFilesCheckedAsync () { return AreAllCheckedAsync (Roots); }
	}

	public partial class AntivirusService : PluginService
	{
		const string LastScanKey = "Antivirus.LastScanUtc";
		readonly ProgressTracker _installProgress = new ProgressTracker ();

		public AntivirusService () : base (new AntivirusManager ())
		{
			ActivationService = new PluginActivationService ();
			AntivirusInfo = new AntivirusModel ();
		}

		public PluginActivationService ActivationService { get; private set; }

		ServiceInstallationState _installation;

		/// <summary>Installing while an installation runs, else whether the signature file is installed.</summary>
		public ServiceInstallationState ServiceInstallationState { get { return CurrentInstallation (); } }

		public event EventHandler<ServiceInstallationStateChangedEventArgs> ServiceInstallationStateChanged;

		public event EventHandler<ServiceInstallationExceptionEventArgs> ServiceInstallationExceptionOccurred;

		public AntivirusModel AntivirusInfo { get; private set; }

		public DateTime? LastScanDateTimeUtc { get { return PersistedDate.Read (LastScanKey); } }

		/// <summary>The installation's progress.</summary>
		public ProgressModel ProgressInfo { get { return _installProgress.Snapshot (); } }

		void SetInstallationState (ServiceInstallationState state)
		{
			var old = ServiceInstallationState;
			_installation = state;
			OnMainThread (() => {
				var h = ServiceInstallationStateChanged;
				if (h != null)
					h (this, new ServiceInstallationStateChangedEventArgs (old, state));
			});
			RaiseDataChanged ();
		}

		void RaiseInstallationException (Exception ex)
		{
			OnMainThread (() => {
				var h = ServiceInstallationExceptionOccurred;
				if (h != null)
					h (this, new ServiceInstallationExceptionEventArgs (ex));
			});
		}
	}
}
