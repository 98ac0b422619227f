// Replacement of the engine library's account, anti-theft, app-event and plug-in types (McModel,
// McModel.Model, McModel.AppEvents, MacShiny, TaldaNoEngine, FileFinder). Sign-in keeps its accounts
// locally in the secure storage it is handed; the anti-theft server, service launcher and remote executor
// are plain stand-ins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using McModel.Model;
using Util;
using Util.Net.Auth;

namespace McModel
{
	/// <summary>
	/// The user account. A stand-in for the sign-in service: accounts live in the secure storage (or, for
	/// the dummy, in memory), with a hash of the password.
	/// </summary>
	public class AuthenticationManager
	{
		const string StorageUser = "accounts";
		const string CurrentKey = "current";
		readonly SecureStorage _storage;
		readonly Dictionary<string, string> _memory = new Dictionary<string, string> ();

		AuthenticationManager (SecureStorage storage, string serverUri)
		{
			_storage = storage;
			ServerUri = serverUri;
		}

		public static AuthenticationManager Create (SecureStorage storage, string serverUri)
		{
			Check.ArgumentNotNull (storage, "storage");
			var manager = new AuthenticationManager (storage, serverUri);
			manager.GetAccountEmailAsync ().ContinueWith (t => manager.CurrentEmail = t.Status == TaskStatus.RanToCompletion ? t.Result : null);
			return manager;
		}

		public static AuthenticationManager CreateDummy ()
		{
			return new AuthenticationManager (null, null);
		}

		public string ServerUri { get; private set; }

		public event EventHandler<LogOnStateEventArgs> LogOnStateChanged;

		/// <summary>The logged-on account's email, or null.</summary>
		public string CurrentEmail { get; private set; }

		public async Task SignUpAsync (string email, string password)
		{
			if (!email.IsEmailCorrect ())
				throw new AuthenticationFailedException (AuthenticationFailedReason.InvalidEmail);
			if (string.IsNullOrEmpty (password))
				throw new AuthenticationFailedException (AuthenticationFailedReason.InvalidPassword);
			var key = AccountKey (email);
			if (await ContainsAsync (key))
				throw new AuthenticationFailedException (AuthenticationFailedReason.EmailIsAlreadyUsed);
			await SetAsync (key, Hash (email, password));
			await LogOnAsync (email, password);
		}

		public async Task LogOnAsync (string email, string password)
		{
			if (!email.IsEmailCorrect ())
				throw new AuthenticationFailedException (AuthenticationFailedReason.InvalidEmail);
			var key = AccountKey (email);
			if (!await ContainsAsync (key))
				throw new AuthenticationFailedException (AuthenticationFailedReason.InvalidUserNameOrPassword);
			if (await GetAsync (key) != Hash (email, password ?? ""))
				throw new AuthenticationFailedException (AuthenticationFailedReason.EnteredCombinationIsNotValid);
			await SetAsync (CurrentKey, email.Trim ().ToLowerInvariant ());
			CurrentEmail = email.Trim ().ToLowerInvariant ();
			RaiseLogOnState (true);
		}

		public async Task LogOffAsync ()
		{
			if (_storage == null)
				_memory.Remove (CurrentKey);
			else
				await _storage.RemoveAsync (StorageUser, CurrentKey);
			CurrentEmail = null;
			RaiseLogOnState (false);
		}

		/// <summary>The logged-on account's email, or null.</summary>
		public async Task<string> GetAccountEmailAsync ()
		{
			return await ContainsAsync (CurrentKey) ? await GetAsync (CurrentKey) : null;
		}

		/// <summary>A reset mail goes to a known account; an unknown email is refused.</summary>
		public async Task RequestPasswordResetAsync (string email)
		{
			if (!email.IsEmailCorrect ())
				throw new AuthenticationFailedException (AuthenticationFailedReason.InvalidEmail);
			if (!await ContainsAsync (AccountKey (email)))
				throw new AuthenticationFailedException (AuthenticationFailedReason.EmailNotFound);
			Util.IO.Log.Info ("Password reset mail for {0} (sign-in stand-in: nothing is sent).", email);
		}

		void RaiseLogOnState (bool isLoggedOn)
		{
			var h = LogOnStateChanged;
			if (h != null)
				h (this, new LogOnStateEventArgs (isLoggedOn));
		}

		static string AccountKey (string email)
		{
			return "account:" + email.Trim ().ToLowerInvariant ();
		}

		static string Hash (string email, string password)
		{
			using (var sha = SHA256.Create ())
				return Convert.ToBase64String (sha.ComputeHash (Encoding.UTF8.GetBytes (email.Trim ().ToLowerInvariant () + "\n" + password)));
		}

