/*
 * For a given menu item status, supplies its label, optional progress and label type, plus a
 * notification flag.
 */
using MacCleaner2.Jsvm.ViewModels;

namespace MacCleaner2.Jsvm
{
	public interface IMenuItemStatusDelegate
	{
		string GetLabel(MCJsMenuItemStatus status);
		double? GetProgress(MCJsMenuItemStatus status);
		MenuItemLabelType GetLabelType(MCJsMenuItemStatus status);
		bool HasNotification { get; }
	}
}
