// Working replacement of the utility library's Util.IO: the log, streams, file hashes, bash and file icons.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using MonoMac.Foundation;

namespace Util.IO
{
	/// <summary>The user's folders, under HOME.</summary>
	public static class UserFolders
	{
		public static string Home {
			get { return Environment.GetEnvironmentVariable ("HOME") ?? Environment.GetFolderPath (Environment.SpecialFolder.UserProfile); }
		}

		public static string Library { get { return Path.Combine (Home, "Library"); } }

		/// <summary>~/Library/Application Support/&lt;app name&gt;: the app's own data (log, statistics, state).</summary>
		public static string AppSupport {
			get {
				var name = NSBundle.MainBundle.InfoDictionary.ObjectForKey (new NSString ("CFBundleName")) as NSString;
				return Path.Combine (Library, "Application Support", (string)name ?? "MacCleaner2");
			}
		}

		public static string AppFile (string name)
		{
			var folder = AppSupport;
			Directory.CreateDirectory (folder);
			return Path.Combine (folder, name);
		}
	}

	/// <summary>Leveled log lines, appended to the app's log file; Info and above also go to standard error.</summary>
	public static class Log
	{
		static readonly object s_lock = new object ();

		public static string FilePath { get { return UserFolders.AppFile ("MacCleaner2.log"); } }

		public static void Trace (string message) { Write ("TRACE", message, null, null); }
		public static void Debug (string format, params object [] args) { Write ("DEBUG", format, args, null); }
		public static void Info (string format, params object [] args) { Write ("INFO", format, args, null); }
		public static void Info (object message) { Write ("INFO", message == null ? "" : message.ToString (), null, null); }
		public static void Warn (string format, params object [] args) { Write ("WARN", format, args, null); }
		public static void Warn (string message, Exception ex) { Write ("WARN", message, null, ex); }
		public static void Error (string format, params object [] args) { Write ("ERROR", format, args, null); }
		public static void Error (Exception ex) { Write ("ERROR", ex == null ? "" : ex.Message, null, ex); }
		public static void Error (string message, Exception ex) { Write ("ERROR", message, null, ex); }

		static void Write (string level, string format, object [] args, Exception ex)
		{
			var text = args == null || args.Length == 0 ? format : string.Format (format, args);
			var line = string.Format ("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, level, text, ex == null ? "" : Environment.NewLine + ex);
			lock (s_lock) {
				try {
					File.AppendAllText (FilePath, line + Environment.NewLine);
				} catch (IOException) {
				} catch (UnauthorizedAccessException) {
				}
				if (level != "TRACE" && level != "DEBUG")
					Console.Error.WriteLine (line);
			}
		}
	}

	public static class IOFactory
	{
		public static Stream CreateMemoryStream ()
		{
			return new MemoryStream ();
		}

		public static TextReader CreateStreamReader (Stream stream)
		{
			return new StreamReader (stream, Encoding.UTF8);
		}
	}

	public class FileObjectInfo
	{
		public FileObjectInfo (string path)
		{
			Path = path;
		}

		public string Path { get; private set; }

		/// <summary>The MD5 of the file's contents, as lowercase hex.</summary>
		public string GetHashString ()
		{
			using (var md5 = MD5.Create ())
			using (var stream = File.OpenRead (Path))
				return string.Concat (md5.ComputeHash (stream).Select (b => b.ToString ("x2")));
		}
	}

	public static class Bash
	{
		[DllImport ("libc")]
		static extern int kill (int pid, int signal);

		/// <summary>
		/// Runs the script with /bin/bash in a process group of its own; returns its exit code with its
		/// standard output, or -1 with no output when cancelled, which kills the whole group. The stand-in
		/// tools beside the program (Tools/) come last on its PATH.
		/// </summary>
		public static int ExecuteScriptAndReadOutput (string script, out string output, CancellationToken token)
		{
			var info = new ProcessStartInfo ("setsid", "/bin/bash") {
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			info.EnvironmentVariables ["PATH"] = Environment.GetEnvironmentVariable ("PATH") + ":" + System.IO.Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Tools");
			using (var process = Process.Start (info)) {
				process.StandardInput.Write (script);
				process.StandardInput.Close ();
				var stdout = process.StandardOutput.ReadToEndAsync ();
				process.StandardError.ReadToEndAsync ();
				using (token.Register (() => kill (-process.Id, 9))) {
					process.WaitForExit ();
				}
				output = token.IsCancellationRequested ? "" : stdout.Result;
				return token.IsCancellationRequested ? -1 : process.ExitCode;
			}
		}
	}

