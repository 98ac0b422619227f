// Working replacement of the maker's utility library, namespace Util: argument checks, empty arrays,
// event helpers, size formatting and the string helpers the program calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Util
{
	public static class Check
	{
		public static void ArgumentNotNull (object value, string paramName)
		{
			if (value == null)
				throw new ArgumentNullException (paramName);
		}

		public static void Argument<T> (T value, string paramName, Func<T, bool> predicate)
		{
			if (!predicate (value))
				throw new ArgumentException ("The value " + value + " is not valid here.", paramName);
		}

		public static void ArgumentNotWhiteSpace (string value, string paramName)
		{
			ArgumentNotNull (value, paramName);
			if (value.Trim ().Length == 0)
				throw new ArgumentException ("The value is empty or white space.", paramName);
		}

		public static void ArgumentNotEmpty (string value, string paramName)
		{
			ArgumentNotNull (value, paramName);
			if (value.Length == 0)
				throw new ArgumentException ("The value is empty.", paramName);
		}

		public static void OperationValid (bool condition, string message)
		{
			if (!condition)
				throw new InvalidOperationException (message);
		}

		public static void This (object @this)
		{
			if (@this == null)
				throw new ArgumentNullException ("this");
		}
	}

	public static class Ensure
	{
		public static T ArgumentNotNull<T> (T value, string paramName) where T : class
		{
			Check.ArgumentNotNull (value, paramName);
			return value;
		}
	}

	public static class EmptyArray<T>
	{
		public static readonly T [] Value = new T [0];
	}

	public class EventArgs<T> : EventArgs
	{
		public EventArgs (T value)
		{
			Value = value;
		}

		public T Value { get; private set; }
	}

	public static class EventArgsExtensions
	{
		public static void Raise<TEventArgs> (this TEventArgs e, object sender, ref EventHandler<TEventArgs> handler) where TEventArgs : EventArgs
		{
			var h = handler;
			if (h != null)
				h (sender, e);
		}
	}

	public enum MeasurementSystem
	{
		Default,
		SI
	}

	public static class MeasurementUnitConverter
	{
		static readonly string [] s_units = { "bytes", "KB", "MB", "GB", "TB", "PB" };

		/// <summary>A byte count as text in the app's default system (1024-based), for example "12.3 MB".</summary>
		public static string ConvertSizeToString (long bytes)
		{
			return ConvertSizeToString (bytes, MeasurementSystem.Default);
		}

		/// <summary>A byte count as text; SI counts 1000 bytes to the kilobyte.</summary>
		public static string ConvertSizeToString (long bytes, MeasurementSystem system)
		{
			double step = system == MeasurementSystem.SI ? 1000 : 1024;
			double value = bytes;
			int unit = 0;
			while (Math.Abs (value) >= step && unit < s_units.Length - 1) {
				value /= step;
				unit++;
			}
			if (unit == 0)
				return bytes.ToString (CultureInfo.InvariantCulture) + " " + s_units [0];
			return value.ToString ("0.#", CultureInfo.InvariantCulture) + " " + s_units [unit];
		}
	}

	public static class StringExtensions
	{
		static readonly Regex s_email = new Regex (@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
		static readonly Regex s_placeholder = new Regex (@"\{([^{}]+)\}");

		public static bool IsEmailCorrect (this string email)
		{
			return !string.IsNullOrEmpty (email) && s_email.IsMatch (email.Trim ());
		}

		/// <summary>The names inside {...}: "Welcome to {ProductName}" gives ["ProductName"].</summary>
		public static string [] GetPlaceholders (this string text)
		{
			if (string.IsNullOrEmpty (text))
				return new string [0];
			return s_placeholder.Matches (text).Cast<Match> ().Select (m => m.Groups [1].Value).Distinct ().ToArray ();
		}

		public static string FormatInvariant (this string format, params object [] args)
		{
			return string.Format (CultureInfo.InvariantCulture, format, args);
		}

		public static bool IsNearlyEqual (this double a, double b)
		{
			return Math.Abs (a - b) < 1e-9;
		}
	}

	/// <summary>This machine's serial number (its machine id).</summary>
	public static class IOKit
	{
		public static string SerialNumber {
			get {
				foreach (var path in new [] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
					if (File.Exists (path))
						return File.ReadAllText (path).Trim ();
				return Environment.MachineName;
			}
		}
	}

	public static class Native
	{
		public static UserInfo CurrentUserInfo { get { return new UserInfo (); } }

		public sealed class UserInfo
		{
			/// <summary>The user id of the process (uid).</summary>
			public string UserId {
				get {
					const string status = "/proc/self/status";
					if (File.Exists (status)) {
						var line = File.ReadAllLines (status).FirstOrDefault (l => l.StartsWith ("Uid:", StringComparison.Ordinal));
						if (line != null)
							return line.Split (new [] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries) [1];
					}
					return Environment.UserName;
				}
			}
		}
	}
}

namespace Util
{
	/// <summary>The app's configuration styles.</summary>
	public class util_AppConfig
	{
		public enum enFunnelStyle
		{
			HealthSmile,
			HealthBar,
			HealthBarThin,
			HealthBarThinIssue,
			ChatBox,
			TPA
		}
	}
}
