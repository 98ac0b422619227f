// Working replacement of the engine library's service and node framework (McModel.LiteModel): services with
// their state machine and events, and the results tree with stable ids and tri-state checks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Util.IO;

namespace McModel.LiteModel
{
	public enum ServiceState
	{
		Default = 0,
		Reset = Default,
		Ready = Default,
		Updating = 1,
		Running = Updating,
		Completed = 2,
		Finished = Completed,
		Stopped = Completed,
	}

	public class ServiceStateChangedEventArgs : EventArgs
	{
		public ServiceStateChangedEventArgs (ServiceState prevState, ServiceState state)
		{
			PrevState = prevState;
			State = state;
		}

		public ServiceState PrevState { get; private set; }
		public ServiceState State { get; private set; }
	}

	/// <summary>A service: its state and events, raised on the main thread it was made on.</summary>
	public abstract class ServiceBase
	{
		readonly SynchronizationContext _context;

		protected ServiceBase ()
		{
			_context = SynchronizationContext.Current;
		}

		public ServiceState State { get; private set; }

		public event EventHandler<ServiceStateChangedEventArgs> StateChanged;

		public event EventHandler DataChanged;

		protected void SetState (ServiceState state)
		{
			var prev = State;
			State = state;
			OnMainThread (() => {
				var h = StateChanged;
				if (h != null)
					h (this, new ServiceStateChangedEventArgs (prev, state));
			});
		}

		protected internal void RaiseDataChanged ()
		{
			OnMainThread (() => {
				var h = DataChanged;
				if (h != null)
					h (this, EventArgs.Empty);
			});
		}

		/// <summary>Runs now on the main thread, else posts there.</summary>
		protected internal void OnMainThread (Action action)
		{
			if (_context == null || SynchronizationContext.Current == _context)
				action ();
			else
				_context.Post (_ => action (), null);
		}
	}

	/// <summary>
	/// A tool service: scan and clean run off the main thread through the tool's own ScanCoreAsync and
	/// CleanCoreAsync; the state goes Updating, then Completed. A stop ends the scan early and keeps what was
	/// found; an exception ends the operation, is logged, and leaves the service usable.
	/// </summary>
	public abstract class PluginService : ServiceBase
	{
		enum Operation { None, Scan, Clean }

		Operation _operation;
		CancellationTokenSource _cancel;
		Task<bool> _running;

		protected PluginService (NodeManager manager)
		{
			DefaultNodeManager = manager;
			manager.Owner = this;
		}

		public NodeManager DefaultNodeManager { get; private set; }

		public bool IsOperationNone { get { return _operation == Operation.None; } }
		public bool IsOperationScan { get { return _operation == Operation.Scan; } }
		public bool IsOperationClean { get { return _operation == Operation.Clean; } }

		public bool IsStopping { get; private set; }

		public virtual bool CanScan { get { return State != ServiceState.Updating; } }

		public virtual bool CanClean {
			get { return State != ServiceState.Updating && DefaultNodeManager.CheckedLeaves ().Any (); }
		}

		public Task<bool> ScanAsync ()
		{
			return RunAsync (Operation.Scan, token => {
				DefaultNodeManager.Clear ();
				return ScanCoreAsync (token);
			});
		}

		public Task<bool> RescanAsync ()
		{
			return ScanAsync ();
		}

		public Task<bool> CleanAsync ()
		{
			return RunAsync (Operation.Clean, CleanCoreAsync);
		}

		/// <summary>Stops a running scan; true once it has stopped.</summary>
		public async Task<bool> StopAsync ()
		{
			var running = _running;
			if (State != ServiceState.Updating || running == null || _cancel == null)
				return false;
			IsStopping = true;
			RaiseDataChanged ();
			_cancel.Cancel ();
			await running;
			return true;
		}

		/// <summary>The tool's scan: fills the node manager; checks the token between items.</summary>
		protected abstract Task ScanCoreAsync (CancellationToken token);

		/// <summary>
		/// The tool's clean: processes the checked nodes. Unless the tool says otherwise, it deletes the
		/// checked items for good; one that can't be deleted stays and is logged.
		/// </summary>
		protected virtual Task CleanCoreAsync (CancellationToken token)
		{
			FileTree.DeleteAll (DefaultNodeManager, DefaultNodeManager.CheckedLeaves ());
			return Task.FromResult (0);
		}

