/*
 * Defines an abstract JavaScript-exposed view model base for the large-and-old files feature. It
 * has a factory that picks the concrete intro or main view model by type, and typed accessors that
 * cast the base class's switcher and service.
 */
using System;

using Util;
using Util.Scripting.JavaScript;

using MacCleaner2.CleanByPathModels;
using MacCleaner2.Jsvm.ViewModelSwitchers;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsLargeAndOldViewModel")]
    abstract class MCJsLargeAndOldViewModel : MCJsPathableViewModel
    {
        protected MCJsLargeAndOldViewModel(LargeAndOldViewModelSwitcher switcher,
            McModel.LiteModel.LargeFileCleanerService service, ViewModelType type)
            : base(switcher, service, type)
        {
        }

        public static MCJsViewModel Create(LargeAndOldViewModelSwitcher switcher, ViewModelType type)
        {
            Check.ArgumentNotNull(switcher, "switcher");
            // Unknown is rejected up front; any other value without a case below still fails in
            // the default branch.
            Check.Argument(type, "type", t => t != ViewModelType.Unknown);

            switch (type)
            {
                case ViewModelType.LargeAndOldIntro:
                    return new MCJsLargeAndOldIntroViewModel(switcher);
                case ViewModelType.LargeAndOldMain:
                    // Only the main view model receives the switcher's service; the intro one is
                    // built from the switcher alone.
                    return new MCJsLargeAndOldMainViewModel(switcher, switcher.Service);
                default:
                    throw new ArgumentException(string.Format("Invalid view model type: {0}", type));
            }
        }

        public new LargeAndOldViewModelSwitcher Switcher
        {
            get
            {
                // The protected constructor accepts only a LargeAndOldViewModelSwitcher and hands
                // it to the base, so this cast expects that same type back.
                return (LargeAndOldViewModelSwitcher)base.Switcher;
            }
        }

        public new McModel.LiteModel.LargeFileCleanerService Service
        {
            get
            {
                return (McModel.LiteModel.LargeFileCleanerService)base.Service;
            }
        }
    }
}
