// Working replacement of the utility library's Util.Cyan: the framework application object, product info and
// the small OS services it offers (OS version, inter-process files).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using MonoMac.Foundation;
using Util.Diagnostics;
using Util.IO;
using Util.Resources;

namespace Util.Cyan
{
	public enum ProductType
	{
		MacCleaner2
	}

	public enum SupportWizardLaunchReason
	{
		HelpLink,
		Feedback
	}

	public class CyanProductInfo
	{
		CyanProductInfo (ProductType type)
		{
			Type = type;
			var name = NSBundle.MainBundle.InfoDictionary.ObjectForKey (new NSString ("CFBundleName")) as NSString;
			AppInfo = new ApplicationInfo ((string)name ?? type.ToString ());
		}

		public static CyanProductInfo Create (ProductType type)
		{
			return new CyanProductInfo (type);
		}

		public ProductType Type { get; private set; }

		public ApplicationInfo AppInfo { get; private set; }

		/// <summary>The A/B test settings; AppConfigNumber comes from the settings file.</summary>
		public static ABSettingsInfo ABSettings { get { return new ABSettingsInfo (ExternalSettings.Get ("AppConfigNumber")); } }

		public sealed class ApplicationInfo
		{
			internal ApplicationInfo (string name)
			{
				Name = name;
			}

			public string Name { get; private set; }
		}

		public sealed class ABSettingsInfo
		{
			internal ABSettingsInfo (string appConfigNumber)
			{
				AppConfigNumberStr = appConfigNumber;
			}

			public string AppConfigNumberStr { get; private set; }
		}
	}

	/// <summary>
	/// The framework's application object: one a process. Creating it applies the settings file to the
	/// [ExternalField]/[ExternalAppOption] fields.
	/// </summary>
	public class CyanApplication
	{
		protected CyanApplication ()
		{
			SharedApplication = this;
			MainThreadContext = SynchronizationContext.Current;
			ExternalSettings.ApplyToFields ();
		}

		public static CyanApplication SharedApplication { get; private set; }

		/// <summary>The main thread's context, as it was when the app object was made.</summary>
		public SynchronizationContext MainThreadContext { get; private set; }

		public bool ShouldEnableWebKitDeveloperExtras { get { return false; } }

		/// <summary>Fills the [ResourceGroup] texts, with the placeholders replaced by the translations.</summary>
		public void InitResources (string internalProductName, CultureInfo culture, string skinName, IDictionary<string, string> translations)
		{
			ResourceLoader.Load (translations);
		}

		/// <summary>The page's resource files of that name: for the product, its skin and the culture, those that exist.</summary>
		public string [] GetResourcePaths (string resourceFileName, string internalProductName, CultureInfo culture, string skinName)
		{
			var root = Path.Combine (NSBundle.MainBundle.ResourcePath, internalProductName);
			return new [] { root, Path.Combine (root, skinName ?? ""), Path.Combine (root, culture.Name) }
				.Distinct ()
				.Select (folder => Path.Combine (folder, resourceFileName ?? ""))
				.Where (File.Exists)
				.ToArray ();
		}

		public IEnumerable<string> GetResourceContents (string resourceFileName, string internalProductName, CultureInfo culture, string skinName)
		{
			return GetResourcePaths (resourceFileName, internalProductName, culture, skinName).Select (File.ReadAllText);
		}

		/// <summary>This machine's OS version.</summary>
		public static bool TryGet_MacOs_Version (out string version)
		{
			version = Environment.OSVersion.Version.ToString ();
			return true;
		}

		/// <summary>
		/// Writes a file that other processes (the tray agent) read; the folder defaults to the app's own.
		/// The data goes to a temporary file that then takes the file's place, so a reader never sees it
		/// half written.
		/// </summary>
		public static void Save_InterProcess_File (string name, string folder, byte [] data)
		{
			try {
				var path = folder == null ? UserFolders.AppFile (name) : Path.Combine (folder, name);
				var written = path + ".new";
				File.WriteAllBytes (written, data);
				if (File.Exists (path))
					File.Replace (written, path, null);
				else
					File.Move (written, path);
			} catch (IOException ex) {
				Log.Warn ("The inter-process file can't be written: " + name, ex);
			}
		}
	}
}
