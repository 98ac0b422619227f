using System;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using McModel.AppEvents;
using McModel.LiteModel;
using MonoMac.Foundation;
using Util;
using Util.MonoMac.WebKit;
using Util.Resources;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	/// <summary>
	/// Represents JavaScript view model for antivirus.
	/// </summary>
	[JsClass("JsAntivirusViewModel")]
	internal abstract class MCJsAntivirusViewModel : MCJsNodeBasedViewModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MCJsAntivirusViewModel"/> class.
		/// </summary>
		/// <param name="switcher">The view model switcher.</param>
		/// <param name="service">The corresponding service.</param>
		/// <param name="type">The type of the view model.</param>
		protected MCJsAntivirusViewModel(AntivirusViewModelSwitcher switcher, AntivirusService service, ViewModelType type)
			: base(switcher, service, type)
		{
		}

		/// <summary>
		/// Creates the specified view model.
		/// </summary>
		/// <param name="switcher">The view model switcher.</param>
		/// <param name="type">The type of the view model.</param>
		/// <returns>Returns the created view model.</returns>
		/// <exception cref="System.ArgumentException">Invalid view model type: {type}.</exception>
		public static MCJsViewModel Create(AntivirusViewModelSwitcher switcher, ViewModelType type)
		{
			Check.ArgumentNotNull(switcher, "switcher");

			switch (type)
			{
				case ViewModelType.AntivirusMain:
					// Antivirus has one page, so only the main type is valid here.
					return new MCJsAntivirusMainViewModel(switcher, switcher.Service);
				default:
					throw new ArgumentException(
						$"Invalid view model type: {type}.");
			}
		}

		/// <summary>
		/// Gets the view model switcher.
		/// </summary>
		/// <value>The view model switcher.</value>
		public new AntivirusViewModelSwitcher Switcher
		{
			get { return (AntivirusViewModelSwitcher)base.Switcher; }
		}

		/// <summary>
		/// Gets the antivirus service.
		/// </summary>
		/// <value>The antivirus service.</value>
		public new AntivirusService Service
		{
			get { return (AntivirusService)base.Service; }
		}
	}

	/// <summary>
	/// Represents JavaScript view model for antivirus main page.
	/// </summary>
	[JsClass("JsAntivirusMainViewModel")]
	internal sealed class MCJsAntivirusMainViewModel : MCJsAntivirusViewModel
	{
		private readonly ViewModelUpdateInfo _updateInfo;
		private CNJsEvent<CNJsChangedEventArgs<NSString>> _onInstallationStateChanged;

		/// <summary>
		/// Initializes a new instance of the <see cref="MCJsAntivirusMainViewModel"/> class.
		/// </summary>
		/// <param name="switcher">The view model switcher.</param>
		/// <param name="service">The antivirus service.</param>
		public MCJsAntivirusMainViewModel(AntivirusViewModelSwitcher switcher, AntivirusService service)
			: base(switcher, service, ViewModelType.AntivirusMain)
		{
			this._updateInfo = new AntivirusMainUpdateInfo(this);

            // Update runs before the event so the page reads fresh data when the event reaches it.
            service.ServiceInstallationStateChanged += (sender, args) =>
				{
                    this.Update();
                    this.RaiseInstallationStateChanged(args);
				};
        }

        private void RaiseInstallationStateChanged(ServiceInstallationStateChangedEventArgs e)
        {
            // States are sent to the page as their JS enum text, not the C# names.
            NSString oldState = (NSString)EnumHelper.ToJsEnum(e.OldState).ToString();
            NSString newState = (NSString)EnumHelper.ToJsEnum(e.NewState).ToString();

            // This field is only filled when the page first reads Js_OnInstallationStateChanged,
            // which calls GetOrCreateEvent.
            this._onInstallationStateChanged.RaiseChanged(oldState, newState);
        }

        /// <summary>
        /// Gets the update info.
        /// </summary>
        /// <returns>Returns the update info.</returns>
        protected override object GetUpdateInfo()
        {
            if (!this.IsEnabled)
                return this._updateInfo;

            this._updateInfo.Update();
            return this._updateInfo;
        }

        [JsMethod("getInstallationState", ReturnType = typeof(JsInstallationState))]
        private NSString Js_GetInstallationState()
        {
            // The JS enum form, as the change event sends it.
            return (NSString)EnumHelper.ToJsEnum(this.Service.ServiceInstallationState).ToString();
        }

        [Connect("onInstallationStateChanged")]
        [JsEvent("onInstallationStateChanged")]
        private CNJsEvent<CNJsChangedEventArgs<NSString>> Js_OnInstallationStateChanged
        {
            get { return this.GetOrCreateEvent(ref _onInstallationStateChanged); }
        }
    }
}
