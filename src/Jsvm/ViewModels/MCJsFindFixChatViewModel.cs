/*
 * Drives a three-minute countdown screen for the script side. The constructor stamps the start
 * time and schedules a one-shot NSTimer. Each update poll while enabled rewrites the remaining
 * time as m:ss into one shared update object. When the timer fires, IsFinished flips and Finished
 * is raised. InitialInfo and GetUpdateInfo return the same instances on every call, changed in
 * place, and the DataContract and DataMember names set the keys the script receives.
 */
using System;
using System.Runtime.Serialization;

using MonoMac.Foundation;

using Util;
using Util.Scripting.JavaScript;

using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsFindFixChatViewModel")]
	sealed class MCJsFindFixChatViewModel : MCJsFindFixViewModel
	{
		readonly FindFixChatInitialInfo _initialInfo;
		readonly FindFixChatUpdateInfo _updateInfo;
		/// <summary>
		/// One-shot timer that fires OnTimer after the full duration. It is scheduled on the run
		/// loop of the constructing thread, so that thread's run loop must be running for Finished
		/// ever to be raised.
		/// </summary>
		readonly NSTimer _timer;
		readonly DateTime _startTime;
		readonly TimeSpan _duration;
		bool _isFinished;
		/// <summary>
		/// Backing delegate for Finished. The explicit add and remove exist so this field can be
		/// passed by ref to Raise in OnTimer.
		/// </summary>
		EventHandler<EventArgs> _finished;

		public event EventHandler<EventArgs> Finished
		{
			add { _finished += value; }
			remove { _finished -= value; }
		}

		public MCJsFindFixChatViewModel(FindFixViewModelSwitcher switcher)
			: base(switcher, ViewModelType.FindFixChat)
		{
			_startTime = DateTime.Now;
			_duration = TimeSpan.FromMinutes(3.0);
			_initialInfo = new FindFixChatInitialInfo();
			_updateInfo = new FindFixChatUpdateInfo();
			_isFinished = false;
			_timer = NSTimer.CreateScheduledTimer(_duration, OnTimer);
		}

		public bool IsFinished
		{
			get { return _isFinished; }
		}

		protected override object InitialInfo
		{
			get { return _initialInfo; }
		}

		protected override object GetUpdateInfo()
		{
			// When disabled, the last computed timer text is returned unchanged instead of being
			// recomputed.
			if (!IsEnabled)
				return _updateInfo;

			var remaining = GetRemainingTime();
			// The backslash escapes the colon in the custom TimeSpan format, and m is only the
			// minutes component, which is enough because the value never exceeds three minutes.
			// Example: 95 seconds after start, 85 seconds remain and the text is 1:25.
			_updateInfo.TimerValue = remaining.ToString(@"m\:ss");
			return _updateInfo;
		}

		TimeSpan GetRemainingTime()
		{
			var now = DateTime.Now;
			var passed = (now - _startTime);
			// Clamps at zero, so the text stays at 0:00 rather than going negative. This value
			// comes from DateTime.Now, independently of when the NSTimer actually fires.
			if (passed >= _duration)
				return TimeSpan.Zero;
			return _duration - passed;
		}

		void OnTimer()
		{
			// Set before raising, so handlers that read IsFinished already see true.
			_isFinished = true;
			EventArgs.Empty.Raise(this, ref _finished);
		}
	}

	[JsDataClass]
	[DataContract(Name = "FindFixChatInitialInfo")]
	[KnownType(typeof(AssistantInfo))]
	sealed class FindFixChatInitialInfo
	{
		public FindFixChatInitialInfo()
		{
			// Resource values are copied when the object is built, so later changes to the static
			// resource fields do not reach an existing instance.
			this.TimeTitle = FindFixChatInitialInfoResources.TimeTitle;
			this.HistoryTitle = FindFixChatInitialInfoResources.ViewHistoryTitle;
			this.MessageAreaTitle = FindFixChatInitialInfoResources.MsgAreaTitle;
			this.Assistant = new AssistantInfo();
		}

		[DataMember(Name = "timerText")]
		public string TimeTitle { get; private set; }

		[DataMember(Name = "viewHistoryText")]
		public string HistoryTitle { get; private set; }

		[DataMember(Name = "helpTextToSend")]
		public string MessageAreaTitle { get; private set; }

		/// <summary>
		/// Declared as object, so the KnownType attribute on the class is what lets a data contract
		/// serializer handle the AssistantInfo instance.
		/// </summary>
		[DataMember(Name = "bot")]
		public object Assistant { get; private set; }

		[JsDataClass]
		[DataContract(Name = "AssistantInfo")]
		public sealed class AssistantInfo
		{
			public AssistantInfo()
			{
				this.Name = AssistantInfoResources.SupportName;
				this.ImagePath = AssistantInfoResources.ImagePath;
				this.Position = AssistantInfoResources.Position;
				this.Certificate = AssistantInfoResources.Certificate;
				this.Support = AssistantInfoResources.Support;
				this.Degree = AssistantInfoResources.Degree;
				this.DegreeImagePath = AssistantInfoResources.DegreeImagePath;
				this.Achievement = AssistantInfoResources.Achievement;
				this.AchievementImagePath = AssistantInfoResources.AchievementImagePath;
			}

			[DataMember(Name= "name")]
			public string Name { get; private set; }

			[DataMember(Name = "image")]
			public string ImagePath { get; private set; }

			[DataMember(Name = "role")]
			public string Position { get; private set; }

			[DataMember(Name = "certificate")]
			public string Certificate { get; private set; }

			[DataMember(Name = "support")]
			public string Support { get; private set; }

			[DataMember(Name = "degree")]
			public string Degree { get; private set; }

			[DataMember(Name = "degreeImage")]
			public string DegreeImagePath { get; private set; }

			[DataMember(Name = "achievement")]
			public string Achievement { get; private set; }

			[DataMember(Name = "achievementImage")]
			public string AchievementImagePath { get; private set; }
		}
	}

	[JsDataClass]
	[DataContract(Name = "FindFixChatUpdateInfo")]
	sealed class FindFixChatUpdateInfo
	{
		public FindFixChatUpdateInfo()
		{
			// Starts empty and stays empty until the first update taken while the view model is
			// enabled.
			this.TimerValue = string.Empty;
		}

		[DataMember(Name = "timerValue")]
		public string TimerValue { get; set; }
	}
}
