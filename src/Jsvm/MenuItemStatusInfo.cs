namespace MacCleaner2.Jsvm
{
	using System.Runtime.Serialization;
	using Util;
	using Util.Scripting.JavaScript;

	/// <summary>
	/// Menu item status.
	/// </summary>
	[DataContract(Name = "MenuItemStatusInfo")]
	[JsDataClass]
	internal sealed class MenuItemStatusInfo
	{
		private readonly MCJsMenuItemStatus _status;

		/// <summary>
		/// LabelType is read once here and never refreshed, while Label, Progress and
		/// HasNotification stay null or false until Update is called.
		/// </summary>
		public MenuItemStatusInfo(MCJsMenuItemStatus status)
		{
			Check.ArgumentNotNull(status, "status");

			_status = status;
			LabelType = status.GetLabelType();
		}

		/// <summary>
		/// Menu item status label.
		/// </summary>
		[DataMember(Name = "label")]
		public string Label
		{
			get;
			private set;
		}

		/// <summary>
		/// Menu item status label type.
		/// </summary>
		[DataMember(Name = "labelType")]
		public MenuItemLabelType LabelType
		{
			get;
			private set;
		}

		/// <summary>
		/// Menu item status progress.
		/// </summary>
		[DataMember(Name = "progress")]
		public double? Progress
		{
			get;
			private set;
		}

		/// <summary>
		/// Indicates of menu item status has notification.
		/// </summary>
		[DataMember(Name = "hasNotification")]
		public bool HasNotification
		{
			get;
			private set;
		}

		/// <summary>
		/// Update status.
		/// </summary>
		public void Update()
		{
			// Re-reads the wrapped status each call, so call this before serializing to get
			// current values.
			Label = _status.GetLabel();
			Progress = _status.GetProgress();
			HasNotification = _status.HasNotification;
		}
	}
}
