// Working replacement of the utility library's Util.Statistics: events are appended with their parameters to
// the local statistics file (~/Library/Application Support/<app>/statistics.log); nothing is sent.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Util.IO;

namespace Util.Statistics
{
	public enum EventKey
	{
		Action,
		AppWindow,
		ButtonClicked,
		CloseSecondaryWindow,
		DidBecomeActive,
		DidResignActive,
		DidWakeNotification,
		ExceptionProcessed,
		InappBuyNowFallBack,
		LicenseStatusChanged,
		LinkInNewWindowOpened,
		MacShinyUri,
		MenuItemSelected,
		NoInternetConnection,
		OpenSecondaryWindow,
		UserActionFired,
		UserActionProcessed,
		WillSleepNotification,
	}

	public enum EventParameter
	{
		ActionResult,
		BrowserType,
		Button_Activate,
		Comment,
		DescriptorId,
		DetailsView,
		EraserCleanButton,
		HideDetailsButtonClick,
		InternetConnectionStatus,
		IsOk,
		ItemIndex,
		ItemText,
		LastClassName,
		MenuItem,
		Name,
		NoDomClick,
		ProcessedValue,
		Quit,
		RegisterNowButton,
		Result,
		Scanner,
		ShowDetailsButtonClick,
		Stop,
		Subject,
		TrialIssuesLimitExceedWindow,
		Type,
		ViewModel,
		WindowType,
		Window_Activation,
		X,
		Y,
	}

	public class AppStatistics
	{
		static readonly object s_lock = new object ();

		public static string FilePath { get { return UserFolders.AppFile ("statistics.log"); } }

		public static void TrackUserActivity (bool isBackground = false, bool isTimer = false)
		{
		}

		/// <summary>Appends an event: its key, value and (EventParameter, value) pairs, one line a event.</summary>
		public void Append (EventKey key, string value, params object [] parameterValuePairs)
		{
			var pairs = Enumerable.Range (0, parameterValuePairs.Length / 2)
				.Select (i => parameterValuePairs [2 * i] + "=" + parameterValuePairs [2 * i + 1]);
			var line = string.Join ("\t", new [] { DateTime.UtcNow.ToString ("o", CultureInfo.InvariantCulture), key.ToString (), value ?? "" }.Concat (pairs));
			lock (s_lock) {
				try {
					File.AppendAllText (FilePath, line + Environment.NewLine);
				} catch (IOException ex) {
					Log.Warn ("The statistics file can't be written.", ex);
				}
			}
		}

		public void AppendException (Exception ex, string comment)
		{
			Append (EventKey.ExceptionProcessed, ex.GetType ().Name, EventParameter.Comment, comment, EventParameter.ProcessedValue, ex.Message);
		}
	}

	public static class AppStatisticsManager
	{
		/// <summary>True when this machine has a network interface up besides loopback.</summary>
		public static bool Check_HasInternetConnection ()
		{
			try {
				return NetworkInterface.GetAllNetworkInterfaces ()
					.Any (n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up);
			} catch (NetworkInformationException) {
				return false;
			}
		}
	}
}
