/*
 * Turns UI events into statistics records appended to the statistics service: button clicks,
 * secondary windows opening and closing, menu and view changes, link opens, license status changes
 * and the in-app purchase fallback. Most events also carry context read at call time from the app:
 * the selected menu item id, sent twice (as MenuItem and DescriptorId), and the current view model
 * type. Short overloads funnel into one full-parameter method per event kind, where an empty
 * comment becomes null. Button and window methods call AppStatistics.TrackUserActivity first;
 * menu, view, link, license and fallback events do not.
 */
using System;
using Util;
using Util.IO;
using Util.WebX;
using Util.Statistics;

namespace MacCleaner2.Jsvm
{
    internal sealed class StatisticsHelper
    {
        #region Fields

        /// <summary>
        /// Source of the selected menu item and the current view model, both read anew on every
        /// event.
        /// </summary>
        private readonly MCJsApplication _app;
        /// <summary>
        /// Not null-checked in the constructor; it is read only for NagStyle when the trial-limit
        /// window opens.
        /// </summary>
        private readonly MacCleaner2Application _appCleaner;
        private readonly McModel.LiteModel.StatisticsService _statisticsService;

        #endregion

        #region Constructors

        public StatisticsHelper(MCJsApplication app, MacCleaner2Application appCleaner)
        {
            Check.ArgumentNotNull(app, nameof(app));

            _app = app;
            _appCleaner = appCleaner;

            // Read once here, so every event goes to the service the app held when this helper was
            // built.
            _statisticsService = app.StatisticsService;
        }

        #endregion

        /// <summary>
        /// Enum overloads send the parameter's name as text via ToString and otherwise behave like
        /// the string overloads.
        /// </summary>
        public void OnButtonClicked(Util.Statistics.EventParameter buttonName)
        {
            OnButtonClicked(buttonName.ToString());
        }

        public void OnButtonClicked(string buttonName)
        {
            OnButtonClicked(buttonName, string.Empty);
        }

        public void OnButtonClicked(
            Util.Statistics.EventParameter buttonName,
            string                         comment)
        {
            OnButtonClicked(buttonName.ToString(), comment);
        }
        /// <summary>
        /// Turns an empty or null comment into null, so it is appended as null rather than "": ""
        /// becomes null, "x" stays "x".
        /// </summary>
        string Empty_To_Null(string s){
            return string.IsNullOrEmpty(s) ? null : s;
        }
        public void OnButtonClicked(string buttonName, string comment)
        {
            // Activity is tracked before the null check, so it is recorded even when a null
            // buttonName then throws.
            AppStatistics.TrackUserActivity();

            Check.ArgumentNotNull(buttonName, nameof(buttonName));

            // SelectedMenuItem is dereferenced without a check; a null value throws
            // NullReferenceException here.
            var idString = _app.SelectedMenuItem.Id.ToString();
            var viewModelType = GetCurrentViewModelType();

 
            // After the event key and its value, the remaining arguments are passed as
            // parameter-key/value pairs; the same id string fills both MenuItem and DescriptorId.
            _statisticsService.Append(EventKey.ButtonClicked,
                                        buttonName,
                                        EventParameter.MenuItem,
                                        idString,
                                        EventParameter.DescriptorId,
                                        idString,
                                        EventParameter.ViewModel,
                                        viewModelType.ToString(),
                                        EventParameter.Comment,
                                        Empty_To_Null(comment));
			
		}

