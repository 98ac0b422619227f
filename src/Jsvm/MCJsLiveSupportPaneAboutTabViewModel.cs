/*
 * Supplies the About tab of the live support pane. Each getUpdateInfo call rebuilds one reused
 * AboutTabUpdateInfo from the currently selected menu item. It sets a "What is …" title and an
 * item-specific description. It then fills either the three list items, for System Status, or the
 * home image and text, for every other item. The result is sent as JSON. showWelcomeScreen sends
 * the current view back to its initial view. AboutTabUpdateInfo is the JSON-shaped carrier whose
 * DataMember names become the keys.
 */
using System.Runtime.Serialization;
using MonoMac.Foundation;

using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
    [JsClass("JsLiveSupportPaneAboutTabViewModel")]
    sealed class MCJsLiveSupportPaneAboutTabViewModel : MCJsLiveSupportPaneTabViewModel
    {
        /// <summary>
        /// A single instance is reused and mutated on every call, so each call overwrites what the
        /// previous call returned.
        /// </summary>
        readonly AboutTabUpdateInfo _updateInfo;

        public MCJsLiveSupportPaneAboutTabViewModel(MCJsLiveSupportPaneViewModel parent) : base(parent, LiveSupportTabId.AboutTab, Resources.LiveSupportAboutResources.Title, Resources.LiveSupportAboutResources.ImagePath)
        {
            _updateInfo = new AboutTabUpdateInfo();
        }

        AboutTabUpdateInfo GetUpdateInfo()
        {
            var item = Parent.App.SelectedMenuItem;
            var menuItemId = item.Id;
            // The resource "What is " is concatenated with the item title and " ?". A title "X"
            // gives "What is X ?", with the space before the question mark coming from the
            // literal.
            _updateInfo.Title = Resources.LiveSupportAboutResources.AboutTabUpdateInfoTitle + item.Title + " ?";
            _updateInfo.Description = GetDescription(menuItemId);
            // Reset clears the five optional fields, but not Title or Description. This stops
            // values from a previously selected item from leaking into the new one. For example,
            // moving from System Status to another item would otherwise keep the list items next
            // to the home fields.
            _updateInfo.Reset();
            if (menuItemId == MenuItemId.SystemStatus) {
                _updateInfo.ListItem1 = Resources.LiveSupportAboutResources.AboutTabUpdateInfoListItem1;
                _updateInfo.ListItem2 = Resources.LiveSupportAboutResources.AboutTabUpdateInfoListItem2;
                _updateInfo.ListItem3 = Resources.LiveSupportAboutResources.AboutTabUpdateInfoListItem3;
            } else {
                _updateInfo.HomeImage = Resources.LiveSupportAboutResources.AboutTabUpdateInfoHomeImage;
                _updateInfo.HomeText = Resources.LiveSupportAboutResources.AboutTabUpdateInfoHomeText;
            }
            return _updateInfo;
        }

        /// <summary>
        /// Only System Status and Anti-Theft have their own text; every other menu item gets the
        /// generic description.
        /// </summary>
        public static string GetDescription(MenuItemId selectedMenuItemId)
        {
            switch (selectedMenuItemId) {
                case MenuItemId.SystemStatus:
                    return Resources.LiveSupportAboutResources.SystemStatusDescription;
                case MenuItemId.AntiTheft:
                    return Resources.LiveSupportAboutResources.AntiTheftDescription;
                default:
                    return Resources.LiveSupportAboutResources.AboutTabUpdateInfoDescription;
            }
        }

        [JsMethod("getUpdateInfo")]
        NSString Js_GetUpdateInfo()
        {
            return (NSString)JsonHelper.MakeJson(GetUpdateInfo());
        }

        [JsMethod("showWelcomeScreen")]
        MCJsLiveSupportPaneAboutTabViewModel Js_ShowWelcomeScreen()
        {
            GUILogger.JsCall("showWelcomeScreen");
            // Reaches the view switcher through the parent pane's application and its current view
            // model.
            Parent.App.CurrentViewModel.Switcher.SwitchToInitialView();
            return this;
        }
    }

    [JsDataClass(null)]
    [DataContract(Name = "AboutTabUpdateInfo")]
    sealed class AboutTabUpdateInfo
    {
        /// <summary>
        /// Every field starts as an empty string rather than null, the same state Reset restores
        /// for the optional fields.
        /// </summary>
        public AboutTabUpdateInfo()
        {
            ListItem3 = string.Empty;
            ListItem2 = string.Empty;
            ListItem1 = string.Empty;
            HomeText = string.Empty;
            HomeImage = string.Empty;
            Description = string.Empty;
            Title = string.Empty;
        }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "homeImage")]
        public string HomeImage { get; set; }

        [DataMember(Name = "homeText")]
        public string HomeText { get; set; }

        [DataMember(Name = "listItem1")]
        public string ListItem1 { get; set; }

        [DataMember(Name = "listItem2")]
        public string ListItem2 { get; set; }

        [DataMember(Name = "listItem3")]
        public string ListItem3 { get; set; }

        /// <summary>
        /// Title and Description are left alone, because GetUpdateInfo sets them on every call
        /// before Reset.
        /// </summary>
        public void Reset()
        {
            ListItem3 = string.Empty;
            ListItem2 = string.Empty;
            ListItem1 = string.Empty;
            HomeText = string.Empty;
            HomeImage = string.Empty;
        }
    }
}
