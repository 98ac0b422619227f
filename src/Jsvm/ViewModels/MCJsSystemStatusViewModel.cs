/*
 * Drives the system status panel and exposes it to script under the name JsSystemStatusViewModel.
 * It works on the auto-cleanup service and asks the switcher which find-and-fix stage is current
 * and whether the status is unknown. GetUpdateInfo first picks the button and description text for
 * that stage, then fills counts and criticality levels either with placeholders or from the
 * service's issues. All of this goes into one reused SystemStatusUpdateInfo. The script methods
 * start a scan or switch to find-and-fix, or open the activation, registration and account windows
 * and links. Two data classes carry what script receives: fixed labels once at start, and the
 * mutable update values on each refresh.
 */
using System;
using System.Runtime.Serialization;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;
using Util.Statistics;
using McModel.LiteModel;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Jsvm.Windows;
using MacCleaner2.Resources;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsSystemStatusViewModel")]
	sealed class MCJsSystemStatusViewModel : MCJsServiceBasedViewModel
	{
		public MCJsSystemStatusViewModel(SystemStatusViewModelSwitcher switcher,
			ViewModelType type)
			: base(switcher, switcher.Service, type)
		{
			_initialInfo = new SystemStatusInitialInfo();
			_updateInfo = new SystemStatusUpdateInfo();
			_switcher = switcher;
		}

		/// <summary>
		/// Hides the base property with a cast, so it throws InvalidCastException if the base
		/// service is not an AutoCleanupService.
		/// </summary>
		public new AutoCleanupService Service => (AutoCleanupService)base.Service;

		protected override Object InitialInfo => _initialInfo;

		protected override Object GetUpdateInfo()
		{
			// While disabled, the previous values are returned unchanged.
			if (!IsEnabled)
				return _updateInfo;
			var currentViewModelType = _switcher.GetCurrentFindFixViewModelType();
			var isStatusUnknown = _switcher.IsStatusUnknown();
			// Stage texts are set before the counts. A stage other than these three leaves the
			// texts from the last match, or the constructor defaults FixItemsSafely and
			// StartToAnalyze if none has matched yet.
			if (currentViewModelType == ViewModelType.FindFixStart)
			{
				_updateInfo.PerformButtonText = SystemStatusResources.StartScan;
				// At the start stage the prompt depends on the status: an unknown status asks for
				// a first analysis, and a known one gives the keep-in-good-condition hint.
				_updateInfo.DescriptionText = isStatusUnknown ?
					SystemStatusResources.StartToAnalyze :
					SystemStatusResources.UseToKeepInGoodCondition;
			}
			else if (currentViewModelType == ViewModelType.FindFixScan)
			{
				_updateInfo.PerformButtonText = SystemStatusResources.StartFindFix;
				_updateInfo.DescriptionText = SystemStatusResources.StartToAnalyze;
			}
			else if (currentViewModelType == ViewModelType.FindFixChat)
			{
				_updateInfo.PerformButtonText = SystemStatusResources.ContinueToLiveReview;
				_updateInfo.DescriptionText = SystemStatusResources.ShareResults;
			}
			// An unknown status overrides the counts at every stage, including scan and chat.
			if (isStatusUnknown)
			{
				FillUnknownStateUpdate();
				return _updateInfo;
			}
			FillUpdate();
			return _updateInfo;
		}

		/// <summary>
		/// Shows the unknown state: the total count and item word are empty, the three section
		/// counts show the InitialCount placeholder, and the criticalities are null so script gets
		/// no level.
		/// </summary>
		void FillUnknownStateUpdate()
		{
			_updateInfo.TotalStatusText = SystemStatusResources.Unknown;
			_updateInfo.TotalCount = String.Empty;
			_updateInfo.ItemsText = String.Empty;
			_updateInfo.PerformanceCount = _updateInfo.SecurityCount =
				_updateInfo.CleaningCount = SystemStatusResources.InitialCount;
			_updateInfo.TotalCriticality = _updateInfo.PerformanceCriticality =
				_updateInfo.SecurityCriticality = _updateInfo.CleaningCriticality = null;
		}

		void FillUpdate()
		{
			// Issues are read again from the service on each refresh and are not cached here.
			var issues = Service.GetIssues();

			var totalCriticality = issues.TotalCriticality;
			var cleaningCriticality = issues.CleaningCriticality;
			var securityCriticality = issues.SecurityCriticality;
			var performanceCriticality = issues.PerformanceCriticality;

			// Criticality levels go to script as strings produced by ToString on the service's
			// values.
			_updateInfo.TotalCriticality = totalCriticality.ToString();
			_updateInfo.CleaningCriticality = cleaningCriticality.ToString();
			_updateInfo.SecurityCriticality = securityCriticality.ToString();
			_updateInfo.PerformanceCriticality = performanceCriticality.ToString();

			// Both bounds are inclusive. A total equal to MediumLevelThreshold still reads
			// Excellent, a total above it and up to SeriousLevelThreshold reads Medium, and
			// anything higher reads Serious.
			if (totalCriticality <= MCJsApplication.MediumLevelThreshold)
				_updateInfo.TotalStatusText = SystemStatusResources.Excellent;
			else if (totalCriticality <= MCJsApplication.SeriousLevelThreshold)
				_updateInfo.TotalStatusText = SystemStatusResources.MediumStatus;
			else
				_updateInfo.TotalStatusText = SystemStatusResources.SeriousStatus;

			// The total is read through a cast to PluginModel, which throws if the issues object
			// is not one. A total of 1 gives "1" with the singular word; 0 or 2 give the plural.
			var totalCount = ((PluginModel)issues).TotalCount;
			_updateInfo.TotalCount = totalCount.ToString();
			_updateInfo.ItemsText = totalCount == 1 ?
				SystemStatusResources.ItemSingle : SystemStatusResources.ItemsPlural;

			_updateInfo.CleaningCount = issues.CleaningCount.ToString();
			_updateInfo.SecurityCount = issues.SecurityCount.ToString();
			_updateInfo.PerformanceCount = issues.PerformanceCount.ToString();
		}

		/// <summary>
		/// The scan is started on the service before the find-and-fix view is selected.
		/// </summary>
		void StartScan()
		{
			Service.StartScan();

			_switcher.SelectFindFix();
		}

		[JsMethod("perform")]
		MCJsSystemStatusViewModel Js_Perform()
		{
			GUILogger.JsCall("perform");
			var currentViewModelType = _switcher.GetCurrentFindFixViewModelType();
			// Only the start stage starts a scan. The scan and chat stages just switch views, and
			// any other stage does nothing, though this is still returned.
			if (currentViewModelType == ViewModelType.FindFixStart)
				StartScan();
			else if (currentViewModelType == ViewModelType.FindFixScan ||
				currentViewModelType == ViewModelType.FindFixChat)
				_switcher.SelectFindFix();
			return this;
		}

		[JsMethod("goToFindFix")]
		MCJsSystemStatusViewModel Js_GoToFindFix()
		{
			GUILogger.JsCall("goToFindFix");
			_switcher.SelectFindFix();
			return this;
		}

		[JsMethod("activate")]
		MCJsSystemStatusViewModel Js_Activate()
		{
			GUILogger.JsCall("activate");
			App.ShowActivationWindow();
			return this;
		}

		[JsMethod("logIn")]
		MCJsSystemStatusViewModel Js_LogIn()
		{
			GUILogger.JsCall("logIn");
			// Log in and sign up open the same window type and differ only in its initial state;
			// the null callback means nothing runs when it closes.
			App.ShowRegistrationWindow(RegistrationWindowType.AccessAllFeatures,
				RegistrationWindowState.LogIn, null);
			return this;
		}

		[JsMethod("signUp")]
		MCJsSystemStatusViewModel Js_SignUp()
		{
			GUILogger.JsCall("signUp");
			App.ShowRegistrationWindow(RegistrationWindowType.AccessAllFeatures,
				RegistrationWindowState.SignUp, null);
			return this;
		}

		[JsMethod("logOut")]
		MCJsSystemStatusViewModel Js_LogOff()
		{
			GUILogger.JsCall("logOut");
			App.LogOff();
			return this;
		}
		
		[JsMethod("openManageAccountLink")]
		MCJsSystemStatusViewModel Js_OpenManageAccountLink()
		{
			GUILogger.JsCall("openManageAccountLink");
			ApplicationHelper.OpenAccountLink(App);
			return this;
		}

		[JsMethod("openChangePasswordLink")]
		MCJsSystemStatusViewModel Js_OpenChangePasswordLink()
		{
			GUILogger.JsCall("openChangePasswordLink");
			ApplicationHelper.OpenRecoverLink(App);
			return this;
		}

		readonly SystemStatusInitialInfo _initialInfo;
		readonly SystemStatusUpdateInfo _updateInfo;
		readonly SystemStatusViewModelSwitcher _switcher;
	}

	/// <summary>
	/// Fixed labels and image paths sent to script once, under the DataMember names. Private
	/// setters leave the constructor as the only place these values are set.
	/// </summary>
	[JsDataClass, DataContract(Name = "SystemStatusInitialInfo")]
	sealed class SystemStatusInitialInfo
	{
		public SystemStatusInitialInfo()
		{
			Status = SystemStatusResources.Unknown;
			CleaningCount = SecurityCount = PerformanceCount = SystemStatusResources.InitialCount;
			CleaningUnderTitle = SystemStatusResources.Cleaning;
			SecurityUnderTitle = SystemStatusResources.Security;
			PerformanceUnderTitle = SystemStatusResources.Performance;
			// Built from the system user name, for example user name "user" gives "user's".
			MacOwnerName = Environment.UserName + "'s";
			MacText = SystemStatusResources.MacText;
			LogInWithYourAccount = SystemStatusResources.LogInWithYourAccount;
			LogIn = SystemStatusResources.LogIn;
			Or = SystemStatusResources.Or;
			CreateFreeAccount = SystemStatusResources.CreateFreeAccount;
			ActivateYourLicense = SystemStatusResources.ActivateYourLicense;
			YourLicenseIsActivated = SystemStatusResources.YourLicenseIsActivated;
			NotActivatedImage = SystemStatusResources.NotActivatedImage;
			ActivatedImage = SystemStatusResources.ActivatedImage;
			ManageAccount = SystemStatusResources.ManageAccount;
			ChangePassword = SystemStatusResources.ChangePassword;
			LogOut = SystemStatusResources.LogOut;
			ActivateProduct = SystemStatusResources.ActivateProduct;
			SystemStatus = SystemStatusResources.SystemStatus;
			YourSystemStatusIs = SystemStatusResources.YourSystemStatusIs;
			FindFix = SystemStatusResources.FindFix;
			// Starts with no criticality level, the same as the unknown state in
			// FillUnknownStateUpdate.
			PerformanceCriticality = SecurityCriticality = CleaningCriticality
				= TotalCriticality = null;
			YourMacIsOffline = SystemStatusResources.YourMacIsOffline;
			MacIsOfflineImage = SystemStatusResources.MacIsOfflineImage;
			AccountImage = ApplicationResources.AccountImage;
		}

		[DataMember(Name = "status")]
		public String Status { get; private set; }

		[DataMember(Name = "cleaningCount")]
		public String CleaningCount { get; private set; }

		[DataMember(Name = "securityCount")]
		public String SecurityCount { get; private set; }

		[DataMember(Name="performanceCount")]
		public String PerformanceCount { get; private set; }

		[DataMember(Name = "cleaningUnderTitle")]
		public String CleaningUnderTitle { get; private set; }

		[DataMember(Name = "securityUnderTitle")]
		public String SecurityUnderTitle { get; private set; }

		[DataMember(Name = "performanceUnderTitle")]
		public String PerformanceUnderTitle { get; private set; }

		[DataMember(Name = "macOwnerName")]
		public String MacOwnerName { get; private set; }

		[DataMember(Name = "macText")]
		public String MacText { get; private set; }

		[DataMember(Name = "logInWithYourAccount")]
		public String LogInWithYourAccount { get; private set; }

		[DataMember(Name = "logIn")]
		public String LogIn { get; private set; }

		[DataMember(Name = "or")]
		public String Or { get; private set; }

		[DataMember(Name = "createFreeAccount")]
		public String CreateFreeAccount { get; private set; }

		[DataMember(Name = "activateYourLicense")]
		public String ActivateYourLicense { get; private set; }

		[DataMember(Name = "yourLicenseIsActivated")]
		public String YourLicenseIsActivated { get; private set; }

		[DataMember(Name = "notActivatedImage")]
		public String NotActivatedImage { get; private set; }

		[DataMember(Name = "activatedImage")]
		public String ActivatedImage { get; private set; }

		[DataMember(Name = "manageAccount")]
		public String ManageAccount { get; private set; }

		[DataMember(Name = "changePassword")]
		public String ChangePassword { get; private set; }

		[DataMember(Name = "logOut")]
		public String LogOut { get; private set; }

		[DataMember(Name = "activateProduct")]
		public String ActivateProduct { get; private set; }

		[DataMember(Name = "systemStatus")]
		public String SystemStatus { get; private set; }

		[DataMember(Name = "yourSystemStatusIs")]
		public String YourSystemStatusIs { get; private set; }

		[DataMember(Name = "findFix")]
		public String FindFix { get; private set; }

		[DataMember(Name = "cleaningCriticality")]
		public String CleaningCriticality { get; private set; }

		[DataMember(Name = "securityCriticality")]
		public String SecurityCriticality { get; private set; }

		[DataMember(Name = "performanceCriticality")]
		public String PerformanceCriticality { get; private set; }

		[DataMember(Name = "totalCriticality")]
		public String TotalCriticality { get; private set; }

		[DataMember(Name = "yourMacIsOffline")]
		public String YourMacIsOffline { get; private set; }

		[DataMember(Name = "macIsOfflineImage")]
		public String MacIsOfflineImage { get; private set; }

		[DataMember(Name = "accountImage")]
		public String AccountImage { get; set; }
	}

	/// <summary>
	/// A single instance is kept by the view model and overwritten on each enabled refresh.
	/// TotalStatusText stays null until the first fill.
	/// </summary>
	[JsDataClass, DataContract(Name = "SystemStatusUpdateInfo")]
	sealed class SystemStatusUpdateInfo
	{
		public SystemStatusUpdateInfo()
		{
			// Counts start empty rather than with the InitialCount placeholder, until the first
			// refresh fills them.
			ItemsText = PerformanceCount = SecurityCount = CleaningCount
				= TotalCount = String.Empty;
			PerformanceCriticality = SecurityCriticality = CleaningCriticality
				= TotalCriticality = null;
			PerformButtonText = SystemStatusResources.FixItemsSafely;
			DescriptionText = SystemStatusResources.StartToAnalyze;
		}

		[DataMember(Name = "totalStatusText")]
		public String TotalStatusText { get; set; }

		[DataMember(Name = "totalCount")]
		public String TotalCount { get; set; }

		[DataMember(Name = "itemsText")]
		public String ItemsText { get; set; }

		[DataMember(Name = "cleaningCount")]
		public String CleaningCount { get; set; }

		[DataMember(Name = "securityCount")]
		public String SecurityCount { get; set; }

		[DataMember(Name = "performanceCount")]
		public String PerformanceCount { get; set; }

		[DataMember(Name = "cleaningCriticality")]
		public String CleaningCriticality { get; set; }

		[DataMember(Name = "securityCriticality")]
		public String SecurityCriticality { get; set; }

		[DataMember(Name = "performanceCriticality")]
		public String PerformanceCriticality { get; set; }

		[DataMember(Name = "totalCriticality")]
		public String TotalCriticality { get; set; }

		[DataMember(Name = "performButtonText")]
		public String PerformButtonText { get; set; }

		[DataMember(Name = "descriptionText")]
		public String DescriptionText { get; set; }
	}
}
