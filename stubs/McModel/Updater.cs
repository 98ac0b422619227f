// The App Updater of the engine library's replacement: installed apps (/Applications, ~/Applications) with
// the versions of their Info.plist, compared with the update feed each names (SUFeedURL: a file URL or a
// loopback URL, in the appcast form <rss><channel><item><enclosure url= sparkle:shortVersionString=
// length=/>); an update replaces the bundle with the one in the feed's zip archive.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using MonoMac.Foundation;
using Util.IO;

namespace McModel.LiteModel
{
	/// <summary>The installed apps and their update feeds.</summary>
	static class AppCatalog
	{
		static readonly XNamespace s_sparkle = "http://www.andymatuschak.org/xml-namespaces/sparkle";

		public static IEnumerable<string> AppFolders ()
		{
			return new [] { "/Applications", Path.Combine (UserFolders.Home, "Applications") };
		}

		/// <summary>Every app bundle in the app folders.</summary>
		public static IEnumerable<string> Bundles ()
		{
			return AppFolders ().SelectMany (FileTree.Entries).Where (p => p.EndsWith (".app", StringComparison.OrdinalIgnoreCase) && Directory.Exists (p));
		}

		public static AppUpdateInfo Describe (string bundle)
		{
			var info = NSDictionary.FromFile (Path.Combine (bundle, "Contents", "Info.plist"));
			if (info == null) {
				Log.Debug ("No readable Info.plist in {0}", bundle);
				info = new NSDictionary ();
			}
			Func<string, string> text = key => info.ObjectForKey (new NSString (key)) as NSString;
			var name = text ("CFBundleName");
			var version = text ("CFBundleShortVersionString") ?? text ("CFBundleVersion");
			var id = text ("CFBundleIdentifier");
			var feed = text ("SUFeedURL");
			return new AppUpdateInfo (name ?? Path.GetFileNameWithoutExtension (bundle), bundle, FileTree.SizeOf (bundle)) {
				BundleId = id,
				CurrentVersion = version ?? "0",
				AvailableVersion = version ?? "0",
				FeedUrl = feed,
				LastUpdateTime = Directory.GetLastWriteTime (bundle),
			};
		}

		/// <summary>
		/// Reads the app's feed: when its newest version is above the installed one, the app is out of
		/// date. An app without a feed, or whose feed can't be read (logged), is up to date.
		/// </summary>
		public static void CheckFeed (AppUpdateInfo app)
		{
			app.IsOutOfDate = false;
			if (string.IsNullOrEmpty (app.FeedUrl))
				return;
			XDocument feed;
			try {
				feed = XDocument.Parse (System.Text.Encoding.UTF8.GetString (Fetch (app.FeedUrl)));
			} catch (Exception ex) when (ex is IOException || ex is WebException || ex is System.Xml.XmlException || ex is UriFormatException) {
				Log.Warn ("The update feed of " + app.Info.FullPath + " can't be read.", ex);
				return;
			}
			var newest = feed.Descendants ("enclosure")
				.Select (e => new {
					Version = (string)e.Attribute (s_sparkle + "shortVersionString") ?? (string)e.Attribute (s_sparkle + "version"),
					Url = (string)e.Attribute ("url"),
					Length = (long?)e.Attribute ("length") ?? 0,
				})
				.Where (e => e.Version != null && e.Url != null)
				.OrderByDescending (e => e.Version, VersionComparer.Instance)
				.FirstOrDefault ();
			if (newest == null || VersionComparer.Instance.Compare (newest.Version, app.CurrentVersion) <= 0)
				return;
			app.AvailableVersion = newest.Version;
			app.DownloadUrl = newest.Url;
			app.UpdateSize = newest.Length;
			app.IsOutOfDate = true;
		}

		/// <summary>The bytes at a file URL or an http(s) URL.</summary>
		public static byte [] Fetch (string url)
		{
			var uri = new Uri (url);
			if (uri.IsFile)
				return File.ReadAllBytes (uri.LocalPath);
			using (var client = new WebClient ())
				return client.DownloadData (uri);
		}

