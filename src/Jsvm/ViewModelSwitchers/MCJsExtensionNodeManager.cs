/*
 * Exposes the extension cleanup manager to JavaScript as JsExtensionNodeManager, routing the
 * check-all toggle and the all-checked query to extension-wide calls that ignore the details type.
 */
using System;
using System.Threading.Tasks;
using MacCleaner2.Jsvm.ViewModels;
using MacCleaner2.Messages;
using McModel.LiteModel;
using Util.Data;
using Util.Messaging;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModelSwitchers {
	[JsClass("JsExtensionNodeManager")]
	internal sealed class MCJsExtensionNodeManager : MCJsNodeManager {
		public MCJsExtensionNodeManager(NodeManager manager, INodeManagerDelegate @delegate) : base(manager, @delegate) {
		}

		public new ExtensionCleanupManager Manager {
			get {
				return (ExtensionCleanupManager)base.Manager;
			}
		}

		protected override Task<bool> ToggleAllItemsCheckStateAsyncImpl(JsDetailsType type) {
			return Manager.ToggleAllExtensionsCheckStateAsync();
		}

		/// <summary>
		/// Awaits the manager's task, while the toggle returns it directly; both produce the same
		/// bool.
		/// </summary>
		protected override async Task<bool> AreAllItemsCheckedAsyncImpl(JsDetailsType type) {
			return await Manager.AreAllExtensionsCheckedAsync();
		}
	}
}
