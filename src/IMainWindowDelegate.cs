namespace MacCleaner2
{
	/// <summary>
	/// Supplies the name, path and WebKit delegates for a main window.
	/// </summary>
	internal interface IMainWindowDelegate
	{
		string GetWindowName(MainWindow window);
		string GetPath(MainWindow window);
		MainWindowWebFrameLoadDelegate GetWebFrameLoadDelegate(MainWindow window);
		MainWindowWebResourceLoadDelegate GetWebResourceLoadDelegate(MainWindow window);
	}

	/// <summary>
	/// Represents forced product type when overall version (currently used inside the About tab) should display another type of product.
	/// </summary>
	[System.Serializable]
	public enum InternalProductType
	{
		P2,
		P3
	}
}
