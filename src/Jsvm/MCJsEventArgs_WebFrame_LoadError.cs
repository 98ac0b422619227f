/*
 * Carries a failed web-frame load to script code as an event-args object with settable HTTP
 * status, requested URL and loaded URL properties.
 */
using Util.Scripting.JavaScript;
using MonoMac.Foundation;
using Util.MonoMac.WebKit;

namespace MacCleaner2.Jsvm
{
	[JsClass("JsEventArgs_WebFrame_LoadError")]
	internal sealed class MCJsEventArgs_WebFrame_LoadError : CNJsObject
	{

		[ConnectAttribute("HttpStatus")]
		[JsProperty("HttpStatus")]
		public NSNumber HttpStatus
		{ get; set; }

		[ConnectAttribute("RequestUrl")]
		[JsProperty("RequestUrl")]
		public NSString RequestUrl
		{ get; set; }

		[ConnectAttribute("LoadedUrl")]
		[JsProperty("LoadedUrl")]
		public NSString LoadedUrl
		{ get; set; }
	}
}
