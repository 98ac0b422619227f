/*
 * Holds the intro and main view model types of a three-slider screen, with its menu label and
 * image, all fixed at construction. The two types share one array with the intro first. That array
 * serves as the ViewModelTypes list and also backs the intro and main lookups.
 */
using System.Collections.Generic;

using McModel.LiteModel;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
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
			// Order matters: index 0 is read as the intro type and index 1 as the main type.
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
}
