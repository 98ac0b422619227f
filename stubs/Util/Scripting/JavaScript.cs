// Replacement of the utility library's JS bridge, Util.Scripting.JavaScript: CNJsObject and its events, the
// bridge attributes, argument conversion for Call/CallAsync, and the JSON of data events. A [JsMethod] is an
// exported selector and a [JsProperty]/[JsEvent] carries MonoMac's [Connect], which is how the WebKit
// stand-in shows them to the page.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using MonoMac.Foundation;
using MonoMac.WebKit;
using Util.IO;
using Util.MonoMac.WebKit;

namespace Util.Scripting.JavaScript
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class JsClassAttribute : Attribute
	{
		public JsClassAttribute (string jsName) { JsName = jsName; }
		public string JsName { get; private set; }
	}

	/// <summary>A method the page calls; its JS name is the selector's text before the first ':'.</summary>
	[AttributeUsage (AttributeTargets.Method)]
	public sealed class JsMethodAttribute : ExportAttribute
	{
		public JsMethodAttribute (string selector) : base (selector) { }
		public Type ReturnType { get; set; }
	}

	[AttributeUsage (AttributeTargets.Parameter)]
	public sealed class JsParameterAttribute : Attribute
	{
		public JsParameterAttribute (string jsName, Type type) { JsName = jsName; Type = type; }
		public string JsName { get; private set; }
		public Type Type { get; private set; }
		public bool IsOptional { get; set; }
	}

	[AttributeUsage (AttributeTargets.Property)]
	public sealed class JsEventAttribute : Attribute
	{
		public JsEventAttribute (string jsName) { JsName = jsName; }
		public string JsName { get; private set; }
		public Type ArgType { get; set; }
	}

	[AttributeUsage (AttributeTargets.Property)]
	public sealed class JsPropertyAttribute : Attribute
	{
		public JsPropertyAttribute (string jsName) { JsName = jsName; }
		public string JsName { get; private set; }
		public Type ReturnType { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class JsDataClassAttribute : Attribute
	{
		public JsDataClassAttribute () { }
		public JsDataClassAttribute (string name) { Name = name; }
		public string Name { get; private set; }
	}

	[AttributeUsage (AttributeTargets.Enum)]
	public sealed class JsEnumAttribute : Attribute
	{
		public JsEnumAttribute (string jsName) { JsName = jsName; }
		public string JsName { get; private set; }
	}

	public static class CNConsts
	{
		public static readonly NSNumber True = NSNumber.FromBoolean (true);
		public static readonly NSNumber False = NSNumber.FromBoolean (false);

		public static NSNumber NumberFromBool (bool value)
		{
			return value ? True : False;
		}
	}

	public static class EnumExtensions
	{
		/// <summary>The enum's name with its first letter lowercased: SendMessage gives "sendMessage".</summary>
		public static string GetJsRepresentationOf<TEnum> (this TEnum value) where TEnum : struct
		{
			var name = value.ToString ();
			return name.Length == 0 ? name : char.ToLowerInvariant (name [0]) + name.Substring (1);
		}
	}

	/// <summary>Writes enums into JSON as the page reads them: their names with a lowercase first letter.</summary>
	public class EnumContractSurrogate : IDataContractSurrogate
	{
		public Type GetDataContractType (Type type)
		{
			return type.IsEnum ? typeof (string) : type;
		}

		public object GetObjectToSerialize (object obj, Type targetType)
		{
			if (obj == null || !obj.GetType ().IsEnum)
				return obj;
			var name = obj.ToString ();
			return char.ToLowerInvariant (name [0]) + name.Substring (1);
		}

		public object GetDeserializedObject (object obj, Type targetType)
		{
			return targetType.IsEnum && obj is string ? Enum.Parse (targetType, (string)obj, true) : obj;
		}

		public object GetCustomDataToExport (System.Reflection.MemberInfo memberInfo, Type dataContractType) { return null; }
		public object GetCustomDataToExport (Type clrType, Type dataContractType) { return null; }
		public void GetKnownCustomDataTypes (System.Collections.ObjectModel.Collection<Type> customDataTypes) { }
		public Type GetReferencedTypeOnImport (string typeName, string typeNamespace, object customData) { return null; }
		public System.CodeDom.CodeTypeDeclaration ProcessImportedType (System.CodeDom.CodeTypeDeclaration typeDeclaration, System.CodeDom.CodeCompileUnit compileUnit) { return typeDeclaration; }
	}

	static class Json
	{
		public static string Write (object obj)
		{
			if (obj == null)
				return "null";
			var serializer = new DataContractJsonSerializer (obj.GetType (), null, int.MaxValue, false, new EnumContractSurrogate (), false);
			using (var stream = new MemoryStream ()) {
				serializer.WriteObject (stream, obj);
				return Encoding.UTF8.GetString (stream.ToArray ());
			}
		}
	}

	/// <summary>An object the page sees: its [JsMethod]s, [JsProperty]s and [JsEvent]s.</summary>
	public abstract class CNJsObject : NSObject
	{
		protected CNJsEvent<T> GetOrCreateEvent<T> (ref CNJsEvent<T> field) where T : NSObject
		{
			return field ?? (field = new CNJsEvent<T> ());
		}

		protected CNJsDataEvent<T> GetOrCreateDataEvent<T> (ref CNJsDataEvent<T> field)
		{
			return field ?? (field = new CNJsDataEvent<T> ());
		}

		/// <summary>Reports a misuse by the page's script; the call returns normally.</summary>
		protected void NotifyError (string message)
		{
			Log.Error ("Script error in {0}: {1}", GetType ().Name, message);
		}

		protected bool IsNsObjectDefined (NSObject obj)
		{
			return !obj.IsNullOrUndefined ();
		}

		protected bool VerifyDefined (NSObject obj, string name)
		{
			if (IsNsObjectDefined (obj))
				return true;
			NotifyError (name + " is not defined.");
			return false;
		}

		protected T Cast<T> (NSObject obj) where T : NSObject
		{
			var result = obj as T;
			if (result == null)
				NotifyError (string.Format ("{0} was expected, not {1}.", typeof (T).Name, obj == null ? "null" : obj.Class.Name));
			return result;
		}

		protected TEnum? Parse<TEnum> (NSObject obj) where TEnum : struct
		{
			TEnum value;
			var text = obj as NSString;
			if ((object)text != null && Enum.TryParse ((string)text, true, out value))
				return value;
			NotifyError (string.Format ("{0} is not a {1}.", obj, typeof (TEnum).Name));
			return null;
		}

		/// <summary>The page's function as an action; null when it is missing or not a function.</summary>
		protected Action<T> MakeAction<T> (NSObject jsFunction) where T : NSObject
		{
			var fn = jsFunction as WebScriptObject;
			if (fn == null || !fn.IsFunction)
				return null;
			return arg => JsFunctions.Invoke (fn, arg);
		}

		protected void Call<T1> (Action<T1> action, NSObject a1)
		{
			Run (() => action (Arg<T1> (a1)));
		}

		protected void Call<T1, T2> (Action<T1, T2> action, NSObject a1, NSObject a2)
		{
			Run (() => action (Arg<T1> (a1), Arg<T2> (a2)));
		}

		protected void Call<T1, T2, T3> (Action<T1, T2, T3> action, NSObject a1, NSObject a2, NSObject a3)
		{
			Run (() => action (Arg<T1> (a1), Arg<T2> (a2), Arg<T3> (a3)));
		}

		protected TResult Call<T1, TResult> (Func<T1, TResult> func, NSObject a1)
		{
			var result = default (TResult);
			Run (() => result = func (Arg<T1> (a1)));
			return result;
		}

		/// <summary>Calls the function and hands its result to the page: a bool as NSNumber, a data object as JSON.</summary>
		protected TNs Call<T1, TResult, TNs> (Func<T1, TResult> func, NSObject a1) where TNs : NSObject
		{
			TNs result = null;
			Run (() => result = (TNs)ToNSObject (func (Arg<T1> (a1))));
			return result;
		}

		protected async void CallAsync<T1> (Func<T1, Task> func, NSObject a1, NSObject reject)
		{
			await RunAsync (() => func (Arg<T1> (a1)), reject);
		}

		protected async void CallAsync<T1, T2> (Func<T1, T2, Task> func, NSObject a1, NSObject a2, NSObject reject)
		{
			await RunAsync (() => func (Arg<T1> (a1), Arg<T2> (a2)), reject);
		}

		protected async void CallAsync<T1, T2, T3> (Func<T1, T2, T3, Task> func, NSObject a1, NSObject a2, NSObject a3, NSObject reject)
		{
			await RunAsync (() => func (Arg<T1> (a1), Arg<T2> (a2), Arg<T3> (a3)), reject);
		}

		void Run (Action action)
		{
			try {
				action ();
			} catch (Exception ex) {
				NotifyError (ex.Message);
			}
		}

		async Task RunAsync (Func<Task> work, NSObject reject)
		{
			try {
				await work ();
			} catch (Exception ex) {
				Log.Error ("A script call failed.", ex);
				var onReject = reject as WebScriptObject;
				if (onReject != null && onReject.IsFunction)
					JsFunctions.Invoke (onReject, (NSString)ex.Message);
			}
		}

		static NSObject ToNSObject (object value)
		{
			if (value == null || value is NSObject)
				return (NSObject)value;
			if (value is bool)
				return NSNumber.FromBoolean ((bool)value);
			if (value is string)
				return new NSString ((string)value);
			if (value is int || value is long || value is double)
				return NSNumber.FromDouble (Convert.ToDouble (value, CultureInfo.InvariantCulture));
			return new NSString (Json.Write (value));
		}

		static T Arg<T> (NSObject value)
		{
			return (T)JsFunctions.Convert (value, typeof (T));
		}
	}

	/// <summary>Conversions of the page's values for Call and CallAsync.</summary>
	static class JsFunctions
	{
		/// <summary>Calls a page function on the main loop: now when this is the main thread, else posted.</summary>
		public static void Invoke (WebScriptObject fn, params NSObject [] args)
		{
			Action call = () => fn.CallWebScriptMethod ("call", new NSObject [] { null }.Concat (args).ToArray ());
			if (NSRunLoop.Main.Thread == null || NSRunLoop.Main.IsMainThread)
				call ();
			else
				NSRunLoop.Main.Post (call);
		}

		public static object Convert (NSObject value, Type type)
		{
			var undefined = value.IsNullOrUndefined ();
			if (typeof (NSObject).IsAssignableFrom (type)) {
				if (undefined || type.IsInstanceOfType (value))
					return undefined ? null : value;
			} else if (type == typeof (string)) {
				return undefined ? null : value.ToString ();
			} else if (type == typeof (bool)) {
				var number = value as NSNumber;
				if (number != null)
					return number.BoolValue;
				bool b;
				if (!undefined && bool.TryParse (value.ToString (), out b))
					return b;
			} else if (type.IsEnum) {
				var number = value as NSNumber;
				if (number != null)
					return Enum.ToObject (type, number.Int64Value);
				if (!undefined && Enum.GetNames (type).Any (n => string.Equals (n, value.ToString (), StringComparison.OrdinalIgnoreCase)))
					return Enum.Parse (type, value.ToString (), true);
			} else if (type == typeof (int) || type == typeof (long) || type == typeof (double)) {
				var number = value as NSNumber;
				double d;
				if (number != null)
					return System.Convert.ChangeType (number.DoubleValue, type, CultureInfo.InvariantCulture);
				if (!undefined && double.TryParse (value.ToString (), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					return System.Convert.ChangeType (d, type, CultureInfo.InvariantCulture);
			} else if (type == typeof (Action) || type == typeof (Action<string>) || type == typeof (Action<bool>)) {
				var fn = value as WebScriptObject;
				if (fn != null && fn.IsFunction) {
					if (type == typeof (Action))
						return (Action)(() => Invoke (fn));
					if (type == typeof (Action<string>))
						return (Action<string>)(s => Invoke (fn, (NSString)s));
					return (Action<bool>)(b => Invoke (fn, NSNumber.FromBoolean (b)));
				}
			}
			throw new ArgumentException (string.Format ("The script passed {0} where {1} was expected.", value == null ? "null" : value.ToString (), type.Name));
		}
	}

	/// <summary>A page event: the page connects handlers; raising it calls each handler on the main loop.</summary>
	public class CNJsEvent<T> : CNJsObject where T : NSObject
	{
		readonly List<WebScriptObject> _handlers = new List<WebScriptObject> ();

		[JsMethod ("connect:")]
		void Js_Connect (NSObject handler)
		{
			var fn = handler as WebScriptObject;
			if (fn == null || !fn.IsFunction) {
				NotifyError ("connect needs a function.");
				return;
			}
			lock (_handlers)
				_handlers.Add (fn);
		}

		[JsMethod ("disconnect:")]
		void Js_Disconnect (NSObject handler)
		{
			var fn = handler as WebScriptObject;
			lock (_handlers)
				_handlers.RemoveAll (h => fn != null && h.IsSame (fn));
		}

		internal bool HasHandlers {
			get {
				lock (_handlers)
					return _handlers.Count > 0;
			}
		}

		internal void RaiseCore (NSObject arg)
		{
			WebScriptObject [] handlers;
			lock (_handlers)
				handlers = _handlers.ToArray ();
			foreach (var handler in handlers)
				JsFunctions.Invoke (handler, arg);
		}
	}

	/// <summary>An event whose data reaches the page's handlers as JSON.</summary>
	public class CNJsDataEvent<T> : CNJsEvent<NSString>
	{
		internal void RaiseData (T data)
		{
			RaiseCore (new NSString (Json.Write (data)));
		}
	}

	public class CNJsEventArgs : CNJsObject
	{
	}

	public class CNJsChangedEventArgs<T> : CNJsEventArgs where T : NSObject
	{
		readonly T _oldValue;
		readonly T _newValue;

		public CNJsChangedEventArgs (T oldValue, T newValue)
		{
			_oldValue = oldValue;
			_newValue = newValue;
		}

		[JsProperty ("oldValue"), Connect ("oldValue")]
		T Js_OldValue { get { return _oldValue; } }

		[JsProperty ("newValue"), Connect ("newValue")]
		T Js_NewValue { get { return _newValue; } }
	}

	/// <summary>The root object the host hands to the page's window.</summary>
	public abstract class CNJsEnvironmentBase : CNJsObject
	{
	}
}
