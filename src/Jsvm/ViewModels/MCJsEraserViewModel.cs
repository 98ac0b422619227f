/*
 * Base class for the eraser's view models. It is typed to EraserService and its switcher, and
 * provides a factory that maps a view model type to either the main or the intro view model.
 */
using System;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsEraserViewModel")]
    internal abstract class MCJsEraserViewModel : MCJsPathableViewModel
    {
        protected MCJsEraserViewModel(EraserViewModelSwitcher switcher, McModel.LiteModel.EraserService service, ViewModelType type)
            : base(switcher, service, type) { }

        public static MCJsViewModel Create(EraserViewModelSwitcher switcher, ViewModelType type)
        {
            Check.ArgumentNotNull(switcher, nameof(switcher));
            // Unknown is rejected here before the switch runs; any other unlisted type falls to
            // the default branch and throws ArgumentException.
            Check.Argument(type, nameof(type), t => t != ViewModelType.Unknown);

            switch (type)
            {
                // The main view model receives its service from switcher.Service when it is
                // created.
                case ViewModelType.EraserMain: return new MCJsEraserMainViewModel(switcher, switcher.Service);
                case ViewModelType.EraserIntro: return new MCJsEraserIntroViewModel(switcher);
                default: throw new ArgumentException($"Invalid view model type: {type}");
            }
        }

        public new EraserViewModelSwitcher Switcher => (EraserViewModelSwitcher)base.Switcher;
        public new McModel.LiteModel.EraserService Service => (McModel.LiteModel.EraserService)base.Service;
    }
}
