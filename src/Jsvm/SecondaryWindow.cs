namespace MacCleaner2.Jsvm
{
	/// <summary>
	/// Secondary windows the statistics name.
	/// </summary>
	internal enum SecondaryWindow
	{
		OpenPanel
	}
}
