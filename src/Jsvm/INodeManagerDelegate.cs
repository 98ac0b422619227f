/*
 * Answers per-manager questions: whether a node manager is active, and for each details type
 * whether nodes are checkable, expandable, selectable or findable.
 */
namespace MacCleaner2.Jsvm
{
	internal interface INodeManagerDelegate
	{
		bool IsActive(MCJsNodeManager manager);
		bool IsCheckable(MCJsNodeManager manager, JsDetailsType type);
		bool IsExpandable(MCJsNodeManager manager, JsDetailsType type);
		bool IsSelectable(MCJsNodeManager manager, JsDetailsType type);
		bool IsFindable(MCJsNodeManager manager, JsDetailsType type);
	}
}
