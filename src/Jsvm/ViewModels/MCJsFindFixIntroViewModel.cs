/*
 * Exposes the FindFix intro screen to script as JsFindFixIntroViewModel, handing its switcher and
 * the FindFixIntro type to the base intro view model.
 */
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsFindFixIntroViewModel")]
    sealed class MCJsFindFixIntroViewModel : MCJsIntroViewModel
    {
        #region Constructors

        public MCJsFindFixIntroViewModel(Jsvm.ViewModelSwitchers.FindFixViewModelSwitcher switcher)
            : base(switcher, ViewModelType.FindFixIntro)
        {
        }

        #endregion
    }
}
