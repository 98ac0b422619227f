/*
 * Exposes the FindFix start view model to script as JsFindFixStartViewModel; it builds one
 * FindFixStartInitialInfo when constructed and returns that same object every time its initial
 * info is read.
 */
using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util.Scripting.JavaScript;
using Util.Statistics;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsFindFixStartViewModel")]
    sealed class MCJsFindFixStartViewModel : MCJsFindFixViewModel
    {
        #region Cconstructors

        public MCJsFindFixStartViewModel(FindFixViewModelSwitcher switcher)
            : base(switcher, ViewModelType.FindFixStart)
        {
            _initialInfo = new FindFixStartInitialInfo();
        }

        #endregion

        #region Initial Info

        protected override object InitialInfo
        {
            get
            {
                return _initialInfo;
            }
        }

        #endregion

		#region Fields

        readonly FindFixStartInitialInfo _initialInfo;

        #endregion
    }
}
