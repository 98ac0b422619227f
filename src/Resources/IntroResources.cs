namespace MacCleaner2.Resources
{
	using Util.Resources;

	/// <summary>
	/// Intro window resources.
	/// </summary>
	[ResourceGroup("IntroResources")]
	internal static class IntroResources
	{
		/// <summary>
		/// Overview.
		/// </summary>
		[Resource("overview")]
		public static string Overview = "Overview";

		/// <summary>
		/// Benefits.
		/// </summary>
		[Resource("benefits")]
		public static string Benefits = "Benefits";

		/// <summary>
		/// Tutorial.
		/// </summary>
		[Resource("tutorial")]
		public static string Tutorial = "Tutorial";

		/// <summary>
		/// Extra ribbon.
		/// </summary>
		[Resource("extraRibbon", IsLocalizable = false)]
		public static string ExtraRibbon = "images/extra-ribbon.png";
	}
}
