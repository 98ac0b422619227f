// Working replacement of the engine library's tool services (McModel.LiteModel): each service's members as
// the view models call them. What each tool finds and cleans is in its own file (partial classes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Util.Configuration;

namespace McModel.LiteModel
{
	/// <summary>Dates kept across restarts in the user's defaults.</summary>
	static class PersistedDate
	{
		public static DateTime? Read (string key)
		{
			string text;
			DateTime value;
			return UserDefaultsPreferences.TryReadString (key, out text)
				&& DateTime.TryParse (text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value) ? value : (DateTime?)null;
		}

		public static DateTime Write (string key)
		{
			var now = DateTime.UtcNow;
			UserDefaultsPreferences.SaveKey (key, now.ToString ("o", CultureInfo.InvariantCulture));
			return now;
		}
	}

	public class ProgressModel
	{
		public ProgressModel (double progress, TimeSpan? remainingTime)
		{
			Progress = progress;
			RemainingTime = remainingTime;
		}

		/// <summary>A fraction from 0 to 1; -1 when unknown.</summary>
		public double Progress { get; private set; }

		public TimeSpan? RemainingTime { get; private set; }
	}

	/// <summary>Progress of a running operation, with the time left estimated from the rate so far.</summary>
	class ProgressTracker
	{
		DateTime _started;
		double _fraction = -1;

		public void Start ()
		{
			_started = DateTime.UtcNow;
			_fraction = 0;
		}

		public void Report (double fraction)
		{
			_fraction = Math.Max (0, Math.Min (1, fraction));
		}

		public void Reset ()
		{
			_fraction = -1;
		}

		public ProgressModel Snapshot ()
		{
			var f = _fraction;
			TimeSpan? left = null;
			if (f > 0.01) {
				var elapsed = DateTime.UtcNow - _started;
				left = TimeSpan.FromTicks ((long)(elapsed.Ticks * (1 - f) / f));
			}
			return new ProgressModel (f, left);
		}
	}

	public class OperationIssue
	{
		public OperationIssue (int id, string path)
		{
			Id = id;
			Path = path;
		}

		public int Id { get; private set; }

		public string Path { get; private set; }
	}

	public class AutoCleanupModel : PluginModel
	{
		public int CleaningCount { get; set; }
		public int PerformanceCount { get; set; }
		public int SecurityCount { get; set; }
		public new int TotalCount { get { return base.TotalCount; } set { base.TotalCount = value; } }
		public int CleaningFixedCount { get; set; }
		public int PerformanceFixedCount { get; set; }
		public int SecurityFixedCount { get; set; }
		public int FixedCount { get; set; }
		public long TotalFixedCount { get; set; }
		public double CleaningCriticality { get; set; }
		public double PerformanceCriticality { get; set; }
		public double SecurityCriticality { get; set; }
		public double TotalCriticality { get; set; }
		public long CleaningSize { get; set; }
	}

	/// <summary>One installed app with its version and the newest version its update feed offers.</summary>
	public partial class AppUpdateInfo : NodeHolder
	{
		public AppUpdateInfo (string name, string fullPath, long size) : base (name, fullPath, size)
		{
		}

		public string BundleId { get; set; }
		public string CurrentVersion { get; set; }
		public string AvailableVersion { get; set; }
		public long UpdateSize { get; set; }
		public DateTime? LastUpdateTime { get; set; }
		public string FeedUrl { get; set; }
		public string DownloadUrl { get; set; }
	}

	public partial class AutoCleanupManager : NodeManager
	{
		/// <summary>The first grid: the junk items found.</summary>
		public Task<NodeHolder []> GetCleaningInfosAsync ()
		{
			return Task.FromResult (CleaningInfos ().ToArray ());
		}

		/// <summary>The second grid: the apps with an update.</summary>
		public Task<AppUpdateInfo []> GetPerformanceInfosAsync ()
		{
			return Task.FromResult (PerformanceInfos ().ToArray ());
		}

		public Task<bool> ToggleCleaningInfosCheckStateAsync () { return ToggleAllAsync (CleaningInfos ()); }
		public Task<bool> TogglePerformanceInfosCheckStateAsync () { return ToggleAllAsync (PerformanceInfos ()); }
		public Task<bool> AreAllCleaningInfosCheckedAsync () { return AreAllCheckedAsync (CleaningInfos ()); }
		public Task<bool> AreAllPerformanceInfosCheckedAsync () { return AreAllCheckedAsync (PerformanceInfos ()); }

