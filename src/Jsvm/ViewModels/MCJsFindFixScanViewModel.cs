/*
 * Backs the scan progress screen. A fixed four-step description is built once as initial info.
 * Each update poll while enabled refreshes one shared FindFixScanUpdateInfo from the
 * AutoCleanupService progress, turning remaining time and fraction done into display text and
 * numbers. When disabled, polls return the last computed values untouched. The script side also
 * reports slider dot clicks, which are forwarded to statistics as an index and a count.
 */
using System;
using System.Runtime.Serialization;

using MonoMac.Foundation;

using Util.Scripting.JavaScript;

using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;

using McModel.LiteModel;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsFindFixScanViewModel")]
	sealed class MCJsFindFixScanViewModel : MCJsFindFixViewModel
	{
		readonly FindFixScanInitialInfo _initialInfo;
		readonly FindFixScanUpdateInfo _updateInfo;

		public MCJsFindFixScanViewModel(FindFixViewModelSwitcher switcher)
			: base(switcher, ViewModelType.FindFixScan)
		{
			_initialInfo = new FindFixScanInitialInfo();
			_updateInfo = new FindFixScanUpdateInfo(this);
		}

		protected override object InitialInfo
		{
			get { return _initialInfo; }
		}

		protected override object GetUpdateInfo()
		{
			if (!IsEnabled)
				return _updateInfo;

			// Refreshes the same instance that every poll returns, so no new object is created per
			// poll.
			_updateInfo.Update();
			return _updateInfo;
		}

		[JsMethod("onSliderDotClicked:a1:")]
		void Js_onSliderDotClicked([JsParameter("index", typeof(NSNumber))] NSObject nsIndex, [JsParameter("count", typeof(NSNumber))] NSObject nsCount)
		{
			// If either argument fails to cast to NSNumber, the call returns without recording
			// anything.
			var index = Cast<NSNumber>(nsIndex);
			if (index == null)
				return;

			var count = Cast<NSNumber>(nsCount);
			if (count == null)
				return;

			// Joins index and count with a slash and records them under the fixed ScanSlide name.
			App.StatisticsHelper.OnSlideButtonClicked("ScanSlide", string.Format("{0}/{1}", index, count));
		}
	}

	[JsDataClass]
	[DataContract(Name = "FindFixScanInitialInfo")]
	[KnownType(typeof(StepInfo))]
	sealed class FindFixScanInitialInfo
	{
		public FindFixScanInitialInfo()
		{
			this.Title = FindFixScanResources.Title;
			this.TimeTitle = FindFixScanResources.TimeTitle;
			this.PercentTitle = FindFixScanResources.PercentTitle;
			// Steps are listed in display order 1 to 4. The array is typed object[], so the
			// KnownType attribute on the class covers the StepInfo elements for a data contract
			// serializer.
			this.Steps = new object[]
			{
				new StepInfo(FindFixScanResources.StepName1, FindFixScanResources.StepDescription1, FindFixScanResources.StepImage1),
				new StepInfo(FindFixScanResources.StepName2, FindFixScanResources.StepDescription2, FindFixScanResources.StepImage2),
				new StepInfo(FindFixScanResources.StepName3, FindFixScanResources.StepDescription3, FindFixScanResources.StepImage3),
				new StepInfo(FindFixScanResources.StepName4, FindFixScanResources.StepDescription4, FindFixScanResources.StepImage4),
			};
		}

		[DataMember(Name = "title")]
		public string Title { get; private set; }

		[DataMember(Name = "steps")]
		public object[] Steps { get; private set; }

		[DataMember(Name = "timeTitle")]
		public string TimeTitle { get; private set; }

		[DataMember(Name = "percentTitle")]
		public string PercentTitle { get; private set; }

		[JsDataClass]
		[DataContract(Name = "StepInfo")]
		class StepInfo
		{
			public StepInfo(string name, string description, string imagePath)
			{
				this.Name = name;
				this.Description = description;
				this.ImagePath = imagePath;
			}

			[DataMember(Name = "name")]
			public string Name { get; private set; }

			[DataMember(Name = "description")]
			public string Description { get; private set; }

			[DataMember(Name = "image")]
			public string ImagePath { get; private set; }
		}
	}

	[JsDataClass]
	[DataContract(Name = "FindFixScanUpdateInfo")]
	sealed class FindFixScanUpdateInfo : NodeBasedViewModelUpdateInfo
	{
		readonly AutoCleanupService _service;

		public FindFixScanUpdateInfo(MCJsFindFixScanViewModel vm)
			: base(vm)
		{
			// The service is captured once from the view model, so every Update reads progress
			// from that same instance.
			_service = vm.Service;
			this.TimeLeftText = string.Empty;
			this.ScanningText = string.Empty;
			this.ProgressValue = 0.0;
			this.TimeLeftvalue = 0;
		}

		public override void Update()
		{
			// Base state is refreshed first, before the scan-specific fields are filled.
			base.Update();

			var progress = _service.GetProgress();

			var timeLeft = progress.RemainingTime;
			if (timeLeft != null)
			{
				// The int cast truncates, so 12.9 seconds shows as 12. Only exactly 1 takes the
				// singular word, and every other count, including 0, takes the plural. This gives,
				// for example, Time left: 12 seconds.
				var timeLeftSeconds = (int)timeLeft.Value.TotalSeconds;
				this.TimeLeftText = string.Format(
					"{0} {1} {2}",
					FindFixScanResources.TimeTitle,
					timeLeftSeconds,
					(timeLeftSeconds != 1) ? FindFixScanResources.SecondsPlural : FindFixScanResources.SecondSingle);
				this.TimeLeftvalue = timeLeftSeconds;
			}
			else
			{
				// With no estimate only the text changes. TimeLeftvalue keeps the number from the
				// last update that had one, or 0 if none did.
				this.TimeLeftText = FindFixScanResources.UndefinedTimeLeftText;
			}

			// Negative progress is raised to 0, but values above 1 pass through unchanged. The P1
			// format multiplies by 100 and keeps one decimal, so 0.456 gives roughly Scanning...
			// 45.6 %, with spacing and separator set by the current culture.
			double progressValue = Math.Max(0.0, progress.Progress);
			this.ProgressValue = progressValue;
			this.ScanningText = string.Format(
				"{0} {1:P1}",
				FindFixScanResources.PercentTitle,
				progressValue);
		}

		[DataMember(Name = "progressValue")]
		public double ProgressValue { get; set; }

		[DataMember(Name = "scanningText")]
		public string ScanningText { get; set; }

		[DataMember(Name = "timeLeftText")]
		public string TimeLeftText { get; set; }

		/// <summary>
		/// The C# name differs in letter case from the data member name timeLeftValue, which is the
		/// name the script side receives.
		/// </summary>
		[DataMember(Name = "timeLeftValue")]
		public int TimeLeftvalue { get; set; }
	}
}
