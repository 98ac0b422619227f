/*
 * Builds the data sent to the Anti-Theft main view. Each constructor copies its texts and image
 * paths from the static AntiTheftMainResources fields, so an instance holds whatever those fields
 * held when it was created. The top object nests four section objects, one per block of the page,
 * each filled by its own constructor. DataContract and DataMember names set the camel-case keys
 * the script side sees, and the section keys end in Section.
 */
using System.Runtime.Serialization;
using Util.Scripting.JavaScript;
using Util;

namespace MacCleaner2.Jsvm.ViewModels
{
//-----------------------------------------------------------------------------
	[JsDataClass]
	[DataContract (Name = "AntiTheftMainInitialInfo")]
	internal sealed class AntiTheftMainInitialInfo
	{
		public AntiTheftMainInitialInfo ()
		{
			// The resource strings are copied by reference into properties, so reassigning a
			// resource field afterwards does not reach an instance already built.
			AntiTheft = Resources.AntiTheftMainResources.AntiTheft;
			IsNotActivated = Resources.AntiTheftMainResources.IsNotActivated;
			IsActivated =  Resources.AntiTheftMainResources.IsActivated;
			Activate = Resources.AntiTheftMainResources.Activate;
			ActivatedImage =  Resources.AntiTheftMainResources.ActivatedImage;
			NotActivatedImage = Resources.AntiTheftMainResources.NotActivatedImage;
			// The sections are created here once, and their properties have private setters.
			// Callers can edit the texts inside a section but cannot swap the section itself.
			WhatIsAntiTheft = new WhatIsAntiTheftSection ();
			WhatToDoIfMacIsStolen = new WhatToDoIfMacIsStolenSection ();
			YourMacIsOffline = new YourMacIsOfflineSection ();
			HowAntiTheftWorks = new HowAntiTheftWorksSection ();
		}
		
		/// <summary>
		/// Text and image members keep public setters, so any value can be overridden after
		/// construction before the object is sent out.
		/// </summary>
		[DataMember (Name = "antiTheft")]
		public string AntiTheft { get; set; }

		[DataMember (Name = "isNotActivated")]
		public string IsNotActivated { get; set; }

		[DataMember (Name = "isActivated")]
		public string IsActivated { get; set; }

		[DataMember (Name = "activate")]
		public string Activate { get; set; }

		[DataMember (Name = "activatedImage")]
		public string ActivatedImage { get; set; }

		[DataMember (Name = "notActivatedImage")]
		public string NotActivatedImage { get; set; }

		/// <summary>
		/// The key adds a Section suffix, so script code reads whatIsAntiTheftSection here. The
		/// plain whatIsAntiTheft key names the title inside that section.
		/// </summary>
		[DataMember (Name = "whatIsAntiTheftSection")]
		public WhatIsAntiTheftSection WhatIsAntiTheft { get; private set; }

		[DataMember (Name = "whatToDoIfMacIsStolenSection")]
		public WhatToDoIfMacIsStolenSection WhatToDoIfMacIsStolen { get; private set; }

		[DataMember (Name = "yourMacIsOfflineSection")]
		public YourMacIsOfflineSection YourMacIsOffline { get; private set; }

		[DataMember (Name = "howAntiTheftWorksSection")]
		public HowAntiTheftWorksSection HowAntiTheftWorks { get; private set; }
	}
//-----------------------------------------------------------------------------
	[JsDataClass]
	[DataContract (Name = "WhatIsAntiTheftSection")]
	internal sealed class WhatIsAntiTheftSection
	{
		/// <summary>
		/// Fills the "What is Anti-Theft?" block with its title, two body texts, the default-state
		/// note and the example report image path.
		/// </summary>
		public WhatIsAntiTheftSection ()
		{
			WhatIsAntiTheft = Resources.AntiTheftMainResources.WhatIsAntiTheft;
			AntiTheftIsService = Resources.AntiTheftMainResources.AntiTheftIsService;
			WhenYourLostMac = Resources.AntiTheftMainResources.WhenYourLostMac;
			ByDefault = Resources.AntiTheftMainResources.ByDefault;
			// Image members carry file paths such as images/anti-theft-map.png rather than display
			// text.
			ReportExampleImage = Resources.AntiTheftMainResources.ReportExampleImage;
		}
		
