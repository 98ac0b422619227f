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
	/// System Status in the three-slider style.
	/// </summary>
	internal sealed class SystemStatus2ViewModelSwitcher : AutoCleanupViewModelSwitcher
	{
		/// <summary>The one instance, which the page can reach by its view model id.</summary>
		internal static SystemStatus2ViewModelSwitcher _instance;

		private static readonly ViewModelType[] s_viewModelTypes =
		{
			ViewModelType.SystemStatus2Intro,
			ViewModelType.SystemStatus2
		};

		public SystemStatus2ViewModelSwitcher(MCJsApplication app, AutoCleanupService service)
			: base(app, MenuItemId.SystemStatus2, service)
		{
			_instance = this;
		}

		protected override MCJsMenuItem CreateMenuItem()
		{
			return CreateMenuItemImpl(MenuItemResources.SystemStatusLabel, MenuItemResources.SystemStatusMenuImage);
		}

		protected override ViewModelType GetMainViewModelType()
		{
			return ViewModelType.SystemStatus2;
		}

		protected override ViewModelType GetIntroViewModelType()
		{
			return ViewModelType.SystemStatus2Intro;
		}

		protected override IReadOnlyList<ViewModelType> ViewModelTypes
		{
			get { return s_viewModelTypes; }
		}
	}

	/// <summary>
	/// The System Scan of the three-slider style, the default tool of that style.
	/// </summary>
	internal sealed class SystemScanViewModelSwitcher : AutoCleanupViewModelSwitcher
	{
		private static readonly ViewModelType[] s_viewModelTypes =
		{
			ViewModelType.SystemScanIntro,
			ViewModelType.SystemScan
		};

		public SystemScanViewModelSwitcher(MCJsApplication app, AutoCleanupService service)
			: base(app, MenuItemId.SystemScan, service)
		{
		}

		protected override MCJsMenuItem CreateMenuItem()
		{
			return CreateMenuItemImpl(MenuItemResources.SystemScanLabel, MenuItemResources.SystemScanMenuImage);
		}

		protected override ViewModelType GetMainViewModelType()
		{
			return ViewModelType.SystemScan;
		}

		protected override ViewModelType GetIntroViewModelType()
		{
			return ViewModelType.SystemScanIntro;
		}

		protected override IReadOnlyList<ViewModelType> ViewModelTypes
		{
			get { return s_viewModelTypes; }
		}
	}
}
