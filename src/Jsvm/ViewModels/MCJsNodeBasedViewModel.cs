/*
 * Base for view models backed by a plugin service's node tree, connecting node-manager events,
 * service state and details-view actions to JavaScript. The constructor subscribes to the
 * service's default node manager, so updates and node-holder state changes raise an update, but
 * only while the view model is enabled. It also forwards the switcher's trial-limit event to a
 * JavaScript event. The JsMethod entry points parse a details type from a JavaScript value, record
 * statistics and then call the virtual ShowDetails and HideDetails hooks, which do nothing here.
 */
using System;
using System.Collections.Generic;

using MonoMac.Foundation;
using MonoMac.WebKit;

using Util;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;
using Util.Statistics;
using McModel.LiteModel;
using MacCleaner2.Jsvm.ViewModelSwitchers;

namespace MacCleaner2.Jsvm.ViewModels {
	[JsClass("JsNodeBasedViewModel")]
	internal abstract class MCJsNodeBasedViewModel : MCJsServiceBasedViewModel {
		protected MCJsNodeBasedViewModel(
			NodeBasedViewModelSwitcher switcher,
			PluginService service,
			ViewModelType type
		)
			: base(switcher, service, type) {
			
			// Subscribed once for each instance. Events that arrive while disabled are dropped
			// inside the private handlers instead of being unsubscribed.
			var manager = service.DefaultNodeManager;
			manager.Updated += HandleUpdated;
			manager.NodeHolderStateChanged += HandleNodeHolderStateChanged;
			// Unlike the node events, this forwarding does not check IsEnabled.
			switcher.TrialLimitationAchieved += (sender, e) => RaiseTrialLimitationAchieved();
		}
		
		public PluginService Service {
			get {
				return (PluginService)base.Service;
			}
		}
		
		public new NodeBasedViewModelSwitcher Switcher {
			get {
				return (NodeBasedViewModelSwitcher)base.Switcher;
			}
		}
		
		
		protected virtual void HideDetails(JsDetailsType detailsType) {
		}
		
		protected virtual void ShowDetails(JsDetailsType detailsType) {
		}
		
		/// <summary>
		/// Overridable hook. The private overload below matches the event signature, filters on
		/// IsEnabled and then dispatches here.
		/// </summary>
		protected virtual void HandleUpdated(IEnumerable<NodeHolder> nodes) {
			RaiseUpdated();
		}
		
		protected virtual void HandleNodeHolderStateChanged(NodeHolder nodeHolder, IReadOnlyList<NodeHolder> affectedNodeHolders) {
			RaiseUpdated();
		}

		private void HandleUpdated(object sender, NodeManagerUpdatedEventArgs args) {
			if(!IsEnabled) return;
			HandleUpdated(args.Nodes);
		}

		private void HandleNodeHolderStateChanged(object sender, NodeHolderStateChangedEventArgs args) {
			if(!IsEnabled) return;
			HandleNodeHolderStateChanged(args.NodeHolder, args.AffectedNodeHolders);
		}
		
		/// <summary>
		/// The flags are checked in order None, Scan, Clean, so the first set flag wins; if none is
		/// set, the result is None.
		/// </summary>
		public virtual JsServiceOperation GetServiceOperation() {
			var service = Service;
			if(service.IsOperationNone) {
				return JsServiceOperation.None;
			}
			if(service.IsOperationScan) {
				return JsServiceOperation.Scan;
			}
			if(service.IsOperationClean) {
				return JsServiceOperation.Clean;
			}
			return JsServiceOperation.None;
		}
		
		private void RaiseTrialLimitationAchieved() {
			// The field is filled by GetOrCreateEvent when JavaScript first reads
			// Js_OnTrialLimitationAchieved.
			_onTrialLimitationAchieved.Raise();
		}
		
		protected virtual bool IsTrialLimitationAchieved() {
			return Switcher.ShouldDisplayTrialLimitationWindow(this);
		}

