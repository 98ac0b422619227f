// The Eraser and Antivirus of the engine library's replacement. The eraser overwrites files before it deletes
// them; the antivirus installs its signature file (shipped in the bundle) and matches file hashes against it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using MonoMac.Foundation;
using Util.IO;

namespace McModel.LiteModel
{
	public partial class EraserService
	{
		const long SeriousSize = 1L << 30;
		int _calculating;

		EraserManager Manager { get { return (EraserManager)DefaultNodeManager; } }

		/// <summary>Each added file or folder becomes a checked item; sizes are computed in the background.</summary>
		public override Task<bool> AddPathsAsync (string [] paths)
		{
			var known = new HashSet<string> (_paths.ToArray ());
			var ok = _paths.Add (paths);
			var added = _paths.ToArray ().Where (p => !known.Contains (p)).Select (p => new NodeHolder (Path.GetFileName (p), p, 0)).ToList ();
			foreach (var node in added)
				DefaultNodeManager.Add (node);
			Interlocked.Increment (ref _calculating);
			UpdateTotals ();
			DefaultNodeManager.RaiseUpdated ();
			Task.Run (() => {
				foreach (var node in added)
					node.Info.Size = FileTree.SizeOf (node.Info.FullPath);
				Interlocked.Decrement (ref _calculating);
				UpdateTotals ();
				DefaultNodeManager.RaiseUpdated ();
				RaiseDataChanged ();
			});
			return Task.FromResult (ok);
		}

		void SyncWithPaths (object sender, ServicePathsChangedEventArgs e)
		{
			var paths = new HashSet<string> (e.Paths);
			foreach (var node in DefaultNodeManager.Roots.Where (n => !paths.Contains (n.Info.FullPath)).ToList ())
				DefaultNodeManager.Remove (node);
			UpdateTotals ();
			DefaultNodeManager.RaiseUpdated ();
		}

		/// <summary>There is no scan step: the items are the added paths.</summary>
		protected override Task ScanCoreAsync (CancellationToken token)
		{
			foreach (var path in _paths.ToArray ())
				DefaultNodeManager.Add (new NodeHolder (Path.GetFileName (path), path, FileTree.SizeOf (path)));
			return Task.FromResult (0);
		}

		/// <summary>Overwrites each checked file before deleting it, then removes the folders it emptied.</summary>
		protected override Task CleanCoreAsync (CancellationToken token)
		{
			foreach (var node in DefaultNodeManager.CheckedLeaves ().ToList ()) {
				var path = node.Info.FullPath;
				try {
					if (Directory.Exists (path) && !FileTree.IsLink (path)) {
						foreach (var file in FileTree.Files (path, token).ToList ())
							Erase (file);
						foreach (var dir in Directory.GetDirectories (path, "*", SearchOption.AllDirectories).OrderByDescending (d => d.Length).Concat (new [] { path }))
							if (!Directory.EnumerateFileSystemEntries (dir).Any ())
								Directory.Delete (dir);
					} else {
						Erase (path);
					}
					if (!File.Exists (path) && !Directory.Exists (path)) {
						DefaultNodeManager.Remove (node);
						_paths.Remove (path);
					}
				} catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) {
					Log.Warn ("Can't erase " + path, ex);
				}
			}
			return Task.FromResult (0);
		}

		/// <summary>Writes zeros over the whole file, flushes them to the disk, then deletes it.</summary>
		static void Erase (string file)
		{
			if (!FileTree.IsLink (file)) {
				var buffer = new byte [64 * 1024];
				using (var stream = new FileStream (file, FileMode.Open, FileAccess.Write, FileShare.None)) {
					for (long left = stream.Length; left > 0; left -= buffer.Length)
						stream.Write (buffer, 0, (int)Math.Min (buffer.Length, left));
					stream.Flush (true);
				}
			}
			File.Delete (file);
		}

