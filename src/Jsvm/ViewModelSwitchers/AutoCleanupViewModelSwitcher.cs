using System.Collections.Generic;

using MacCleaner2.Jsvm.ViewModels;
using MacCleaner2.Resources;
using McModel.LiteModel;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
	/// <summary>
	/// Base of the switchers of the one-click scan (Find &amp; Fix, System Status 2, System Scan),
	/// which share the auto-cleanup service and its grids.
	/// </summary>
	internal abstract class AutoCleanupViewModelSwitcher : NodeBasedViewModelSwitcher
	{
		protected AutoCleanupViewModelSwitcher(MCJsApplication app, MenuItemId id, AutoCleanupService service)
			: base(app, id, service)
		{
		}

		public new AutoCleanupService Service
		{
			get { return (AutoCleanupService)base.Service; }
		}

		protected override MCJsNodeManager CreateManager(NodeManager manager)
		{
			return new MCJsAutoCleanupNodeManager(manager, this);
		}

		protected override MCJsViewModel CreateViewModel(ViewModelType type)
		{
			return MCJsAutoCleanupViewModel.Create(this, type);
		}
	}

	/// <summary>
	/// A screen of the three-slider style: an intro and a main view, and its menu item.
	/// </summary>
	internal abstract class SystemScanScreenViewModelSwitcher : AutoCleanupViewModelSwitcher
	{
		private readonly ViewModelType[] _viewModelTypes;
		private readonly string _label;
		private readonly string _image;

		protected SystemScanScreenViewModelSwitcher(MCJsApplication app, MenuItemId id, AutoCleanupService service,
			ViewModelType introType, ViewModelType mainType, string label, string image)
			: base(app, id, service)
		{
			_viewModelTypes = new[] { introType, mainType };
			_label = label;
			_image = image;
		}

		protected override MCJsMenuItem CreateMenuItem()
		{
			return CreateMenuItemImpl(_label, _image);
		}

		protected override ViewModelType GetMainViewModelType()
		{
			return _viewModelTypes[1];
		}

		protected override ViewModelType GetIntroViewModelType()
		{
			return _viewModelTypes[0];
		}

		protected override IReadOnlyList<ViewModelType> ViewModelTypes
		{
			get { return _viewModelTypes; }
		}
	}

	/// <summary>
	/// System Status in the three-slider style.
	/// </summary>
	internal sealed class SystemStatus2ViewModelSwitcher : SystemScanScreenViewModelSwitcher
	{
		/// <summary>The one instance, which the page can reach by its view model id.</summary>
		internal static SystemStatus2ViewModelSwitcher _instance;

		public SystemStatus2ViewModelSwitcher(MCJsApplication app, AutoCleanupService service)
			: base(app, MenuItemId.SystemStatus2, service, ViewModelType.SystemStatus2Intro, ViewModelType.SystemStatus2,
				MenuItemResources.SystemStatusLabel, MenuItemResources.SystemStatusMenuImage)
		{
			_instance = this;
		}
	}

	/// <summary>
	/// The System Scan of the three-slider style, the default tool of that style.
	/// </summary>
	internal sealed class SystemScanViewModelSwitcher : SystemScanScreenViewModelSwitcher
	{
		public SystemScanViewModelSwitcher(MCJsApplication app, AutoCleanupService service)
			: base(app, MenuItemId.SystemScan, service, ViewModelType.SystemScanIntro, ViewModelType.SystemScan,
				MenuItemResources.SystemScanLabel, MenuItemResources.SystemScanMenuImage)
		{
		}
	}
}
