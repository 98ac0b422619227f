/*
 * Supplies the duplicate finder's intro screen data. One Depiction is built per instance from the
 * intro image, the upper-cased menu label and the description, and that same object is returned as
 * InitialInfo on every read.
 */
using System;
using MacCleaner2.Resources;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsDuplicateFinderIntroViewModel")]
    internal sealed class MCJsDuplicateFinderIntroViewModel : MCJsIntroViewModel
    {
        private readonly Depiction _depiction = new Depiction(
            IntroViewResources.DuplicateFinderImage,
            MenuItemResources.DuplicateFinderMenuLabel.ToUpperInvariant(),
            IntroViewResources.DuplicateFinderDescription);

        public MCJsDuplicateFinderIntroViewModel(ViewModelSwitchers.DuplicateFinderViewModelSwitcher switcher)
            : base(switcher, ViewModelType.DuplicateFinderIntro) { }

        protected override object InitialInfo => _depiction;
    }
}
