using System;

using MonoMac.Foundation;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
	/// <summary>
	/// The start view the page shows while shouldShowStartView holds; its one action starts the
	/// first scan.
	/// </summary>
	[JsClass("JsInitialViewModel")]
	internal sealed class MCJsInitialViewModel : CNJsObject
	{
		private readonly IInitialViewModelDelegate _delegate;

		public MCJsInitialViewModel(IInitialViewModelDelegate @delegate)
		{
			Check.ArgumentNotNull(@delegate, "@delegate");
			_delegate = @delegate;
		}

		/// <summary>
		/// Runs the delegate's action and calls back with its result; a failure reaches the reject
		/// callback.
		/// </summary>
		[JsMethod("doAction:a1:")]
		private void Js_DoAction(
			[JsParameter("onFulfilled(result)", typeof(Action<bool>))] NSObject nsResolve,
			[JsParameter("onRejected(error)", typeof(Action<string>), IsOptional = true)] NSObject nsReject)
		{
			CallAsync<Action<bool>>(async resolve => resolve(await _delegate.DoAction()), nsResolve, nsReject);
		}
	}
}
