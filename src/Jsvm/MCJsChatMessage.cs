/*
 * Wraps one chat message as a script-visible object that tracks its own delivery status. Messages
 * come either fully described by the first constructor or as local drafts from the second, which
 * get a fresh negative id and start Queued. The Make* methods then move a message along Queued to
 * Sent to Seen, or Queued to Failed, and refuse any other move. The event-args class bundles a
 * message with an earlier id so script can receive both together.
 */
using System.Threading;
using McEngine;
using McModel;
using MacCleaner2;
using MacCleaner2.Resources;
using Util;
using Util.Net;
using MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
	[JsClass("JsChatMessage")]
	internal sealed class MCJsChatMessage: CNJsObject
	{
		#region Constructors
		/// <summary>
		/// Takes every value as given: only text is checked, so any status, and a null name, are
		/// accepted here.
		/// </summary>
		public MCJsChatMessage(string text, long id, JsChatMessageStatus status, ChatMessageSenderType sender,
			string name)
		{
			Check.ArgumentNotWhiteSpace(text, "text");
			_text = text;
			_id = id;
			_status = status;
			_sender = sender;
			_name = name;
		}
		
		/// <summary>
		/// Builds a locally authored draft: the sender is always Client, the name comes from
		/// resources, and the status is Queued.
		/// </summary>
		public MCJsChatMessage(string text)
		{
			Check.ArgumentNotWhiteSpace(text, "text");

			// s_idGen starts at 0 and only decreases, so drafts get -1, -2, -3 and so on;
			// Interlocked keeps ids distinct when drafts are built concurrently.
			long id = Interlocked.Decrement(ref s_idGen);
			_id = id;
			_text = text;
			_status = JsChatMessageStatus.Queued;

			_sender = ChatMessageSenderType.Client;
			_name = ChatClientResources.You;			
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Only a Queued message can become Sent; otherwise nothing changes and false is returned.
		/// The id is always replaced, but a null newText keeps the current text.
		/// </summary>
		public bool MakeSent(long newId, string newText)
		{
			if (_status != JsChatMessageStatus.Queued)
				return false;

			_id = newId;
			if (newText != null)
				_text = newText;
			_status = JsChatMessageStatus.Sent;
			return true;
		}

		/// <summary>
		/// Only Queued can become Failed, so a message already Sent or Seen is never marked Failed.
		/// </summary>
		public bool MakeFailed()
		{
			if (_status != JsChatMessageStatus.Queued)
				return false;

			_status = JsChatMessageStatus.Failed;
			return true;
		}

		/// <summary>
		/// Only Sent can become Seen; Queued, Failed or already Seen messages return false
		/// unchanged.
		/// </summary>
		public bool MakeSeen()
		{
			if (_status != JsChatMessageStatus.Sent)
				return false;

			_status = JsChatMessageStatus.Seen;
			return true;
		}

		#endregion
		#region Properties

		public long Id
		{
			get { return _id; }
		}

		public string Text
		{
			get { return _text; }
		}

		public JsChatMessageStatus Status
		{
			get { return _status; }
		}
		
		public ChatMessageSenderType Sender
		{
			get { return _sender; }
		}

		public string Name
		{
			get { return _name; }
		}

		#endregion
		#region Private Methods

		[JsMethod("id")]
		private NSNumber Js_GetId()
		{
			return NSNumber.FromInt64(_id);
		}

		[JsMethod("text")]
		private NSString Js_GetText()
		{
			return (NSString)_text;
		}

		/// <summary>
		/// Status reaches script as the enum member name from ToString, whereas sender goes through
		/// EnumHelper's representation instead.
		/// </summary>
		[JsMethod("status", ReturnType = typeof(JsChatMessageStatus))]
		private NSString Js_GetStatus()
		{
			return (NSString)_status.ToString();
		}

		[JsMethod("sender")]
		private NSString Js_GetSender()
		{
			return (NSString)EnumHelper.GetJsRepresentation(_sender);
		}

		[JsMethod("name")]
		private NSString Js_GetName()
		{
			return (NSString)_name;
		}

		#endregion
		#region State

		private static long s_idGen;

		#endregion
		#region Fields

		private long _id;
		private string _text;
		private JsChatMessageStatus _status;
		private readonly ChatMessageSenderType _sender;
		private readonly string _name;

		#endregion
	}
	
	[JsClass("JsMessageSentEventArgs")]
	internal sealed class MCJsMessageSentEventArgs: CNJsEventArgs
	{		
		#region Constructors

		/// <summary>
		/// The id is boxed into an NSNumber once, so the script getter returns the same object on
		/// every read.
		/// </summary>
		public MCJsMessageSentEventArgs(MCJsChatMessage message, long oldId)
		{
			_message = message;
			_oldId = NSNumber.FromInt64(oldId);
		}

		#endregion
		#region Private Methods

		[JsProperty("message")]
		[Connect("message")]
		private MCJsChatMessage Js_Message
		{
			get { return _message; }
		}

		[JsProperty("oldId")]
		[Connect("oldId")]
		private NSNumber Js_OldId
		{
			get { return _oldId; }
		}

		#endregion
		#region Fields
		
		private readonly MCJsChatMessage _message;
		private readonly NSNumber _oldId;
		
		#endregion
	}
}
