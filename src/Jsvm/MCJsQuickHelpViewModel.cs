using System.Collections.Generic;
using System.Linq;
using MonoMac.Foundation;
using Util;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
	#pragma warning disable 169
	#pragma warning disable 67

	/// <summary>
	/// Представляет JS-модель для вспомогательного сводного экрана результатов (QuickHelp) бокового помощника (LiveSupport).
	/// </summary>
	[JsClass("JsQuickHelpViewModel")]
	internal sealed class MCJsQuickHelpViewModel : CNJsObject
	{
		#region Fields

		readonly MCJsLiveSupportPaneViewModel _liveSupportPane;
		readonly MCJsLiveSupportPaneHelpTabViewModel _parent;
		readonly IDictionary<MCJsLiveSupportQuestion, QuickHelpUpdateInfo> _info;
		readonly QuickHelpInitialInfo _initialInfo;

		bool _isVisible;
		CNJsEvent<CNJsEventArgs> _onUpdated;
		CNJsEvent<NSNumber> _onVisibilityToggled;

		#endregion // Fields

		#region Init/Dnit

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="parent">Модель вкладки с помощью для данной модели.</param>
		/// <param name="liveSupportPane">Модель боковой панели помощника данной модели.</param>
		/// <param name="info">Информация для отображения.</param>
		public MCJsQuickHelpViewModel(MCJsLiveSupportPaneHelpTabViewModel parent, MCJsLiveSupportPaneViewModel liveSupportPane, IDictionary<MCJsLiveSupportQuestion, QuickHelpUpdateInfo> info)
		{
			Check.ArgumentNotNull(parent, "parent");
			Check.ArgumentNotNull(liveSupportPane, "liveSupportPane");
			Check.ArgumentNotNull(info, "info");

			_parent = parent;
			_liveSupportPane = liveSupportPane;
			// The caller's dictionary is copied, so later changes to it do not alter the answers
			// shown here.
			_info = info.ToDictionary(item => item.Key, item => item.Value);
			_initialInfo = new QuickHelpInitialInfo();

			_liveSupportPane.VisibilityToggled += (sender, e) => { SetVisibility(); };
			_liveSupportPane.CurrentTabChanged += (sender, e) => { SetVisibility(); };
			_parent.SelectedQuestionChanged += (sender, e) =>
			{
				// The page is told to refresh its content before visibility is recomputed, so it
				// is never shown with the previous question's data. A null selection does not
				// trigger a refresh.
				if(_parent.SelectedQuestion != null)
					RaiseOnUpdated();

				SetVisibility();
			};
		}

		/// <summary>
		/// Восстанавливает видимость в зависимости от различных факторов видимости их тех компонентов.
		/// </summary>
		void SetVisibility()
		{
			// All three conditions must hold: the pane is visible, the Help tab is current and a
			// question is selected. Clearing the question hides the page.
			var isVisible = _liveSupportPane.IsVisible
				&& _liveSupportPane.CurrentTab.Id == LiveSupportTabId.HelpTab
				&& _parent.SelectedQuestion != null;
			IsVisible = isVisible;
		}

		#endregion // Init/Dnit

		#region Properties

		/// <summary>
		/// Первоначальная информация для отображения.
		/// </summary>
		QuickHelpInitialInfo InitialInfo
		{
			get { return _initialInfo; }
		}

		#endregion // Properties

		#region Service methods

		/// <summary>
		/// Вызывает событие "OnUpdated".
		/// </summary>
		void RaiseOnUpdated()
		{
			_onUpdated.Raise();
		}

		/// <summary>
		/// Возвращает или задает признак видимости страницы.
		/// </summary>
		public bool IsVisible
		{
			get { return _isVisible; }
			private set
			{
				// The event fires only when the value really changes, so repeated SetVisibility
				// calls do not flood the script.
				if(_isVisible == value)
					return;

				_isVisible = value;
				GUILogger.JsEvent(string.Format("_onVisibilityToggled: isVisible = {0}", _isVisible));
				_onVisibilityToggled.Raise(CNConsts.NumberFromBool(_isVisible));
			}
		}

		#endregion // Service methods

		#region javascript API

		/// <summary>
		/// Событие, которое происходит при обновлении страницы.
		/// </summary>
		[Connect("onUpdated")]
		[JsEvent("onUpdated")]
		CNJsEvent<CNJsEventArgs> Js_OnUpdated
		{
			get { return this.GetOrCreateEvent(ref _onUpdated); }
		}

		/// <summary>
		/// Событие, которое происходит при переключении видимости страницы.
		/// </summary>
		[Connect("onVisibilityToggled")]
		[JsEvent("onVisibilityToggled", ArgType = typeof(bool))]
		CNJsEvent<NSNumber> Js_OnVisibilityToggled
		{
			get { return this.GetOrCreateEvent(ref _onVisibilityToggled); }
		}

		/// <summary>
		/// Возвращает признак видимости страницы.
		/// </summary>
		/// <returns>Признак видимости.</returns>
		[JsMethod("isVisible", ReturnType = typeof(bool))]
		NSNumber Js_IsVisible()
		{
			return CNConsts.NumberFromBool(_isVisible);
		}

		/// <summary>
		/// Возвращает информацию для обновления частей страницы при ее обновлении.
		/// </summary>
		/// <returns>Информация для обновления.</returns>
		[JsMethod("getUpdateInfo")]
		NSString Js_GetUpdateInfo()
		{
			// The indexer throws if the selected question is missing from the map or is null. The
			// script should call this only after onUpdated fires, which is raised only for a
			// non-null selection.
			return (NSString)JsonHelper.MakeJson(_info[_parent.SelectedQuestion]);
		}

		/// <summary>
		/// Возвращает информацию для отображения первоначального состояния страницы.
		/// </summary>
		/// <returns>Информация для отображения.</returns>
		[JsMethod("getInitialInfo")]
		NSString Js_GetInitialInfo()
		{
			return (NSString)JsonHelper.MakeJson(InitialInfo);
		}

		/// <summary>
		/// Переключает на вкладку "Contact".
		/// </summary>
		/// <returns>Данный объект.</returns>
		[JsMethod("switchToContactTab")]
		MCJsQuickHelpViewModel Js_SwitchToContactTab()
		{
			_liveSupportPane.SelectContactTab();
			// The help tab is reset after switching away. Clearing its selection then hides this
			// page through SelectedQuestionChanged.
			_parent.Reset();
			return this;
		}

		/// <summary>
		/// Переключает на вкладку "About".
		/// </summary>
		/// <returns>Данный объект.</returns>
		[JsMethod("switchToAboutTab")]
		MCJsQuickHelpViewModel Js_SwitchToAboutTab()
		{
			_liveSupportPane.SelectAboutTab();
			_parent.Reset();
			return this;
		}

		#endregion // javascript API

		#pragma warning restore 169
	}
}