		[JsMethod("getServiceOperation", ReturnType = typeof(JsServiceOperation))]
		private NSString Js_GetOperation() {
			return (NSString)GetServiceOperation().ToString();
		}

		[JsMethod("getNodeManager:a1")]
		private MCJsNodeManager Js_GetNodeManager([JsParameter("detailsType", typeof(JsDetailsType))]NSObject type) {
			// An undefined type only logs a warning; the switcher's single manager is returned for
			// every details type.
			if(type.IsNullOrUndefined()) {
				GUILogger.Warn("Grid type is not defined.");
			}
			return Switcher.Manager;
		}

		[JsMethod("showDetails:a1:")]
		private void Js_ShowDetails(
			[JsParameter("detailsType", typeof(JsDetailsType))]NSObject nsDetailsTypeObj,
			[JsParameter("tag", typeof(NSString))]NSObject tag
		) {
			// A value that is not a string returns silently. Only a string that fails to parse
			// reports an error. Enum.TryParse here is case-sensitive and also accepts numeric
			// strings.
			var nsDetailsType = Cast<NSString>(nsDetailsTypeObj);
			if(nsDetailsType == null) {
				return;
			}

			JsDetailsType detailsType;
			if(!Enum.TryParse((string)nsDetailsType, out detailsType)) {
				NotifyError("Failed to parse details type.");
				return;
			}

			var tagStr = tag as NSString;
			// A tag is appended after an underscore, so details type D with tag T is recorded as
			// "D_T"; without a tag it is just "D".
			var tagParam = tagStr != null ? "_" + tag : string.Empty;
			var buttonId = EventParameter.ShowDetailsButtonClick;
			App.StatisticsHelper.OnButtonClicked(buttonId, $"{detailsType}{tagParam}");

			ShowDetails(detailsType);
		}
		
		[JsMethod("hideDetails:a1:")]
		private void Js_HideDetails(
			[JsParameter("detailsType", typeof(JsDetailsType))]NSObject nsDetailsTypeObj,
			[JsParameter("tag", typeof(string))]NSObject tag
		) {
			var nsDetailsType = Cast<NSString>(nsDetailsTypeObj);
			if(nsDetailsType == null) {
				return;
			}

			JsDetailsType detailsType;
			if(!Enum.TryParse((string)nsDetailsType, out detailsType)) {
				NotifyError("Failed to parse details type.");
				return;
			}

			var tagStr = tag as NSString;
			// Mirrors Js_ShowDetails, with its own button id and the HideDetails hook.
			var tagParam = tagStr != null ? "_" + tag : string.Empty;
			var buttonId = EventParameter.HideDetailsButtonClick;
			App.StatisticsHelper.OnButtonClicked(buttonId, $"{detailsType}{tagParam}");
			
			HideDetails(detailsType);
		}

		[JsMethod("onDetailsWindowShown:")]
		private void Js_HandleDetailsWindowShown(
			[JsParameter("detailsType", typeof(JsDetailsType))]NSObject nsDetailsTypeObj
		) {
			// Parse yields null on failure, which is reported as an error.
			var detailsType = Parse<JsDetailsType>(nsDetailsTypeObj);
			if(detailsType == null) {
				NotifyError("Failed to parse details type.");
				return;
			}
			
			App.StatisticsHelper.OnSecondaryWindowShown(EventParameter.DetailsView.ToString(), detailsType.Value.ToString());
		}

		[JsMethod("onDetailsWindowHidden:")]
		private void Js_HandleDetailsWindowHidden(
			[JsParameter("detailsType", typeof(JsDetailsType))]NSObject nsDetailsTypeObj
		) {
			var detailsType = Parse<JsDetailsType>(nsDetailsTypeObj);
			if(detailsType == null) {
				NotifyError("Failed to parse details type.");
				return;
			}

			App.StatisticsHelper.OnSecondaryWindowHidden(EventParameter.DetailsView.ToString(), detailsType.Value.ToString());
		}
		
