// Stand-in for MonoMac.WebKit: a web view that draws nothing. Loading a file URL reads the page, calls the
// frame-load delegate in WebKit's order and runs the page's <script>s in one Jint engine; values cross
// between JS and NSObjects as WebKit's script bridge maps them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using MonoMac.AppKit;
using MonoMac.Foundation;

namespace MonoMac.WebKit
{
	/// <summary>
	/// LoadRequest posts Load to the main loop. Load reports the provisional start, then either
	/// fails or commits and reports the title. It then builds a fresh engine with console and
	/// window, hands the window object to the frame-load delegate, and runs inline and src scripts
	/// in document order, telling the resource-load delegate about each one before FinishedLoad.
	/// ToJs and ToNS convert values, and each NSObject keeps one cached wrapper per frame.
	/// Listeners added through DomNode are held by the frame and fired by DispatchDomEvent.
	/// </summary>
	public delegate NSMenuItem [] WebViewGetContextMenuItems (WebView sender, NSDictionary forElement, NSMenuItem [] defaultMenuItems);

	public class WebView : NSView
	{
		public WebView ()
		{
			MainFrame = new WebFrame (this);
		}

		public WebFrame MainFrame { get; private set; }

		public bool DrawsBackground { get; set; }

		public bool MaintainsBackForwardList { get; private set; }

		/// <summary>
		/// The flag is only stored: this stub keeps no history, whereas WebKit records visited
		/// pages in a back-forward list when the flag is set.
		/// </summary>
		public void SetMaintainsBackForwardList (bool flag)
		{
			MaintainsBackForwardList = flag;
		}

		public WebViewGetContextMenuItems UIGetContextMenuItems { get; set; }

		public WebFrameLoadDelegate FrameLoadDelegate { get; set; }

		public WebResourceLoadDelegate ResourceLoadDelegate { get; set; }

		public WebScriptObject WindowScriptObject { get { return MainFrame.WindowObject; } }

		public string StringByEvaluatingJavaScriptFromString (string script)
		{
			var result = MainFrame.RunScript (script, "evaluate");
			return result == null || result.IsUndefined () || result.IsNull () ? "" : TypeConverter.ToString (result);
		}
	}

	public class WebFrameView : NSView
	{
		public bool AllowsScrolling { get; set; }
	}

	public class WebDataSource : NSObject
	{
		public WebDataSource (NSUrlRequest request)
		{
			Request = request;
		}

		public NSUrlRequest Request { get; private set; }
	}