		internal IEnumerable<NodeHolder> CleaningInfos ()
		{
			return Roots.Where (n => !(n is AppUpdateInfo));
		}

		internal IEnumerable<AppUpdateInfo> PerformanceInfos ()
		{
			return Roots.OfType<AppUpdateInfo> ();
		}
	}

	public partial class TrashCleanupModel : PluginModel
	{
		public int TrashCount { get; set; }
	}

	public partial class TrashCleanupManager : NodeManager
	{
		public Task<NodeHolder []> GetItemsAsync () { return GetHoldersAsync (); }
		public Task<bool> ToggleTrashCheckStateAsync () { return ToggleAllAsync (Roots); }
		public Task<bool> AreAllTrashesCheckedAsync () { return AreAllCheckedAsync (Roots); }
	}

	public partial class TrashCleanupService : PluginService
	{
		public TrashCleanupService () : base (new TrashCleanupManager ())
		{
			TrashInfo = new TrashCleanupModel ();
		}

		public TrashCleanupModel TrashInfo { get; private set; }
	}

	public class UninstallerModel
	{
		public int AppCount { get; set; }
		public int CheckedAppCount { get; set; }
		public int TotalLeftoverCount { get; set; }
		public int CheckedLeftoverCount { get; set; }
		public int TotalCheckedCount { get; set; }
		public long TotalAppSize { get; set; }
		public long CheckedAppSize { get; set; }
		public long TotalLeftoverSize { get; set; }
		public long CheckedLeftoverSize { get; set; }
		public long TotalCheckedSize { get; set; }
		public double TotalLeftoverCriticality { get; set; }
	}

	public partial class UninstallerAppManager : NodeManager
	{
		public Task<NodeHolder []> GetAppBinaryInfosAsync () { return Task.FromResult (Apps ().ToArray ()); }
		public Task<NodeHolder []> GetLeftoversAsync () { return Task.FromResult (LooseLeftovers ().ToArray ()); }
		public Task<bool> ToggleLeftoversCheckStateAsync () { return ToggleAllAsync (LooseLeftovers ()); }
		public Task<bool> AreAllLeftoversCheckedAsync () { return AreAllCheckedAsync (LooseLeftovers ()); }
	}

	public partial class UninstallerService : PluginService
	{
		public UninstallerService () : base (new UninstallerAppManager ())
		{
			AggregateInfo = new UninstallerModel ();
		}

		public UninstallerModel AggregateInfo { get; private set; }
	}

	public class DuplicateFinderModel
	{
		public int DuplicatesCount { get; set; }
		public long DuplicateSize { get; set; }
		public long CheckedSize { get; set; }
		public double Criticality { get; set; }
		public int PathCount { get; set; }
	}

	/// <summary>A group of identical files; its children are the copies.</summary>
	public class DuplicateGroupInfo : NodeHolder
	{
		public DuplicateGroupInfo (string name, string fullPath, long size) : base (name, fullPath, size)
		{
		}
	}

	public partial class DuplicateManager : NodeManager
	{
		public Task<bool> ToggleAllDuplicatesCheckStateAsync () { return ToggleAllCopiesAsync (); }
		public Task<bool> AreAllDuplicatesCheckedAsync () { return AreAllCheckedAsync (Copies ()); }
	}

	/// <summary>A tool that works on the folders (or files) the user chose; it scans only when it has some.</summary>
	public abstract class PathablePluginService : PluginService, IPathableService
	{
		protected readonly PathList _paths;

		protected PathablePluginService (NodeManager manager, bool allowFiles) : base (manager)
		{
			_paths = new PathList (this, allowFiles);
		}

		public override bool CanScan { get { return base.CanScan && _paths.Count > 0; } }

		public event EventHandler<ServicePathsChangedEventArgs> PathsChanged { add { _paths.PathsChanged += value; } remove { _paths.PathsChanged -= value; } }
		public int PathCount { get { return _paths.Count; } }
		public Task<IEnumerable<string>> GetPathsAsync () { return Task.FromResult<IEnumerable<string>> (_paths.ToArray ()); }
		public virtual Task<bool> AddPathsAsync (string [] paths) { return Task.FromResult (_paths.Add (paths)); }
		public Task<bool> RemovePathAsync (string path) { return Task.FromResult (_paths.Remove (path)); }
		public Task<bool> ClearPathsAsync () { return Task.FromResult (_paths.Clear ()); }
	}

