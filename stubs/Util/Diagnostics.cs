// Working replacement of the utility library's Util.Diagnostics and Util.Configuration: the bundle's settings
// file (Contents/Resources/Settings.xml) overrides [ExternalField] and [ExternalAppOption] static fields by
// name, and user defaults persist per user in ~/Library/Preferences.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using MonoMac.Foundation;
using Util.IO;

namespace Util.Diagnostics
{
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class ExternalFieldAttribute : Attribute
	{
		public ExternalFieldAttribute (string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public string Description { get; set; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class ExternalAppOptionAttribute : Attribute
	{
		public ExternalAppOptionAttribute (string optionName)
		{
			OptionName = optionName;
		}

		public string OptionName { get; private set; }
	}

	/// <summary>
	/// The settings file: &lt;settings&gt;&lt;setting name="..." value="..."/&gt;&lt;/settings&gt;. Each setting
	/// names an [ExternalField], an [ExternalAppOption] or a setting the app reads.
	/// </summary>
	public static class ExternalSettings
	{
		static string s_filePath;

		public static string FilePath {
			get { return s_filePath ?? Path.Combine (NSBundle.MainBundle.ResourcePath, "Settings.xml"); }
			set { s_filePath = value; }
		}

		static Tuple<string, DateTime, IDictionary<string, string>> s_read;

		/// <summary>The file's settings; the file is read again only when it is another one or has changed.</summary>
		public static IDictionary<string, string> ReadAll ()
		{
			var path = FilePath;
			var written = File.Exists (path) ? File.GetLastWriteTimeUtc (path) : DateTime.MinValue;
			var read = s_read;
			if (read != null && read.Item1 == path && read.Item2 == written)
				return read.Item3;
			var result = new Dictionary<string, string> ();
			if (written != DateTime.MinValue)
				foreach (var e in XDocument.Load (path).Root.Elements ("setting"))
					result [(string)e.Attribute ("name")] = (string)e.Attribute ("value");
			s_read = Tuple.Create (path, written, (IDictionary<string, string>)result);
			return result;
		}

		/// <summary>The setting's value, or null when the file has none.</summary>
		public static string Get (string name)
		{
			string value;
			return ReadAll ().TryGetValue (name, out value) ? value : null;
		}

		public static T Get<T> (string name, T defaultValue)
		{
			var text = Get (name);
			if (text == null)
				return defaultValue;
			try {
				return (T)ConvertTo (text, typeof (T));
			} catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is InvalidCastException || ex is OverflowException) {
				Log.Warn ("The setting {0} has an invalid value: {1}", name, text);
				return defaultValue;
			}
		}

		static object ConvertTo (string text, Type type)
		{
			return type.IsEnum ? Enum.Parse (type, text, true) : Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
		}

		/// <summary>Sets every marked static field of the loaded program assemblies that the file names.</summary>
		public static void ApplyToFields ()
		{
			var settings = ReadAll ();
			if (settings.Count == 0)
				return;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ().Where (a => !a.GlobalAssemblyCache)) {
				Type [] types;
				try {
					types = asm.GetTypes ();
				} catch (ReflectionTypeLoadException ex) {
					types = ex.Types.Where (t => t != null).ToArray ();
				}
				foreach (var field in types.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))) {
					var ef = field.GetCustomAttribute<ExternalFieldAttribute> ();
					var ao = field.GetCustomAttribute<ExternalAppOptionAttribute> ();
					var name = ef != null ? ef.Name : ao != null ? ao.OptionName : null;
					string text;
					if (name == null || !settings.TryGetValue (name, out text))
						continue;
					try {
						field.SetValue (null, ConvertTo (text, field.FieldType));
						Log.Info ("{0} = {1} from xml", name, text);
					} catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is InvalidCastException || ex is OverflowException) {
						Log.Warn ("The setting {0} has an invalid value: {1}", name, text);
					}
				}
			}
		}
	}
}

namespace Util.Configuration
{
	/// <summary>The user's defaults, kept in ~/Library/Preferences/&lt;bundle id&gt;.plist.</summary>
	public static class UserDefaultsPreferences
	{
		static readonly object s_lock = new object ();

		public static string FilePath {
			get {
				var id = NSBundle.MainBundle.InfoDictionary.ObjectForKey (new NSString ("CFBundleIdentifier")) as NSString;
				return Path.Combine (UserFolders.Library, "Preferences", ((string)id ?? "MacCleaner2") + ".plist");
			}
		}

		public static void SaveKey (string key, string value)
		{
			lock (s_lock) {
				var all = ReadAll ();
				all [key] = value ?? "";
				var dict = new XElement ("dict", all.SelectMany (kv => new [] { new XElement ("key", kv.Key), new XElement ("string", kv.Value) }));
				Directory.CreateDirectory (Path.GetDirectoryName (FilePath));
				new XDocument (new XElement ("plist", new XAttribute ("version", "1.0"), dict)).Save (FilePath);
			}
		}

		public static bool TryReadString (string key, out string value)
		{
			lock (s_lock)
				return ReadAll ().TryGetValue (key, out value);
		}

		static Dictionary<string, string> ReadAll ()
		{
			var dict = NSDictionary.FromFile (FilePath);
			return dict == null ? new Dictionary<string, string> () : dict.Keys.ToDictionary (k => k.ToString (), k => dict.ObjectForKey (k).ToString ());
		}
	}
}
