// The Uninstaller and Extension Manager of the engine library's replacement: app bundles with their
// leftovers in the user's Library, and the browser extensions and plug-ins there.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Util.IO;

namespace McModel.LiteModel
{
	/// <summary>An installed app bundle; its leftovers go with it when it is uninstalled.</summary>
	class AppBundleNode : NodeHolder
	{
		public AppBundleNode (string name, string fullPath, long size) : base (name, fullPath, size)
		{
		}

		public string BundleId { get; set; }
		public string Version { get; set; }
	}

	/// <summary>A file an app left in the Library; Owner is null when the app is gone.</summary>
	class LeftoverNode : NodeHolder
	{
		public LeftoverNode (string name, string fullPath, long size) : base (name, fullPath, size)
		{
		}

		public AppBundleNode Owner { get; set; }
	}

	public partial class UninstallerAppManager
	{
		internal IEnumerable<NodeHolder> Apps () { return Roots.OfType<AppBundleNode> (); }
		internal IEnumerable<NodeHolder> LooseLeftovers () { return Roots.OfType<LeftoverNode> (); }

		/// <summary>An app's own leftovers follow its check, so by default they go with it.</summary>
		protected override IEnumerable<NodeHolder> Following (List<NodeHolder> nodes)
		{
			return nodes.Concat (LooseLeftovers ().Cast<LeftoverNode> ().Where (l => nodes.Contains (l.Owner)));
		}
	}

	public partial class UninstallerService
	{
		const long SeriousSize = 1L << 30;
		static readonly string [] s_leftoverFolders = {
			"Application Support", "Caches", "Preferences", "Containers", "Saved Application State", "LaunchAgents", "Logs"
		};
		/// <summary>A name in reverse-DNS form, as bundle ids are: com.vendor.App (with .plist, .savedState ...).</summary>
		static readonly Regex s_bundleIdLike = new Regex (@"^[A-Za-z0-9-]+\.[A-Za-z0-9-]+\.[A-Za-z0-9.-]+$");

		UninstallerAppManager Manager { get { return (UninstallerAppManager)DefaultNodeManager; } }

		/// <summary>
		/// Lists the apps (unchecked) and the Library items matched to an app by bundle id or name; items
		/// named like a bundle id that no installed app owns are leftovers of removed apps (checked).
		/// </summary>
		protected override Task ScanCoreAsync (CancellationToken token)
		{
			var apps = new List<AppBundleNode> ();
			foreach (var bundle in AppCatalog.Bundles ()) {
				token.ThrowIfCancellationRequested ();
				var info = AppCatalog.Describe (bundle);
				var app = new AppBundleNode (info.Info.Name, bundle, info.Info.Size) { BundleId = info.BundleId, Version = info.CurrentVersion };
				app.Info.CheckState = CheckState.Unchecked;
				apps.Add (app);
				DefaultNodeManager.Add (app);
			}
			string ownId = MonoMac.Foundation.NSBundle.MainBundle.InfoDictionary.ObjectForKey (new MonoMac.Foundation.NSString ("CFBundleIdentifier")) as MonoMac.Foundation.NSString;
			foreach (var folder in s_leftoverFolders.Select (f => Path.Combine (UserFolders.Library, f))) {
				foreach (var entry in FileTree.Entries (folder)) {
					token.ThrowIfCancellationRequested ();
					var name = Path.GetFileName (entry);
					var owner = apps.FirstOrDefault (a => Matches (name, a));
					if (owner == null && (!s_bundleIdLike.IsMatch (name) || (ownId != null && name.StartsWith (ownId, StringComparison.OrdinalIgnoreCase))))
						continue;
					var leftover = new LeftoverNode (name, entry, FileTree.SizeOf (entry)) { Owner = owner };
					if (owner != null)
						leftover.Info.CheckState = CheckState.Unchecked;
					DefaultNodeManager.Add (leftover);
				}
			}
			return Task.FromResult (0);
		}