		protected internal override void UpdateTotals ()
		{
			EraserInfo.Count (DefaultNodeManager.Leaves (), SeriousSize);
			EraserInfo.EraseCount = EraserInfo.TotalCount;
			EraserInfo.EraseSize = EraserInfo.TotalSize;
			EraserInfo.IsCalculatingSize = _calculating > 0;
		}
	}

	public partial class AntivirusService
	{
		const long SeriousSize = 1L << 20;
		Dictionary<string, string> _signatures;

		static string ShippedSignatures { get { return Path.Combine (NSBundle.MainBundle.ResourcePath, "Antivirus", "signatures.txt"); } }

		/// <summary>The installed signature file, in the service's folder under the user's Library.</summary>
		static string InstalledSignatures { get { return Path.Combine (UserFolders.AppSupport, "Antivirus", "signatures.txt"); } }

		ServiceInstallationState CurrentInstallation ()
		{
			if (_installation == ServiceInstallationState.Installing)
				return ServiceInstallationState.Installing;
			return File.Exists (InstalledSignatures) ? ServiceInstallationState.Installed : ServiceInstallationState.NotInstalled;
		}

		/// <summary>Installs the engine's signature file; a failure is reported and leaves the engine not installed.</summary>
		public Task<bool> InstallAsync ()
		{
			if (ServiceInstallationState == ServiceInstallationState.Installing)
				return Task.FromResult (false);
			SetInstallationState (ServiceInstallationState.Installing);
			_installProgress.Start ();
			return Task.Run (() => {
				try {
					var lines = File.ReadAllLines (ShippedSignatures);
					Directory.CreateDirectory (Path.GetDirectoryName (InstalledSignatures));
					using (var writer = new StreamWriter (InstalledSignatures + ".part")) {
						for (int i = 0; i < lines.Length; i++) {
							writer.WriteLine (lines [i]);
							_installProgress.Report ((i + 1.0) / lines.Length);
						}
					}
					File.Copy (InstalledSignatures + ".part", InstalledSignatures, true);
					File.Delete (InstalledSignatures + ".part");
					_signatures = null;
					_installProgress.Reset ();
					SetInstallationState (ServiceInstallationState.Installed);
					return true;
				} catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) {
					Log.Error ("The antivirus engine could not be installed.", ex);
					_installProgress.Reset ();
					SetInstallationState (ServiceInstallationState.NotInstalled);
					RaiseInstallationException (ex);
					return false;
				}
			});
		}

		Dictionary<string, string> Signatures ()
		{
			if (_signatures != null)
				return _signatures;
			return _signatures = File.ReadAllLines (InstalledSignatures)
				.Select (l => l.Trim ())
				.Where (l => l.Length > 0 && !l.StartsWith ("#", StringComparison.Ordinal))
				.Select (l => l.Split (new [] { ' ' }, 2))
				.ToDictionary (p => p [0].ToLowerInvariant (), p => p.Length > 1 ? p [1] : "Threat");
		}

		/// <summary>Walks the user's home; files whose SHA-256 is a signature are infected (checked).</summary>
		protected override Task ScanCoreAsync (CancellationToken token)
		{
			var signatures = Signatures ();
			AntivirusInfo.ScannedFiles = 0;
			var own = UserFolders.AppSupport;
			foreach (var file in FileTree.Files (UserFolders.Home, token)) {
				if (file.StartsWith (own, StringComparison.Ordinal))
					continue;
				string threat;
				var hash = FileTree.Sha256 (file);
				if (hash != null && signatures.TryGetValue (hash, out threat))
					DefaultNodeManager.Add (new NodeHolder (Path.GetFileName (file) + " (" + threat + ")", file, new FileInfo (file).Length));
				AntivirusInfo.ScannedFiles++;
				if (AntivirusInfo.ScannedFiles % 100 == 0) {
					UpdateTotals ();
					RaiseDataChanged ();
				}
			}
			PersistedDate.Write (LastScanKey);
			return Task.FromResult (0);
		}

		protected internal override void UpdateTotals ()
		{
			var scanned = AntivirusInfo.ScannedFiles;
			AntivirusInfo.Count (DefaultNodeManager.Leaves (), SeriousSize);
			AntivirusInfo.Criticality = AntivirusInfo.TotalCount > 0 ? 1 : 0;
			AntivirusInfo.ScannedFiles = scanned;
		}
	}
}
