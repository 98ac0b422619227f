// Find & Fix of the engine library's replacement (AutoCleanupService): the Cleaning category (caches, logs and
// the trash of the user's Library) and the Performance category (apps whose update feed offers a newer
// version); the fix deletes the checked cleaning items.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Util.Configuration;
using Util.IO;

namespace McModel.LiteModel
{
	public partial class AutoCleanupService
	{
		const long SeriousCleaningSize = 1L << 30;
		const int SeriousPerformanceCount = 5;
		const string TotalFixedKey = "AutoCleanup.TotalFixedCount";

		static IEnumerable<string> JunkFolders ()
		{
			return new [] {
				Path.Combine (UserFolders.Library, "Caches"),
				Path.Combine (UserFolders.Library, "Logs"),
				Path.Combine (UserFolders.Home, ".Trash"),
			};
		}

		protected override Task ScanCoreAsync (CancellationToken token)
		{
			lock (_issues)
				_issues.Clear ();
			_progress.Start ();
			var junk = JunkFolders ().SelectMany (FileTree.Entries).ToList ();
			var bundles = AppCatalog.Bundles ().ToList ();
			double total = Math.Max (1, junk.Count + bundles.Count), done = 0;
			foreach (var entry in junk) {
				token.ThrowIfCancellationRequested ();
				Visit (entry);
				DefaultNodeManager.Add (new NodeHolder (Path.GetFileName (entry), entry, FileTree.SizeOf (entry)));
				_progress.Report (++done / total);
				UpdateTotals ();
			}
			foreach (var bundle in bundles) {
				token.ThrowIfCancellationRequested ();
				Visit (bundle);
				var app = AppCatalog.Describe (bundle);
				AppCatalog.CheckFeed (app);
				if (app.IsOutOfDate)
					DefaultNodeManager.Add (app);
				_progress.Report (++done / total);
				UpdateTotals ();
			}
			_location = null;
			PersistedDate.Write (LastScanKey);
			return Task.FromResult (0);
		}

		/// <summary>Deletes the checked cleaning items and counts them as fixed, in this run and in all.</summary>
		protected override Task CleanCoreAsync (CancellationToken token)
		{
			_progress.Start ();
			var items = Manager.CleaningInfos ().Where (n => n.IsChecked).ToList ();
			int fixedNow = 0;
			foreach (var item in items) {
				token.ThrowIfCancellationRequested ();
				Visit (item.Info.FullPath);
				if (FileTree.TryDelete (item)) {
					DefaultNodeManager.Remove (item);
					fixedNow++;
				}
				_progress.Report ((double)fixedNow / items.Count);
			}
			_location = null;
			_model.CleaningFixedCount += fixedNow;
			_model.FixedCount += fixedNow;
			UserDefaultsPreferences.SaveKey (TotalFixedKey, (TotalFixed () + fixedNow).ToString (CultureInfo.InvariantCulture));
			PersistedDate.Write (LastCleanKey);
			return Task.FromResult (0);
		}

		static long TotalFixed ()
		{
			string text;
			long value;
			return UserDefaultsPreferences.TryReadString (TotalFixedKey, out text) && long.TryParse (text, out value) ? value : 0;
		}

		protected internal override void UpdateTotals ()
		{
			var cleaning = Manager.CleaningInfos ().ToList ();
			var performance = Manager.PerformanceInfos ().Count ();
			_model.CleaningCount = cleaning.Count;
			_model.CleaningSize = cleaning.Sum (n => n.Info.Size);
			_model.CleaningCriticality = PluginModel.CriticalityOf (_model.CleaningSize, SeriousCleaningSize);
			_model.PerformanceCount = performance;
			_model.PerformanceCriticality = Math.Min (1.0, (double)performance / SeriousPerformanceCount);
			_model.SecurityCount = 0;
			_model.SecurityCriticality = 0;
			_model.TotalCount = _model.CleaningCount + _model.PerformanceCount + _model.SecurityCount;
			_model.TotalSize = _model.CleaningSize;
			_model.CheckedCount = cleaning.Count (n => n.IsChecked);
			_model.CheckedSize = cleaning.Where (n => n.IsChecked).Sum (n => n.Info.Size);
			_model.TotalCriticality = Math.Max (_model.CleaningCriticality, Math.Max (_model.PerformanceCriticality, _model.SecurityCriticality));
			_model.Criticality = _model.TotalCriticality;
			_model.TotalFixedCount = TotalFixed ();
		}
	}
}