		/// <summary>
		/// Records the same ButtonClicked event as a plain button click, adding the item's text and
		/// index as given, without conversion.
		/// </summary>
		public void OnDetailsItemClicked(string buttonName, string comment,
		                                 string itemText, string itemIndex)
		{
			AppStatistics.TrackUserActivity();

			Check.ArgumentNotNull(buttonName, nameof(buttonName));

			var idString = _app.SelectedMenuItem.Id.ToString();
			var viewModelType = GetCurrentViewModelType();

			_statisticsService.Append(EventKey.ButtonClicked,
			                         buttonName,
			                         EventParameter.MenuItem,
			                         idString,
			                         EventParameter.DescriptorId,
			                         idString,
			                         EventParameter.ViewModel,
			                         viewModelType.ToString(),
			                         EventParameter.ItemText,
			                         itemText,
			                         EventParameter.ItemIndex,
			                         itemIndex,
			                         EventParameter.Comment, Empty_To_Null(comment));
		
		}

		/// <summary>
		/// Slide clicks send no comment parameter at all, only the item index next to the usual
		/// menu and view model context.
		/// </summary>
		public void OnSlideButtonClicked(string buttonName, string itemIndex)
		{
			AppStatistics.TrackUserActivity();

			Check.ArgumentNotNull(buttonName, nameof(buttonName));

			var idString = _app.SelectedMenuItem.Id.ToString();
			var viewModelType = GetCurrentViewModelType();

			_statisticsService.Append(EventKey.ButtonClicked,
			                         buttonName,
			                         EventParameter.MenuItem,
			                         idString,
			                         EventParameter.DescriptorId,
			                         idString,
			                         EventParameter.ViewModel,
			                         viewModelType.ToString(),
			                         EventParameter.ItemIndex,
			                         itemIndex);
					
		}

        /// <summary>
        /// The Shown and Hidden overloads differ only in the isOpen flag they pass to
        /// OnSecondaryWindowToggled.
        /// </summary>
        public void OnSecondaryWindowShown(string name)
        {
            OnSecondaryWindowToggled(true, name);
        }

        public void OnSecondaryWindowHidden(string name)
        {
            OnSecondaryWindowToggled(false, name);
        }

        public void OnSecondaryWindowShown(string name, string comment)
        {
            OnSecondaryWindowToggled(true, name, comment);
        }

        public void OnSecondaryWindowHidden(string name, string comment)
        {
            OnSecondaryWindowToggled(false, name, comment);
        }

        public void OnSecondaryWindowToggled(bool isOpen, string windowName)
        {
            OnSecondaryWindowToggled(isOpen, windowName, string.Empty);
        }

        public void OnSecondaryWindowToggled(bool isOpen, string windowName, string comment)
        {
            AppStatistics.TrackUserActivity();

            // Applies only when that window opens; closing it keeps the caller's comment.
            // windowName is compared before its null check, so a null name simply skips this
            // branch.
            if (isOpen && windowName == "TrialIssuesLimitExceedWindowCommon")
            {
                // log 'TrialIssuesLimitExceedWindowCommon' with only 1 nag style
                var oldComment = comment;
                // The caller's comment is discarded and replaced by the nag style name; the log
                // line shows both values.
                comment = _appCleaner.NagStyle.ToString();
                Log.Info("Open TrialIssuesLimitExceedWindowCommon style: '{0}' => '{1}'", oldComment, comment);
            }

            Check.ArgumentNotNull(windowName, nameof(windowName));

            string idString = _app.SelectedMenuItem.Id.ToString();
            var viewModelType = GetCurrentViewModelType();
            
            // isOpen selects the event key: OpenSecondaryWindow when true, CloseSecondaryWindow
            // when false.
            _statisticsService.Append(isOpen ? EventKey.OpenSecondaryWindow : EventKey.CloseSecondaryWindow,
                                        windowName,
                                        EventParameter.MenuItem,
                                        idString,
                                        EventParameter.DescriptorId,
                                        idString,
                                        EventParameter.ViewModel,
                                        viewModelType.ToString(),
                                        EventParameter.Comment,
                                        Empty_To_Null(comment));
                                   
        }

