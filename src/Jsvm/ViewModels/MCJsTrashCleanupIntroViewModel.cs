using System;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	/// <summary>
	/// Represents JavaScript view model for trash intro.
	/// </summary>
	[JsClass("JsTrashCleanupIntroViewModel")]
	internal sealed class MCJsTrashCleanupIntroViewModel : MCJsIntroViewModel
	{
		/// <summary>
		/// Built once per view model; the title is the menu label in upper case using the invariant
		/// culture, so it does not change with the user's locale.
		/// </summary>
		private readonly Depiction _depiction = new Depiction(
			IntroViewResources.TrashCleanupImage,
			MenuItemResources.TrashCleanupMenuLabel.ToUpperInvariant(),
			IntroViewResources.TrashCleanupDescription);

		/// <summary>
		/// Initializes a new instance of the <see cref="MCJsTrashCleanupIntroViewModel"/> class.
		/// </summary>
		/// <param name="switcher">The view model switcher.</param>
		public MCJsTrashCleanupIntroViewModel(TrashCleanupViewModelSwitcher switcher)
			: base(switcher, ViewModelType.TrashIntro)
		{
		}

		/// <summary>
		/// Gets the initial info.
		/// </summary>
		/// <value>The initial info.</value>
		protected override object InitialInfo
		{
			get { return this._depiction; }
		}
	}
}
