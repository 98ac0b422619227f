/*
 * Intro screen for the extension manager, whose initial info is a fixed Depiction made of an
 * image, the upper-cased menu label and a description.
 */
using System;

using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels {
	[JsClass("JsExtensionManagerIntroViewModel")]
	internal sealed class MCJsExtensionManagerIntroViewModel : MCJsIntroViewModel {
		public MCJsExtensionManagerIntroViewModel(ExtensionManagerViewModelSwitcher switcher)
			: base(switcher, ViewModelType.ExtensionManagerIntro) {
		}
		
		protected override object InitialInfo {
			get {
				return _depiction;
			}
		}
		
		/// <summary>
		/// Built once for each instance. ToUpperInvariant keeps the casing independent of the
		/// current culture.
		/// </summary>
		private readonly Depiction _depiction = new Depiction(
			IntroViewResources.ExtensionsManagerImage,
			MenuItemResources.ExtensionsManagerMenuLabel.ToUpperInvariant(),
			IntroViewResources.ExtensionsManagerDescription
		);
	}
}
