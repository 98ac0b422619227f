/*
 * Provides the script-visible no-internet window, a JsNoInternetWindow registered with its base as
 * WindowType.NoInternet. Its initial info is a single object of three resource strings. That
 * object is built once in the constructor and the same one is returned on every read.
 */
using System;
using System.Runtime.Serialization;

using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.Windows
{
	[JsClass ("JsNoInternetWindow")]
	public class MCJsNoInternetWindow: MCJsWindow
	{
		readonly NoInternetWindowInitialInfo _initialInfo;
		
		public MCJsNoInternetWindow (MCJsApplication app, Action<WindowType,bool> notificationCallback)
			: base (app, WindowType.NoInternet, notificationCallback)
		{ 
			_initialInfo = new NoInternetWindowInitialInfo ();
		}

		protected override object InitialInfo
		{
			get { return _initialInfo; }
		}
	}
	
	#region Initial Info
	[JsDataClass]
	[DataContract (Name = "NoInternetWindowInitialInfo")]
	sealed class NoInternetWindowInitialInfo
	{
		public NoInternetWindowInitialInfo ()
		{
			NoInternetImage = Resources.NoInternetWindowResources.NoInternetImage;
			YourMacIsOffline = Resources.NoInternetWindowResources.YourMacIsOffline;
			PleaseCheckInternet = Resources.NoInternetWindowResources.PleaseCheckInternet;
		}
		
		[DataMember (Name = "noInternetImage")]
		public string NoInternetImage
		{
			get;
			// Private setters leave the three values fixed once the constructor has copied them
			// from NoInternetWindowResources.
			private set;
		}
		
		[DataMember (Name = "yourMacIsOffline")]
		public string YourMacIsOffline
		{
			get;
			private set;
		}
		
		[DataMember (Name = "pleaseCheckInternet")]
		public string PleaseCheckInternet
		{
			get;
			private set;
		}
	}
	#endregion
}
