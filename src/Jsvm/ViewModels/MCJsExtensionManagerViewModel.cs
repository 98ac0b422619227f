/*
 * Shared base for extension-manager view models, giving typed access to the extension service and
 * switcher, plus a factory that maps a view model type to the intro or main class.
 */
using System;

using Util;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MonoMac.Foundation;
using MonoMac.WebKit;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;
using McModel.LiteModel;

namespace MacCleaner2.Jsvm.ViewModels {
	[JsClass("JsExtensionManagerViewModel")]
	internal abstract class MCJsExtensionManagerViewModel : MCJsNodeBasedViewModel {
		protected MCJsExtensionManagerViewModel(
			ExtensionManagerViewModelSwitcher switcher,
			ExtensionCleanupService service, ViewModelType type
		)
			: base(switcher, service, type) {
			
		}
		
		/// <summary>
		/// Rejects a null switcher and ViewModelType.Unknown up front. Any other type outside the
		/// two extension types, such as SecurityMain, reaches the ArgumentException.
		/// </summary>
		public static MCJsViewModel Create(ExtensionManagerViewModelSwitcher switcher, ViewModelType type) {
			Check.ArgumentNotNull(switcher, "switcher");
			Check.Argument(type, "type", t => t != ViewModelType.Unknown);

			switch(type) {
				case ViewModelType.ExtensionManagerIntro:
					return new MCJsExtensionManagerIntroViewModel(switcher);
				case ViewModelType.ExtensionManagerMain:
					return new MCJsExtensionManagerMainViewModel(switcher);
			}

			throw new ArgumentException(string.Format("Invalid view model type: {0}.", type));
		}
		
		/// <summary>
		/// The cast holds because the only constructor takes an ExtensionCleanupService and hands
		/// it to the base.
		/// </summary>
		public new ExtensionCleanupService Service {
			get {
				return (ExtensionCleanupService)base.Service;
			}
		}
		
		public new ExtensionManagerViewModelSwitcher Switcher {
			get {
				return (ExtensionManagerViewModelSwitcher)base.Switcher;
			}
		}
	}
}