		[JsMethod("onDetailsButtonClicked:a1:a2:")]
		private void Js_OnDetailsButtonClicked(
			[JsParameter("detailsType", typeof(JsDetailsType))]NSObject nsDetailsTypeObj,
			[JsParameter("buttonName", typeof(string))]NSObject buttonName,
			[JsParameter("state", typeof(string))]NSObject state
		) {
			var detailsType = Parse<JsDetailsType>(nsDetailsTypeObj);
			if(detailsType == null) {
				NotifyError("Failed to parse details type.");
				return;
			}

			var buttonNameStr = buttonName as NSString;
			// The NSString converts to string for this check, so a missing, empty or
			// whitespace-only name is rejected. The state may be null.
			if(string.IsNullOrWhiteSpace(buttonNameStr)) {
				NotifyError("ButtonName is empty.");
				return;
			}

			var stateStr = state as NSString;
			App.StatisticsHelper.OnButtonClicked($"{detailsType}_{buttonNameStr}", stateStr);
		}
		
		[JsMethod("onDetailsItemClicked:a1:a2:a3:a4:a5:")]
		private void Js_onDetailsItemClicked(
			[JsParameter("detailsType", typeof(JsDetailsType))]NSObject obj,
			[JsParameter("elementType", typeof(NSString))]NSObject nsElementType,
			[JsParameter("text", typeof(NSString))]NSObject nsText,
			[JsParameter("index", typeof(NSNumber))]NSObject nsIndex,
			[JsParameter("count", typeof(NSNumber))]NSObject nsCount,
			[JsParameter("treeLevel", typeof(NSNumber))]NSObject nsTreeLevel
		) {
			// Every failed parse or cast in this method returns silently, without NotifyError.
			// Only the tree level is optional.
			var parsedDetailsType = Parse<JsDetailsType>(obj);
			if(parsedDetailsType == null) {
				return;
			}
			
			var nsIndexNum = Cast<NSNumber>(nsIndex);
			if(nsIndexNum == null) {
				return;
			}
			
			var nsCountNum = Cast<NSNumber>(nsCount);
			if(nsCountNum == null) {
				return;
			}
			
			var nsTreeLevelNum = nsTreeLevel as NSNumber;
			
			var nsElementTypeStr = Cast<NSString>(nsElementType);
			if(nsElementTypeStr == null) {
				return;
			}
			
			var nsTextStr = Cast<NSString>(nsText);
			if(nsTextStr == null) {
				return;
			}
			
			var isExpandable = false;
			var switcher = Switcher;
			if(switcher != null) {
				// A null manager is passed because the check depends only on the details type. The
				// level is added only if the switcher reports the type as expandable and a level
				// number was given.
				isExpandable = switcher.IsExpandable(null, parsedDetailsType.Value) && nsTreeLevelNum != null;
			}

			var treeLevelStr = !isExpandable ? string.Empty : $"-(L{nsTreeLevelNum})";
			var indexStr = $"{nsIndexNum}";
			// Index 2, count 10 and level 1 give "2/10-(L1)"; without the level, "2/10".
			var descriptor = $"{indexStr}/{nsCountNum}{treeLevelStr}";
			App.StatisticsHelper.OnDetailsItemClicked(nsElementTypeStr, parsedDetailsType.ToString(), nsTextStr, descriptor);
		}

		[JsMethod("isTrialLimitationAchieved", ReturnType = typeof(bool))]
		private NSNumber Js_IsTrialLimitationAchieved() {
			// The bool is converted implicitly to NSNumber for JavaScript.
			return IsTrialLimitationAchieved();
		}
		
		[JsEvent("onTrialIssueLimitExceeded")]
		[Connect("onTrialIssueLimitExceeded")]
		private CNJsEvent<CNJsEventArgs> Js_OnTrialLimitationAchieved {
			get {
				return GetOrCreateEvent(ref _onTrialLimitationAchieved);
			}
		}
		
		/// <summary>
		/// Lazily created backing field for the JavaScript trial-limit event.
		/// </summary>
		CNJsEvent<CNJsEventArgs> _onTrialLimitationAchieved;
	}
}
