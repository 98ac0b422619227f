/*
 * Supplies the eraser's intro screen data. One Depiction is built per instance from the intro
 * image, the upper-cased menu label and the description, and that same object is returned as
 * InitialInfo on every read.
 */
using System;
using MacCleaner2.Resources;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsEraserIntroViewModel")]
    internal sealed class MCJsEraserIntroViewModel : MCJsIntroViewModel
    {
        private readonly Depiction _depiction = new Depiction(
            IntroViewResources.EraserImage,
            MenuItemResources.EraserMenuLabel.ToUpperInvariant(),
            IntroViewResources.EraserDescription);

        public MCJsEraserIntroViewModel(ViewModelSwitchers.EraserViewModelSwitcher switcher)
            : base(switcher, ViewModelType.EraserIntro) { }

        protected override object InitialInfo => _depiction;
    }
}