		static bool Matches (string entryName, AppBundleNode app)
		{
			return (!string.IsNullOrEmpty (app.BundleId) && entryName.StartsWith (app.BundleId, StringComparison.OrdinalIgnoreCase))
				|| string.Equals (entryName, app.Info.Name, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Removes the checked apps with their checked leftovers, and the other checked leftovers.</summary>
		protected override Task CleanCoreAsync (CancellationToken token)
		{
			var leftovers = Manager.LooseLeftovers ().Cast<LeftoverNode> ().ToList ();
			foreach (AppBundleNode app in Manager.Apps ().Where (a => a.IsChecked).ToList ()) {
				token.ThrowIfCancellationRequested ();
				if (!FileTree.TryDelete (app))
					continue;
				DefaultNodeManager.Remove (app);
				FileTree.DeleteAll (DefaultNodeManager, leftovers.Where (l => l.Owner == app && l.IsChecked));
			}
			FileTree.DeleteAll (DefaultNodeManager, Manager.LooseLeftovers ().Where (l => l.IsChecked));
			return Task.FromResult (0);
		}

		protected internal override void UpdateTotals ()
		{
			var apps = Manager.Apps ().ToList ();
			var leftovers = Manager.LooseLeftovers ().ToList ();
			var info = AggregateInfo;
			info.AppCount = apps.Count;
			info.CheckedAppCount = apps.Count (a => a.IsChecked);
			info.TotalAppSize = apps.Sum (a => a.Info.Size);
			info.CheckedAppSize = apps.Where (a => a.IsChecked).Sum (a => a.Info.Size);
			info.TotalLeftoverCount = leftovers.Count;
			info.CheckedLeftoverCount = leftovers.Count (l => l.IsChecked);
			info.TotalLeftoverSize = leftovers.Sum (l => l.Info.Size);
			info.CheckedLeftoverSize = leftovers.Where (l => l.IsChecked).Sum (l => l.Info.Size);
			info.TotalCheckedCount = info.CheckedAppCount + info.CheckedLeftoverCount;
			info.TotalCheckedSize = info.CheckedAppSize + info.CheckedLeftoverSize;
			info.TotalLeftoverCriticality = PluginModel.CriticalityOf (info.TotalLeftoverSize, SeriousSize);
		}
	}

	public partial class ExtensionCleanupService
	{
		const long SeriousSize = 1L << 30;

		/// <summary>Each category with the folders that hold its items, under ~/Library.</summary>
		static IEnumerable<KeyValuePair<string, IEnumerable<string>>> Categories ()
		{
			var lib = UserFolders.Library;
			var support = Path.Combine (lib, "Application Support");
			yield return Category ("Safari Extensions", FileTree.Entries (Path.Combine (lib, "Safari", "Extensions")));
			yield return Category ("Chrome Extensions", FileTree.Entries (Path.Combine (support, "Google", "Chrome"))
				.SelectMany (profile => FileTree.Entries (Path.Combine (profile, "Extensions"))));
			yield return Category ("Firefox Extensions", FileTree.Entries (Path.Combine (support, "Firefox", "Profiles"))
				.SelectMany (profile => FileTree.Entries (Path.Combine (profile, "extensions"))));
			yield return Category ("Internet Plug-Ins", FileTree.Entries (Path.Combine (lib, "Internet Plug-Ins")));
			yield return Category ("Preference Panes", FileTree.Entries (Path.Combine (lib, "PreferencePanes")));
			yield return Category ("QuickLook Plug-Ins", FileTree.Entries (Path.Combine (lib, "QuickLook")));
			yield return Category ("Spotlight Plug-Ins", FileTree.Entries (Path.Combine (lib, "Spotlight")));
			yield return Category ("Launch Agents", FileTree.Entries (Path.Combine (lib, "LaunchAgents")));
		}

		static KeyValuePair<string, IEnumerable<string>> Category (string name, IEnumerable<string> items)
		{
			return new KeyValuePair<string, IEnumerable<string>> (name, items);
		}

		/// <summary>A category node for each category that has items; the items are unchecked.</summary>
		protected override Task ScanCoreAsync (CancellationToken token)
		{
			foreach (var category in Categories ()) {
				var items = category.Value.ToList ();
				if (items.Count == 0)
					continue;
				var node = new NodeHolder (category.Key, null, 0);
				foreach (var item in items) {
					token.ThrowIfCancellationRequested ();
					var child = new NodeHolder (DisplayName (item), item, FileTree.SizeOf (item));
					child.Info.CheckState = CheckState.Unchecked;
					node.AddChild (child);
				}
				node.Info.Size = node.Children.Sum (c => c.Info.Size);
				node.Info.CheckState = CheckState.Unchecked;
				DefaultNodeManager.Add (node);
			}
			return Task.FromResult (0);
		}

		/// <summary>The name the extension's manifest gives (Chrome: the newest version folder; Firefox: the .xpi), else its file name.</summary>
		static string DisplayName (string item)
		{
			try {
				string manifest = null;
				if (Directory.Exists (item)) {
					var file = new [] { Path.Combine (item, "manifest.json") }
						.Concat (FileTree.Entries (item).OrderByDescending (v => v, StringComparer.Ordinal).Select (v => Path.Combine (v, "manifest.json")))
						.FirstOrDefault (File.Exists);
					if (file != null)
						manifest = File.ReadAllText (file);
				} else if (item.EndsWith (".xpi", StringComparison.OrdinalIgnoreCase)) {
					using (var zip = ZipFile.OpenRead (item)) {
						var entry = zip.GetEntry ("manifest.json");
						if (entry != null)
							using (var reader = new StreamReader (entry.Open ()))
								manifest = reader.ReadToEnd ();
					}
				}
				var name = manifest == null ? null : Regex.Match (manifest, "\"name\"\\s*:\\s*\"([^\"]*)\"").Groups [1].Value;
				if (!string.IsNullOrEmpty (name))
					return name;
			} catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException) {
				Log.Debug ("No readable manifest in {0}", item);
			}
			return Path.GetFileName (item);
		}

		protected override Task CleanCoreAsync (CancellationToken token)
		{
			FileTree.DeleteAll (DefaultNodeManager, DefaultNodeManager.CheckedLeaves ().Where (n => n.Info.FullPath != null));
			return Task.FromResult (0);
		}

		protected internal override void UpdateTotals ()
		{
			ExtensionsInfo.Count (DefaultNodeManager.Leaves ().Where (n => n.Info.FullPath != null), SeriousSize);
		}
	}
}
