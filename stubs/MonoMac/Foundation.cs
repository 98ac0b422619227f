// Stand-in for MonoMac.Foundation (Cocoa's Foundation bound for Mono): headless, no Objective-C runtime.
// Objects are plain .NET objects with a unique handle; the main run loop and its SynchronizationContext
// replace Cocoa's; the bundle is the folder of the exe (Contents/ beside it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using MonoMac.ObjCRuntime;

namespace MonoMac.Foundation
{
	public delegate void NSAction ();

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute () { }
		public RegisterAttribute (string name) { Name = name; }
		public string Name { get; set; }
	}

	[AttributeUsage (AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute () { }
		public ExportAttribute (string selector) { Selector = selector; }
		public string Selector { get; set; }
	}

	[AttributeUsage (AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class ConnectAttribute : Attribute
	{
		public ConnectAttribute () { }
		public ConnectAttribute (string name) { Name = name; }
		public string Name { get; set; }
	}

	public class NSObject : IDisposable
	{
		static long s_lastHandle;
		static readonly Dictionary<IntPtr, WeakReference> s_objects = new Dictionary<IntPtr, WeakReference> ();

		public NSObject () : this (IntPtr.Zero)
		{
		}

		public NSObject (IntPtr handle)
		{
			Handle = handle == IntPtr.Zero ? new IntPtr (Interlocked.Increment (ref s_lastHandle)) : handle;
			lock (s_objects)
				s_objects [Handle] = new WeakReference (this);
		}

		public NSObject (NSCoder coder) : this (IntPtr.Zero)
		{
		}

		public IntPtr Handle { get; private set; }

		public Class Class {
			get { return new Class (ClassNameOf (GetType ())); }
		}

		internal static string ClassNameOf (Type type)
		{
			var reg = type.GetCustomAttribute<RegisterAttribute> (false);
			return reg != null && !string.IsNullOrEmpty (reg.Name) ? reg.Name : type.Name;
		}

		/// <summary>The object that has this handle, or null.</summary>
		public static NSObject GetNSObject (IntPtr handle)
		{
			lock (s_objects) {
				WeakReference wr;
				return s_objects.TryGetValue (handle, out wr) ? wr.Target as NSObject : null;
			}
		}

		public virtual void AwakeFromNib ()
		{
		}

		/// <summary>
		/// There is no reference counting here: DangerousRetain returns the same object and
		/// DangerousRelease does nothing. MonoMac's versions send retain and release to the native
		/// object.
		/// </summary>
		public NSObject DangerousRetain ()
		{
			return this;
		}

		public void DangerousRelease ()
		{
		}

		public override string ToString ()
		{
			return "<" + Class.Name + ": 0x" + Handle.ToInt64 ().ToString ("x") + ">";
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			lock (s_objects)
				s_objects.Remove (Handle);
		}
	}

	public class NSCoder : NSObject
	{
	}

	public class NSString : NSObject
	{
		readonly string _value;

		public NSString (string str)
		{
			_value = str ?? string.Empty;
		}

		public static readonly NSString Empty = new NSString (string.Empty);

		public int Length { get { return _value.Length; } }

		public static explicit operator NSString (string str)
		{
			return str == null ? null : new NSString (str);
		}

		public static implicit operator string (NSString str)
		{
			return str == null ? null : str._value;
		}

		public static bool operator == (NSString a, NSString b)
		{
			if (ReferenceEquals (a, b))
				return true;
			if ((object)a == null || (object)b == null)
				return false;
			return string.Equals (a._value, b._value, StringComparison.Ordinal);
		}

		public static bool operator != (NSString a, NSString b)
		{
			return !(a == b);
		}

		public override bool Equals (object obj)
		{
			var other = obj as NSString;
			return (object)other != null && other._value == _value;
		}

		public override int GetHashCode ()
		{
			return _value.GetHashCode ();
		}

		public override string ToString ()
		{
			return _value;
		}
	}

	public class NSNumber : NSObject
	{
		/// <summary>
		/// Every value is kept as a double, so a long beyond 2^53 comes back rounded. For example,
		/// FromInt64(9007199254740993).Int64Value gives 9007199254740992, where Cocoa's NSNumber
		/// keeps 64-bit integers exact.
		/// </summary>
		readonly double _value;

		NSNumber (double value, bool isBoolean)
		{
			_value = value;
			IsBoolean = isBoolean;
		}

		/// <summary>True for a number made from a bool: the page sees true/false.</summary>
		public bool IsBoolean { get; private set; }

		public static NSNumber FromBoolean (bool value) { return new NSNumber (value ? 1 : 0, true); }
		public static NSNumber FromInt32 (int value) { return new NSNumber (value, false); }
		public static NSNumber FromInt64 (long value) { return new NSNumber (value, false); }
		public static NSNumber FromDouble (double value) { return new NSNumber (value, false); }

		public int Int32Value { get { return (int)_value; } }
		public long Int64Value { get { return (long)_value; } }
		public double DoubleValue { get { return _value; } }
		public bool BoolValue { get { return _value != 0 && !double.IsNaN (_value); } }

		public static implicit operator NSNumber (bool value) { return FromBoolean (value); }
		public static implicit operator NSNumber (int value) { return FromInt32 (value); }
		public static implicit operator NSNumber (long value) { return FromInt64 (value); }
		public static implicit operator NSNumber (double value) { return FromDouble (value); }
		public static explicit operator NSNumber (int? value) { return value.HasValue ? FromInt32 (value.Value) : null; }

		public override bool Equals (object obj)
		{
			var other = obj as NSNumber;
			return other != null && other._value.Equals (_value);
		}

		public override int GetHashCode ()
		{
			return _value.GetHashCode ();
		}

		public override string ToString ()
		{
			if (IsBoolean)
				return BoolValue ? "1" : "0";
			return _value.ToString (CultureInfo.InvariantCulture);
		}
	}

	public class NSNull : NSObject
	{
		NSNull () { }
		public static readonly NSNull Null = new NSNull ();
	}

	public class NSArray : NSObject
	{
		readonly NSObject [] _items;

		protected NSArray (IEnumerable<NSObject> items)
		{
			_items = items == null ? new NSObject [0] : items.ToArray ();
		}

		public static NSArray FromNSObjects (params NSObject [] items)
		{
			return new NSArray (items);
		}

		public static NSArray FromStrings (params string [] items)
		{
			return FromStrings ((IEnumerable<string>)items);
		}

		public static NSArray FromStrings (IEnumerable<string> items)
		{
			return new NSArray ((items ?? new string [0]).Select (s => (NSObject)(NSString)s));
		}

		public int Count { get { return _items.Length; } }

		public T GetItem<T> (int index) where T : NSObject
		{
			return _items [index] as T;
		}

		public NSObject this [int index] { get { return _items [index]; } }
	}

	public class NSDictionary : NSObject
	{
		internal readonly Dictionary<NSObject, NSObject> _dict = new Dictionary<NSObject, NSObject> ();

		public NSObject ObjectForKey (NSObject key)
		{
			NSObject value;
			return key != null && _dict.TryGetValue (key, out value) ? value : null;
		}

		public NSObject [] Keys { get { return _dict.Keys.ToArray (); } }

		/// <summary>The string values of a plist file's top dictionary; null when the file is missing or unreadable.</summary>
		public static NSDictionary FromFile (string path)
		{
			try {
				var dict = new NSMutableDictionary ();
				var top = XDocument.Load (path).Root.Element ("dict");
				var nodes = top == null ? new List<XElement> () : top.Elements ().ToList ();
				// Only a key element followed by a string element is read. Values of other plist
				// types such as integer, true, array or dict are skipped, unlike Cocoa's
				// dictionaryWithContentsOfFile:, which reads them all.
				for (int i = 0; i + 1 < nodes.Count; i++)
					if (nodes [i].Name == "key" && nodes [i + 1].Name == "string")
						dict.Add (new NSString (nodes [i].Value), new NSString (nodes [i + 1].Value));
				return dict;
			} catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException) {
				return null;
			}
		}
	}

	public class NSMutableDictionary : NSDictionary
	{
		public void Add (NSObject key, NSObject value)
		{
			_dict [key] = value;
		}
	}

	public class NSData : NSObject
	{
		readonly byte [] _bytes;

		public NSData () : this (new byte [0])
		{
		}

		NSData (byte [] bytes)
		{
			_bytes = bytes;
		}

		public static NSData FromArray (byte [] bytes)
		{
			return new NSData ((byte [])bytes.Clone ());
		}

		public int Length { get { return _bytes.Length; } }

		public byte [] ToArray ()
		{
			return (byte [])_bytes.Clone ();
		}
	}

	public class NSError : NSObject
	{
		public NSError (NSString domain, int code, string description)
		{
			Domain = domain;
			Code = code;
			LocalizedDescription = description;
		}

		public NSString Domain { get; private set; }
		public int Code { get; private set; }
		public string LocalizedDescription { get; private set; }

		public override string ToString ()
		{
			return LocalizedDescription;
		}
	}

	public class NSUrl : NSObject
	{
		readonly Uri _uri;
		readonly string _text;

		public NSUrl (string urlString)
		{
			_text = urlString;
			// Only absolute URIs are parsed. A relative or malformed string leaves _uri null, so
			// Scheme, Host, Query and Path are null and IsFileUrl is false. Cocoa's URLWithString:
			// keeps a relative string's path and gives nil only for a malformed one.
			Uri.TryCreate (urlString, UriKind.Absolute, out _uri);
		}

		public NSUrl (string path, bool isDir) : this (new Uri (System.IO.Path.GetFullPath (path)).AbsoluteUri + (isDir && !path.EndsWith ("/") ? "/" : ""))
		{
		}

		public static NSUrl FromFilename (string path)
		{
			return new NSUrl (path, Directory.Exists (path));
		}

		public string AbsoluteString { get { return _text; } }

		public string Scheme { get { return _uri == null ? null : _uri.Scheme; } }

		public string Host { get { return _uri == null ? null : _uri.Host; } }

		/// <summary>The query without its leading '?', null when there is none.</summary>
		public string Query {
			get { return _uri == null || _uri.Query.Length <= 1 ? null : _uri.Query.Substring (1); }
		}

		public string Path {
			get {
				if (_uri == null)
					return null;
				// A directory URL keeps its trailing slash in Path here, and FromFilename adds one
				// for existing folders, whereas Cocoa's path drops the trailing slash.
				return _uri.IsFile ? _uri.LocalPath : Uri.UnescapeDataString (_uri.AbsolutePath);
			}
		}

		public bool IsFileUrl { get { return _uri != null && _uri.IsFile; } }

		public override string ToString ()
		{
			return _text;
		}
	}

	public class NSUrlRequest : NSObject
	{
		public NSUrlRequest (NSUrl url)
		{
			Url = url;
		}

		public NSUrl Url { get; private set; }
	}

	public class NSBundle : NSObject
	{
		static NSBundle s_main;
		NSDictionary _info;

		NSBundle (string bundlePath)
		{
			BundlePath = bundlePath;
		}

		/// <summary>The folder of the exe: Contents/ lies beside it, as in the app bundle.</summary>
		public static NSBundle MainBundle {
			get { return s_main ?? (s_main = new NSBundle (AppDomain.CurrentDomain.BaseDirectory.TrimEnd ('/'))); }
		}

		public string BundlePath { get; private set; }

		public string ResourcePath {
			get { return System.IO.Path.Combine (BundlePath, "Contents", "Resources"); }
		}

		public NSDictionary InfoDictionary {
			get { return _info ?? (_info = NSDictionary.FromFile (System.IO.Path.Combine (BundlePath, "Contents", "Info.plist")) ?? new NSMutableDictionary ()); }
		}
	}

	public class NSNotification : NSObject
	{
		public NSNotification (string name, NSObject obj)
		{
			Name = name;
			Object = obj;
		}

		public string Name { get; private set; }
		public NSObject Object { get; private set; }
	}

	public class NSNotificationCenter : NSObject
	{
		readonly List<KeyValuePair<string, Action<NSNotification>>> _observers = new List<KeyValuePair<string, Action<NSNotification>>> ();

		public NSObject AddObserver (NSString aName, Action<NSNotification> notify)
		{
			// A null name here matches only posts with a null name, while in Cocoa a nil name
			// observes every notification. The returned object is not linked to the observer, and
			// this class has no way to remove one.
			_observers.Add (new KeyValuePair<string, Action<NSNotification>> (aName, notify));
			return new NSObject ();
		}

		public void PostNotificationName (string aName, NSObject anObject)
		{
			var n = new NSNotification (aName, anObject);
			foreach (var o in _observers.Where (o => o.Key == aName).ToList ())
				o.Value (n);
		}
	}

	/// <summary>Notifications between programs: here those the host plays the tray agent sending (`tray`).</summary>
	public class NSDistributedNotificationCenter : NSNotificationCenter
	{
		public static NSDistributedNotificationCenter DefaultCenter { get; } = new NSDistributedNotificationCenter ();
	}

	public class NSTimer : NSObject
	{
		volatile bool _valid = true;

		NSTimer () { }

		/// <summary>A one-shot timer that runs the action on the main run loop after the interval.</summary>
		public static NSTimer CreateScheduledTimer (TimeSpan when, NSAction action)
		{
			var timer = new NSTimer ();
			NSRunLoop.Main.Post (when, () => {
				if (timer._valid) {
					timer._valid = false;
					action ();
				}
			});
			return timer;
		}

		public static NSTimer CreateRepeatingScheduledTimer (TimeSpan when, NSAction action)
		{
			var timer = new NSTimer ();
			Action tick = null;
			tick = () => {
				if (!timer._valid)
					return;
				action ();
				// The next tick is posted only after the action has run, so each period is
				// measured from the end of the previous run and drifts by its running time.
				// Cocoa's repeating timer keeps to fixed multiples of the interval.
				NSRunLoop.Main.Post (when, tick);
			};
			NSRunLoop.Main.Post (when, tick);
			return timer;
		}

		public void Invalidate ()
		{
			_valid = false;
		}
	}

	public enum AEEventClass : uint
	{
		Internet = 0x4755524c, // 'GURL'
	}

	public enum AEEventID : uint
	{
		GetUrl = 0x4755524c, // 'GURL'
	}

	public class NSAppleEventDescriptor : NSObject
	{
		readonly List<NSAppleEventDescriptor> _items = new List<NSAppleEventDescriptor> ();

		public NSAppleEventDescriptor (string stringValue = null)
		{
			StringValue = stringValue;
		}

		public string StringValue { get; private set; }

		public void InsertDescriptor (NSAppleEventDescriptor descriptor)
		{
			_items.Add (descriptor);
		}

		/// <summary>The descriptor at a 1-based index, or null.</summary>
		public NSAppleEventDescriptor DescriptorAtIndex (int index)
		{
			return index >= 1 && index <= _items.Count ? _items [index - 1] : null;
		}
	}

	public class NSAppleEventManager : NSObject
	{
		readonly Dictionary<Tuple<AEEventClass, AEEventID>, Tuple<NSObject, Selector>> _handlers = new Dictionary<Tuple<AEEventClass, AEEventID>, Tuple<NSObject, Selector>> ();

		public static readonly NSAppleEventManager SharedAppleEventManager = new NSAppleEventManager ();

		public void SetEventHandler (NSObject handler, Selector handleEventSelector, AEEventClass eventClass, AEEventID eventID)
		{
			_handlers [Tuple.Create (eventClass, eventID)] = Tuple.Create (handler, handleEventSelector);
		}

		/// <summary>Delivers an event to its registered handler; false when there is none.</summary>
		internal bool Dispatch (AEEventClass eventClass, AEEventID eventID, NSAppleEventDescriptor evt)
		{
			Tuple<NSObject, Selector> h;
			if (!_handlers.TryGetValue (Tuple.Create (eventClass, eventID), out h))
				return false;
			return SelectorDispatch.Send (h.Item1, h.Item2.Name, evt, new NSAppleEventDescriptor ());
		}
	}

	/// <summary>
	/// The main run loop: posted work and timers run in order on the thread that runs it. Stands in for
	/// Cocoa's main run loop and its dispatch queue.
	/// </summary>
	public sealed class NSRunLoop
	{
		readonly object _lock = new object ();
		readonly LinkedList<Tuple<DateTime, long, Action>> _queue = new LinkedList<Tuple<DateTime, long, Action>> ();
		long _seq;
		bool _stopped;

		public static readonly NSRunLoop Main = new NSRunLoop ();

		public Thread Thread { get; private set; }

		public bool IsMainThread { get { return Thread == System.Threading.Thread.CurrentThread; } }

		/// <summary>Makes the calling thread the main thread and installs the main SynchronizationContext.</summary>
		public void Attach ()
		{
			Thread = System.Threading.Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext (new MainLoopSynchronizationContext ());
		}

		public void Post (Action action)
		{
			Post (TimeSpan.Zero, action);
		}

		public void Post (TimeSpan delay, Action action)
		{
			lock (_lock) {
				var item = Tuple.Create (DateTime.UtcNow + (delay < TimeSpan.Zero ? TimeSpan.Zero : delay), _seq++, action);
				var node = _queue.Last;
				while (node != null && node.Value.Item1 > item.Item1)
					node = node.Previous;
				if (node == null)
					_queue.AddFirst (item);
				else
					_queue.AddAfter (node, item);
				Monitor.PulseAll (_lock);
			}
		}

		/// <summary>Runs work until Stop.</summary>
		public void Run ()
		{
			RunUntil (DateTime.MaxValue);
		}

		/// <summary>Runs due work until the time limit or Stop; returns false when stopped.</summary>
		public bool RunUntil (DateTime limitUtc)
		{
			while (true) {
				Action action = null;
				lock (_lock) {
					while (action == null) {
						if (_stopped)
							return false;
						var now = DateTime.UtcNow;
						if (now >= limitUtc)
							return true;
						var first = _queue.First;
						if (first != null && first.Value.Item1 <= now) {
							action = first.Value.Item3;
							_queue.RemoveFirst ();
						} else {
							var until = first == null ? limitUtc : (first.Value.Item1 < limitUtc ? first.Value.Item1 : limitUtc);
							var wait = until == DateTime.MaxValue ? Timeout.InfiniteTimeSpan : until - now;
							if (wait > TimeSpan.FromMinutes (1))
								wait = TimeSpan.FromMinutes (1);
							Monitor.Wait (_lock, wait);
						}
					}
				}
				try {
					action ();
				} catch (Exception ex) {
					Console.Error.WriteLine ("Unhandled exception on the main loop: " + ex);
				}
			}
		}

		/// <summary>Runs the loop until the condition holds or the timeout passes; true when it held.</summary>
		public bool RunUntil (Func<bool> condition, TimeSpan timeout)
		{
			var limit = DateTime.UtcNow + timeout;
			while (!condition ()) {
				if (DateTime.UtcNow >= limit)
					return false;
				var step = DateTime.UtcNow.AddMilliseconds (10);
				if (!RunUntil (step < limit ? step : limit))
					return condition ();
			}
			return true;
		}

		/// <summary>True while work is due now (timers for later do not count).</summary>
		public bool HasDueWork {
			get {
				lock (_lock)
					return _queue.First != null && _queue.First.Value.Item1 <= DateTime.UtcNow;
			}
		}

		public void Stop ()
		{
			lock (_lock) {
				_stopped = true;
				Monitor.PulseAll (_lock);
			}
		}
	}

	sealed class MainLoopSynchronizationContext : SynchronizationContext
	{
		public override void Post (SendOrPostCallback d, object state)
		{
			NSRunLoop.Main.Post (() => d (state));
		}

		public override void Send (SendOrPostCallback d, object state)
		{
			if (NSRunLoop.Main.IsMainThread) {
				d (state);
				return;
			}
			Exception error = null;
			using (var done = new ManualResetEventSlim ()) {
				NSRunLoop.Main.Post (() => {
					try {
						d (state);
					} catch (Exception ex) {
						error = ex;
					} finally {
						done.Set ();
					}
				});
				done.Wait ();
			}
			if (error != null)
				throw new TargetInvocationException (error);
		}

		public override SynchronizationContext CreateCopy ()
		{
			return this;
		}
	}
}
