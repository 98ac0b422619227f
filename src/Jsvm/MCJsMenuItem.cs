/*
 * Models one node of a navigation menu tree exposed to the script: its id, title, icon path, child
 * nodes and an optional view-model switcher. Nodes are built through the static Create overloads.
 * A leaf gets a switcher and no children, while a group gets children and no switcher. Lookups by
 * id recurse through the children in tree order. Selection is read from the owning application
 * rather than stored on the node. The strings are converted to NSString once, so the JS getters
 * hand back the same objects on every call.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

using MonoMac;
using MonoMac.Foundation;

using Util;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
    //--------------------------------------------------------------------//
    [JsClass("JsMenuItem")]
    public sealed class MCJsMenuItem : CNJsObject
    {
        private readonly MCJsApplication _app;
        private readonly MenuItemId _id;
        private readonly MCJsMenuItem[] _children;
        private readonly string _title;
        private readonly string _iconPath;
        /// <summary>
        /// This is the id the script sees: the enum's JS representation plus a MenuItem suffix. For
        /// example, a representation foo becomes fooMenuItem. The NSString overload of FindItemById
        /// compares against this value.
        /// </summary>
        private readonly NSString _nsId;
        private readonly NSString _nsTitle;
        private readonly NSString _nsIconPath;
        /// <summary>
        /// Null when the item was built without a switcher, which Js_IsUpdatable reports as false.
        /// </summary>
        private readonly MCJsMenuItemStatus _status;
        private readonly ViewModelSwitcher _switcher;

        #region event declarations
        //---------------------------------------//
        //*******************************************************************
        //  onUpdated
        //*******************************************************************
        private CNJsEvent<CNJsEventArgs> _onUpdated;
        [JsEvent("onUpdated"), Connect("onUpdated")]
        CNJsEvent<CNJsEventArgs> Js_OnUpdated
        {
            get { return GetOrCreateEvent(ref _onUpdated); }
        }
        //---------------------------------------//
        #endregion event declarations

        private MCJsMenuItem(MCJsApplication app, ViewModelSwitcher switcher, MenuItemId id, MCJsMenuItem[] children, string title, string iconPath)
        {
            // Children, title and iconPath must be non-null. The switcher may be null, and it
            // alone decides whether a status object is created.
            Check.ArgumentNotNull(app, "app");
            Check.ArgumentNotNull(children, "children");
            Check.ArgumentNotNull(title, "title");
            Check.ArgumentNotNull(iconPath, "iconPath");

            _app = app;
            _children = children;
            _id = id;
            _switcher = switcher;
            _nsId = (NSString)(EnumHelper.GetJsRepresentationOf(id) + "MenuItem");
            _title = title;
            _nsTitle = (NSString)_title;
            _iconPath = iconPath;
            _nsIconPath = (NSString)_iconPath;

            // Only items built with a switcher get a status; all others leave _status null.
            if (switcher != null)
            {
                _status = new MCJsMenuItemStatus(switcher);
            }
        }

        public static MCJsMenuItem Create(MCJsApplication app, ViewModelSwitcher switcher, MenuItemId id, 
            string title, string iconPath)
        {
            // Leaf item: it takes the switcher and an empty child array, so it has a status but no
            // children.
            return new MCJsMenuItem(app, switcher, id, EmptyArray<MCJsMenuItem>.Value, title, iconPath);
        }

        public static MCJsMenuItem Create(MCJsApplication app, MenuItemId id, 
            string title, string iconPath, params MCJsMenuItem[] children)
        {
            // Group item: it has no switcher and so no status. The params array is stored as
            // given, so if a caller passes its own array, later writes to it show through
            // Children.
            return new MCJsMenuItem(app, null, id, children, title, iconPath);
        }

        public static MCJsMenuItem Create(MCJsApplication app, MenuItemId id, 
            string title, string iconPath, IEnumerable<MCJsMenuItem> children)
        {
            // Checked before ToArray so that a null sequence fails through the same argument check
            // as the constructor. ToArray copies the sequence, so later changes to the source do
            // not affect this item.
            Check.ArgumentNotNull(children, "children");
            return new MCJsMenuItem(app, null, id, children.ToArray(), title, iconPath);
        }

        /// <summary>
        /// Ссылка на приложение.
        /// </summary>
        public MCJsApplication App
        {
            get { return _app; }
        }

        /// <summary>
        /// Коммутатор видов.
        /// </summary>
        public ViewModelSwitcher ViewModelSwitcher
        {
            get { return _switcher; }
        }

        /// <summary>
        /// Идентификатор пункта меню.
        /// </summary>
        public MenuItemId Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Статус пункта меню.
        /// </summary>
        internal MCJsMenuItemStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Подпункты.
        /// </summary>
        public IReadOnlyList<MCJsMenuItem> Children
        {
            // Returns the stored array itself, exposed only through the read-only list interface.
            get { return _children; } 
        }

        /// <summary>
        /// Выбран ли данный пункт меню?
        /// </summary>
        public bool IsSelected
        {
            // Selection is derived by reference comparison with the application's selected item,
            // so no per-node flag has to be kept in sync.
            get { return _app.SelectedMenuItem == this; }
        }

        /// <summary>
        /// Путь к иконке.
        /// </summary>
        public string IconPath
        {
            get { return _iconPath; }
        }

        public string Title
        {
            get { return _title; }
        }

        /// <summary>
        /// Находит пункт меню по уникальному идентификатору сравнением строк в случае совпадения.
        /// В случае неудачного поиска поиск делегируется вложенным пунктам меню.
        /// </summary>
        /// <param name="id">Уникальное идентификатор. Предварительный объект
        /// типа <see cref="NSString"/>.</param>
        /// <returns>При неудаче работы метода возвращает <c>null</c>.</returns>
        public MCJsMenuItem FindItemById(NSString id)
        {
            // Checks this node first, then searches each child subtree in order and returns the
            // first match. It returns null when nothing in this subtree matches.
            if (_nsId == id)
            {
                return this;
            }
            else
            {
                foreach (var item in _children)
                {
                    MCJsMenuItem childResult = item.FindItemById(id);
                    if (childResult != null)
                    {
                        return childResult;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Находит пункт меню по уникальному идентификатору сравнением констант в случае совпадения.
        /// В случае неудачного поиска поиск делегируется вложенным пунктам меню.
        /// </summary>
        /// <param name="id">Уникальный идентификатор пункта меню.</param>
        /// <returns>При неудаче работы метода возвращает <c>null</c>.</returns>
        public MCJsMenuItem FindItemById(MenuItemId id)
        {
            // Uses the same pre-order search as the NSString overload but compares enum values. If
            // ids are duplicated, the first node in tree order wins.
            if (_id == id)
            {
                return this;
            }
            else
            {
                foreach (var item in _children)
                {
                    MCJsMenuItem childResult = item.FindItemById(id);
                    if (childResult != null)
                    {
                        return childResult;
                    }
                }
            }
            return null;
        }

        public void Update()
        {
            // Raises the script's onUpdated event with no payload. Unlike the view model's Update,
            // it does not check an enabled flag.
            _onUpdated.Raise();
        }

        //-------------------------/JS METHODS/------------------------//
        [JsMethod("app")]
        MCJsApplication Js_GetApp()
        {
            return _app;
        }

        [JsMethod("id")]
        NSString Js_GetId()
        {
            return _nsId;
        }

        [JsMethod("title")]
        NSString Js_GetTitle()
        {
            return _nsTitle;
        }

        [JsMethod("iconPath")]
        NSString Js_GetIconPath()
        {
            return _nsIconPath;
        }

        [JsMethod("children", ReturnType = typeof(MCJsMenuItem[]))]
        NSArray Js_GetChildren()
        {
            // Builds a new NSArray from the children on each call.
            return NSArray.FromNSObjects(_children);
        }

        [JsMethod("childCount")]
        NSNumber Js_GetChildCount()
        {
            return NSNumber.FromInt32(_children.Length);
        }

        /// <summary>
        /// Выбран ли данный пункт меню?
        /// </summary>
        [JsMethod("isSelected", ReturnType = typeof(bool))]
        NSNumber Js_IsSelected()
        {
            bool result = IsSelected;
            return NSNumber.FromBoolean(result);
        }

        [JsMethod("isUpdatable", ReturnType = typeof(bool))]
        NSNumber Js_IsUpdatable()
        {
            // An item is updatable exactly when it was built with a switcher, since only then does
            // it have a status.
            return NSNumber.FromBoolean(_status != null);
        }

        [JsMethod("status")]
        MCJsMenuItemStatus Js_GetStatus()
        {
            // Returns null for items built without a switcher.
            return _status;
        }
    }
    //--------------------------------------------------------------------//
}
