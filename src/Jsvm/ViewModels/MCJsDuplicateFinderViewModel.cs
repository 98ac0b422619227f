/*
 * Base class for the duplicate finder's view models. It is typed to DuplicateFinderService and its
 * switcher, and provides a factory that maps a view model type to either the main or the intro
 * view model.
 */
using System;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsDuplicateFinderViewModel")]
    internal abstract class MCJsDuplicateFinderViewModel : MCJsPathableViewModel
    {
        protected MCJsDuplicateFinderViewModel(
            DuplicateFinderViewModelSwitcher switcher,
            McModel.LiteModel.DuplicateFinderService service,
            ViewModelType type)
            : base(switcher, service, type) { }

        public static MCJsViewModel Create(DuplicateFinderViewModelSwitcher switcher, ViewModelType type)
        {
            Check.ArgumentNotNull(switcher, nameof(switcher));
            // Unknown is rejected here before the switch runs; any other unlisted type falls to
            // the default branch and throws ArgumentException.
            Check.Argument(type, nameof(type), t => t != ViewModelType.Unknown);

            switch (type)
            {
                case ViewModelType.DuplicateFinderMain:
                    // The main view model receives its service from switcher.Service at the moment
                    // it is created.
                    return new MCJsDuplicateFinderMainViewModel(switcher, switcher.Service);
                case ViewModelType.DuplicateFinderIntro:
                    return new MCJsDuplicateFinderIntroViewModel(switcher);
                default:
                    throw new ArgumentException($"Invalid view model type: {type}");
            }
        }

        public new DuplicateFinderViewModelSwitcher Switcher
            => (DuplicateFinderViewModelSwitcher)base.Switcher;
        public new McModel.LiteModel.DuplicateFinderService Service
            => (McModel.LiteModel.DuplicateFinderService)base.Service;
    }
}
