namespace MacCleaner2
{
	/// <summary>
	/// Represents information about style of System Status representation.
	/// </summary>
	[System.Serializable]
	internal enum SystemStatusStyle
	{
		TwoCircles,
		ThreeSliders
	}
}