	public class WebFrame : NSObject
	{
		static readonly Regex s_script = new Regex (@"<script\b([^>]*)>(.*?)</script\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static readonly Regex s_src = new Regex (@"\bsrc\s*=\s*[""']([^""']+)[""']", RegexOptions.IgnoreCase);
		static readonly Regex s_title = new Regex (@"<title>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

		readonly WebView _webView;
		readonly Dictionary<string, List<Action<DomEvent>>> _listeners = new Dictionary<string, List<Action<DomEvent>>> ();
		readonly ConditionalWeakTable<NSObject, NSObjectJsWrapper> _wrappers = new ConditionalWeakTable<NSObject, NSObjectJsWrapper> ();

		internal WebFrame (WebView webView)
		{
			_webView = webView;
			FrameView = new WebFrameView ();
			DomDocument = new DomHtmlDocument (this);
		}

		public WebView WebView { get { return _webView; } }

		public WebFrameView FrameView { get; private set; }

		public DomHtmlDocument DomDocument { get; private set; }

		public WebScriptObject WindowObject { get; private set; }

		internal Engine Engine { get; private set; }

		/// <summary>The data source of the load that has not been committed yet.</summary>
		public WebDataSource ProvisionalDataSource { get; private set; }

		/// <summary>Loads the page on the main loop, as WebKit loads asynchronously.</summary>
		public void LoadRequest (NSUrlRequest request)
		{
			NSRunLoop.Main.Post (() => Load (request));
		}

		void Load (NSUrlRequest request)
		{
			var frameDelegate = _webView.FrameLoadDelegate ?? new WebFrameLoadDelegate ();
			var url = request.Url;
			// Only a file URL whose file exists is read; any other URL, http included, fails the
			// provisional load here, whereas WebKit would fetch it over the network.
			var path = url != null && url.IsFileUrl ? url.Path : null;
			var dataSource = new WebDataSource (request);
			var identifier = Identify (request, dataSource);
			ProvisionalDataSource = dataSource;
			frameDelegate.StartedProvisionalLoad (_webView, this);
			if (path == null || !File.Exists (path)) {
				var error = new NSError (new NSString ("NSURLErrorDomain"), -1100, "The requested URL was not found on this server: " + url);
				if (_webView.ResourceLoadDelegate != null)
					_webView.ResourceLoadDelegate.OnFailedLoading (_webView, identifier, error, dataSource);
				frameDelegate.FailedProvisionalLoad (_webView, error, this);
				return;
			}
			var html = File.ReadAllText (path);
			ProvisionalDataSource = null;
			frameDelegate.CommitedLoad (_webView, this);
			var title = s_title.Match (html);
			if (title.Success)
				frameDelegate.ReceivedTitle (_webView, title.Groups [1].Value.Trim (), this);

			Engine = new Engine ();
			var console = new JsObject (Engine);
			// console.log and console.error write to standard output and standard error, whereas
			// WebKit's WebView routes page console messages to its inspector and UI delegate
			// instead.
			console.Set ("log", new ClrFunction (Engine, "log", (self, args) => Print (Console.Out, args)));
			console.Set ("error", new ClrFunction (Engine, "error", (self, args) => Print (Console.Error, args)));
			Engine.SetValue ("console", console);
			Engine.SetValue ("window", Engine.Global);
			WindowObject = new WebScriptObject (this, Engine.Global);
			frameDelegate.ClearedWindowObject (_webView, WindowObject, this);
			if (_webView.ResourceLoadDelegate != null)
				_webView.ResourceLoadDelegate.OnFinishedLoading (_webView, identifier, dataSource);

			foreach (Match script in s_script.Matches (html)) {
				var src = s_src.Match (script.Groups [1].Value);
				if (!src.Success) {
					RunScript (script.Groups [2].Value, Path.GetFileName (path));
					continue;
				}
				var scriptPath = Path.Combine (Path.GetDirectoryName (path), src.Groups [1].Value);
				var scriptRequest = new NSUrlRequest (new NSUrl (scriptPath, false));
				var scriptSource = new WebDataSource (scriptRequest);
				var scriptId = Identify (scriptRequest, scriptSource);
				if (!File.Exists (scriptPath)) {
					Console.Error.WriteLine ("[js] failed to load " + scriptPath);
					if (_webView.ResourceLoadDelegate != null)
						_webView.ResourceLoadDelegate.OnFailedLoading (_webView, scriptId, new NSError (new NSString ("NSURLErrorDomain"), -1100, "Not found: " + scriptPath), scriptSource);
					continue;
				}
				RunScript (File.ReadAllText (scriptPath), src.Groups [1].Value);
				if (_webView.ResourceLoadDelegate != null)
					_webView.ResourceLoadDelegate.OnFinishedLoading (_webView, scriptId, scriptSource);
			}
			frameDelegate.FinishedLoad (_webView, this);
		}

		NSObject Identify (NSUrlRequest request, WebDataSource dataSource)
		{
			var resourceDelegate = _webView.ResourceLoadDelegate;
			return resourceDelegate == null ? request : resourceDelegate.OnIdentifierForInitialRequest (_webView, request, dataSource);
		}

		JsValue Print (TextWriter writer, JsValue [] args)
		{
			writer.WriteLine (string.Join (" ", args.Select (Describe)));
			writer.Flush ();
			return JsValue.Undefined;
		}

		string Describe (JsValue value)
		{
			if (value.IsString ())
				return value.AsString ();
			if (value.IsObject () && !(value is Jint.Native.Function.Function) && !(value is NSObjectJsWrapper)) {
				try {
					return TypeConverter.ToString (Engine.Call (Engine.Evaluate ("JSON.stringify"), JsValue.Undefined, new [] { value }));
				} catch (JavaScriptException) {
				}
			}
			return TypeConverter.ToString (value);
		}

		/// <summary>Runs code in the page; a script error is printed to standard error, as WebKit logs it.</summary>
		internal JsValue RunScript (string code, string source)
		{
			if (Engine == null) {
				Console.Error.WriteLine ("[js] no page is loaded");
				return null;
			}
			try {
				return Engine.Evaluate (code, source);
			} catch (JavaScriptException ex) {
				Console.Error.WriteLine ("[js] {0}: {1} (line {2})", source, ex.Message, ex.Location.Start.Line);
			} catch (Exception ex) {
				Console.Error.WriteLine ("[js] {0}: {1}", source, ex.Message);
			}
			return null;
		}

		internal void AddListener (string type, Action<DomEvent> listener)
		{
			List<Action<DomEvent>> list;
			if (!_listeners.TryGetValue (type, out list))
				_listeners [type] = list = new List<Action<DomEvent>> ();
			list.Add (listener);
		}

		internal void DispatchDomEvent (string type)
		{
			List<Action<DomEvent>> list;
			if (!_listeners.TryGetValue (type, out list))
				return;
			var evt = new DomEvent (type);
			foreach (var listener in list.ToList ())
				listener (evt);
		}

		/// <summary>NSObject to JS: strings, numbers, arrays and null map to JS values; any other object
		/// to its one wrapper in this page.</summary>
		internal JsValue ToJs (NSObject obj)
		{
			if (obj == null || obj is NSNull)
				return JsValue.Null;
			if (obj is WebUndefined)
				return JsValue.Undefined;
			var str = obj as NSString;
			if ((object)str != null)
				return new JsString (str.ToString ());
			var num = obj as NSNumber;
			if (num != null)
				return num.IsBoolean ? (num.BoolValue ? JsBoolean.True : JsBoolean.False) : (JsValue)new JsNumber (num.DoubleValue);
			var array = obj as NSArray;
			if (array != null)
				return new JsArray (Engine, Enumerable.Range (0, array.Count).Select (i => ToJs (array [i])).ToArray ());
			var script = obj as WebScriptObject;
			if (script != null)
				return script.Value;
			return _wrappers.GetValue (obj, o => new NSObjectJsWrapper (Engine, this, o));
		}

		/// <summary>JS to NSObject: undefined arrives as a WebUndefined object and a function or plain
		/// object as a WebScriptObject.</summary>
		internal NSObject ToNS (JsValue value)
		{
			if (value == null || value.IsUndefined ())
				return WebUndefined.Undefined;
			if (value.IsNull ())
				return null;
			if (value.IsString ())
				return new NSString (value.AsString ());
			if (value.IsBoolean ())
				return NSNumber.FromBoolean (value.AsBoolean ());
			if (value.IsNumber ())
				return NSNumber.FromDouble (value.AsNumber ());
			var wrapper = value as NSObjectJsWrapper;
			if (wrapper != null)
				return wrapper.Target;
			if (value.IsArray ()) {
				var array = value.AsArray ();
				return NSArray.FromNSObjects (Enumerable.Range (0, (int)array.Length).Select (i => ToNS (array [(uint)i])).ToArray ());
			}
			return new WebScriptObject (this, value);
		}
	}

	/// <summary>
	/// The JS face of an NSObject in one page; the same object has the same wrapper. Its exported methods are
	/// functions named by the selector's text before the first ':', and its [Connect] properties are JS
	/// properties, as WebKit's script bridge shows an object's selectors and KVC values.
	/// </summary>
	class NSObjectJsWrapper : ObjectInstance
	{
		public NSObjectJsWrapper (Engine engine, WebFrame frame, NSObject target) : base (engine)
		{
			Frame = frame;
			Target = target;
			var defined = new HashSet<string> ();
			for (var type = target.GetType (); type != null && type != typeof (NSObject); type = type.BaseType) {
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				foreach (var method in type.GetMethods (flags)) {
					var export = method.GetCustomAttributes<ExportAttribute> (true).FirstOrDefault ();
					if (export == null || string.IsNullOrEmpty (export.Selector))
						continue;
					// The function is named by the text before the first ':', so "log:" becomes
					// log; WebKit's default bridge instead turns each ':' into '_' (log_) unless
					// the class supplies its own name. When two selectors share that text, the
					// first one found keeps the name.
					var name = export.Selector.Split (':') [0];
					var m = method;
					if (defined.Add (name))
						Set (name, new ClrFunction (engine, name, (self, args) => CallMethod (m, args)));
				}
				foreach (var property in type.GetProperties (flags)) {
					var connect = property.GetCustomAttribute<ConnectAttribute> ();
					if (connect == null || !defined.Add (connect.Name))
						continue;
					var p = property;
					var getter = p.GetMethod == null ? null : new ClrFunction (engine, "get " + connect.Name, (self, args) => ToJs (Guard (() => p.GetValue (Target))));
					var setter = p.SetMethod == null ? null : new ClrFunction (engine, "set " + connect.Name, (self, args) => {
						Guard (() => {
							p.SetValue (Target, Frame.ToNS (args.Length > 0 ? args [0] : JsValue.Undefined));
							return null;
						});
						return JsValue.Undefined;
					});
					DefineOwnProperty (connect.Name, new GetSetPropertyDescriptor (getter, setter, true, true));
				}
			}
		}

		public WebFrame Frame { get; private set; }

		public NSObject Target { get; private set; }

		JsValue CallMethod (MethodInfo method, JsValue [] args)
		{
			var parameters = method.GetParameters ();
			var values = new object [parameters.Length];
			for (int i = 0; i < parameters.Length; i++) {
				var value = Frame.ToNS (i < args.Length ? args [i] : JsValue.Undefined);
				values [i] = parameters [i].ParameterType.IsInstanceOfType (value) ? value : null;
			}
			var result = Guard (() => method.Invoke (Target, values));
			return method.ReturnType == typeof (void) ? JsValue.Undefined : ToJs (result);
		}

		JsValue ToJs (object value)
		{
			return value == null || value is NSObject ? Frame.ToJs ((NSObject)value) : JsValue.FromObject (Engine, value);
		}

		/// <summary>An exception of native code is logged, and the page gets undefined.</summary>
		object Guard (Func<object> call)
		{
			try {
				return call ();
			} catch (TargetInvocationException ex) {
				Console.Error.WriteLine ("[js] {0} threw: {1}", Target.Class.Name, ex.InnerException);
				return null;
			}
		}
	}

	/// <summary>A JS object or function of the page, as the script bridge hands it to native code.</summary>
	public class WebScriptObject : NSObject
	{
		readonly WebFrame _frame;

		internal WebScriptObject (WebFrame frame, JsValue value)
		{
			_frame = frame;
			Value = value;
		}

		internal JsValue Value { get; private set; }

		public bool IsFunction { get { return Value is Jint.Native.Function.Function; } }

		/// <summary>True when both stand for the same JS value.</summary>
		public bool IsSame (WebScriptObject other)
		{
			return other != null && ReferenceEquals (Value, other.Value);
		}

		/// <summary>Calls the object's method; for a function, "call" calls it with the first argument as this.</summary>
		public NSObject CallWebScriptMethod (string name, NSObject [] arguments)
		{
			return OnMainLoop (() => {
				var method = Value.AsObject ().Get (name);
				var args = (arguments ?? new NSObject [0]).Select (_frame.ToJs).ToArray ();
				return _frame.ToNS (_frame.Engine.Call (method, Value, args));
			});
		}

		public void SetValueForKey (NSObject value, NSString key)
		{
			OnMainLoop (() => {
				Value.AsObject ().Set (key.ToString (), _frame.ToJs (value));
				return null;
			});
		}

		static NSObject OnMainLoop (Func<NSObject> work)
		{
			if (NSRunLoop.Main.Thread == null || NSRunLoop.Main.IsMainThread)
				return work ();
			NSObject result = null;
			System.Threading.SynchronizationContext.Current.Send (_ => result = work (), null);
			return result;
		}

		public override string ToString ()
		{
			return TypeConverter.ToString (Value);
		}
	}

	/// <summary>What JS undefined is on the native side.</summary>
	[Register ("WebUndefined")]
	public sealed class WebUndefined : NSObject
	{
		WebUndefined () { }

		public static readonly WebUndefined Undefined = new WebUndefined ();
	}

	public class WebFrameLoadDelegate : NSObject
	{
		public virtual void StartedProvisionalLoad (WebView sender, WebFrame forFrame) { }
		public virtual void CommitedLoad (WebView sender, WebFrame forFrame) { }
		public virtual void ReceivedTitle (WebView sender, string title, WebFrame forFrame) { }
		public virtual void ClearedWindowObject (WebView webView, WebScriptObject windowObject, WebFrame forFrame) { }
		public virtual void FinishedLoad (WebView sender, WebFrame forFrame) { }
		public virtual void FailedProvisionalLoad (WebView sender, NSError error, WebFrame forFrame) { }
	}

	public class WebResourceLoadDelegate : NSObject
	{
		public virtual NSObject OnIdentifierForInitialRequest (WebView sender, NSUrlRequest request, WebDataSource dataSource)
		{
			return request;
		}

		public virtual void OnFinishedLoading (WebView sender, NSObject identifier, WebDataSource dataSource) { }

		public virtual void OnFailedLoading (WebView sender, NSObject identifier, NSError withError, WebDataSource dataSource) { }
	}

	public class DomNode : NSObject
	{
		internal WebFrame Frame;

		/// <summary>Listens for the page's mouse and key events (mousedown, mouseup, click, keydown, keyup).</summary>
		public void AddEventListener (string type, Action<DomEvent> listener, bool useCapture)
		{
			// useCapture is ignored, and the listener is keyed by event type on the whole frame
			// rather than on this node, so a listener added on any node hears every event of that
			// type; WebKit keeps listeners per node and honours the capture phase.
			if (Frame != null)
				Frame.AddListener (type, listener);
		}
	}

	public class DomEvent : NSObject
	{
		public DomEvent (string type)
		{
			Type = type;
		}

		public string Type { get; private set; }
	}

	public class DomNodeList : NSObject
	{
		readonly DomNode [] _nodes;

		public DomNodeList (IEnumerable<DomNode> nodes)
		{
			_nodes = nodes.ToArray ();
		}

		public int Count { get { return _nodes.Length; } }

		public DomNode this [int index] { get { return index >= 0 && index < _nodes.Length ? _nodes [index] : null; } }
	}

	public class DomDocument : DomNode
	{
	}

	/// <summary>The page's document. The stand-in keeps no element tree: queries find nothing.</summary>
	public class DomHtmlDocument : DomDocument
	{
		internal DomHtmlDocument (WebFrame frame)
		{
			Frame = frame;
		}

		public DomNodeList GetElementsByClassName (string classNames)
		{
			return new DomNodeList (new DomNode [0]);
		}
	}

	public class DomCssStyleDeclaration : NSObject
	{
		public string CssText { get; set; }
	}

	public class DomElement : DomNode
	{
	}

	public class DomHtmlElement : DomElement
	{
		readonly DomCssStyleDeclaration _style = new DomCssStyleDeclaration ();

		public DomCssStyleDeclaration Style { get { return _style; } }
	}

	public class DomHtmlIFrameElement : DomHtmlElement
	{
		public DomDocument ContentDocument { get; set; }
	}
}
