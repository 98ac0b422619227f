/*
 * Intro screen for the security section, whose initial info is a fixed Depiction of image,
 * upper-cased menu label and description.
 */
using System;

using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util.Scripting.JavaScript;
using MacCleaner2.Resources;

namespace MacCleaner2.Jsvm.ViewModels {
	[JsClass("JsSecurityIntroViewModel")]
	internal sealed class MCJsSecurityIntroViewModel : MCJsIntroViewModel {
		public MCJsSecurityIntroViewModel(SecurityViewModelSwitcher switcher)
			: base(switcher, ViewModelType.SecurityIntro) {
		}

		protected override object InitialInfo {
			get {
				return _depiction;
			}
		}

		/// <summary>
		/// Built once for each instance; the invariant upper-casing does not depend on culture.
		/// </summary>
		private readonly Depiction _depiction = new Depiction(
			IntroViewResources.SecurityImage,
			MenuItemResources.SecurityMenuLabel.ToUpperInvariant(),
			IntroViewResources.SecurityDescription
		);
    }
}
