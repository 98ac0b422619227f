// File-system helpers of the engine library's replacement: sizes, walks and deletes that skip what can't be
// read and never follow symbolic links.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Util.IO;

namespace McModel.LiteModel
{
	static class FileTree
	{
		public static bool IsLink (string path)
		{
			try {
				return (File.GetAttributes (path) & FileAttributes.ReparsePoint) != 0;
			} catch (IOException) {
				return false;
			} catch (UnauthorizedAccessException) {
				return false;
			}
		}

		/// <summary>The size of a file, or of all files under a folder.</summary>
		public static long SizeOf (string path)
		{
			if (File.Exists (path))
				return new FileInfo (path).Length;
			if (!Directory.Exists (path) || IsLink (path))
				return 0;
			return Files (path, CancellationToken.None).Sum (f => {
				try {
					return new FileInfo (f).Length;
				} catch (IOException) {
					return 0L;
				}
			});
		}

		/// <summary>Every file under the folder, depth first; unreadable folders and links are skipped.</summary>
		public static IEnumerable<string> Files (string folder, CancellationToken token)
		{
			var pending = new Stack<string> ();
			pending.Push (folder);
			while (pending.Count > 0) {
				token.ThrowIfCancellationRequested ();
				var dir = pending.Pop ();
				string [] files, dirs;
				try {
					files = Directory.GetFiles (dir);
					dirs = Directory.GetDirectories (dir);
				} catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) {
					continue;
				}
				foreach (var f in files.OrderBy (f => f, StringComparer.Ordinal))
					if (!IsLink (f))
						yield return f;
				foreach (var d in dirs.OrderByDescending (d => d, StringComparer.Ordinal))
					if (!IsLink (d))
						pending.Push (d);
			}
		}

		/// <summary>The entries right inside a folder, or none when it can't be read.</summary>
		public static string [] Entries (string folder)
		{
			try {
				return Directory.Exists (folder) ? Directory.GetFileSystemEntries (folder).OrderBy (e => e, StringComparer.Ordinal).ToArray () : new string [0];
			} catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) {
				return new string [0];
			}
		}

		/// <summary>
		/// The SHA-256 of the file's contents as lowercase hex, or null when it can't be read. Reading it to hash
		/// it is not the user opening it: the file's last access time stays as it was.
		/// </summary>
		public static string Sha256 (string file)
		{
			try {
				var accessed = File.GetLastAccessTimeUtc (file);
				string hash;
				using (var sha = System.Security.Cryptography.SHA256.Create ())
				using (var stream = File.OpenRead (file))
					hash = string.Concat (sha.ComputeHash (stream).Select (b => b.ToString ("x2")));
				File.SetLastAccessTimeUtc (file, accessed);
				return hash;
			} catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) {
				return null;
			}
		}

		/// <summary>Deletes a file, a link or a folder with its contents.</summary>
		public static void Delete (string path)
		{
			if (Directory.Exists (path) && !IsLink (path))
				Directory.Delete (path, true);
			else
				File.Delete (path);
		}

		/// <summary>Deletes each node's file and removes the node; a file that can't be deleted keeps its node (logged).</summary>
		public static void DeleteAll (NodeManager manager, IEnumerable<NodeHolder> nodes)
		{
			foreach (var node in nodes.ToList ())
				if (TryDelete (node))
					manager.Remove (node);
		}

		/// <summary>Deletes the node's file; a failure is logged, and false tells the caller to keep the node.</summary>
		public static bool TryDelete (NodeHolder node)
		{
			try {
				Delete (node.Info.FullPath);
				return true;
			} catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) {
				Log.Warn ("Can't delete " + node.Info.FullPath, ex);
				return false;
			}
		}
	}
}
