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
}