		[DataMember (Name = "whatIsAntiTheft")]
		public string WhatIsAntiTheft { get; set; }

		[DataMember (Name = "antiTheftIsService")]
		public string AntiTheftIsService { get; set; }

		[DataMember (Name = "whenYourLostMac")]
		public string WhenYourLostMac { get; set; }

		[DataMember (Name = "byDefault")]
		public string ByDefault { get; set; }

		[DataMember (Name = "reportExampleImage")]
		public string ReportExampleImage { get; set; }
	}
//-----------------------------------------------------------------------------
	[JsDataClass]
	[DataContract (Name = "WhatToDoIfMacIsStolenSection")]
	internal sealed class WhatToDoIfMacIsStolenSection
	{
		/// <summary>
		/// Fills the stolen-Mac block with a title, one text per step and three image paths, for
		/// the notification, report and police badge.
		/// </summary>
		public WhatToDoIfMacIsStolenSection ()
		{
			WhatToDoIfMacIsStolen = Resources.AntiTheftMainResources.WhatToDoIfMacIsStolen;
			TellUs = Resources.AntiTheftMainResources.TellUs;
			LogInWithAccount = Resources.AntiTheftMainResources.LogInWithAccount;
			ReceiveReport = Resources.AntiTheftMainResources.ReceiveReport;
			WhenMacGoesOnline = Resources.AntiTheftMainResources.WhenMacGoesOnline;
			ReportToPolice = Resources.AntiTheftMainResources.ReportToPolice;
			ThisDataHelpPolice = Resources.AntiTheftMainResources.ThisDataHelpPolice;
			NotificationImage = Resources.AntiTheftMainResources.NotificationImage;
			ReportImage = Resources.AntiTheftMainResources.ReportImage;
			PoliceBadgeImage = Resources.AntiTheftMainResources.PoliceBadgeImage;
		}
		
		[DataMember (Name = "whatToDoIfMacIsStolen")]
		public string WhatToDoIfMacIsStolen { get; set; }

		[DataMember (Name = "tellUs")]
		public string TellUs { get; set; }

		[DataMember (Name = "logInWithAccount")]
		public string LogInWithAccount { get; set; }

		[DataMember (Name = "receiveReport")]
		public string ReceiveReport { get; set; }

		[DataMember (Name = "whenMacGoesOnline")]
		public string WhenMacGoesOnline { get; set; }

		[DataMember (Name = "reportToPolice")]
		public string ReportToPolice { get; set; }

		[DataMember (Name = "thisDataHelpPolice")]
		public string ThisDataHelpPolice { get; set; }

		[DataMember (Name = "notificationImage")]
		public string NotificationImage { get; set; }

		[DataMember (Name = "reportImage")]
		public string ReportImage { get; set; }

		[DataMember (Name = "policeBadgeImage")]
		public string PoliceBadgeImage { get; set; }
	}
//-----------------------------------------------------------------------------
	[JsDataClass]
	[DataContract (Name = "YourMacIsOfflineSection")]
	internal sealed class YourMacIsOfflineSection
	{
		/// <summary>
		/// Fills the offline notice block with its title, body text and an image path.
		/// </summary>
		public YourMacIsOfflineSection ()
		{
			YourMacIsOffline = Resources.AntiTheftMainResources.YourMacIsOffline;
			NeedsActiveInternetConnection = Resources.AntiTheftMainResources.NeedsActiveInternetConnection;
			FailedInternetConnectionImage = Resources.AntiTheftMainResources.FailedInternetConnectionImage;
		}
		
		[DataMember (Name = "yourMacIsOffline")]
		public string YourMacIsOffline { get; set; }

		[DataMember (Name = "needsActiveInternetConnection")]
		public string NeedsActiveInternetConnection { get; set; }