		/// <summary>Called after each operation and check change, to recompute the tool's totals.</summary>
		protected internal virtual void UpdateTotals ()
		{
		}

		Task<bool> RunAsync (Operation operation, Func<CancellationToken, Task> core)
		{
			if (State == ServiceState.Updating)
				return Task.FromResult (false);
			_operation = operation;
			IsStopping = false;
			_cancel = new CancellationTokenSource ();
			var token = _cancel.Token;
			SetState (ServiceState.Updating);
			RaiseDataChanged ();
			_running = Task.Run (async () => {
				bool ok = true;
				try {
					await core (token);
				} catch (OperationCanceledException) {
					Log.Info ("{0}: {1} stopped.", GetType ().Name, operation);
				} catch (Exception ex) {
					Log.Error (GetType ().Name + ": the " + operation + " failed.", ex);
					ok = false;
				}
				UpdateTotals ();
				DefaultNodeManager.RaiseUpdated ();
				IsStopping = false;
				SetState (ServiceState.Completed);
				RaiseDataChanged ();
				return ok;
			});
			return _running;
		}
	}

	public class ServicePathsChangedEventArgs : EventArgs
	{
		public ServicePathsChangedEventArgs (IEnumerable<string> paths)
		{
			Paths = paths;
		}

		public IEnumerable<string> Paths { get; private set; }
	}

	public interface IPathableService
	{
		event EventHandler<ServicePathsChangedEventArgs> PathsChanged;
		int PathCount { get; }
		Task<IEnumerable<string>> GetPathsAsync ();
		Task<bool> AddPathsAsync (string [] paths);
		Task<bool> RemovePathAsync (string path);
		Task<bool> ClearPathsAsync ();
	}

	/// <summary>The folders (or files) a tool works on, as the user chose them.</summary>
	public class PathList
	{
		readonly PluginService _owner;
		readonly List<string> _paths = new List<string> ();

		public PathList (PluginService owner, bool allowFiles)
		{
			_owner = owner;
			AllowFiles = allowFiles;
		}

		public bool AllowFiles { get; private set; }

		public event EventHandler<ServicePathsChangedEventArgs> PathsChanged;

		public int Count { get { lock (_paths) return _paths.Count; } }

		public string [] ToArray ()
		{
			lock (_paths)
				return _paths.ToArray ();
		}

		/// <summary>Adds the paths; false when one does not exist or is in the list already (the others are added).</summary>
		public bool Add (string [] paths)
		{
			bool ok = true, changed = false;
			lock (_paths) {
				foreach (var raw in paths) {
					var path = raw.TrimEnd ('/');
					var exists = System.IO.Directory.Exists (path) || (AllowFiles && System.IO.File.Exists (path));
					if (!exists || _paths.Contains (path)) {
						ok = false;
						continue;
					}
					_paths.Add (path);
					changed = true;
				}
			}
			if (changed)
				Raise ();
			return ok;
		}

		public bool Remove (string path)
		{
			bool removed;
			lock (_paths)
				removed = _paths.Remove ((path ?? "").TrimEnd ('/'));
			if (removed)
				Raise ();
			return removed;
		}

		public bool Clear ()
		{
			lock (_paths)
				_paths.Clear ();
			Raise ();
			return true;
		}

		void Raise ()
		{
			var paths = ToArray ();
			_owner.OnMainThread (() => {
				var h = PathsChanged;
				if (h != null)
					h (_owner, new ServicePathsChangedEventArgs (paths));
			});
			_owner.RaiseDataChanged ();
		}
	}

	[Obsolete ("Read the check state through NodeInfo.")]
	public enum CheckState
	{
		Unchecked,
		Indeterminate,
		Checked
	}

	public class NodeInfo
	{
		public NodeInfo (string name, string fullPath, long size)
		{
			Name = name;
			FullPath = fullPath;
			Size = size;
			CheckState = CheckState.Checked;
		}

		public string Name { get; set; }
		public string FullPath { get; set; }
		public long Size { get; set; }
		public CheckState CheckState { get; internal set; }
		public DateTime? LastOpenedDate { get; set; }
	}