	public partial class DuplicateFinderService : PathablePluginService
	{
		readonly DuplicateFinderModel _model = new DuplicateFinderModel ();

		public DuplicateFinderService () : base (new DuplicateManager (), false)
		{
		}

		public DuplicateFinderModel GetDuplicateInfo ()
		{
			_model.PathCount = _paths.Count;
			return _model;
		}
	}

	public class LargeFileCleanerModel : PluginModel
	{
		public int PathCount { get; set; }
	}

	public partial class LargeFileCleanerManager : NodeManager
	{
		public Task<bool> ToggleAllFilesCheckStateAsync () { return ToggleAllAsync (Roots); }
		public Task<bool> AreAllFilesCheckedAsync () { return AreAllCheckedAsync (Roots); }
	}

	public partial class LargeFileCleanerService : PathablePluginService
	{
		readonly LargeFileCleanerModel _model = new LargeFileCleanerModel ();

		public LargeFileCleanerService () : base (new LargeFileCleanerManager (), false)
		{
		}

		public LargeFileCleanerModel LargeFileCleanerInfo {
			get {
				_model.PathCount = _paths.Count;
				return _model;
			}
		}
	}

	public class ExtensionCleanupModel : PluginModel
	{
	}

	public partial class ExtensionCleanupManager : NodeManager
	{
		public Task<bool> ToggleAllExtensionsCheckStateAsync () { return ToggleAllAsync (Roots); }
		public Task<bool> AreAllExtensionsCheckedAsync () { return AreAllCheckedAsync (Leaves ()); }
	}

	public partial class ExtensionCleanupService : PluginService
	{
		public ExtensionCleanupService () : base (new ExtensionCleanupManager ())
		{
			ExtensionsInfo = new ExtensionCleanupModel ();
		}

		public ExtensionCleanupModel ExtensionsInfo { get; private set; }
	}

	public class EraserModel : PluginModel
	{
		public int EraseCount { get; set; }
		public long EraseSize { get; set; }
		public bool IsCalculatingSize { get; set; }
	}

	public partial class EraserManager : NodeManager
	{
		public Task<bool> ToggleAllErasesCheckStateAsync () { return ToggleAllAsync (Roots); }
		public Task<bool> AreAllErasesCheckedAsync () { return AreAllCheckedAsync (Roots); }
	}

	public partial class EraserService : PathablePluginService
	{
		public EraserService () : base (new EraserManager (), true)
		{
			_paths.PathsChanged += SyncWithPaths;
			EraserInfo = new EraserModel ();
		}

		public EraserModel EraserInfo { get; private set; }
	}

	public class ApplicationUpdaterModel
	{
		public int OutOfDateAppCount { get; set; }
		public int UpToDateAppCount { get; set; }
		public int CheckedAppCount { get; set; }
		public long TotalUpdateSize { get; set; }
		public double Criticality { get; set; }
	}

	public partial class ApplicationUpdaterAppManager : NodeManager
	{
		public Task<AppUpdateInfo []> GetOutOfDateAppsAsync () { return Task.FromResult (OutOfDate ().ToArray ()); }
		public Task<AppUpdateInfo []> GetUpToDateAppsAsync () { return Task.FromResult (UpToDate ().ToArray ()); }
		public Task<bool> ToggleOutOfDateAppsCheckStateAsync () { return ToggleAllAsync (OutOfDate ()); }
		public Task<bool> AreAllOutOfDateAppsCheckedAsync () { return AreAllCheckedAsync (OutOfDate ()); }
	}

	public partial class ApplicationUpdaterService : PluginService
	{
		public ApplicationUpdaterService () : base (new ApplicationUpdaterAppManager ())
		{
			UpdateInfo = new ApplicationUpdaterModel ();
		}

		public ApplicationUpdaterModel UpdateInfo { get; private set; }
	}

	public class StatisticsService
	{
		readonly Util.Statistics.AppStatistics _statistics = new Util.Statistics.AppStatistics ();

		/// <summary>Records a usage event in the local statistics file; it never throws into the caller.</summary>
		public void Append (Util.Statistics.EventKey key, string value, params object [] parameterValuePairs)
		{
			try {
				_statistics.Append (key, value, parameterValuePairs ?? new object [0]);
			} catch (Exception ex) {
				Util.IO.Log.Warn ("A statistics event was not recorded.", ex);
			}
		}
	}
}
