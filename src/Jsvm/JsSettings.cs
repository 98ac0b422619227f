/*
 * Builds a snapshot of application settings in a serializable shape for the JavaScript side. The
 * JsAppSettings constructor reads the application once and creates three nested objects, and each
 * of them turns one application value into its string name. All setters are private, so values are
 * fixed when the object is built and later changes in the application are not reflected until a
 * new snapshot is made.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Util;
using Util.Scripting.JavaScript;
using Engine = McEngine.LiteEngine;

namespace MacCleaner2.Jsvm
{
	[JsDataClass]
	[DataContract(Name = "AppSettings")]
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	public class JsAppSettings
	{
		public JsAppSettings(MacCleaner2Application app)
		{
			// The nested constructors below read from app without checking it, so this check
			// guards all three.
			Check.ArgumentNotNull(app, "app");

			// The scan style is converted to JsPluginStyle first, so JsPluginSettings can apply
			// its zero-value fallback.
			this.SystemScan = new JsPluginSettings(app.SystemScanMarkupStyle.ToJsEnum());
			this.NavMenuStyle = new JsNavMenuStyleSettings(app);
			this.SidebarActivation = new JsSidebarActivationSettings(app);
		}

		[DataMember(Name = "SystemScan")]
		public JsPluginSettings SystemScan { get; private set; }

		[DataMember(Name = "NavMenuStyle")]
		public JsNavMenuStyleSettings NavMenuStyle { get; private set; }

		[DataMember(Name = "SidebarActivation")]
		public JsSidebarActivationSettings SidebarActivation { get; private set; }
	}

	[JsDataClass]
	[DataContract(Name = "NavMenuStyleSettings")]
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	public class JsNavMenuStyleSettings
	{
		public JsNavMenuStyleSettings(MacCleaner2Application app)
		{
			this.Style = app.NavMenuStyle.ToString();
		}

		[DataMember(Name = "Style")]
		public string Style { get; private set; }
	}

	[JsDataClass]
	[DataContract(Name = "SidebarActivationSettings")]
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	public class JsSidebarActivationSettings
	{
		public JsSidebarActivationSettings(MacCleaner2Application app)
		{
			this.Style = app.SidebarActivation.ToString();
		}

		[DataMember(Name = "Style")]
		public string Style { get; private set; }
	}

	[JsDataClass]
	[DataContract(Name = "PluginSettings")]
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	public class JsPluginSettings
	{
		/// <summary>
		/// Has no null check of its own and takes an already converted style instead of the
		/// application.
		/// </summary>
		public JsPluginSettings(JsPluginStyle style)
		{
			// The zero value of JsPluginStyle is reported as "Smiles"; any other value is reported
			// under its own member name.
			this.MarkupStyle = style == default(JsPluginStyle) ? JsPluginStyle.Smiles.ToString() : style.ToString();
		}

		/// <summary>
		/// Serialized as "Style" even though the property is named MarkupStyle, so script code must
		/// read the "Style" key.
		/// </summary>
		[DataMember(Name = "Style")]
		public string MarkupStyle { get; private set; }
	}
}
