/*
 * Manages the System Status screen, which has a single view model type, and reports on the state
 * of the Find and Fix screen. A helper looks up the Find and Fix switcher in the application's
 * switcher list and asks it which view model it is really showing. IsStatusUnknown uses that
 * answer, together with an application flag, to decide whether the system status should be treated
 * as unknown. SelectFindFix and StartFix both move the user to the Find and Fix menu item.
 */
using System.Collections.Generic;
using System.Linq;
using Util;
using McModel;
using McEngine;
using MacCleaner2.Jsvm.ViewModels;
using MacCleaner2.Conversations;
using MacCleaner2.Jsvm;
using MacCleaner2.Jsvm.Windows;
using McModel.LiteModel;
using Util.Net;
using Util.MonoMac.Foundation;
using Util.Scripting.JavaScript;
using Util.MonoMac.Quartz;
using MacCleaner2.Resources;
using MacCleaner2;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
	internal sealed class SystemStatusViewModelSwitcher : ServiceBasedViewModelSwitcher
	{
		#region Constructors

		public SystemStatusViewModelSwitcher(MCJsApplication app, AutoCleanupService service)
			: base(app, MenuItemId.SystemStatus, service)
		{
			_switcherHelper = new SystemStatusSwitcherHelper(app);
		}

		#endregion
		#region Public Methods

		/// <summary>
		/// For example, Find and Fix showing chat or a scan gives true. Showing its start screen
		/// gives true only when App.ShouldBeUnknownStatusInResetState is set. Intro, result or any
		/// other type gives false.
		/// </summary>
		public bool IsStatusUnknown()
		{
			ViewModelType type = GetCurrentFindFixViewModelType();
			if (type == ViewModelType.FindFixChat || 
			    type == ViewModelType.FindFixScan ||
			    (type == ViewModelType.FindFixStart && App.ShouldBeUnknownStatusInResetState))
				return true;
			else
				return false;
		}

		public ViewModelType GetCurrentFindFixViewModelType()
		{
			return _switcherHelper.GetCurrentFindFixViewModelType();
		}

		#endregion
		#region Properties

		public new AutoCleanupService Service
		{
			get { return (AutoCleanupService)base.Service; }
		}

		protected override IReadOnlyList<ViewModelType> ViewModelTypes
		{
			get { return _viewModelTypes; }
		}

		#endregion
		#region Private Methods

		protected override MCJsMenuItem CreateMenuItem()
		{
			return CreateMenuItemImpl(MenuItemResources.SystemStatusLabel,
				                      MenuItemResources.SystemStatusMenuImage);
		}

		protected override MCJsViewModel CreateViewModel(ViewModelType type)
		{
			return new MCJsSystemStatusViewModel(this, type);
		}

		protected override ViewModelType GetMainViewModelType()
		{
			return ViewModelType.SystemStatus;
		}

		public void SelectFindFix()
		{
			MCJsMenuItem menuItem = App.GetMenuItem(MenuItemId.FindFix);
			App.SelectMenuItem(menuItem);
		}

		/// <summary>
		/// Has the same effect as SelectFindFix: it only switches menus and does not start anything
		/// itself.
		/// </summary>
		public void StartFix()
		{
			SelectFindFix();
		}

		#endregion
		#region Fields

		private SystemStatusSwitcherHelper _switcherHelper;

		/// <summary>
		/// Holds just SystemStatus, which is the same type that GetMainViewModelType returns.
		/// </summary>
		private static readonly ViewModelType[] _viewModelTypes = new ViewModelType[] 
		{
			ViewModelType.SystemStatus,
		};

		#endregion
	}

	public sealed class SystemStatusSwitcherHelper
	{
		#region Constructors

		public SystemStatusSwitcherHelper(MCJsApplication application)
		{
			Check.ArgumentNotNull(application, "application");
			_application = application;
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// The lookup runs on first use, and again on later reads for as long as it finds nothing.
		/// It needs a registered switcher with MenuItemId.FindFix that is a
		/// FindFixViewModelSwitcher. If the match is of another type, the cast throws.
		/// </summary>
		private FindFixViewModelSwitcher FindfixSwitcher
		{
			get
			{
				if (_findfixSwitcher == null)
				{
					_findfixSwitcher = (FindFixViewModelSwitcher)_application.Switchers
						.FirstOrDefault(s => s.MenuItemId == MenuItemId.FindFix);
				}

				return _findfixSwitcher;
			}
		}

		private MCJsFindFixResultViewModel ResultViewModel
		{
			get
			{
				if (_resultViewModel == null)
				{
					_resultViewModel = (MCJsFindFixResultViewModel)FindfixSwitcher
						.GetViewModel(ViewModelType.FindFixResult);
				}

				return _resultViewModel;
			}
		}

		/// <summary>
		/// Needs a Find and Fix switcher to exist; when none is found, FindfixSwitcher is null and
		/// this call throws.
		/// </summary>
		public ViewModelType GetCurrentFindFixViewModelType()
		{
			return FindfixSwitcher.GetFactualViewModelType();
		}

		#endregion
		#region Fields

		private FindFixViewModelSwitcher _findfixSwitcher;
		private MCJsFindFixResultViewModel _resultViewModel;

		private readonly MCJsApplication _application;

		#endregion
	}
}
