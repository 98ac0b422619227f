/*
 * Exposes a NodeManager's tree of node holders to JavaScript as the JsNodeManager object. Each Js_
 * method unpacks its NSObject arguments through CallAsync or Call, passing the onRejected callback
 * along, and hands off to a private method. That method asks the delegate whether the grid type
 * allows the operation, looks up holders by id, and throws JsNodeManagerException when a check
 * fails. Results become JSON built from MakeItem records. Subclasses supply the toggle-all and
 * all-checked logic. Manager events reach script only while the delegate reports this object
 * active.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using McModel.LiteModel;
using MonoMac.AppKit;
using MonoMac.Foundation;
using Util;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
	[JsClass("JsNodeManager")]
	abstract class MCJsNodeManager : CNJsObject
	{
		readonly NodeManager _manager;
		readonly INodeManagerDelegate _delegate;

		/// <summary>
		/// The Js_On... getters fill these backing fields lazily through GetOrCreateEvent; the
		/// handlers at the end raise events on these fields directly.
		/// </summary>
		CNJsEvent<CNJsEventArgs> _onItemsUpdated;
		CNJsEvent<NSString> _onItemsStateChanged;

		/// <summary>
		/// Subclass hooks for whole-grid operations. Returning false from the toggle hook makes
		/// ToggleAllItemsCheckStateAsync reject the call instead of resolving it.
		/// </summary>
		protected abstract Task<bool> ToggleAllItemsCheckStateAsyncImpl(JsDetailsType type);
		protected abstract Task<bool> AreAllItemsCheckedAsyncImpl(JsDetailsType type);

		protected MCJsNodeManager(NodeManager manager, INodeManagerDelegate @delegate)
		{
			Check.ArgumentNotNull(manager, "manager");
			Check.ArgumentNotNull(@delegate, "@delegate");
			_manager = manager;
			_delegate = @delegate;
			// Subscribing here wires manager changes to the script events for the lifetime of this
			// object; HandleItemsUpdated and HandleItemStateChanged filter them further.
			_manager.Updated += HandleItemsUpdated;
			_manager.NodeHolderStateChanged += HandleItemStateChanged;
		}

		public NodeManager Manager
		{
			get { return _manager; }
		}

		/// <summary>
		/// The default record ignores the grid type. Overrides can use it to shape records per
		/// grid, but child and state-change records always arrive with JsDetailsType.None.
		/// </summary>
		protected virtual ItemInfo MakeItem(NodeHolder nodeHolder, JsDetailsType type)
		{
			return new ItemInfo(nodeHolder);
		}

		/// <summary>
		/// The default lists every holder the manager has, whatever the type; overrides can filter
		/// or reorder by type.
		/// </summary>
		protected virtual Task<NodeHolder[]> GetItemsAsyncImpl(JsDetailsType type)
		{
			return _manager.GetHoldersAsync();
		}

		async Task AreAllItemsCheckedAsync(Action<bool> resolve, JsDetailsType type)
		{
			var allAreChecked = await AreAllItemsCheckedAsyncImpl(type);
			resolve(allAreChecked);
		}

		async Task GetItemsAsync(Action<string> resolve, JsDetailsType type)
		{
			var items = await GetItemsAsyncImpl(type);
			// The order of the returned holders is kept in the JSON array sent to onFulfilled.
			ItemInfo[] records = items.Select(node => MakeItem(node, type)).ToArray();
			string json = JsonHelper.MakeJson(records);
			resolve(json);
		}

		async Task GetSubItemsAsync(Action<string> resolve, JsDetailsType type, long id)
		{
			// The capability check comes before the lookup, so a non-expandable grid is rejected
			// even for a valid id.
			if (!_delegate.IsExpandable(this, type))
			{
				throw new JsNodeManagerException("Grid does not support expand/collapse operation.");
			}
			var item = await _manager.FindHolderById(id);
			if (item == null)
			{
				throw new JsNodeManagerException("Failed to find item by id.");
			}
			// Children already created are reused. Only otherwise is GetChildrenAsync awaited, so
			// repeated expands of the same item do not reload its children.
			var items = item.HasChildrenCreated ? item.Children : await item.GetChildrenAsync();
			// MakeChildItem passes JsDetailsType.None rather than the requested type, so children
			// are never built with the parent grid's type.
			ItemInfo[] records = items.Select(MakeChildItem).ToArray();
			string json = JsonHelper.MakeJson(records);
			resolve(json);
		}

		async Task ToggleAllItemsCheckStateAsync(Action resolve, JsDetailsType type)
		{
			if (!_delegate.IsSelectable(this, type))
			{
				throw new JsNodeManagerException("Grid does not support select/deselect operation.");
			}
			// Resolve runs only after a true result. False turns into an exception, and resolve is
			// never called.
			var success = await ToggleAllItemsCheckStateAsyncImpl(type);
			if (!success)
			{
				throw new JsNodeManagerException("Failed to toggle items check state.");
			}
			resolve();
		}

		async Task ToggleCheckStateAsync(Action resolve, JsDetailsType type, long id)
		{
			if (!_delegate.IsCheckable(this, type))
			{
				throw new JsNodeManagerException("Grid does not support check/uncheck operation.");
			}
			var nodeHolder = await _manager.FindHolderById(id);
			if (nodeHolder == null)
			{
				throw new JsNodeManagerException("Failed to find item by id.");
			}
			// The same false-to-exception rule applies to a single item: onFulfilled fires only
			// after the holder reports success.
			var success = await nodeHolder.ToggleCheckStateAsync();
			if (!success)
			{
				throw new JsNodeManagerException("Failed to toggle item check state.");
			}
			resolve();
		}

		async Task ShowInFinderAsync(Action resolve, JsDetailsType type, long id)
		{
			if (!_delegate.IsFindable(this, type))
			{
				throw new JsNodeManagerException("Grid does not support show in finder operation.");
			}
			var nodeHolder = await _manager.FindHolderById(id);
			if (nodeHolder == null)
			{
				throw new JsNodeManagerException("Failed to find item by id.");
			}
			var fullPath = nodeHolder.Info.FullPath;
			// Null, empty and whitespace-only paths are all rejected before any URL is built.
			if (string.IsNullOrWhiteSpace(nodeHolder.Info.FullPath))
			{
				throw new JsNodeManagerException("Item has not full path.");
			}
			// Finder is activated with the one file URL built from the holder's full path.
			NSWorkspace.SharedWorkspace.ActivateFileViewer(new[] { NSUrl.FromFilename(fullPath) });
			resolve();
		}

		[JsEvent("onItemsUpdated")]
		[Connect("onItemsUpdated")]
		CNJsEvent<CNJsEventArgs> Js_OnItemsUpdated
		{
			// GetOrCreateEvent creates the event on first access and stores it in the ref field,
			// so later reads return the same instance.
			get { return GetOrCreateEvent(ref _onItemsUpdated); }
		}

		[JsEvent("onItemsStateChanged")]
		[Connect("onItemsStateChanged")]
		CNJsEvent<NSString> Js_OnItemsStateChanged
		{
			get { return GetOrCreateEvent(ref _onItemsStateChanged); }
		}

		[JsMethod("getSubItemsAsync:a1:a2:a3:a4")]
		void Js_GetSubItemsAsync(
			[JsParameter("id", typeof(NSNumber))] NSObject nsId,
			[JsParameter("detailsType", typeof(JsDetailsType))] NSObject nsGridType,
			[JsParameter("onFulfilled(items)", typeof(Action<string>))] NSObject nsResolve,
			[JsParameter("onRejected(error)", typeof(Action<string>))] NSObject nsReject)
		{
			// Script passes id before detailsType, but CallAsync takes them in the order of
			// GetSubItemsAsync's parameters: resolve, type, id, then reject.
			CallAsync<Action<string>, JsDetailsType, long>(GetSubItemsAsync, nsResolve, nsGridType, nsId, nsReject);
		}

		[JsMethod("toggleCheckStateAsync:a1:a2:a3:a4")]
		void Js_ToggleCheckStateAsync(
			[JsParameter("id", typeof(NSNumber))] NSObject nsId,
			[JsParameter("detailsType", typeof(JsDetailsType))] NSObject nsGridType,
			[JsParameter("onFulfilled()", typeof(Action))] NSObject nsResolve,
			[JsParameter("onRejected(error)", typeof(Action<string>))] NSObject nsReject)
		{
			CallAsync<Action, JsDetailsType, long>(ToggleCheckStateAsync, nsResolve, nsGridType, nsId, nsReject);
		}

		[JsMethod("areAllItemsCheckedAsync:a1:a2:a3")]
		void Js_AreAllItemsCheckedAsync(
			[JsParameter("detailsType", typeof(JsDetailsType))] NSObject nsGridType,
			[JsParameter("onFulfilled(result)", typeof(Action<bool>))] NSObject nsResolve,
			[JsParameter("onRejected(error)", typeof(Action<string>))] NSObject nsReject)
		{
			CallAsync<Action<bool>, JsDetailsType>(AreAllItemsCheckedAsync, nsResolve, nsGridType, nsReject);
		}

		[JsMethod("toggleAllItemsCheckStateAsync:a1:a2:a3")]
		void Js_ToggleAllItemsCheckStateAsync(
			[JsParameter("detailsType", typeof(JsDetailsType))] NSObject nsGridType,
			[JsParameter("onFulfilled()", typeof(Action))] NSObject nsResolve,
			[JsParameter("onRejected(error)", typeof(Action<string>))] NSObject nsReject)
		{
			CallAsync<Action, JsDetailsType>(ToggleAllItemsCheckStateAsync, nsResolve, nsGridType, nsReject);
		}

		[JsMethod("getItemsAsync:a1:a2:a3")]
		void Js_GetItemsAsync(
			[JsParameter("detailsType", typeof(JsDetailsType))] NSObject nsGridType,
			[JsParameter("onFulfilled(items)", typeof(Action<string>))] NSObject nsResolve,
			[JsParameter("onRejected(error)", typeof(Action<string>))] NSObject nsReject)
		{
			CallAsync<Action<string>, JsDetailsType>(GetItemsAsync, nsResolve, nsGridType, nsReject);
		}

		/// <summary>
		/// Unlike getSubItemsAsync and toggleCheckStateAsync, this method takes detailsType before
		/// id from script. The CallAsync argument order stays resolve, type, id.
		/// </summary>
		[JsMethod("showInFinderAsync:a1:a2:a3:a4")]
		void Js_ShowInFinderAsync(
			[JsParameter("detailsType", typeof(JsDetailsType))] NSObject nsGridType,
			[JsParameter("id", typeof(NSNumber))] NSObject nsId,
			[JsParameter("onFulfilled()", typeof(Action))] NSObject nsResolve,
			[JsParameter("onRejected(error)", typeof(Action<string>))] NSObject nsReject)
		{
			CallAsync<Action, JsDetailsType, long>(ShowInFinderAsync, nsResolve, nsGridType, nsId, nsReject);
		}

		[JsMethod("isCheckable:", ReturnType = typeof(bool))]
		NSNumber Js_IsCheckable([JsParameter("detailsType", typeof(JsDetailsType))] NSObject nsGridType)
		{
			// These capability queries run synchronously. Call converts the argument to
			// JsDetailsType and returns the delegate's bool as an NSNumber.
			return Call<JsDetailsType, bool, NSNumber>(type => _delegate.IsCheckable(this, type), nsGridType);
		}

		[JsMethod("isExpandable:", ReturnType = typeof(bool))]
		NSNumber Js_IsExpandable([JsParameter("detailsType", typeof(JsDetailsType))] NSObject nsGridType)
		{
			return Call<JsDetailsType, bool, NSNumber>(type => _delegate.IsExpandable(this, type), nsGridType);
		}

		[JsMethod("isSelectable:", ReturnType = typeof(bool))]
		NSNumber Js_IsSelectable([JsParameter("detailsType", typeof(JsDetailsType))] NSObject nsGridType)
		{
			return Call<JsDetailsType, bool, NSNumber>(type => _delegate.IsSelectable(this, type), nsGridType);
		}

		[JsMethod("isFindable:", ReturnType = typeof(bool))]
		NSNumber Js_IsFindable([JsParameter("detailsType", typeof(JsDetailsType))] NSObject nsGridType)
		{
			return Call<JsDetailsType, bool, NSNumber>(type => _delegate.IsFindable(this, type), nsGridType);
		}

		ItemInfo MakeChildItem(NodeHolder child)
		{
			return MakeItem(child, JsDetailsType.None);
		}

		void RaiseItemsStateChanged(string json)
		{
			NSString nsData = (NSString)json;
			_onItemsStateChanged.Raise(nsData);
		}

		void RaiseItemsUpdated()
		{
			_onItemsUpdated.Raise();
		}

		void HandleItemsUpdated(object sender, NodeManagerUpdatedEventArgs e)
		{
			// When the delegate reports this object inactive, manager updates are dropped rather
			// than queued, so script gets no catch-up event later.
			if (!_delegate.IsActive(this)) return;
			RaiseItemsUpdated();
		}

		void HandleItemStateChanged(object sender, NodeHolderStateChangedEventArgs e)
		{
			if (!_delegate.IsActive(this)) return;
			// With no script listeners, the affected holders are not converted or serialized at
			// all.
			if (!_onItemsStateChanged.HasObservers()) return;
			var nodeHolders = e.AffectedNodeHolders;
			// Only the holders named in the event are sent, as one JSON array, each built with
			// JsDetailsType.None.
			var records = nodeHolders.Select(node => MakeItem(node, JsDetailsType.None)).ToArray();
			var json = JsonHelper.MakeJson(records);
			RaiseItemsStateChanged(json);
		}
	}
}
