using System;
using System.Runtime.Serialization;
using McModel.LiteModel;
using MonoMac.Foundation;
using Util;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;

namespace MacCleaner2.Jsvm.ViewModels
{
	/// <summary>
	/// Represents JavaScript view mode for trash.
	/// </summary>
	[JsClass("JsTrashCleanupViewModel")]
	internal abstract class MCJsTrashCleanupViewModel : MCJsNodeBasedViewModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MCJsTrashCleanupViewModel"/> class.
		/// </summary>
		/// <param name="switcher">The view model switcher.</param>
		/// <param name="service">The corresponding service.</param>
		/// <param name="type">The type of the view model.</param>
		protected MCJsTrashCleanupViewModel(
			TrashCleanupViewModelSwitcher switcher, TrashCleanupService service, ViewModelType type)
			: base(switcher, service, type)
		{
		}

		/// <summary>
		/// Creates the specified view model.
		/// </summary>
		/// <param name="switcher">The view model switcher.</param>
		/// <param name="type">The view model type.</param>
		/// <returns>Returns the created view model.</returns>
		public static MCJsViewModel Create(TrashCleanupViewModelSwitcher switcher, ViewModelType type)
		{
			Check.ArgumentNotNull(switcher, "switcher");
			// Unknown is rejected up front so it reports a failed argument check, not the generic
			// invalid type error below.
			Check.Argument(type, "type", t => t != ViewModelType.Unknown);

			switch (type)
			{
				case ViewModelType.TrashIntro:
					return new MCJsTrashCleanupIntroViewModel(switcher);
				case ViewModelType.TrashMain:
					return new MCJsTrashCleanupMainViewModel(switcher);
				// Only the intro and main types are valid for trash; any other type means the
				// switcher and this factory disagree.
				default:
					throw new ArgumentException(
						$"Invalid view model type: {type}.");
			}
		}
		
		/// <summary>
		/// Gets the trash service.
		/// </summary>
		/// <value>The trash service.</value>
		public TrashCleanupService Service
		{
			get { return (TrashCleanupService)base.Service; }
		}

		/// <summary>
		/// Gets the view model switcher.
		/// </summary>
		/// <value>The view model switcher.</value>
		public TrashCleanupViewModelSwitcher Switcher
		{
			get { return (TrashCleanupViewModelSwitcher)base.Switcher; }
		}
	}

	/// <summary>
	/// Represents JavaScript view model for trash main page.
	/// </summary>
	[JsClass("JsTrashCleanupMainViewModel")]
	internal sealed class MCJsTrashCleanupMainViewModel : MCJsTrashCleanupViewModel
	{
		private readonly TrashCleanupMainUpdateInfo _updateInfo;

		/// <summary>
		/// Initializes a new instance of the <see cref="MCJsTrashCleanupMainViewModel"/> class.
		/// </summary>
		/// <param name="switcher">The view model switcher.</param>
		public MCJsTrashCleanupMainViewModel(TrashCleanupViewModelSwitcher switcher)
			: base(switcher, Ensure.ArgumentNotNull(switcher, "switcher").Service, ViewModelType.TrashMain)
		{
			// One update info object is kept and filled in place, so the web page always gets the
			// same instance.
			this._updateInfo = new TrashCleanupMainUpdateInfo(this);
		}

		/// <summary>
		/// Gets the update info.
		/// </summary>
		/// <returns>Returns the update info.</returns>
		protected override object GetUpdateInfo()
		{
			// While disabled the last filled values are returned unchanged and no service data is
			// read.
			if (!this.IsEnabled)
				return this._updateInfo;

			this._updateInfo.Update();
			return this._updateInfo;
		}
	}

	/// <summary>
	/// Represents JavaScript object that contains update info for trash main page.
	/// </summary>
	[JsDataClass(null)]
	[DataContract(Name = "TrashCleanupMainUpdateInfo")]
	internal sealed class TrashCleanupMainUpdateInfo : NodeBasedViewModelUpdateInfo
	{
		private readonly TrashCleanupService _service;

		/// <summary>
		/// Initializes a new instance of the <see cref="TrashCleanupMainUpdateInfo"/> class.
		/// </summary>
		/// <param name="vm">The view model.</param>
		public TrashCleanupMainUpdateInfo(MCJsTrashCleanupMainViewModel vm)
			: base(vm)
		{
			this._service = vm.Service;
		}

		/// <summary>
		/// Updates the info.
		/// </summary>
		public override void Update()
		{
			// The base fields are filled first, then the trash totals are copied from the current
			// model.
			base.Update();
			TrashCleanupModel trashInfo = this._service.TrashInfo;

			this.TotalCount         = trashInfo.TotalCount;
			this.TotalSize          = trashInfo.TotalSize;
			// Size texts are formatted here so the page shows the same units as the menu label.
			this.TotalSizeText      = MeasurementUnitConverter.ConvertSizeToString(trashInfo.TotalSize);
			this.CheckedCount       = trashInfo.CheckedCount;
			this.CheckedSize        = trashInfo.CheckedSize;
			this.CheckedSizeText    = MeasurementUnitConverter.ConvertSizeToString(trashInfo.CheckedSize);
			this.Criticality        = trashInfo.Criticality;
			this.TrashCount         = trashInfo.TrashCount;
		}

		/// <summary>
		/// The total count
		/// </summary>
		[DataMember(Name = "totalCount")]
		public int TotalCount { get; private set; }

		/// <summary>
		/// Gets the total size.
		/// </summary>
		/// <value>The total size.</value>
		[DataMember(Name = "totalSize")]
		public long TotalSize { get; private set; }

		/// <summary>
		/// Gets the total size text.
		/// </summary>
		/// <value>The total size text.</value>
		[DataMember(Name = "totalSizeText")]
		public string TotalSizeText { get; private set; }

		/// <summary>
		/// Gets the checked count.
		/// </summary>
		/// <value>The checked count.</value>
		[DataMember(Name = "checkedCount")]
		public int CheckedCount { get; private set; }

		/// <summary>
		/// Gets the checked size.
		/// </summary>
		/// <value>The checked size.</value>
		[DataMember(Name = "checkedSize")]
		public long CheckedSize { get; private set; }

		/// <summary>
		/// Gets the checked size text.
		/// </summary>
		/// <value>The checked size text.</value>
		[DataMember(Name = "checkedSizeText")]
		public string CheckedSizeText { get; private set; }

		/// <summary>
		/// Gets the criticality.
		/// </summary>
		/// <value>The criticality.</value>
		[DataMember(Name = "criticality")]
		public double Criticality { get; private set; }

		/// <summary>
		/// Gets the trash count.
		/// </summary>
		/// <value>The trash count.</value>
		[DataMember(Name = "trashCount")]
		public int TrashCount { get; private set; }
	}
}
