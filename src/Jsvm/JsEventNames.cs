namespace MacCleaner2.Jsvm
{
	/// <summary>
	/// Names of the JS events the page connects to.
	/// </summary>
	internal static class JsEventNames
	{
		public const string AntiTheftActivated = "onAntiTheftActivated";
	}
}
