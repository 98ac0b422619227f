/*
 * Exposes a menu item's status to JavaScript as a JsMenuItemStatus object. Its label, label type,
 * progress and notification flag are read from the delegate given to the constructor on each call.
 * The JS-bound methods wrap those answers as Foundation NSString or NSNumber values. GetStatusInfo
 * refreshes one shared info object before handing it out.
 */
using Util;
using Util.Scripting.JavaScript;
using Util.MonoMac.WebKit;
using MonoMac.Foundation;
using Util.MonoMac.Foundation;

namespace MacCleaner2.Jsvm
{
	[JsClass ("JsMenuItemStatus")]
	public class MCJsMenuItemStatus: CNJsObject
	{
		public MCJsMenuItemStatus (IMenuItemStatusDelegate @delegate)
		{
			Check.ArgumentNotNull (@delegate, "delegate");
			_delegate = @delegate;
			_info = new MenuItemStatusInfo (this);
		}
		
		public object GetStatusInfo()
		{
			_info.Update ();
			return _info;
		}
		
		public string GetLabel ()
		{
			return _delegate.GetLabel (this);
		}

		public MenuItemLabelType GetLabelType ()
		{
			return _delegate.GetLabelType (this);
		}

		public double? GetProgress()
		{
			return _delegate.GetProgress (this);
		}

		public bool HasNotification
		{
			get
			{
				return _delegate.HasNotification;
			}
		}
		
		[JsMethod ("label")]
		NSString Js_GetLabel()
		{
			return (NSString)GetLabel ();
		}

		[JsMethod ("labelType")]
		NSString Js_GetLabelType()
		{
			MenuItemLabelType labelType = GetLabelType ();
			return (NSString)EnumHelper.GetJsRepresentationOf (labelType);
		}
		
		[JsMethod ("progress")]
		NSNumber Js_GetProgress()
		{
			double? progress = GetProgress ();
			// A null progress reaches JavaScript as null rather than a number, so an item with no
			// progress can be told apart from one at zero.
			return (progress != null ? NSNumber.FromDouble ((double)progress) : null);
		}
		
		[JsMethod ("hasNotification", ReturnType = typeof (bool))]
		NSNumber Js_HasNotification()
		{
			bool val = HasNotification;
			return CNConsts.NumberFromBool (val);
		}
		
		readonly IMenuItemStatusDelegate _delegate;
		readonly MenuItemStatusInfo _info;
	}
}
