/*
 * Backs the auto-cleanup screens with view models that script can call, and with the data objects
 * sent back to it. A factory turns a view model type into one of four concrete subclasses. The
 * base class exposes the switcher's service, downcast to the auto-cleanup service, from which
 * script pages operation issues by id. On each Update, AutoCleanupUpdateInfo copies issue counts,
 * criticalities, progress, last scan and clean times and the current path from that service into
 * serialized properties whose wire names are set by DataMember.
 */
namespace MacCleaner2.Jsvm.ViewModels
{
	using System;
	using System.Linq;
	using System.Runtime.Serialization;
	using global::MacCleaner2.Jsvm.ViewModelSwitchers;
	using MacShinyEngine;
	using McModel.LiteModel;
	using McModel.ViewModels;
	using MonoMac.Foundation;
	using Util;
	using Util.MonoMac;
	using Util.Scripting.JavaScript;

	[JsClass("JsAutoCleanupViewModel")]
	internal abstract class MCJsAutoCleanupViewModel : MCJsNodeBasedViewModel
	{
		/// <summary>
		/// Ensure runs inside the base-constructor call, so a null switcher is rejected before its
		/// Service is read.
		/// </summary>
		protected MCJsAutoCleanupViewModel(
			AutoCleanupViewModelSwitcher switcher,
			ViewModelType type)
			: base(switcher, Util.Ensure.ArgumentNotNull(switcher, "switcher").Service, type)
		{
		}

		public static MCJsViewModel Create(AutoCleanupViewModelSwitcher switcher, ViewModelType type)
		{
			Check.ArgumentNotNull(switcher, "switcher");
			// Unknown is refused here; any other type without a case below reaches the
			// ArgumentException.
			Check.Argument(type, "type", t => t != ViewModelType.Unknown);

			switch (type)
			{
				case ViewModelType.SystemStatus2Intro:
					return new MCJsSystemStatus2IntroViewModel(switcher);
				case ViewModelType.SystemStatus2:
					return new MCJsSystemStatus2ViewModel(switcher);
				case ViewModelType.SystemScanIntro:
					return new MCJsSystemScanIntroViewModel(switcher);
				case ViewModelType.SystemScan:
					return new MCJsSystemScanViewModel(switcher);
				default:
					throw new ArgumentException(string.Format("Invalid view model type: {0}", type));
			}
		}

		/// <summary>
		/// Hides the base property and casts it, so a service from the switcher that is not an
		/// AutoCleanupService makes this getter throw InvalidCastException.
		/// </summary>
		public McModel.LiteModel.AutoCleanupService Service
		{
			get
			{
				return (McModel.LiteModel.AutoCleanupService)base.Service;
			}
		}

		public AutoCleanupViewModelSwitcher Switcher
		{
			get
			{
				return (AutoCleanupViewModelSwitcher)base.Switcher;
			}
		}

		[JsMethod("getAutoCleanupOperationDetails:a1", ReturnType = typeof(OperationDetails))]
		private NSString Js_GetOperationDetails([JsParameter("fromId", typeof(NSNumber))] NSObject nsFromId)
		{
			// Pages through operation issues; the result carries the id the next request should
			// start from. With fromId 10 and issues whose ids are 10, 11 and 14, toId is 15. With
			// no issues, toId stays 10, so the next request asks from the same point. The cursor
			// comes from the last element, so it depends on the order GetOperationIssues returns.
			return Call<int, OperationDetails, NSString>(fromId =>
			{
				var snapshots = Service.GetOperationIssues(fromId);
				var count = snapshots.Length;
				var toId = count != 0
					? snapshots[count - 1].Id + 1
					: fromId;

				var paths = snapshots
					.Select(snapshot => snapshot.Path)
					.ToArray();

				return new OperationDetails(toId, paths);
			}
			, nsFromId);
		}
	}

	[JsDataClass]
	[DataContract(Name = "OperationDetails")]
	internal class OperationDetails
	{
		/// <summary>
		/// The first argument, named fromId, is stored as FromId; the caller passes the next
		/// starting id here.
		/// </summary>
		public OperationDetails(int fromId, string[] paths)
		{
			Check.ArgumentNotNull(paths, "paths");

			FromId = fromId;
			Paths = paths;
		}

		[DataMember(Name = "FromId")]
		public int FromId
		{
			get;
			private set;
		}

		[DataMember(Name = "Paths")]
		public string[] Paths
		{
			get;
			private set;
		}
	}

	[JsDataClass]
	[DataContract(Name = "AutoCleanupUpdateInfo")]
	internal abstract class AutoCleanupUpdateInfo : NodeBasedViewModelUpdateInfo
	{
		private readonly McModel.LiteModel.AutoCleanupService _service;

		protected AutoCleanupUpdateInfo(MCJsNodeBasedViewModel vm, McModel.LiteModel.AutoCleanupService service)
			: base(vm)
		{
			Check.ArgumentNotNull(service, "service");
			_service = service;
		}

		public McModel.LiteModel.AutoCleanupService Service
		{
			get
			{
				return _service;
			}
		}

