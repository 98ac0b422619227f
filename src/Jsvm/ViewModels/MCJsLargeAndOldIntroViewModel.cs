/*
 * Supplies the large-and-old-files intro screen data. One Depiction is built per instance from the
 * intro image, the upper-cased menu label and the description, and that same object is returned as
 * InitialInfo on every read.
 */
using System;
using MacCleaner2.Resources;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsLargeAndOldIntroViewModel")]
    internal sealed class MCJsLargeAndOldIntroViewModel : MCJsIntroViewModel
    {
        private readonly Depiction _depiction = new Depiction(
            IntroViewResources.LargeFilesImage,
            MenuItemResources.LargeFilesMenuLabel.ToUpperInvariant(),
            IntroViewResources.LargeFilesDescription);

        public MCJsLargeAndOldIntroViewModel(ViewModelSwitchers.LargeAndOldViewModelSwitcher switcher)
            : base(switcher, ViewModelType.LargeAndOldIntro) { }

        protected override object InitialInfo => _depiction;
    }
}
