/*
 * Intro screen for the uninstaller, whose initial info is a fixed Depiction of image, upper-cased
 * menu label and description.
 */
using System;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels {
	[JsClass("JsUninstallerIntroViewModel")]
	internal sealed class MCJsUninstallerIntroViewModel : MCJsIntroViewModel {
		public MCJsUninstallerIntroViewModel(UninstallerViewModelSwitcher switcher)
			: base(switcher, ViewModelType.UninstallerIntro) {
		}

		protected override object InitialInfo {
			get {
				return _depiction;
			}
		}

		/// <summary>
		/// Built once for each instance; ToUpperInvariant keeps the label's casing independent of
		/// the current culture.
		/// </summary>
		private readonly Depiction _depiction = new Depiction(
			IntroViewResources.UninstallerImage,
			MenuItemResources.UninstallerMenuLabel.ToUpperInvariant(),
			IntroViewResources.UninstallerDescription
		);
	}
}
