/*
 * Forwards interface events from page script to a StatisticsHelper, converting the script values
 * through Call before invoking the matching helper method. Optional comment arguments that arrive
 * null or undefined become an empty string first. A flag set from script, _isAutoClose, suppresses
 * only secondary-window button clicks; the other events are still forwarded.
 */
namespace MacCleaner2.Jsvm
{
	using System;
	using MonoMac.Foundation;
	using Util;
	using Util.IO;
	using Util.MonoMac.WebKit;
	using Util.Scripting.JavaScript;

	[JsClass("JsStatisticsHelper")]
	internal sealed class MCJsStatisticsHelper : CNJsObject
	{
		private readonly StatisticsHelper _stats;
		/// <summary>
		/// Stays false until script sets it; while it is true, Js_OnSecondaryWindowButtonClicked
		/// returns without recording anything.
		/// </summary>
		private bool _isAutoClose;

		public MCJsStatisticsHelper(StatisticsHelper stats)
		{
			Check.ArgumentNotNull(stats, "stats");
			_stats = stats;
		}

		[JsMethod("set_isAutoClose:a1")]
		private void Js_Set_isAutoClose([JsParameter("isAutoClose", typeof(bool))] NSObject nsisAutoClose)
		{
			// Any exception from the conversion or the assignment is logged and not passed back to
			// the script. If the conversion fails, the flag keeps its previous value.
			try
			{
				Call<bool>(isAutoClose =>
				{
					Log.Info("isAutoClose: " + isAutoClose);
					_isAutoClose = isAutoClose;
				}
				, nsisAutoClose);
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		[JsMethod("onButtonClicked:a1:")]
		private void Js_OnButtonClicked(
			[JsParameter("btnName", typeof(NSString))] NSObject nsBtnName,
			[JsParameter("comment", typeof(NSString), IsOptional = true)] NSObject nsComment)
		{
			if (WebHelper.IsNullOrUndefined(nsComment)) 
				nsComment = NSString.Empty;

			Call<string, string>(_stats.OnButtonClicked, nsBtnName, nsComment);
		}

		[JsMethod("onNavigationMenuButtonClicked:a1:")]
		private void Js_OnNavigationMenuButtonClicked(
			[JsParameter("btnName", typeof(NSString))] NSObject nsBtnName,
			[JsParameter("comment", typeof(NSString), IsOptional = true)] NSObject nsComment)
		{
			if (WebHelper.IsNullOrUndefined(nsComment)) 
				nsComment = NSString.Empty;

			Call<string, string>(_stats.OnNavigationMenuButtonClicked, nsBtnName, nsComment);
		}

		[JsMethod("onSecondaryWindowButtonClicked:a1:a2:")]
		private void Js_OnSecondaryWindowButtonClicked(
			[JsParameter("btnName", typeof(NSString))] NSObject nsBtnName,
			[JsParameter("windowName", typeof(NSString))] NSObject nsWindowName,
			[JsParameter("comment", typeof(NSString), IsOptional = true)] NSObject nsComment)
		{
			if (WebHelper.IsNullOrUndefined(nsComment)) 
				nsComment = NSString.Empty;

			// Checked after the comment default and before any conversion, so a suppressed click
			// makes no Call at all.
			if (_isAutoClose)
			{
				Log.Info("isAutoClose=1 dont send ButtonClick");
				return ;
			}
			Call<string, string, string>(_stats.OnSecondaryWindowButtonClicked, nsBtnName, nsWindowName, nsComment);
		}

		[JsMethod("onSecondaryWindowToggled:a1:a2:")]
		private void Js_OnSecondaryWindowToggled(
			[JsParameter("isOpen", typeof(bool))] NSObject nsIsOpen,
			[JsParameter("windowName", typeof(NSString))] NSObject nsWindowName,
			[JsParameter("comment", typeof(NSString), IsOptional = true)] NSObject nsComment)
		{
			if (WebHelper.IsNullOrUndefined(nsComment)) 
				nsComment = NSString.Empty;

			Call<bool, string, string>(_stats.OnSecondaryWindowToggled, nsIsOpen, nsWindowName, nsComment);
		}
	}
}
