/*
 * Refreshes the changing values of the result view on each Update call. It first runs the base
 * update, then builds found, left and fixed phrases from the issue counts. It then reads progress
 * and state from the auto-cleanup service to format time-left and percentage texts, and finally
 * copies the instant-activation flag from the view model. The service is taken from the view model
 * once, at construction, and queried again on every Update.
 */
using System;
using System.Runtime.Serialization;
using McModel.LiteModel;
using Util.Scripting.JavaScript;

using res = MacCleaner2.Resources;

namespace MacCleaner2.Jsvm.ViewModels
{
    [JsDataClass]
    [DataContract(Name = "FindFixResultUpdateInfo")]
    internal sealed class FindFixResultUpdateInfo : AutoCleanupUpdateInfo
    {
        /// <summary>
        /// This is the same service object that the constructor passes to the base class. Update
        /// reads its progress and state here.
        /// </summary>
        private readonly AutoCleanupService _service;

        /// <summary>
        /// The base-constructor argument is evaluated before this body runs, so vm goes through
        /// Util.Ensure.ArgumentNotNull before its Service is read.
        /// </summary>
        public FindFixResultUpdateInfo( MCJsFindFixResultViewModel vm )
            : base( vm, Util.Ensure.ArgumentNotNull( vm, nameof(vm) ).Service )
        {
            _service = vm.Service;
        }

        private MCJsFindFixResultViewModel ViewModel
        {
            get { return (MCJsFindFixResultViewModel)base.ViewModel; }
        }

        public override void Update()
        {
            // Runs first; FixedIssueCount and TotalIssueCount are read only after it returns.
            base.Update();

            var isActivated = MacCleaner2Application.SharedApplication.IsActivated;
            // A fixed count of zero counts as the first scan. With 5 total and 0 fixed,
            // TotalIssueText becomes "5", the items text and Found, joined by spaces, and both
            // fixed texts are null.
            var isFirstScan = FixedIssueCount == 0;

            if( isFirstScan )
            {
                FixedIssueText = null;
                FixedIssueTextWithoutNumber = null;
                TotalIssueText = string.Join(" ", MagnitudeInItems(TotalIssueCount), res.FindFixResultResources.Found);
                TotalIssueTextWithoutNumber = string.Join(" ", MagnitudeInItemsTextOnly(TotalIssueCount), res.FindFixResultResources.Found);
            }
            else
            {
                TotalIssueText = string.Join(" ", MagnitudeInItems(TotalIssueCount), res.FindFixResultResources.Left);
                TotalIssueTextWithoutNumber = string.Join(" ", MagnitudeInItemsTextOnly(TotalIssueCount), res.FindFixResultResources.Left);

                // If the application is not activated, ForFree is appended. For example, 1 fixed
                // gives the one-item text, Fixed and ForFree, joined by spaces.
                FixedIssueText = isActivated
                ? string.Join(" ", MagnitudeInItems(FixedIssueCount), res.FindFixResultResources.Fixed)
                : string.Join(" ", MagnitudeInItems(FixedIssueCount), res.FindFixResultResources.Fixed, res.FindFixResultResources.ForFree);

                FixedIssueTextWithoutNumber = isActivated
                ? string.Join(" ", MagnitudeInItemsTextOnly(FixedIssueCount), res.FindFixResultResources.Fixed)
                : string.Join(" ", MagnitudeInItemsTextOnly(FixedIssueCount), res.FindFixResultResources.Fixed, res.FindFixResultResources.ForFree);
            }

            var progress = _service.GetProgress();
            // Progress counts only while the service is Running, and negative values are raised to
            // 0. Any other state shows 0.0.
            ProgressValue = _service.State == ServiceState.Running ? Math.Max( 0, progress.Progress ) : 0.0;
            if( progress.RemainingTime.HasValue )
            {
                // The cast truncates toward zero, so 1.9 s shows 1 with the singular word and 0.4
                // s shows 0 with the plural.
                var seconds = (int)progress.RemainingTime.Value.TotalSeconds;
                ProgressTimeLeft = string.Format(
                    "{0} {1} {2}",
                    res.FindFixScanResources.TimeTitle,
                    seconds,
                    seconds != 1
                        ? res.FindFixScanResources.SecondsPlural
                        : res.FindFixScanResources.SecondSingle
                );
            }
            else
                ProgressTimeLeft = string.Format( "{0} {1}", res.FindFixScanResources.TimeTitle, res.FindFixResultResources.Calculating );

            // The P1 format scales by 100 and keeps one decimal, so 0.4567 shows as 45.7 with the
            // current culture's percent sign.
            CleaningText = string.Format("{0} {1:P1}", res.FindFixResultResources.PercentTitle, ProgressValue);

            IsInstantActivationVisible = ViewModel.IsInstantActivationVisible;
        }

        /// <summary>
        /// A count of 0 gives the no-items text and 1 gives the one-item text. Any other count,
        /// including a negative one, gives the number followed by the items text; for example, 3
        /// gives "3 " plus that text.
        /// </summary>
        private static string MagnitudeInItems(long count)
        {
            if (count == 0)
            {
                return res.FindFixResultResources.TabNoItemsText;
            }
            return count != 1 ? $"{count} {res.FindFixResultResources.TabItemsText}" : res.FindFixResultResources.TabOneItemText;
        }

        /// <summary>
        /// Makes the same three-way choice without the number, for the WithoutNumber phrases. For
        /// example, 3 gives just the items text.
        /// </summary>
        private static string MagnitudeInItemsTextOnly(long count)
        {
            if (count == 0)
            {
                return res.FindFixResultResources.TabNoItemsText;
            }
            return count != 1 ? res.FindFixResultResources.TabItemsText : res.FindFixResultResources.TabOneItemText;
        }

        [DataMember( Name = "progressValue" )]
        public double ProgressValue { get; set; }

        [DataMember( Name = "progressTimeLeft" )]
        public string ProgressTimeLeft { get; set; }

        [DataMember( Name = "cleaningText" )]
        public string CleaningText { get; set; }
        
        [DataMember(Name = "fixedIssueText")]
        public string FixedIssueText { get; set; }

        [DataMember(Name = "totalIssueText")]
        public string TotalIssueText { get; set; }

        [DataMember(Name = "fixedIssueTextWithoutNumber")]
        public string FixedIssueTextWithoutNumber { get; set; }

        [DataMember(Name = "totalIssueTextWithoutNumber")]
        public string TotalIssueTextWithoutNumber { get; set; }

        [DataMember(Name = "isInitialState")]
        public bool IsInitialState { get; set; }

        [DataMember(Name = "isInstantActivationVisible")]
        public bool IsInstantActivationVisible { get; set; }
    }
}
