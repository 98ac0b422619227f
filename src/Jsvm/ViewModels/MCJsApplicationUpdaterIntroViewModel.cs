/*
 * Supplies the intro screen data for the application updater. One Depiction is built per instance
 * from the intro image, the updater menu label upper-cased with the invariant culture, and the
 * intro description. That same object is returned as InitialInfo every time it is read.
 */
using System;
using MacCleaner2.Resources;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsApplicationUpdaterIntroViewModel")]
    internal sealed class MCJsApplicationUpdaterIntroViewModel : MCJsIntroViewModel
    {
        private readonly Depiction _depiction = new Depiction(
            IntroViewResources.ApplicationUpdaterImage,
            MenuItemResources.ApplicationUpdaterMenuLabel.ToUpperInvariant(),
            IntroViewResources.ApplicationUpdaterDescription);

        public MCJsApplicationUpdaterIntroViewModel(ViewModelSwitchers.ApplicationUpdaterViewModelSwitcher switcher)
            : base(switcher, ViewModelType.UpdaterIntro) { }

        protected override object InitialInfo => _depiction;
    }
}