		/// <summary>
		/// Runs the base update first, then reads issues, progress, dates and location from the
		/// service in one pass.
		/// </summary>
		public override void Update()
		{
			base.Update();

			AutoCleanupModel issues = _service.GetIssues();
			CleaningIssueCount = issues.CleaningCount;
			PerformanceIssueCount = issues.PerformanceCount;
			SecurityIssueCount = issues.SecurityCount;
			TotalIssueCount = issues.TotalCount;
			
			CleaningFixedIssueCount = issues.CleaningFixedCount;
			PerformanceFixedIssueCount = issues.PerformanceFixedCount;
			SecurityFixedIssueCount = issues.SecurityFixedCount;

			CleaningCriticality = issues.CleaningCriticality;
			PerformanceCriticality = issues.PerformanceCriticality;
			SecurityCriticality = issues.SecurityCriticality;
			TotalCriticality = issues.TotalCriticality;

			// Without an activated license the total fixed count is shown; with one, FixedCount is
			// shown.
			FixedIssueCount = !ApplicationHelper.IsLicenseActivated(ViewModel.App)
				? issues.TotalFixedCount
				: issues.FixedCount;
			CleaningIssueSizeText = MeasurementUnitConverter.ConvertSizeToString(issues.CleaningSize);

			ProgressModel progress = _service.GetProgress();
			var remainingTime = progress.RemainingTime;
			// When RemainingTime is null, ProgressTime is null too; otherwise the int cast drops
			// fractional seconds, so 125.9 seconds gives 125.
			Progress = progress.Progress;
			// The whole remaining time in seconds, so 2 minutes 5 seconds gives 125.
			ProgressTime = remainingTime == null ? (int?)null : (int)remainingTime.Value.TotalSeconds;

			var lastScanDateTimeUtc = _service.LastScanDateTimeUtc;

			// When no scan time is known, the ticks and text keep whatever they held before, which
			// on a new object is 0 and null. Ticks stay in UTC. The text uses local time, with the
			// day, the full month name in the current culture and the year, all lowercased.
			if (lastScanDateTimeUtc != null)
			{
				var utc = lastScanDateTimeUtc.Value;
				LastScanDateTimeUtcTicks = utc.Ticks;
				var displayed = utc.ToLocalTime();
				LastScanDateText = displayed.ToString("dd MMMM yyyy").ToLowerInvariant();
			}

			var lastCleanDateTimeUtc = _service.LastCleanDateTimeUtc;

			// Same handling as the scan date, applied to the last clean.
			if (lastCleanDateTimeUtc != null)
			{
				var utc = lastCleanDateTimeUtc.Value;
				LastCleanDateTimeUtcTicks = utc.Ticks;
				var displayed = utc.ToLocalTime();
				LastCleanDateText = displayed.ToString("dd MMMM yyyy").ToLowerInvariant();
			}

			var currentPath = _service.GetOperationLocation();
			// A null location becomes an empty string, so the serialized value is never null.
			CurrentPath = currentPath ?? string.Empty;
		}

		[DataMember(Name = "cleaningCriticality")]
		public double CleaningCriticality
		{
			get;
			private set;
		}

		[DataMember(Name = "performanceCriticality")]
		public double PerformanceCriticality
		{
			get;
			private set;
		}

		[DataMember(Name = "securityCriticality")]
		public double SecurityCriticality
		{
			get;
			private set;
		}

		[DataMember(Name = "totalCriticality")]
		public double TotalCriticality
		{
			get;
			private set;
		}

		[DataMember(Name = "cleaningIssueCount")]
		public int CleaningIssueCount
		{
			get;
			private set;
		}

		[DataMember(Name = "performanceIssueCount")]
		public int PerformanceIssueCount
		{
			get;
			private set;
		}

		[DataMember(Name = "securityIssueCount")]
		public int SecurityIssueCount
		{
			get;
			private set;
		}

		[DataMember(Name = "totalIssueCount")]
		public int TotalIssueCount
		{
			get;
			private set;
		}

		[DataMember(Name = "cleaningFixedIssueCount")]
		public int CleaningFixedIssueCount
		{
			get;
			private set;
		}

		[DataMember(Name = "performanceFixedIssueCount")]
		public int PerformanceFixedIssueCount
		{
			get;
			private set;
		}

		[DataMember(Name = "securityFixedIssueCount")]
		public int SecurityFixedIssueCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Serialized as cleaningIssueSize; the value is the size already converted to display
		/// text.
		/// </summary>
		[DataMember(Name = "cleaningIssueSize")]
		public string CleaningIssueSizeText
		{
			get;
			private set;
		}

		[DataMember(Name = "progress")]
		public double Progress
		{
			get;
			private set;
		}

		[DataMember(Name = "progressTime")]
		public int? ProgressTime
		{
			get;
			private set;
		}

		/// <summary>
		/// Serialized as totalFixedIssueCount, although which count it holds depends on the license
		/// check in Update.
		/// </summary>
		[DataMember(Name = "totalFixedIssueCount")]
		public long FixedIssueCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Ticks of the UTC value, in 100-nanosecond units; this stays 0 until a scan time has been
		/// read.
		/// </summary>
		[DataMember(Name = "lastScanDateTimeUtcTicks")]
		public long LastScanDateTimeUtcTicks
		{
			get;
			private set;
		}

		[DataMember(Name = "lastScanDateText")]
		public string LastScanDateText
		{
			get;
			private set;
		}

		[DataMember(Name = "lastCleanDateTimeUtcTicks")]
		public long LastCleanDateTimeUtcTicks
		{
			get;
			private set;
		}

		[DataMember(Name = "lastCleanDateText")]
		public string LastCleanDateText
		{
			get;
			private set;
		}

		[DataMember(Name = "currentPath")]
		public string CurrentPath
		{
			get;
			private set;
		}
	}
}
