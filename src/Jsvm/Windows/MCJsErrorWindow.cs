namespace MacCleaner2.Jsvm.Windows
{
	using System.Runtime.Serialization;
	using global::MacCleaner2.Resources;
	using Util.Cyan;
	using Util.Scripting.JavaScript;

	/// <summary>
	/// Defines an error window.
	/// </summary>
	[JsClass("JsErrorWindow")]
	public class MCJsErrorWindow : MCJsWindow
	{
		private readonly ErrorWindowInitialInfo _initialInfo;

		/// <summary>
		/// Initializes a new instance of the MacCleaner2.Jsvm.Windows.MCJsErrorWindow class.
		/// </summary>
		/// <param name="app">The app.</param>
		/// <param name="notificationCallback">The notification callback.</param>
		public MCJsErrorWindow(MCJsApplication app, System.Action<WindowType, bool> notificationCallback)
			: base(app, WindowType.Error, notificationCallback)
		{
			_initialInfo = new ErrorWindowInitialInfo();
		}

		/// <inheritdoc />
		protected override object InitialInfo
		{
			// Copies the window's current properties on every read, so the script side sees what
			// was set just before opening.
			get
			{
				_initialInfo.Title = Title;
				_initialInfo.Message = Message;
				_initialInfo.Image = Image;
				return _initialInfo;
			}
		}

		/// <summary>
		/// Title.
		/// </summary>
		public string Title
		{
			get;
			set;
		}

		/// <summary>
		/// Message.
		/// </summary>
		public string Message
		{
			get;
			set;
		}

		/// <summary>
		/// Image.
		/// </summary>
		public string Image
		{
			get;
			set;
		}

		/// <summary>
		/// Invoked when window will open.
		/// </summary>
		protected override void WindowWillOpen()
		{
			GUILogger.Info($"Error window will open: Title = {Title}, Message = {Message}, Image = {Image}");
		}

		/// <summary>
		/// Invoked when window will close.
		/// </summary>
		protected override void WindowWillClose()
		{
			// Cleared on close so the next opening does not show the previous error's text and
			// image.
			Image = null;
			Message = null;
			Title = null;
		}

		/// <summary>
		/// Closes this window before showing the support wizard; returns the window itself to the
		/// calling script.
		/// </summary>
		[JsMethod("openSupport")]
		private MCJsErrorWindow Js_OpenSupport()
		{
			GUILogger.JsCall("openSupport");
			Close();
			App.MainApp.ShowSupportWizard(SupportWizardLaunchReason.HelpLink);
			return this;
		}
	}

	/// <summary>
	/// Error window initial info data class.
	/// </summary>
	[DataContract(Name = "ErrorWindowInitialInfo")]
	[JsDataClass]
	internal sealed class ErrorWindowInitialInfo
	{
		public ErrorWindowInitialInfo()
		{
			// Button captions come from the resource group at construction time, so they are fixed
			// for this window instance.
			Ok = ErrorWindowResources.Ok;
			Support = ErrorWindowResources.Support;
		}

		/// <summary>
		/// Title.
		/// </summary>
		[DataMember(Name = "title")]
		public string Title
		{
			get;
			set;
		}

		/// <summary>
		/// Message.
		/// </summary>
		[DataMember(Name = "message")]
		public string Message
		{
			get;
			set;
		}

		/// <summary>
		/// Image.
		/// </summary>
		[DataMember(Name = "image")]
		public string Image
		{
			get;
			set;
		}

		/// <summary>
		/// Ok text.
		/// </summary>
		[DataMember(Name = "ok")]
		public string Ok
		{
			get;
			private set;
		}

		/// <summary>
		/// Support text.
		/// </summary>
		[DataMember(Name = "support")]
		public string Support
		{
			get;
			private set;
		}
	}
}
