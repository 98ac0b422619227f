namespace MacCleaner2.Resources
{
	using Util.Resources;

	/// <summary>
	/// Error window resources.
	/// </summary>
	[ResourceGroup("ErrorWindowResources")]
	public static class ErrorWindowResources
	{
		/// <summary>
		/// Ok.
		/// </summary>
		[Resource("ok")]
		public static string Ok = "OK";

		/// <summary>
		/// Support.
		/// </summary>
		[Resource("support")]
		public static string Support = "Support";
	}
}
