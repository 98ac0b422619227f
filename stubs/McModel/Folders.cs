// The Duplicate Finder and Large & Old tools of the engine library's replacement: they work on the folders the
// user chose.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Util.IO;

namespace McModel.LiteModel
{
	public partial class DuplicateManager
	{
		/// <summary>The copies that a clean may delete: every file of a group but its first (the original).</summary>
		internal IEnumerable<NodeHolder> Copies ()
		{
			return Roots.OfType<DuplicateGroupInfo> ().SelectMany (g => g.Children.Skip (1));
		}

		/// <summary>Checks every copy but the original of each group, or unchecks all when that is how they stand.</summary>
		Task<bool> ToggleAllCopiesAsync ()
		{
			var copies = Copies ().ToList ();
			var originals = Roots.OfType<DuplicateGroupInfo> ().Select (g => g.Children [0]).ToList ();
			var keepingOriginals = copies.All (c => c.IsChecked) && originals.All (o => !o.IsChecked);
			if (keepingOriginals) {
				SetChecked (copies, false, null);
			} else {
				SetChecked (originals, false, null);
				SetChecked (copies, true, null);
			}
			return Task.FromResult (true);
		}
	}

	public partial class DuplicateFinderService
	{
		const long SeriousSize = 1L << 30;

		/// <summary>Groups the files of the chosen folders by size, then by the hash of their contents.</summary>
		protected override Task ScanCoreAsync (CancellationToken token)
		{
			var files = _paths.ToArray ().SelectMany (p => FileTree.Files (p, token)).Distinct ().ToList ();
			var bySize = files.Select (f => new { Path = f, Size = new FileInfo (f).Length })
				.Where (f => f.Size > 0)
				.GroupBy (f => f.Size)
				.Where (g => g.Count () > 1);
			foreach (var sameSize in bySize) {
				foreach (var sameHash in sameSize.GroupBy (f => FileTree.Sha256 (f.Path)).Where (g => g.Key != null && g.Count () > 1)) {
					var copies = sameHash.Select (f => f.Path).OrderBy (p => p, StringComparer.Ordinal).ToList ();
					var group = new DuplicateGroupInfo (Path.GetFileName (copies [0]), copies [0], sameSize.Key * copies.Count);
					foreach (var copy in copies)
						group.AddChild (new NodeHolder (Path.GetFileName (copy), copy, sameSize.Key));
					group.Children [0].Info.CheckState = CheckState.Unchecked;
					group.Info.CheckState = CheckState.Indeterminate;
					DefaultNodeManager.Add (group);
				}
			}
			return Task.FromResult (0);
		}

		/// <summary>Deletes the checked files; a group left with one file is no longer a duplicate.</summary>
		protected override Task CleanCoreAsync (CancellationToken token)
		{
			base.CleanCoreAsync (token);
			foreach (var group in DefaultNodeManager.Roots.Where (g => g.Children.Count < 2).ToList ())
				DefaultNodeManager.Remove (group);
			return Task.FromResult (0);
		}

		protected internal override void UpdateTotals ()
		{
			var groups = DefaultNodeManager.Roots.ToList ();
			_model.DuplicatesCount = groups.Sum (g => g.Children.Count - 1);
			_model.DuplicateSize = groups.Sum (g => g.Children.Skip (1).Sum (c => c.Info.Size));
			_model.CheckedSize = DefaultNodeManager.CheckedLeaves ().Sum (n => n.Info.Size);
			_model.Criticality = PluginModel.CriticalityOf (_model.DuplicateSize, SeriousSize);
		}
	}

	public partial class LargeFileCleanerService
	{
		/// <summary>A file is large from 50 MB on.</summary>
		public const long LargeSize = 50L << 20;

		/// <summary>A file is old when it has not been opened for a year.</summary>
		public static readonly TimeSpan OldAge = TimeSpan.FromDays (365);

		const long SeriousSize = 1L << 30;

		/// <summary>Finds the large or long unused files of the chosen folders, with their last access.</summary>
		protected override Task ScanCoreAsync (CancellationToken token)
		{
			var limit = DateTime.Now - OldAge;
			foreach (var path in _paths.ToArray ().SelectMany (p => FileTree.Files (p, token)).Distinct ()) {
				var info = new FileInfo (path);
				var lastOpened = info.LastAccessTime;
				if (info.Length < LargeSize && lastOpened > limit)
					continue;
				var node = new NodeHolder (info.Name, path, info.Length);
				node.Info.LastOpenedDate = lastOpened;
				DefaultNodeManager.Add (node);
			}
			return Task.FromResult (0);
		}

		protected internal override void UpdateTotals ()
		{
			_model.Count (DefaultNodeManager.Leaves (), SeriousSize);
		}
	}
}
