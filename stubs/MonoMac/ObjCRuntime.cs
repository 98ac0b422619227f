// Stand-in for MonoMac.ObjCRuntime: selectors are interned names; a message send finds the receiver by
// its handle and calls its [Export]ed method (public or not), as the Objective-C runtime would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MonoMac.Foundation;

namespace MonoMac.ObjCRuntime
{
	public class Class
	{
		public Class (string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	public class Selector
	{
		static readonly Dictionary<string, IntPtr> s_handles = new Dictionary<string, IntPtr> ();
		static readonly Dictionary<IntPtr, string> s_names = new Dictionary<IntPtr, string> ();

		public Selector (string name)
		{
			Name = name;
			Handle = GetHandle (name);
		}

		public string Name { get; private set; }

		public IntPtr Handle { get; private set; }

		public static IntPtr GetHandle (string name)
		{
			lock (s_handles) {
				IntPtr h;
				if (!s_handles.TryGetValue (name, out h)) {
					h = new IntPtr (0x10000 + s_handles.Count);
					s_handles [name] = h;
					s_names [h] = name;
				}
				return h;
			}
		}

		internal static string NameOf (IntPtr handle)
		{
			lock (s_handles) {
				string name;
				return s_names.TryGetValue (handle, out name) ? name : null;
			}
		}
	}

	public static class Messaging
	{
		public static IntPtr IntPtr_objc_msgSend_IntPtr_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2)
		{
			var target = NSObject.GetNSObject (receiver);
			var name = Selector.NameOf (selector);
			if (target == null || name == null)
				return IntPtr.Zero;
			if (name == "performSelector:withObject:")
				SelectorDispatch.Send (target, Selector.NameOf (arg1), NSObject.GetNSObject (arg2));
			else
				SelectorDispatch.Send (target, name, NSObject.GetNSObject (arg1), NSObject.GetNSObject (arg2));
			return IntPtr.Zero;
		}
	}

	/// <summary>Finds and calls the method [Export]ed under a selector, as the runtime's message send does.</summary>
	public static class SelectorDispatch
	{
		public static MethodInfo Find (Type type, string selector)
		{
			for (var t = type; t != null; t = t.BaseType) {
				var m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (mi => mi.GetCustomAttributes<ExportAttribute> (true).Any (a => a.Selector == selector));
				if (m != null)
					return m;
			}
			return null;
		}

		public static bool RespondsTo (object target, string selector)
		{
			return target != null && selector != null && Find (target.GetType (), selector) != null;
		}

		/// <summary>Calls the exported method with as many of the arguments as it takes; false when it has none.</summary>
		public static bool Send (object target, string selector, params object [] args)
		{
			if (!RespondsTo (target, selector))
				return false;
			var method = Find (target.GetType (), selector);
			var count = method.GetParameters ().Length;
			var actual = Enumerable.Range (0, count).Select (i => i < args.Length ? args [i] : null).ToArray ();
			try {
				method.Invoke (target, actual);
			} catch (TargetInvocationException ex) {
				throw ex.InnerException;
			}
			return true;
		}
	}
}
