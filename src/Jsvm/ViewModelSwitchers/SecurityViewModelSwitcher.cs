using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using MacCleaner2.Jsvm.ViewModels;
using MacCleaner2.Resources;
using McModel.Model;
using Util;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
	/// <summary>
	/// Drives the Security item: the intro or the main view, whose button activates the anti-theft
	/// manager.
	/// </summary>
	public class SecurityViewModelSwitcher : ViewModelSwitcher
	{
		private static readonly ViewModelType[] s_viewModelTypes =
		{
			ViewModelType.SecurityIntro,
			ViewModelType.SecurityMain
		};

		private readonly AntitheftManager _manager;

		public SecurityViewModelSwitcher(MCJsApplication app, AntitheftManager manager)
			: base(app, MenuItemId.Security)
		{
			Check.ArgumentNotNull(manager, "manager");
			_manager = manager;
			// A status change redraws the view and the menu item.
			_manager.StatusChanged += (sender, e) =>
			{
				CurrentViewModel.Update();
				MenuItem.Update();
			};
		}

		public AntitheftManager Manager
		{
			get { return _manager; }
		}

		public override string GetMainButtonLabel(MCJsViewModel vm)
		{
			return AntiTheftMainResources.Activate;
		}

		/// <summary>
		/// The button activates only while the security service has not been activated yet.
		/// </summary>
		public override bool IsMainButtonEnabled(MCJsViewModel vm)
		{
			return _manager.Status == AntitheftStatus.Active;
		}

		public override async Task<bool> PerformMainButtonActionAsync(MCJsViewModel vm)
		{
			App.StatisticsHelper.OnButtonClicked("MainButtonActivateSecurity");
			await _manager.ActivateAsync(CancellationToken.None);
			return true;
		}

		protected override MCJsMenuItem CreateMenuItem()
		{
			return CreateMenuItemImpl(MenuItemResources.SecurityMenuLabel, MenuItemResources.SecurityMenuImage);
		}

		protected override ViewModelType GetViewModelType()
		{
			return ViewType == ViewType.Intro ? ViewModelType.SecurityIntro : ViewModelType.SecurityMain;
		}

		protected override MCJsViewModel CreateViewModel(ViewModelType type)
		{
			return MCJsSecurityViewModel.Create(this, type);
		}

		protected override IReadOnlyList<ViewModelType> ViewModelTypes
		{
			get { return s_viewModelTypes; }
		}
	}
}
