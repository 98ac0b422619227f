using MacCleaner2.Jsvm.ViewModels;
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
}
