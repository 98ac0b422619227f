// Working replacement of the utility library's Util.Resources: [ResourceGroup] classes hold [Resource] texts
// whose placeholders ({ProductName}, {Company}, ...) the loader replaces with the translations it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Util.Resources
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ResourceGroupAttribute : Attribute
	{
		public ResourceGroupAttribute (string groupName)
		{
			GroupName = groupName;
		}

		public string GroupName { get; private set; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class ResourceAttribute : Attribute
	{
		public ResourceAttribute (string key)
		{
			Key = key;
			IsLocalizable = true;
		}

		public string Key { get; private set; }

		public bool IsLocalizable { get; set; }
	}

	public static class ResourceLoader
	{
		static readonly Dictionary<FieldInfo, string> s_originals = new Dictionary<FieldInfo, string> ();

		/// <summary>
		/// Fills the [Resource] fields of every [ResourceGroup] class in the loaded program assemblies: each
		/// text is its default with the placeholders replaced; loading again starts from the defaults.
		/// </summary>
		public static void Load (IDictionary<string, string> translations)
		{
			lock (s_originals) {
				foreach (var field in ResourceFields ()) {
					string original;
					if (!s_originals.TryGetValue (field, out original))
						s_originals [field] = original = (string)field.GetValue (null);
					field.SetValue (null, Translate (original, translations));
				}
			}
		}

		public static string Translate (string text, IDictionary<string, string> translations)
		{
			if (text == null || translations == null)
				return text;
			foreach (var kv in translations)
				text = text.Replace ("{" + kv.Key + "}", kv.Value);
			return text;
		}

		static IEnumerable<FieldInfo> ResourceFields ()
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ().Where (a => !a.GlobalAssemblyCache)) {
				Type [] types;
				try {
					types = asm.GetTypes ();
				} catch (ReflectionTypeLoadException ex) {
					types = ex.Types.Where (t => t != null).ToArray ();
				}
				foreach (var type in types.Where (t => t.GetCustomAttribute<ResourceGroupAttribute> () != null))
					foreach (var field in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (field.FieldType == typeof (string) && field.GetCustomAttribute<ResourceAttribute> () != null)
							yield return field;
			}
		}
	}
}