		Task<bool> ContainsAsync (string key)
		{
			return _storage == null ? Task.FromResult (_memory.ContainsKey (key)) : _storage.ContainsAsync (StorageUser, key);
		}

		Task<string> GetAsync (string key)
		{
			return _storage == null ? Task.FromResult (_memory [key]) : _storage.GetAsync (StorageUser, key);
		}

		Task SetAsync (string key, string value)
		{
			if (_storage != null)
				return _storage.SetAsync (StorageUser, key, value);
			_memory [key] = value;
			return Task.FromResult (0);
		}
	}
}

namespace McModel.Model
{
	public enum AntitheftStatus
	{
		Active,
		Installing,
		Activated,
		Confirm,
		Denied
	}

	public class AntitheftStatusChangedEventArgs : EventArgs
	{
		public AntitheftStatusChangedEventArgs (AntitheftStatus prevStatus, AntitheftStatus newStatus)
		{
			PrevStatus = prevStatus;
			Status = newStatus;
		}

		public AntitheftStatus PrevStatus { get; private set; }

		public AntitheftStatus Status { get; private set; }
	}

	/// <summary>Stand-in for the anti-theft server's client: it registers a device only for a logged-on account.</summary>
	public class AntitheftServiceClient
	{
		readonly AuthenticationManager _authentication;

		AntitheftServiceClient (AuthenticationManager authentication)
		{
			_authentication = authentication;
		}

		public static AntitheftServiceClient Create (AuthenticationManager authenticationManager)
		{
			return new AntitheftServiceClient (authenticationManager);
		}

		/// <summary>True when the server accepts this Mac for the account; false (denied) without one.</summary>
		public async Task<bool> RegisterDeviceAsync (CancellationToken token)
		{
			var email = await _authentication.GetAccountEmailAsync ();
			return email != null;
		}
	}

	/// <summary>
	/// Anti-theft: registers this Mac for the logged-on account and starts the tracking agent. The status is kept
	/// in the secure storage it is handed, so it outlasts a restart.
	/// </summary>
	public class AntitheftManager
	{
		const string StorageUser = "antitheft";
		const string StatusKey = "status";
		readonly SecureStorage _storage;
		readonly AntitheftServiceClient _client;
		readonly TaldaNoEngine.ServiceLauncher _launcher;
		readonly SynchronizationContext _context;
		AntitheftStatus _status = AntitheftStatus.Active;

		protected AntitheftManager ()
		{
		}

		AntitheftManager (SecureStorage storage, AntitheftServiceClient client, TaldaNoEngine.ServiceLauncher launcher)
		{
			_storage = storage;
			_client = client;
			_launcher = launcher;
			_context = SynchronizationContext.Current;
		}

		public static AntitheftManager Create (SecureStorage storage, AuthenticationManager authenticationManager, AntitheftServiceClient client, TaldaNoEngine.ServiceLauncher launcher)
		{
			var manager = new AntitheftManager (storage, client, launcher);
			manager.RestoreStatusAsync ();
			return manager;
		}

		async void RestoreStatusAsync ()
		{
			if (await _storage.ContainsAsync (StorageUser, StatusKey))
				SetStatus ((AntitheftStatus)Enum.Parse (typeof (AntitheftStatus), await _storage.GetAsync (StorageUser, StatusKey)));
		}

		public bool IsActivated { get { return Status == AntitheftStatus.Activated; } }

		public virtual AntitheftStatus Status { get { return _status; } }

		public virtual event EventHandler<AntitheftStatusChangedEventArgs> StatusChanged;

		/// <summary>Installing; then, when the server takes the device, Confirm and Activated, else Denied.</summary>
		public virtual async Task ActivateAsync (CancellationToken token)
		{
			SetStatus (AntitheftStatus.Installing);
			var accepted = await _client.RegisterDeviceAsync (token);
			if (accepted) {
				SetStatus (AntitheftStatus.Confirm);
				_launcher.Launch ("antitheft-agent");
			}
			SetStatus (accepted ? AntitheftStatus.Activated : AntitheftStatus.Denied);
		}

		void SetStatus (AntitheftStatus status)
		{
			var prev = _status;
			_status = status;
			if (_storage != null)
				_storage.SetAsync (StorageUser, StatusKey, status.ToString ());
			Action raise = () => {
				var h = StatusChanged;
				if (h != null)
					h (this, new AntitheftStatusChangedEventArgs (prev, status));
			};
			if (_context == null || SynchronizationContext.Current == _context)
				raise ();
			else
				_context.Post (_ => raise (), null);
		}
	}

