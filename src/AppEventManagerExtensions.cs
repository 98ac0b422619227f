/*
 * Turns three user interface actions (picking a menu item, clicking the web view and clicking the
 * buy-now control) into events sent through an AppEventManager. Each method checks its receiver,
 * then builds a user actor, a UserActionInfo that pairs an action type with a target string, and
 * an empty result, and passes all three to SendEvent.
 */
using Util;
using McModel.AppEvents;
using MonoMac.WebKit;

namespace MacCleaner2
{
    public static class AppEventManagerExtensions
    {
        public static void OnMenuItemSelected(this AppEventManager @this, Jsvm.MenuItemId id)
        {
            Check.This(@this);

            ActorInfo actor       = CreateActorInfo();
            // The target string is whatever id.ToString() returns, so the text sent follows that
            // value's string form.
            var       userAction  = new UserActionInfo(ActionType.Select, id.ToString());
            var       result      = ResultInfo.Empty;

            @this.SendEvent(actor, userAction, result);
        }

        public static void OnWebViewClicked(this AppEventManager @this, DomEvent evt)
        {
            Check.This(@this);
            Check.ArgumentNotNull(evt, "evt");

            ActorInfo actor       = CreateActorInfo();
            var       userAction  = new UserActionInfo(ActionType.Click, "MainWindow");
            var       result      = ResultInfo.Empty;

            @this.SendEvent(actor, userAction, result);
        }

        public static void OnBuyNowClicked(this AppEventManager @this)
        {
            Check.This(@this);

            ActorInfo actor       = CreateActorInfo();
            var       userAction  = new UserActionInfo(ActionType.Click, "BuyNow");
            var       result      = ResultInfo.Empty;

            @this.SendEvent(actor, userAction, result);
        }

        /// <summary>
        /// Each event gets a new UserActorInfo as its actor.
        /// </summary>
        private static ActorInfo CreateActorInfo()
        {
            return new UserActorInfo();
        }
    }
}
