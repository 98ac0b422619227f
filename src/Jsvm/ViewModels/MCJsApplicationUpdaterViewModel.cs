/*
 * Base class for the application updater's view models. It is typed to ApplicationUpdaterService
 * and its switcher, and provides a factory that maps a view model type to either the intro or the
 * main view model.
 */
using System;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsApplicationUpdaterViewModel")]
    internal abstract class MCJsApplicationUpdaterViewModel : MCJsNodeBasedViewModel
    {
        protected MCJsApplicationUpdaterViewModel(
            ApplicationUpdaterViewModelSwitcher switcher,
            McModel.LiteModel.ApplicationUpdaterService service,
            ViewModelType type)
            : base(switcher, service, type) { }

        public static MCJsViewModel Create(ApplicationUpdaterViewModelSwitcher switcher, ViewModelType type)
        {
            Check.ArgumentNotNull(switcher, nameof(switcher));
            // Unknown is rejected by this argument check before the switch runs. Any other type
            // not listed below, such as LargeAndOldMain, reaches the default branch and throws
            // ArgumentException.
            Check.Argument(type, nameof(type), t => t != ViewModelType.Unknown);

            switch (type)
            {
                case ViewModelType.UpdaterIntro: return new MCJsApplicationUpdaterIntroViewModel(switcher);
                case ViewModelType.UpdaterMain: return new MCJsApplicationUpdaterMainViewModel(switcher);
                default: throw new ArgumentException($"Invalid view model type: {type}.");
            }
        }

        public new McModel.LiteModel.ApplicationUpdaterService Service
            => (McModel.LiteModel.ApplicationUpdaterService)base.Service;
        public new ApplicationUpdaterViewModelSwitcher Switcher => (ApplicationUpdaterViewModelSwitcher)base.Switcher;
    }
}
