using System;
using System.Runtime.Serialization;
using MonoMac.Foundation;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
    /// <summary>
    /// Содержит событийные аргументы <see cref="MCJsApplication.SelectedMenuItemChanged"/>.
    /// </summary>
    public class SelectedMenuItemChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Either item may be null as far as this class is concerned; nothing here checks them.
        /// </summary>
        private readonly MCJsMenuItem _oldItem;
        private readonly MCJsMenuItem _newItem;

        /// <summary>
        /// Создаёт экземпляр событийного аргумента.
        /// </summary>
        public SelectedMenuItemChangedEventArgs(MCJsMenuItem oldMenuItem, MCJsMenuItem newMenuItem)
        {
            _oldItem = oldMenuItem;
            _newItem = newMenuItem;
        }

        /// <summary>
        /// Старый выделенный пункт меню.
        /// </summary>
        public MCJsMenuItem OldMenuItem { get { return _oldItem; } }

        /// <summary>
        /// Новый выделенный пункт меню.
        /// </summary>
        public MCJsMenuItem NewMenuItem { get { return _newItem; } }
    }

    //=======================================================================================//

    /// <summary>
    /// Содержит событийные аргументы смены текущей модели вида.
    /// </summary>
    public class CurrentViewModelChangedEventArgs : EventArgs
    {
        private readonly MCJsViewModel _oldViewModel;
        private readonly MCJsViewModel _newViewModel;
        /// <summary>
        /// The two-argument constructor passes string.Empty here, so Hint is never null when that
        /// overload is used.
        /// </summary>
        private readonly string _hint;

        /// <summary>
        /// Создаёт экземпляр событийного аргумента.
        /// </summary>
        public CurrentViewModelChangedEventArgs(MCJsViewModel oldViewModel, MCJsViewModel newViewModel, string hint)
        {
            _oldViewModel = oldViewModel;
            _newViewModel = newViewModel;
            _hint = hint;
        }

        /// <summary>
        /// Создаёт экземпляр событийного аргумента.
        /// </summary>
        public CurrentViewModelChangedEventArgs(MCJsViewModel oldViewModel, MCJsViewModel newViewModel)
            : this(oldViewModel, newViewModel, string.Empty)
        { }

        /// <summary>
        /// Старая модель вида.
        /// </summary>
        public MCJsViewModel OldViewModel { get { return _oldViewModel; } }

        /// <summary>
        /// Новая модель вида.
        /// </summary>
        public MCJsViewModel NewViewModel { get { return _newViewModel; } }

        /// <summary>
        /// Подсказка для действий
        /// </summary>
        public string Hint { get { return _hint; } }
    }

    /// <summary>
    /// Serialized for the pages under the names given in DataMember, so renaming a C# property does
    /// not change what the script sees.
    /// </summary>
    [JsDataClass]
    [DataContract(Name = "ApplicationInfo")]
    internal sealed class ApplicationInfo
    {
        /// <summary>
        /// Copies the thresholds when the object is built, so a later change on MCJsApplication is
        /// not reflected in an instance made earlier.
        /// </summary>
        public ApplicationInfo()
        {
            MediumLevelThreshold = MCJsApplication.MediumLevelThreshold;
            SeriousLevelThreshold = MCJsApplication.SeriousLevelThreshold;
        }

        [DataMember(Name = "mediumLevelThreshold")]
        public double MediumLevelThreshold { get; private set; }

        [DataMember(Name = "seriousLevelThreshold")]
        public double SeriousLevelThreshold { get; private set; }
    }
}
