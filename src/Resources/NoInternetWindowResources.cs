/*
 * Supplies the three default strings for the no-internet window as public static fields under the
 * NoInternetWindowResources group. NoInternetWindowInitialInfo reads them when it is built.
 */
using Util;
using Util.Resources;

namespace MacCleaner2.Resources
{
	[ResourceGroup ("NoInternetWindowResources")]
	public static class NoInternetWindowResources
	{
		[Resource ("noInternetImage")]
		public static string NoInternetImage = "NoInternetImage";
		
		[Resource ("yourMacIsOffline")]
		public static string YourMacIsOffline = "Your Mac Is Offline";
		
		[Resource ("pleaseCheckInternet")]
		public static string PleaseCheckInternet = "Please check your internet connection to continue the Find & Fix procedure.";
	}
}