	public class NodeManagerUpdatedEventArgs : EventArgs
	{
		public NodeManagerUpdatedEventArgs (IEnumerable<NodeHolder> nodes)
		{
			Nodes = nodes;
		}

		public IEnumerable<NodeHolder> Nodes { get; private set; }
	}

	public class NodeHolderStateChangedEventArgs : EventArgs
	{
		public NodeHolderStateChangedEventArgs (NodeHolder nodeHolder, IReadOnlyList<NodeHolder> affected)
		{
			NodeHolder = nodeHolder;
			AffectedNodeHolders = affected;
		}

		public NodeHolder NodeHolder { get; private set; }
		public IReadOnlyList<NodeHolder> AffectedNodeHolders { get; private set; }
	}

	/// <summary>A node of the results tree: its display data, its children and its check state.</summary>
	public class NodeHolder
	{
		static long s_lastId;
		readonly List<NodeHolder> _children = new List<NodeHolder> ();

		public NodeHolder (string name, string fullPath, long size)
		{
			Id = Interlocked.Increment (ref s_lastId);
			Info = new NodeInfo (name, fullPath, size);
		}

		public long Id { get; private set; }

		public NodeInfo Info { get; private set; }

		public NodeHolder Parent { get; private set; }

		internal NodeManager Manager { get; set; }

		public bool HasChildrenCreated { get; private set; }

		public IReadOnlyList<NodeHolder> Children { get { lock (_children) return _children.ToArray (); } }

		public bool IsChecked { get { return Info.CheckState == CheckState.Checked; } }

		public void AddChild (NodeHolder child)
		{
			child.Parent = this;
			child.Manager = Manager;
			lock (_children)
				_children.Add (child);
			HasChildrenCreated = true;
		}

		public void RemoveChild (NodeHolder child)
		{
			lock (_children)
				_children.Remove (child);
		}

		public Task<IReadOnlyList<NodeHolder>> GetChildrenAsync ()
		{
			HasChildrenCreated = true;
			return Task.FromResult (Children);
		}

		/// <summary>Checked becomes unchecked; unchecked or indeterminate becomes checked, with children and parents following.</summary>
		public Task<bool> ToggleCheckStateAsync ()
		{
			if (Manager == null)
				return Task.FromResult (false);
			Manager.SetChecked (new [] { this }, !IsChecked, this);
			return Task.FromResult (true);
		}

		internal IEnumerable<NodeHolder> SelfAndDescendants ()
		{
			yield return this;
			foreach (var child in Children)
				foreach (var d in child.SelfAndDescendants ())
					yield return d;
		}
	}

	/// <summary>The results tree of a service.</summary>
	public class NodeManager
	{
		readonly List<NodeHolder> _roots = new List<NodeHolder> ();

		public event EventHandler<NodeManagerUpdatedEventArgs> Updated;

		public event EventHandler<NodeHolderStateChangedEventArgs> NodeHolderStateChanged;

		internal PluginService Owner { get; set; }

		public Task<NodeHolder []> GetHoldersAsync ()
		{
			return Task.FromResult (Roots);
		}

		public NodeHolder [] Roots { get { lock (_roots) return _roots.ToArray (); } }

		public Task<NodeHolder> FindHolderById (long id)
		{
			return Task.FromResult (AllNodes ().FirstOrDefault (n => n.Id == id));
		}

		public IEnumerable<NodeHolder> AllNodes ()
		{
			return Roots.SelectMany (r => r.SelfAndDescendants ());
		}

		/// <summary>The nodes without children: the items a clean acts on.</summary>
		public IEnumerable<NodeHolder> Leaves ()
		{
			return AllNodes ().Where (n => n.Children.Count == 0);
		}

		public IEnumerable<NodeHolder> CheckedLeaves ()
		{
			return Leaves ().Where (n => n.IsChecked);
		}

		public void Add (NodeHolder root)
		{
			foreach (var n in root.SelfAndDescendants ())
				n.Manager = this;
			lock (_roots)
				_roots.Add (root);
		}

