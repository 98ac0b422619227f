/*
 * Binds the extension-manager menu item to its cleanup service, its node manager and two view
 * models, passing MenuItemId.ExtensionManager to the node-based base class. The base calls back
 * into the overrides here to build the menu item, the node manager and each view model, and the
 * intro and main types are listed in a fixed array. The menu label shows the total size of the
 * extensions found, and a rescan is offered only after a finished scan that found nothing.
 */
using System.Collections.Generic;

using MacCleaner2.Jsvm.ViewModels;
using McModel.LiteModel;
using Util.Scripting.JavaScript;
using MacCleaner2.Resources;

namespace MacCleaner2.Jsvm.ViewModelSwitchers {
	internal sealed class ExtensionManagerViewModelSwitcher : NodeBasedViewModelSwitcher {
		public ExtensionManagerViewModelSwitcher(MCJsApplication app, ExtensionCleanupService service)
			: base(app, MenuItemId.ExtensionManager, service) {
		}
		
		/// <summary>
		/// Narrows the base service; the constructor only accepts an ExtensionCleanupService, so
		/// the cast matches what was passed in.
		/// </summary>
		public new ExtensionCleanupService Service {
			get {
				return (ExtensionCleanupService)base.Service;
			}
		}
		
		/// <summary>
		/// Always true, whatever the manager or details type; Js_onDetailsItemClicked relies on
		/// this to add the tree level to click statistics.
		/// </summary>
		public override bool IsExpandable(MCJsNodeManager manager, JsDetailsType type) {
			return true;
		}
		
		internal new MCJsExtensionNodeManager Manager {
			get {
				return (MCJsExtensionNodeManager)base.Manager;
			}
		}
		
		/// <summary>
		/// The size text is always built, but it is returned only when TotalSize is non-zero, so an
		/// empty scan leaves the label blank.
		/// </summary>
		public override string GetLabelImpl(MCJsMenuItemStatus status) {
			var ei = Service.ExtensionsInfo;
			var format = Util.MeasurementSystem.SI;
			var sizeStr = Util.MeasurementUnitConverter.ConvertSizeToString(ei.TotalSize, format);
			return ei.TotalSize != 0L ? sizeStr : string.Empty;
		}
		
		/// <summary>
		/// All three conditions must hold: the last operation was a scan, the service is stopped,
		/// and it found no extensions. With TotalCount 3 the result is false.
		/// </summary>
		public override bool IsRescanAllowed(MCJsViewModel vm) {
			var service = Service;
			var totalCount = service.ExtensionsInfo.TotalCount;
			var isRescanAllowed = service.IsOperationScan && service.State == ServiceState.Stopped;
			return isRescanAllowed && totalCount == 0;
		}

		protected override MCJsMenuItem CreateMenuItem() {
			return CreateMenuItemImpl(MenuItemResources.ExtensionsManagerMenuLabel, MenuItemResources.ExtensionsManagerImage);
		}
		
		protected override ViewModelType GetMainViewModelType() {
			return ViewModelType.ExtensionManagerMain;
		}
		
		protected override ViewModelType GetIntroViewModelType() {
			return ViewModelType.ExtensionManagerIntro;
		}
		
		protected override MCJsViewModel CreateViewModel(ViewModelType type) {
			return MCJsExtensionManagerViewModel.Create(this, type);
		}
		
		protected override IReadOnlyList<ViewModelType> ViewModelTypes {
			get {
				return _viewModelTypes;
			}
		}
		
		protected override MCJsNodeManager CreateManager(NodeManager manager) {
			return new MCJsExtensionNodeManager(manager, this);
		}
		
		/// <summary>
		/// Intro comes first, then main.
		/// </summary>
		private static readonly ViewModelType[] _viewModelTypes = new[] {
			ViewModelType.ExtensionManagerIntro,
			ViewModelType.ExtensionManagerMain
		};
	}
}
