/*
 * Abstract base for the uninstaller view models and the factory that maps a view model type to its
 * concrete class. Service and Switcher hide the base properties with casts to the uninstaller
 * types.
 */
using System;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using Util;
using Util.Scripting.JavaScript;
using Util.Threading;
using McModel.LiteModel;
using static System.FormattableString;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsClass("JsUninstallerViewModel")]
    internal abstract class MCJsUninstallerViewModel : MCJsNodeBasedViewModel
    {
        #region Constructors

        protected MCJsUninstallerViewModel(
            UninstallerViewModelSwitcher switcher,
            UninstallerService service,
            ViewModelType type)
            : base(switcher, service, type)
        {
        }

        #endregion

        #region Factory methods

        public static MCJsViewModel Create(UninstallerViewModelSwitcher switcher, ViewModelType type)
        {
            Check.ArgumentNotNull(switcher, nameof(switcher));
            // Unknown is rejected by Check before the switch; any other type the switch does not
            // handle reaches the default case and throws ArgumentException instead.
            Check.Argument(type, nameof(type), t => t != ViewModelType.Unknown);

            switch (type)
            {
                case ViewModelType.UninstallerIntro:
                    return new MCJsUninstallerIntroViewModel(switcher);
                case ViewModelType.UninstallerMain:
                    return new MCJsUninstallerMainViewModel(switcher);
                default:
                    throw new ArgumentException(string.Format("Invalid view model type: {0}.", type));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast of the base service; it throws InvalidCastException if the base holds another
        /// service type.
        /// </summary>
        public new UninstallerService Service => (UninstallerService)base.Service;

        public new UninstallerViewModelSwitcher Switcher => (UninstallerViewModelSwitcher)base.Switcher;

        #endregion
    }
}
