/*
 * Copies the antivirus service's counters, last scan time and installation progress into
 * serializable properties each time Update runs, after the base class has done its own update.
 * Some values are assigned only when the service supplies them, so a skipped value keeps whatever
 * an earlier Update stored, or null before the first one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using McModel.LiteModel;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsDataClass]
	[DataContract(Name = "AntivirusMainUpdateInfo")]
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	internal sealed class AntivirusMainUpdateInfo : NodeBasedViewModelUpdateInfo
	{
		readonly AntivirusService _service;

		public AntivirusMainUpdateInfo(MCJsAntivirusMainViewModel vm)
			: base(vm)
		{
			// The service is captured once here, and every later Update reads from this same
			// instance.
			this._service = vm.Service;
		}

		public override void Update()
		{
			base.Update();

			var info = this._service.AntivirusInfo;
			var lastScanDateTimeUtc = this._service.LastScanDateTimeUtc;

			this.InfectedFiles = info.TotalCount;
			this.InfectedFilesSize = info.TotalSize;
			// Each size is sent twice: as raw bytes for arithmetic and as converted text for
			// display.
			this.InfectedFilesSizeText = MeasurementUnitConverter.ConvertSizeToString(info.TotalSize);
			this.CheckedCount = info.CheckedCount;
			this.CheckedSize = info.CheckedSize;
			this.CheckedSizeText = MeasurementUnitConverter.ConvertSizeToString(info.CheckedSize);
			this.Criticality = info.Criticality;
			// With no last scan, both date properties keep their earlier values; LastScanDateTicks
			// stays null if none was ever set.
			if(lastScanDateTimeUtc != null)
			{
				var lastScanDateTime = lastScanDateTimeUtc.Value.ToLocalTime();
				// These ticks come from the local time, not UTC, so they differ from the UTC ticks
				// by the current offset.
				this.LastScanDateTicks = lastScanDateTime.Ticks;
				// Month, day and two-digit year, each two digits and separated by dots.
				this.LastScanDateText = lastScanDateTime.ToString("MM.dd.yy");
			}
			this.ScannedFiles = info.ScannedFiles;

			var progressInfo = this._service.ProgressInfo;
			// A progress of -1 counts as "no value" and leaves InstallationProgress unchanged; the
			// comparison is approximate because the value is a double.
			if(!progressInfo.Progress.IsNearlyEqual(-1d))
			{
				this.InstallationProgress = progressInfo.Progress;
			}
			var remaining = progressInfo.RemainingTime;
			if(remaining != null)
			{
				// Rounded up to whole seconds, so 12.3 seconds left becomes 13 and exactly 0 stays
				// 0.
				this.InstallationTimeLeftInSeconds = (int)Math.Ceiling(remaining.Value.TotalSeconds);
			}
		}

		[DataMember(Name = "infectedFiles")]
		public int InfectedFiles { get; private set; }

		[DataMember(Name = "infectedFilesSize")]
		public long InfectedFilesSize { get; private set; }

		[DataMember(Name = "infectedFilesSizeText")]
		public string InfectedFilesSizeText { get; private set; }

		[DataMember(Name = "checkedCount")]
		public int CheckedCount { get; private set; }

		[DataMember(Name = "checkedSize")]
		public long CheckedSize { get; private set; }

		[DataMember(Name = "checkedSizeText")]
		public string CheckedSizeText { get; private set; }

		[DataMember(Name = "criticality")]
		public double Criticality { get; private set; }

		[DataMember(Name = "scannedFiles")]
		public int ScannedFiles { get; private set; }

		[DataMember(Name = "lastScanDateTicks")]
		public long? LastScanDateTicks { get; private set; }

		[DataMember(Name = "lastScanDateText")]
		public string LastScanDateText { get; private set; }

		[DataMember(Name = "installationProgress")]
		public double InstallationProgress { get; private set; }

		[DataMember(Name = "installationTimeLeftInSeconds")]
		public int? InstallationTimeLeftInSeconds { get; private set; }
	}
}