		/// <summary>Removes a node (a root or a child), and a parent it leaves empty; a parent's size loses the node's.</summary>
		public void Remove (NodeHolder node)
		{
			var parent = node.Parent;
			if (parent == null) {
				lock (_roots)
					_roots.Remove (node);
				return;
			}
			parent.RemoveChild (node);
			parent.Info.Size -= node.Info.Size;
			if (parent.Children.Count == 0)
				Remove (parent);
			else
				UpdateFromChildren (parent, new List<NodeHolder> ());
		}

		public void Clear ()
		{
			lock (_roots)
				_roots.Clear ();
		}

		public void RaiseUpdated ()
		{
			var roots = Roots;
			RaiseOnMainThread (() => {
				var h = Updated;
				if (h != null)
					h (this, new NodeManagerUpdatedEventArgs (roots));
			});
		}

		/// <summary>Checks the nodes (or unchecks them) with their children and parents, then tells the owner.</summary>
		public void SetChecked (IEnumerable<NodeHolder> nodes, bool isChecked, NodeHolder toggled)
		{
			var affected = new List<NodeHolder> ();
			var state = isChecked ? CheckState.Checked : CheckState.Unchecked;
			foreach (var node in Following (nodes.ToList ())) {
				foreach (var n in node.SelfAndDescendants ())
					if (n.Info.CheckState != state) {
						n.Info.CheckState = state;
						affected.Add (n);
					}
				for (var p = node.Parent; p != null; p = p.Parent)
					UpdateFromChildren (p, affected);
			}
			if (Owner != null)
				Owner.UpdateTotals ();
			var list = affected.Distinct ().ToList ();
			RaiseOnMainThread (() => {
				var h = NodeHolderStateChanged;
				if (h != null)
					h (this, new NodeHolderStateChangedEventArgs (toggled, list));
			});
			if (Owner != null)
				Owner.RaiseDataChanged ();
		}

		/// <summary>The nodes a check change reaches: these nodes, and what follows their check.</summary>
		protected virtual IEnumerable<NodeHolder> Following (List<NodeHolder> nodes)
		{
			return nodes;
		}

		static void UpdateFromChildren (NodeHolder parent, List<NodeHolder> affected)
		{
			var children = parent.Children;
			var state = children.All (c => c.Info.CheckState == CheckState.Checked) ? CheckState.Checked
				: children.All (c => c.Info.CheckState == CheckState.Unchecked) ? CheckState.Unchecked
				: CheckState.Indeterminate;
			if (parent.Info.CheckState != state) {
				parent.Info.CheckState = state;
				affected.Add (parent);
			}
		}

		/// <summary>Checks all the nodes, or unchecks them all when all are checked already.</summary>
		public Task<bool> ToggleAllAsync (IEnumerable<NodeHolder> nodes)
		{
			var list = nodes.ToList ();
			SetChecked (list, !list.All (n => n.IsChecked), null);
			return Task.FromResult (true);
		}

		public Task<bool> AreAllCheckedAsync (IEnumerable<NodeHolder> nodes)
		{
			return Task.FromResult (nodes.All (n => n.IsChecked));
		}

		void RaiseOnMainThread (Action action)
		{
			if (Owner != null)
				Owner.OnMainThread (action);
			else
				action ();
		}
	}

	/// <summary>A result summary: counts, sizes and a criticality from 0 (fine) to 1 (serious).</summary>
	public class PluginModel
	{
		public int TotalCount { get; set; }
		public long TotalSize { get; set; }
		public int CheckedCount { get; set; }
		public long CheckedSize { get; set; }
		public double Criticality { get; set; }

		/// <summary>Grows with the size: 0 for nothing, 1 from seriousSize on.</summary>
		public static double CriticalityOf (long size, long seriousSize)
		{
			return size <= 0 ? 0 : Math.Min (1.0, (double)size / seriousSize);
		}

		/// <summary>Fills the totals from the leaves of a results tree.</summary>
		public void Count (IEnumerable<NodeHolder> leaves, long seriousSize)
		{
			var all = leaves.ToList ();
			TotalCount = all.Count;
			TotalSize = all.Sum (n => n.Info.Size);
			CheckedCount = all.Count (n => n.IsChecked);
			CheckedSize = all.Where (n => n.IsChecked).Sum (n => n.Info.Size);
			Criticality = CriticalityOf (TotalSize, seriousSize);
		}
	}
}
