// The tools' own scans and cleans, still to be written: each finds nothing yet.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace McModel.LiteModel
{
	public partial class UninstallerAppManager
	{
		internal IEnumerable<NodeHolder> Apps () { return Roots; }
		internal IEnumerable<NodeHolder> LooseLeftovers () { return Enumerable.Empty<NodeHolder> (); }
	}

	public partial class UninstallerService
	{
		protected override Task ScanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
		protected override Task CleanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
	}

	public partial class DuplicateManager
	{
		internal IEnumerable<NodeHolder> Copies () { return Leaves (); }
		Task<bool> ToggleAllCopiesAsync () { return ToggleAllAsync (Leaves ()); }
	}

	public partial class DuplicateFinderService
	{
		protected override Task ScanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
		protected override Task CleanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
	}

	public partial class LargeFileCleanerService
	{
		protected override Task ScanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
		protected override Task CleanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
	}

	public partial class ExtensionCleanupService
	{
		protected override Task ScanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
		protected override Task CleanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
	}

	public partial class EraserService
	{
		public Task<bool> AddPathsAsync (string [] paths) { return Task.FromResult (_paths.Add (paths)); }
		protected override Task ScanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
		protected override Task CleanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
	}

	public partial class ApplicationUpdaterAppManager
	{
		internal IEnumerable<AppUpdateInfo> OutOfDate () { return Roots.OfType<AppUpdateInfo> (); }
		internal IEnumerable<AppUpdateInfo> UpToDate () { return Enumerable.Empty<AppUpdateInfo> (); }
	}

	public partial class ApplicationUpdaterService
	{
		protected override Task ScanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
		protected override Task CleanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
	}
}

namespace McModel.LiteModel
{
	public partial class AutoCleanupService
	{
		protected override Task ScanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
		protected override Task CleanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
	}

	public partial class AntivirusService
	{
		public Task<bool> InstallAsync () { return Task.FromResult (false); }
		protected override Task ScanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
		protected override Task CleanCoreAsync (CancellationToken token) { return Task.FromResult (0); }
	}
}
