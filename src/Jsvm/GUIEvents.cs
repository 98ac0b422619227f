namespace MacCleaner2.Jsvm
{
	/// <summary>
	/// The connect names of the GUI events.
	/// </summary>
	internal static class GUIEvents
	{
		public const string AntiTheftActivated = JsEventNames.AntiTheftActivated;
	}
}
