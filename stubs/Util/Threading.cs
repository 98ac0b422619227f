// Working replacement of the utility library's Util.Threading: a serial work queue, SynchronizationContext
// helpers and the main-thread check.
using System;
using System.Threading;
using System.Threading.Tasks;
using MonoMac.Foundation;
using Util.IO;

namespace Util.Threading
{
	/// <summary>Runs work in order, one item at a time, off the calling thread.</summary>
	public class ExecutionQueue
	{
		readonly object _lock = new object ();
		Task _last = Task.FromResult (0);

		ExecutionQueue () { }

		public static ExecutionQueue Create ()
		{
			return new ExecutionQueue ();
		}

		public Task StartTask (Action action, CancellationToken token)
		{
			return StartTask<object> (() => {
				action ();
				return null;
			}, token);
		}

		public Task<T> StartTask<T> (Func<T> func, CancellationToken token)
		{
			lock (_lock) {
				var next = _last.ContinueWith (_ => func (), token, TaskContinuationOptions.None, TaskScheduler.Default);
				_last = next;
				return next;
			}
		}
	}

	public static class SynchronizationContextExtensions
	{
		public static void Post (this SynchronizationContext context, Action action)
		{
			context.Post (_ => action (), null);
		}

		/// <summary>Posts the action; an exception it throws goes to the handler, which returns true when it handled it.</summary>
		public static void Post (this SynchronizationContext context, Action action, Func<Exception, bool> exceptionHandler)
		{
			context.Post (_ => {
				try {
					action ();
				} catch (Exception ex) {
					if (!exceptionHandler (ex))
						throw;
				}
			}, null);
		}

		public static void Send (this SynchronizationContext context, Action action)
		{
			context.Send (_ => action (), null);
		}
	}

	public static class MainThread
	{
		public static void EnsureGuiThread ()
		{
			if (!NSRunLoop.Main.IsMainThread)
				throw new InvalidOperationException ("This must run on the main thread.");
		}
	}
}
