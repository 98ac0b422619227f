/*
 * Lists the app's flows; Normal is an alias with AutoCleanup's value.
 */
namespace MacCleaner2
{
	[System.Serializable]
	internal enum Flow
	{
		AutoCleanup,
		Normal = AutoCleanup,
		DuplicateFinder,
		Uninstaller
	}
}