        /// <summary>
        /// Uses the id passed in rather than the selected menu item, as both the event value and
        /// DescriptorId; no MenuItem parameter is sent.
        /// </summary>
        public void OnMenuItemSelected(MenuItemId id)
        {
            string idString = id.ToString();
            var viewModelType = GetCurrentViewModelType();
            
            _statisticsService.Append(EventKey.MenuItemSelected,
                                        idString,
                                        EventParameter.DescriptorId,
                                        idString,
                                        EventParameter.ViewModel,
                                        viewModelType.ToString());
        }

        /// <summary>
        /// Logged under the same MenuItemSelected key, but with the view type passed in rather than
        /// the current view model's type.
        /// </summary>
        public void OnViewTypeChanged(ViewModelType viewType)
        {
            string idString = _app.SelectedMenuItem.Id.ToString();
            
            _statisticsService.Append(EventKey.MenuItemSelected,
                                        idString,
                                        EventParameter.DescriptorId,
                                        idString,
                                        EventParameter.ViewModel,
                                        viewType.ToString());
        }
 
        public void OnNavigationMenuButtonClicked(string btnName)
        {
            OnNavigationMenuButtonClicked(btnName, string.Empty);
        }

        /// <summary>
        /// Sends only the button name and comment, with no menu item or view model context.
        /// </summary>
        public void OnNavigationMenuButtonClicked(string btnName, string comment)
        {
            AppStatistics.TrackUserActivity();

            Check.ArgumentNotNull(btnName, nameof(btnName));
            
            _statisticsService.Append(EventKey.ButtonClicked,
                                        btnName,
                                        EventParameter.Comment,
                                        Empty_To_Null(comment));
        }

        public void OnSecondaryWindowButtonClicked(string btnName, string window, string comment)
        {
            AppStatistics.TrackUserActivity();

            Check.ArgumentNotNull(btnName, nameof(btnName));

            // Also written to the log before the statistics record, including a null window or
            // comment.
            Log.Info("onSecondaryWindowButtonClicked {0} {1} {2}", btnName, window, comment);

            string idString = _app.SelectedMenuItem.Id.ToString();
            var viewModelType = GetCurrentViewModelType();
            
            _statisticsService.Append(EventKey.ButtonClicked,
                                        btnName,
                                        EventParameter.MenuItem,
                                        idString,
                                        EventParameter.DescriptorId,
                                        idString,
                                        EventParameter.ViewModel,
                                        viewModelType.ToString(),
                                        EventParameter.WindowType,
                                        window,
                                        EventParameter.Comment,
                                        Empty_To_Null(comment));
        }

        /// <summary>
        /// isOk is sent as bool.ToString, so the value is "True" or "False".
        /// </summary>
        public void OnLinkInNewWindowOpened(string link, bool isOk, WebBrowserType browserType)
        {
            Check.ArgumentNotNull(link, nameof(link));

            _statisticsService.Append(EventKey.LinkInNewWindowOpened,
                                        link,
                                        EventParameter.IsOk,
                                        isOk.ToString(),
                                        EventParameter.BrowserType,
                                        browserType.ToString());
        }

        public void OnLicenseStatusChanged(ApplicationFramework.Licensing.LicenseStatus status)
        {
            // The licensing status is first mapped through EnumHelper.GetJsLicenseStatus, and the
            // mapped enum's name is sent.
            _statisticsService.Append(EventKey.LicenseStatusChanged,
                                        EnumHelper.GetJsLicenseStatus(status).ToString());
        }

        /// <summary>
        /// Returns ViewModelType.Unknown when the app has no current view model, so callers can
        /// call ToString without a null check.
        /// </summary>
        private ViewModelType GetCurrentViewModelType()
        {
            var currentViewModel = _app.CurrentViewModel;
            var viewModelType = ViewModelType.Unknown;
            if (currentViewModel != null)
            {
                viewModelType = currentViewModel.Type;
            }
            return viewModelType;
        }

        public void OnInappBuyNowFallback() {
            // The event carries an empty string as its value and no parameters.
            _statisticsService.Append(EventKey.InappBuyNowFallBack, string.Empty);
        }
    }
}