		/// <summary>Replaces the bundle with the .app found in the zip archive.</summary>
		public static void Install (AppUpdateInfo app)
		{
			var work = Path.Combine (Path.GetTempPath (), "update-" + Guid.NewGuid ().ToString ("N"));
			try {
				Directory.CreateDirectory (work);
				var archive = Path.Combine (work, "update.zip");
				File.WriteAllBytes (archive, Fetch (app.DownloadUrl));
				var extracted = Path.Combine (work, "contents");
				ZipFile.ExtractToDirectory (archive, extracted);
				var bundle = Directory.GetDirectories (extracted, "*.app", SearchOption.AllDirectories).FirstOrDefault ();
				if (bundle == null)
					throw new IOException ("The update archive holds no app: " + app.DownloadUrl);
				var target = app.Info.FullPath;
				Directory.Delete (target, true);
				Directory.Move (bundle, target);
			} finally {
				if (Directory.Exists (work))
					Directory.Delete (work, true);
			}
		}
	}

	/// <summary>Orders dotted versions by their numbers: 1.10 is above 1.9.</summary>
	sealed class VersionComparer : IComparer<string>
	{
		public static readonly VersionComparer Instance = new VersionComparer ();

		public int Compare (string a, string b)
		{
			var x = Parts (a);
			var y = Parts (b);
			for (int i = 0; i < Math.Max (x.Length, y.Length); i++) {
				var c = (i < x.Length ? x [i] : 0).CompareTo (i < y.Length ? y [i] : 0);
				if (c != 0)
					return c;
			}
			return 0;
		}

		static long [] Parts (string version)
		{
			return (version ?? "").Split ('.', '-', ' ').Select (p => {
				long n;
				return long.TryParse (new string (p.TakeWhile (char.IsDigit).ToArray ()), out n) ? n : 0;
			}).ToArray ();
		}
	}

	public partial class AppUpdateInfo
	{
		internal bool IsOutOfDate { get; set; }
	}

	public partial class ApplicationUpdaterAppManager
	{
		internal IEnumerable<AppUpdateInfo> OutOfDate () { return Roots.OfType<AppUpdateInfo> ().Where (a => a.IsOutOfDate); }
		internal IEnumerable<AppUpdateInfo> UpToDate () { return Roots.OfType<AppUpdateInfo> ().Where (a => !a.IsOutOfDate); }
	}

	public partial class ApplicationUpdaterService
	{
		/// <summary>This many out-of-date apps are serious.</summary>
		const int SeriousCount = 5;

		ApplicationUpdaterAppManager Manager { get { return (ApplicationUpdaterAppManager)DefaultNodeManager; } }

		/// <summary>Out-of-date apps are checked; up-to-date ones are listed unchecked.</summary>
		protected override Task ScanCoreAsync (CancellationToken token)
		{
			foreach (var bundle in AppCatalog.Bundles ()) {
				token.ThrowIfCancellationRequested ();
				var app = AppCatalog.Describe (bundle);
				AppCatalog.CheckFeed (app);
				if (!app.IsOutOfDate)
					app.Info.CheckState = CheckState.Unchecked;
				DefaultNodeManager.Add (app);
			}
			return Task.FromResult (0);
		}

		/// <summary>Updates the checked apps; an app whose update fails is left as it was, and logged.</summary>
		protected override Task CleanCoreAsync (CancellationToken token)
		{
			foreach (var app in Manager.OutOfDate ().Where (a => a.IsChecked).ToList ()) {
				token.ThrowIfCancellationRequested ();
				try {
					AppCatalog.Install (app);
					app.CurrentVersion = app.AvailableVersion;
					app.IsOutOfDate = false;
					app.UpdateSize = 0;
					app.Info.Size = FileTree.SizeOf (app.Info.FullPath);
					app.Info.CheckState = CheckState.Unchecked;
					app.LastUpdateTime = DateTime.Now;
				} catch (Exception ex) when (ex is IOException || ex is WebException || ex is InvalidDataException || ex is UnauthorizedAccessException) {
					Log.Warn ("The update of " + app.Info.FullPath + " failed.", ex);
				}
			}
			return Task.FromResult (0);
		}

		public override bool CanClean {
			get { return State != ServiceState.Updating && Manager.OutOfDate ().Any (a => a.IsChecked); }
		}

		protected internal override void UpdateTotals ()
		{
			var outOfDate = Manager.OutOfDate ().ToList ();
			UpdateInfo.OutOfDateAppCount = outOfDate.Count;
			UpdateInfo.UpToDateAppCount = Manager.UpToDate ().Count ();
			UpdateInfo.CheckedAppCount = outOfDate.Count (a => a.IsChecked);
			UpdateInfo.TotalUpdateSize = outOfDate.Sum (a => a.UpdateSize);
			UpdateInfo.Criticality = Math.Min (1.0, (double)outOfDate.Count / SeriousCount);
		}
	}
}
