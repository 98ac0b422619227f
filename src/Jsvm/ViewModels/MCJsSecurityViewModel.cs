/*
 * Base for the security view models, with a factory that picks the main or intro class by view
 * model type and a typed switcher accessor.
 */
using System;

using MacCleaner2.Jsvm.ViewModelSwitchers;
using MonoMac.Foundation;
using MonoMac.WebKit;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;
using Util;

namespace MacCleaner2.Jsvm.ViewModels {
	[JsClass("JsSecurityViewModel")]
	public class MCJsSecurityViewModel : MCJsViewModel {
		
		protected MCJsSecurityViewModel(SecurityViewModelSwitcher switcher, ViewModelType type)
			: base(switcher, type) {
			
		}
		
		/// <summary>
		/// The switcher is not checked here and goes straight to the chosen constructor. Every type
		/// other than SecurityMain and SecurityIntro, Unknown included, ends in ArgumentException.
		/// </summary>
		public static MCJsViewModel Create(SecurityViewModelSwitcher switcher, ViewModelType type) {
			switch(type) {
				case ViewModelType.SecurityMain:
					return new MCJsSecurityMainViewModel(switcher);
				case ViewModelType.SecurityIntro:
					return new MCJsSecurityIntroViewModel(switcher);
			}

			throw new ArgumentException(string.Format("Invalid view model type: {0}.", type));
		}
		
		public new SecurityViewModelSwitcher Switcher {
			get {
				return (SecurityViewModelSwitcher)base.Switcher;
			}
		}
	}
}
