// Replacement of the utility library's Util.MonoMac.WebKit and Util.MonoMac.Foundation helpers: JS undefined
// checks, the null-safe event raising of the JS bridge, and collections as NSArray.
using System.Collections.Generic;
using System.Linq;
using MonoMac.Foundation;
using Util.Scripting.JavaScript;

namespace Util.MonoMac.WebKit
{
	public static class NSObjectExtensions
	{
		/// <summary>True for the object WebKit hands over for JS undefined.</summary>
		public static bool IsUndefined (this NSObject obj)
		{
			return obj != null && obj.Class.Name == "WebUndefined";
		}

		public static bool IsNullOrUndefined (this NSObject obj)
		{
			return obj == null || obj.IsUndefined ();
		}
	}

	/// <summary>Raising works on an event the page never connected to (null): nothing happens.</summary>
	public static class CNJsEventExtensions
	{
		public static void Raise<T> (this CNJsEvent<T> e, T arg) where T : NSObject
		{
			if (e != null)
				e.RaiseCore (arg);
		}

		public static void Raise (this CNJsEvent<CNJsEventArgs> e)
		{
			if (e != null)
				e.RaiseCore (new CNJsEventArgs ());
		}

		public static void RaiseChanged<T> (this CNJsEvent<CNJsChangedEventArgs<T>> e, T oldValue, T newValue) where T : NSObject
		{
			if (e != null)
				e.RaiseCore (new CNJsChangedEventArgs<T> (oldValue, newValue));
		}

		public static bool HasObservers<T> (this CNJsEvent<T> e) where T : NSObject
		{
			return e != null && e.HasHandlers;
		}

		public static void Raise<T> (this CNJsDataEvent<T> e, T data)
		{
			if (e != null)
				e.RaiseData (data);
		}
	}
}

namespace Util.MonoMac.Foundation
{
	public static class NSArrayExtensions
	{
		public static NSArray ToNSArray (this IEnumerable<NSObject> items)
		{
			return NSArray.FromNSObjects (items.ToArray ());
		}
	}
}
