using System;

namespace MacCleaner2.Jsvm
{
	/// <summary>
	/// Marks a JS method whose calls the detailed GUI log records.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class GUILoggableAttribute : Attribute
	{
	}

	/// <summary>
	/// Names of the JS events the page connects to.
	/// </summary>
	internal static class JsEventNames
	{
		public const string AntiTheftActivated = "onAntiTheftActivated";
	}

	/// <summary>
	/// The connect names of the GUI events.
	/// </summary>
	internal static class GUIEvents
	{
		public const string AntiTheftActivated = JsEventNames.AntiTheftActivated;
	}

	/// <summary>
	/// Main-window buttons the statistics name.
	/// </summary>
	internal static class MainWindowButton
	{
		public const string AddPath = "AddPath";
		public const string CancelAddingPath = "CancelAddingPath";
		public const string OkAddingPath = "OkAddingPath";
		public const string RemovePath = "RemovePath";
	}

	/// <summary>
	/// Secondary windows the statistics name.
	/// </summary>
	internal enum SecondaryWindow
	{
		OpenPanel
	}
}

// Namespaces the sources import that hold nothing they name.
namespace MacCleaner2.Conversations { static class NamespacePlaceholder { } }
namespace MacCleaner2.Model { static class NamespacePlaceholder { } }
namespace MacCleaner2.Messages { static class NamespacePlaceholder { } }
namespace MacCleaner2.CleanByPathModels { static class NamespacePlaceholder { } }
namespace MacCleaner2.Jsvm.Confirmations { static class NamespacePlaceholder { } }
namespace MacCleaner2.Jsvm.Support { static class NamespacePlaceholder { } }
namespace MacCleaner2.Jsvm.Views { static class NamespacePlaceholder { } }
