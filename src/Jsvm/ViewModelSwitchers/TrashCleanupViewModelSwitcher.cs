using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using McModel.LiteModel;
using Util;
using Util.Scripting.JavaScript;
using MacCleaner2.Jsvm.ViewModels;
using MacCleaner2.Resources;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
	/// <summary>
	/// Represents JavaScript view model switcher for trash.
	/// </summary>
	internal sealed class TrashCleanupViewModelSwitcher : NodeBasedViewModelSwitcher
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TrashCleanupViewModelSwitcher"/> class.
		/// </summary>
		/// <param name="app">The app.</param>
		/// <param name="service">The trash service.</param>
		public TrashCleanupViewModelSwitcher(MCJsApplication app, TrashCleanupService service)
			: base(app, MenuItemId.Trash, service)
		{
		}

		/// <summary>
		/// Gets the trash service.
		/// </summary>
		/// <value>The trash service.</value>
		public TrashCleanupService Service
		{
			get { return (TrashCleanupService)base.Service; }
		}

		/// <summary>
		/// Gets the manager.
		/// </summary>
		/// <value>The trash node manager.</value>
		internal MCJsTrashCleanupNodeManager Manager
		{
			get { return (MCJsTrashCleanupNodeManager)base.Manager; }
		}

		/// <summary>
		/// Gets the label.
		/// </summary>
		/// <param name="status">The menu item status.</param>
		/// <returns>Returns the label.</returns>
		public override string GetLabelImpl(MCJsMenuItemStatus status)
		{
			TrashCleanupModel trashInfo = this.Service.TrashInfo;

			// The text is built even for a zero size but is only returned when the size is
			// nonzero, so an empty trash shows no label.
			var label = MeasurementUnitConverter.ConvertSizeToString(trashInfo.TotalSize);
			return trashInfo.TotalSize != 0L ? label : string.Empty;
		}

		/// <summary>
		/// Determines whether a rescan is allowed.
		/// </summary>
		/// <param name="vm">The view model.</param>
		/// <returns>Returns true if the rescan is allowed, false otherwise.</returns>
		public override bool IsRescanAllowed(MCJsViewModel vm)
		{
			TrashCleanupService service = this.Service;
			// Rescan is offered only after a finished scan that found nothing; with any trash
			// found the user is expected to clean instead.
			bool hasTrashes = service.TrashInfo.TotalCount != 0;

			return PluginServiceHelper.IsScanCompleted(service) && !hasTrashes;
		}

		/// <summary>
		/// Creates the menu item.
		/// </summary>
		/// <returns>Returns the menu item.</returns>
		protected override MCJsMenuItem CreateMenuItem()
		{
			return CreateMenuItemImpl(
				MenuItemResources.TrashCleanupMenuLabel,
				MenuItemResources.TrashCleanupMenuImage);
		}

		/// <summary>
		/// Gets the type of the main view model.
		/// </summary>
		/// <returns>Returns the type of the main view model.</returns>
		protected override ViewModelType GetMainViewModelType()
		{
			return ViewModelType.TrashMain;
		}

		/// <summary>
		/// Gets the intro view model type.
		/// </summary>
		/// <returns>Return the type of the intro view model.</returns>
		protected override ViewModelType GetIntroViewModelType()
		{
			return ViewModelType.TrashIntro;
		}

		/// <summary>
		/// Creates the view model.
		/// </summary>
		/// <param name="type">The type of the view model.</param>
		/// <returns>The view model.</returns>
		protected override MCJsViewModel CreateViewModel(ViewModelType type)
		{
			return MCJsTrashCleanupViewModel.Create(this, type);
		}

		/// <summary>
		/// Gets the view model types.
		/// </summary>
		/// <value>The view model types.</value>
		protected override IReadOnlyList<ViewModelType> ViewModelTypes
		{
			get { return s_viewModelTypes; }
		}

		/// <summary>
		/// Creates the manager.
		/// </summary>
		/// <param name="manager">The node manager.</param>
		/// <returns>Returns the node manager.</returns>
		protected override MCJsNodeManager CreateManager(McModel.LiteModel.NodeManager manager)
		{
			return new MCJsTrashCleanupNodeManager(manager, this);
		}

		/// <summary>
		/// The intro page comes before the main page in this list.
		/// </summary>
		private static readonly ViewModelType[] s_viewModelTypes = new[]
		{
			ViewModelType.TrashIntro,
			ViewModelType.TrashMain,
		};
	}

	/// <summary>
	/// Represents managed node manager.
	/// </summary>
	[JsClass("JsTrashCleanupNodeManager")]
	internal sealed class MCJsTrashCleanupNodeManager : MCJsNodeManager
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MCJsTrashCleanupNodeManager"/> class.
		/// </summary>
		/// <param name="manager">The node manager.</param>
		/// <param name="delegate">The node manager delegate.</param>
		public MCJsTrashCleanupNodeManager(NodeManager manager, INodeManagerDelegate @delegate)
			: base(manager, @delegate)
		{
		}

		/// <summary>
		/// Gets the trash manager.
		/// </summary>
		/// <value>The trash manager.</value>
		public TrashCleanupManager Manager
		{
			get { return (TrashCleanupManager)base.Manager; }
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <param name="type">The type of the details.</param>
		/// <returns>Returns the items.</returns>
		protected override Task<NodeHolder[]> GetItemsAsyncImpl(JsDetailsType type)
		{
			// Only the common details type is served; any other type is logged and answered with
			// an empty array, so the caller never gets an exception or a null task.
			if (type != JsDetailsType.Common)
			{
				GUILogger.Error(
                    $"Unsupported details type. Type: {type}.");
				return Task.FromResult(EmptyArray<NodeHolder>.Value);
			}

			return this.Manager.GetItemsAsync();
		}

		/// <summary>
		/// Toggles the check state of all items asynchronously.
		/// </summary>
		/// <param name="type">The details type.</param>
		/// <returns>Returns the task.</returns>
		protected override Task<bool> ToggleAllItemsCheckStateAsyncImpl(JsDetailsType type)
		{
			// The details type is ignored here because the trash has one list only.
			return this.Manager.ToggleTrashCheckStateAsync();
		}

		/// <summary>
		/// Determines whether all items are checked.
		/// </summary>
		/// <param name="type">The details type.</param>
		/// <returns>Returns the task with value; true if all items are checked, false otherwise.</returns>
		protected override async Task<bool> AreAllItemsCheckedAsyncImpl(JsDetailsType type)
		{
			return await this.Manager.AreAllTrashesCheckedAsync();
		}
	}
}