	public enum PluginType
	{
		AppUninstaller, AppsUpdater, TrashCleaner, DuplicateFinder, LargeFileCleaner, LooseExtensionCleaner, SafeEraser,
		ForensicAnalytics, ForensicRunner, ForensicRecovery, AppRegistry, ApplicationsUsageService, FileFinder,
		DiskSensorContoller, SystemUpgradeMtr, UpdatesManager, FindMalware, QuarantineManager, InstalledAppsService,
		JunkManager, MemoryController, FilesManager, IncognitoCleaner, ExtensionsManager, RootKitManager, SPCMalwareScaner,
		AdBlockerManager, ActivityMonitorService, NetworkController, LaunchedAppListener, NotificationsManager,
		CurrentLocation, SpeedUpUserAgent, Cpu, FileShredder, VirusesHallOfFame, BlacklistedFiles, OpenedFiles,
		DataUsageController, Chat, MalwareScanWithoutQtn, ProcessTerminator, WhiteListManager, AntilogManager,
		AntababyManager, ThreatVisibilityNetwork
	}
}

namespace McModel.AppEvents
{
	public enum ActionType
	{
		Select,
		Click
	}

	public abstract class ActorInfo
	{
	}

	public class UserActorInfo : ActorInfo
	{
	}

	public class UserActionInfo
	{
		public UserActionInfo (ActionType type, string target)
		{
			Type = type;
			Target = target;
		}

		public ActionType Type { get; private set; }

		public string Target { get; private set; }
	}

	public class ResultInfo
	{
		public static readonly ResultInfo Empty = new ResultInfo ();
	}

	/// <summary>Records user actions in the local statistics file; nothing is sent.</summary>
	public class AppEventManager
	{
		readonly Util.Statistics.AppStatistics _statistics = new Util.Statistics.AppStatistics ();

		public void SendEvent (ActorInfo actor, UserActionInfo action, ResultInfo result)
		{
			_statistics.Append (Util.Statistics.EventKey.Action, action.Type + ":" + action.Target,
				Util.Statistics.EventParameter.Subject, actor == null ? "" : actor.GetType ().Name);
		}
	}
}

namespace MacShiny
{
	public class MCPlugin
	{
	}
}

namespace MacShiny.Model
{
	public interface IPluginStatisticsHelper
	{
		void OnOperationStarted (MacShiny.MCPlugin plugin);
		void OnOperationStopped (MacShiny.MCPlugin plugin);
		void OnPluginStateChanged (MacShiny.MCPlugin plugin, ModelPluginStateChangedEventArgs e);
		void OnNodeChangeRule (MacShiny.MCPlugin plugin, string nodeName, bool isAllowed);
		void OnFavouriteSetting (MacShiny.MCPlugin plugin, string name, bool isFavourite);
		void OnAddingToBlackList (MacShiny.MCPlugin plugin, string name);
		void OnRemovingFromBlackList (MacShiny.MCPlugin plugin, string name);
	}

	public class ModelPluginStateChangedEventArgs : EventArgs
	{
	}
}

namespace TaldaNoEngine
{
	public enum OutputType
	{
		SeparatedStdOutStdErr
	}

	public abstract class RemoteExecutor
	{
	}

	/// <summary>Stand-in for the privileged out-of-process executor.</summary>
	public class StandardRemoteExecutor : RemoteExecutor
	{
		public StandardRemoteExecutor (OutputType outputType)
		{
			OutputType = outputType;
		}

		public OutputType OutputType { get; private set; }
	}

	/// <summary>Stand-in for the launcher of the app's privileged agents: it records what it was asked to start.</summary>
	public class ServiceLauncher
	{
		ServiceLauncher (Util.Cyan.CyanProductInfo productInfo, RemoteExecutor executor)
		{
			ProductInfo = productInfo;
		}

		public static ServiceLauncher Create (Util.Cyan.CyanProductInfo productInfo, RemoteExecutor executor)
		{
			return new ServiceLauncher (productInfo, executor);
		}

		public Util.Cyan.CyanProductInfo ProductInfo { get; private set; }

		public void Launch (string agentName)
		{
			Util.IO.Log.Info ("Agent {0} started (service launcher stand-in).", agentName);
		}
	}
}

namespace FileFinder
{
	/// <summary>The platform's version as major &lt;&lt; 48 | minor &lt;&lt; 40.</summary>
	public static class PlatformInfo
	{
		public static ulong Platform {
			get {
				var v = Environment.OSVersion.Version;
				return ((ulong)v.Major << 48) | ((ulong)Math.Max (0, v.Minor) << 40);
			}
		}
	}
}
