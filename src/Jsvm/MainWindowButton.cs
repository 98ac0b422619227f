namespace MacCleaner2.Jsvm
{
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
}