		/// <summary>
		/// The key noInternetConnectionImage does not match the property name
		/// FailedInternetConnectionImage, and script code must use the key.
		/// </summary>
		[DataMember (Name = "noInternetConnectionImage")]
		public string FailedInternetConnectionImage { get; set; }
	}
//-----------------------------------------------------------------------------
	[JsDataClass]
	[DataContract (Name = "HowAntiTheftWorksSection")]
	internal sealed class HowAntiTheftWorksSection
	{
		/// <summary>
		/// Fills the largest block, which mixes feature texts and image paths with the requirements
		/// and notice lines.
		/// </summary>
		public HowAntiTheftWorksSection ()
		{
			HowAntiTheftWorks = Resources.AntiTheftMainResources.HowAntiTheftWorks;
			IfMacEverGetsStolen = Resources.AntiTheftMainResources.IfMacEverGetsStolen;
			TrackLocation = Resources.AntiTheftMainResources.TrackLocation;
			CurrentGeographicalPosition = Resources.AntiTheftMainResources.CurrentGeographicalPosition;
			CameraMustBeAttached = Resources.AntiTheftMainResources.CameraMustBeAttached;
			PhotoOfTheThief = Resources.AntiTheftMainResources.PhotoOfTheThief;
			MakeThiefSnapshot = Resources.AntiTheftMainResources.MakeThiefSnapshot;
			TrackingMacLocationImage = Resources.AntiTheftMainResources.TrackingMacLocationImage;
			ThiefImage = Resources.AntiTheftMainResources.ThiefImage;
			CameraImage = Resources.AntiTheftMainResources.CameraImage;
			Requirements = Resources.AntiTheftMainResources.Requirements;
			InternetConnection = Resources.AntiTheftMainResources.InternetConnection;
			Account = Resources.AntiTheftMainResources.Account;
			JustInTimeNotice = Resources.AntiTheftMainResources.JustInTimeNotice;
			// Texts such as these keep braced tokens like {Company} exactly as the resource holds
			// them; nothing in this class replaces them.
			CompanyEula = Resources.AntiTheftMainResources.CompanyEula;
			CompanyPrivacyPolicy = Resources.AntiTheftMainResources.CompanyPrivacyPolicy;
			InCaseOfActivated = Resources.AntiTheftMainResources.InCaseOfActivated;
			WeWillCollect = Resources.AntiTheftMainResources.WeWillCollect;
			InternetImage = Resources.AntiTheftMainResources.InternetImage;
			// Every other value in this file comes from AntiTheftMainResources, but the account
			// image is taken from ApplicationResources.
			AccountImage = Resources.ApplicationResources.AccountImage;
		}
		
		[DataMember (Name = "howAntiTheftWorks")]
		public string HowAntiTheftWorks { get; set; }

		[DataMember (Name = "ifMacEverGetsStolen")]
		public string IfMacEverGetsStolen { get; set; }

		[DataMember (Name = "trackLocation")]
		public string TrackLocation { get; set; }

		[DataMember (Name = "currentGeographicalPosition")]
		public string CurrentGeographicalPosition { get; set; }

		[DataMember (Name = "cameraMustBeAttached")]
		public string CameraMustBeAttached { get; set; }

		[DataMember (Name = "photoOfTheThief")]
		public string PhotoOfTheThief { get; set; }

		[DataMember (Name = "makeThiefSnapshot")]
		public string MakeThiefSnapshot { get; set; }

		[DataMember (Name = "trackingMacLocationImage")]
		public string TrackingMacLocationImage { get; set; }

		[DataMember (Name = "thiefImage")]
		public string ThiefImage { get; set; }

		[DataMember (Name = "cameraImage")]
		public string CameraImage { get; set; }

		[DataMember (Name = "requirements")]
		public string Requirements { get; set; }

		[DataMember (Name = "internetConnection")]
		public string InternetConnection { get; set; }

		[DataMember (Name = "account")]
		public string Account { get; set; }

		[DataMember (Name = "justInTimeNotice")]
		public string JustInTimeNotice { get; set; }

		[DataMember (Name = "companyEula")]
		public string CompanyEula { get; set; }

		[DataMember (Name = "companyPrivacyPolicy")]
		public string CompanyPrivacyPolicy { get; set; }

		[DataMember (Name = "inCaseOfActivated")]
		public string InCaseOfActivated { get; set; }

		[DataMember (Name = "weWillCollect")]
		public string WeWillCollect { get; set; }

		[DataMember (Name = "internetImage")]
		public string InternetImage { get; set; }

		[DataMember (Name = "accountImage")]
		public string AccountImage { get; set; }
	}
}
