// The Trash tool of the engine library's replacement: the user's trash and each volume's .Trashes/<uid>.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Util;
using Util.IO;

namespace McModel.LiteModel
{
	public partial class TrashCleanupService
	{
		/// <summary>A trash this large is serious.</summary>
		const long SeriousSize = 1L << 30;
		int _trashCount;

		/// <summary>~/.Trash, and .Trashes/&lt;uid&gt; on every mounted volume that has one.</summary>
		static IEnumerable<string> TrashLocations ()
		{
			yield return Path.Combine (UserFolders.Home, ".Trash");
			var uid = Native.CurrentUserInfo.UserId;
			var roots = DriveInfo.GetDrives ().Select (d => d.RootDirectory.FullName).ToList ();
			if (Directory.Exists ("/Volumes"))
				roots.AddRange (FileTree.Entries ("/Volumes"));
			foreach (var root in roots.Distinct ())
				yield return Path.Combine (root, ".Trashes", uid);
		}

		protected override Task ScanCoreAsync (CancellationToken token)
		{
			var found = TrashLocations ().Where (Directory.Exists).ToList ();
			_trashCount = found.Count;
			foreach (var trash in found) {
				foreach (var entry in FileTree.Entries (trash)) {
					token.ThrowIfCancellationRequested ();
					DefaultNodeManager.Add (new NodeHolder (Path.GetFileName (entry), entry, FileTree.SizeOf (entry)));
				}
				UpdateTotals ();
				RaiseDataChanged ();
			}
			return Task.FromResult (0);
		}

		protected internal override void UpdateTotals ()
		{
			TrashInfo.Count (DefaultNodeManager.Leaves (), SeriousSize);
			TrashInfo.TrashCount = _trashCount;
		}
	}
}