	public enum IconProviderType
	{
		Default
	}

	public class IconExtractor
	{
		public IconExtractor (string defaultImageFormat, bool useCache)
		{
			DefaultImageFormat = defaultImageFormat;
		}

		public string DefaultImageFormat { get; private set; }
	}

	public class IconProvider
	{
		readonly IconExtractor _extractor;

		IconProvider (IconExtractor extractor)
		{
			_extractor = extractor;
		}

		public static IconProvider Create (IconProviderType type, IconExtractor extractor)
		{
			return new IconProvider (extractor);
		}

		public FileIcon GetIcon (string filePath)
		{
			if (!File.Exists (filePath) && !Directory.Exists (filePath))
				throw new FileNotFoundException ("No such file", filePath);
			return new FileIcon (filePath);
		}
	}

	/// <summary>A file's icon. Files here carry none, so it is a blank placeholder image.</summary>
	public class FileIcon
	{
		internal FileIcon (string path)
		{
			Path = path;
		}

		public string Path { get; private set; }

		public NSData GetNSData (Size size, string imageFormat)
		{
			return NSData.FromArray (Png.Blank (size.Width, size.Height));
		}
	}

	/// <summary>Writes a white RGB image as PNG.</summary>
	public static class Png
	{
		public static byte [] Blank (int width, int height)
		{
			width = Math.Max (1, width);
			height = Math.Max (1, height);
			var raw = new byte [(width * 3 + 1) * height];
			for (int i = 0; i < raw.Length; i++)
				raw [i] = (byte)(i % (width * 3 + 1) == 0 ? 0 : 255);
			var png = new MemoryStream ();
			png.Write (new byte [] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte [13];
			PutInt (header, 0, width);
			PutInt (header, 4, height);
			header [8] = 8; // bit depth
			header [9] = 2; // RGB
			Chunk (png, "IHDR", header);
			Chunk (png, "IDAT", Zlib (raw));
			Chunk (png, "IEND", new byte [0]);
			return png.ToArray ();
		}

		static byte [] Zlib (byte [] data)
		{
			var ms = new MemoryStream ();
			ms.WriteByte (0x78);
			ms.WriteByte (0x9c);
			using (var deflate = new DeflateStream (ms, CompressionLevel.Optimal, true))
				deflate.Write (data, 0, data.Length);
			uint a = 1, b = 0;
			foreach (var x in data) {
				a = (a + x) % 65521;
				b = (b + a) % 65521;
			}
			var adler = new byte [4];
			PutInt (adler, 0, (int)((b << 16) | a));
			ms.Write (adler, 0, 4);
			return ms.ToArray ();
		}

		static void Chunk (Stream s, string type, byte [] data)
		{
			var len = new byte [4];
			PutInt (len, 0, data.Length);
			s.Write (len, 0, 4);
			var body = Encoding.ASCII.GetBytes (type).Concat (data).ToArray ();
			s.Write (body, 0, body.Length);
			var crc = new byte [4];
			PutInt (crc, 0, (int)Crc32 (body));
			s.Write (crc, 0, 4);
		}

		static uint Crc32 (byte [] data)
		{
			uint crc = 0xffffffff;
			foreach (var x in data) {
				crc ^= x;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xedb88320 : crc >> 1;
			}
			return ~crc;
		}

		static void PutInt (byte [] buf, int at, int value)
		{
			buf [at] = (byte)(value >> 24);
			buf [at + 1] = (byte)(value >> 16);
			buf [at + 2] = (byte)(value >> 8);
			buf [at + 3] = (byte)value;
		}
	}
}
