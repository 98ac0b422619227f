// Replacement of the utility library's Util.Net chat and feedback client; the server is the loopback stand-in
// of stubs/ChatServer, named by the setting ChatServerUrl.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace Util.Net
{
	public enum ChatServerCommunicatorType
	{
		LongPolling
	}

	public enum ChatMessageProcessorType
	{
		Metadata
	}

	public enum ChatMessageSenderType
	{
		User,
		Client,
		Customer,
		Support
	}

	public enum ChatMessageType
	{
		User,
		FeedBack
	}

	public enum ChatConnectionState
	{
		Unknown,
		Connected,
		Failed
	}

	public class ChatMessageInfo
	{
		public ChatMessageInfo (long id, ChatMessageType messageType, ChatMessageSenderType senderType, string body, string userName)
		{
			Id = id;
			MessageType = messageType;
			SenderType = senderType;
			Body = body;
			UserName = userName;
		}

		public long Id { get; private set; }
		public ChatMessageType MessageType { get; private set; }
		public ChatMessageSenderType SenderType { get; private set; }
		public string Body { get; private set; }
		public string UserName { get; private set; }
	}

	public class ClientChatMessagesReceivedEventArgs : EventArgs
	{
		public ClientChatMessagesReceivedEventArgs (IEnumerable<ChatMessageInfo> messages)
		{
			Messages = messages;
		}

		public IEnumerable<ChatMessageInfo> Messages { get; private set; }
	}

	public class ChatConnectionStateChangedEventArgs : EventArgs
	{
		public ChatConnectionStateChangedEventArgs (ChatConnectionState state)
		{
			State = state;
		}

		public ChatConnectionState State { get; private set; }
	}

	public class ChatMessageProcessor
	{
		ChatMessageProcessor (ChatMessageProcessorType type, string connectUrl)
		{
			Type = type;
			ConnectUrl = connectUrl;
		}

		public static ChatMessageProcessor Create (ChatMessageProcessorType type, string connectUrl)
		{
			return new ChatMessageProcessor (type, connectUrl);
		}

		public ChatMessageProcessorType Type { get; private set; }

		public string ConnectUrl { get; private set; }
	}

	public class ChatClientBuilder
	{
		public ChatServerCommunicatorType CommunicatorType { get; set; }
		public int PollingTimeout { get; set; }
		public ChatMessageSenderType SenderType { get; set; }
		public ChatMessageProcessor ResponseProcessor { get; set; }

		public ChatClient Build ()
		{
			return new ChatClient (this);
		}
	}

	/// <summary>
	/// The live chat client: it connects to the chat server, sends messages, pages the history, and long-polls
	/// for the support side's replies. The server is the one the setting ChatServerUrl names, with the path
	/// and query of the connect URL. Callbacks and events arrive on a background thread.
	/// </summary>
	public class ChatClient
	{
		readonly ChatClientBuilder _settings;
		readonly object _lock = new object ();
		readonly JavaScriptSerializer _json = new JavaScriptSerializer ();
		string _conversation;
		long _lastReceived;
		ChatConnectionState _state;

		internal ChatClient (ChatClientBuilder settings)
		{
			_settings = settings;
		}

		public event EventHandler<ClientChatMessagesReceivedEventArgs> MessagesReceived;

		public event EventHandler<ChatConnectionStateChangedEventArgs> ConnectionStateChanged;

		public bool IsHistoryEmpty { get; private set; }

		public bool IsConnected { get { return _state == ChatConnectionState.Connected; } }

		/// <summary>The server's address for a path of the chat API.</summary>
		internal static Uri ServerUri (string connectUrl, string pathAndQuery)
		{
			var configured = Util.Diagnostics.ExternalSettings.Get ("ChatServerUrl");
			var root = configured != null ? new Uri (configured) : new Uri (new Uri (connectUrl), "/");
			return new Uri (root, pathAndQuery);
		}

		Uri Api (string path)
		{
			return ServerUri (_settings.ResponseProcessor.ConnectUrl, "chat/" + _conversation + "/" + path);
		}

		string Request (Uri uri, string body, int timeoutMs)
		{
			var request = (HttpWebRequest)WebRequest.Create (uri);
			request.Timeout = timeoutMs;
			request.ReadWriteTimeout = timeoutMs;
			if (body != null) {
				request.Method = "POST";
				var bytes = Encoding.UTF8.GetBytes (body);
				using (var stream = request.GetRequestStream ())
					stream.Write (bytes, 0, bytes.Length);
			}
			using (var response = request.GetResponse ())
			using (var reader = new StreamReader (response.GetResponseStream (), Encoding.UTF8))
				return reader.ReadToEnd ();
		}

		void SetState (ChatConnectionState state)
		{
			if (_state == state)
				return;
			_state = state;
			var h = ConnectionStateChanged;
			if (h != null)
				h (this, new ChatConnectionStateChangedEventArgs (state));
		}

		/// <summary>Connects once and starts polling; a failure is reported as the Failed state and thrown.</summary>
		void EnsureConnected ()
		{
			lock (_lock) {
				if (_conversation != null)
					return;
				try {
					var connect = new Uri (_settings.ResponseProcessor.ConnectUrl);
					var answer = _json.Deserialize<Dictionary<string, object>> (Request (ServerUri (connect.AbsoluteUri, connect.PathAndQuery.TrimStart ('/')), null, 10000));
					_conversation = (string)answer ["conversation"];
					IsHistoryEmpty = (bool)answer ["empty"];
				} catch (Exception ex) when (ex is WebException || ex is IOException || ex is ArgumentException || ex is UriFormatException || ex is InvalidOperationException) {
					SetState (ChatConnectionState.Failed);
					throw new IOException ("The chat server can't be reached.", ex);
				}
			}
			SetState (ChatConnectionState.Connected);
			new Thread (Poll) { IsBackground = true, Name = "chat polling" }.Start ();
		}

		void Poll ()
		{
			while (true) {
				List<ChatMessageInfo> messages;
				try {
					messages = Parse (Request (Api ("poll?after=" + _lastReceived + "&timeout=" + _settings.PollingTimeout), null, _settings.PollingTimeout + 10000));
				} catch (Exception ex) when (ex is WebException || ex is IOException) {
					lock (_lock)
						_conversation = null;
					SetState (ChatConnectionState.Failed);
					return;
				}
				if (messages.Count == 0)
					continue;
				_lastReceived = Math.Max (_lastReceived, messages.Where (m => m.SenderType != ChatMessageSenderType.User).Select (m => m.Id).DefaultIfEmpty (0).Max ());
				var h = MessagesReceived;
				if (h != null)
					h (this, new ClientChatMessagesReceivedEventArgs (messages));
			}
		}

		List<ChatMessageInfo> Parse (string json)
		{
			return _json.Deserialize<List<Dictionary<string, object>>> (json).Select (m => new ChatMessageInfo (
				Convert.ToInt64 (m ["id"]),
				(ChatMessageType)Enum.Parse (typeof (ChatMessageType), (string)m ["type"]),
				(ChatMessageSenderType)Enum.Parse (typeof (ChatMessageSenderType), (string)m ["sender"]),
				(string)m ["text"],
				(string)m ["userName"])).ToList ();
		}

		/// <summary>A page of the history before the message id (newest first); 0 asks for the newest.</summary>
		public void LoadHistory (TimeSpan timeout, int count, long beforeMessageId, Action<IReadOnlyCollection<ChatMessageInfo>, Exception> callback, CancellationToken token)
		{
			Task.Run (() => {
				try {
					EnsureConnected ();
					callback (Parse (Request (Api ("history?before=" + beforeMessageId + "&count=" + count), null, 10000)), null);
				} catch (Exception ex) when (ex is WebException || ex is IOException || ex is InvalidOperationException) {
					callback (new ChatMessageInfo [0], ex);
				}
			}, token);
		}

		public void SendMessage (string text, ChatMessageType type, Action<ChatMessageInfo, Exception> callback, CancellationToken token)
		{
			Task.Run (() => {
				try {
					EnsureConnected ();
					var answer = _json.Deserialize<Dictionary<string, object>> (Request (Api ("send"), _json.Serialize (new { type = type.ToString (), text }), 10000));
					IsHistoryEmpty = false;
					callback (new ChatMessageInfo (Convert.ToInt64 (answer ["id"]), type, _settings.SenderType, text, null), null);
				} catch (Exception ex) when (ex is WebException || ex is IOException || ex is InvalidOperationException) {
					callback (null, ex);
				}
			}, token);
		}

		public void SendMessage (string text, Action<ChatMessageInfo, Exception> callback, CancellationToken token)
		{
			SendMessage (text, ChatMessageType.User, callback, token);
		}
	}

	/// <summary>Sends the support form's messages to the support server (the setting ChatServerUrl).</summary>
	public class FeedbackManager
	{
		public FeedbackManager (string appName, string source)
		{
			AppName = appName;
			Source = source;
		}

		public string AppName { get; private set; }

		public string Source { get; private set; }

		/// <summary>The callback tells whether the server took the message.</summary>
		public void ProcessUserFeedbackAsync (string name, string email, string comments, string extra, Action<bool> callback, IEnumerable<string> attachments)
		{
			Task.Run (() => {
				bool sent;
				try {
					var body = new JavaScriptSerializer ().Serialize (new { product = AppName, source = Source, name, email, comments, extra });
					using (var client = new WebClient { Encoding = Encoding.UTF8 })
						client.UploadString (ChatClient.ServerUri ("http://support.vendor.example/", "feedback"), body);
					sent = true;
				} catch (WebException ex) {
					Util.IO.Log.Warn ("The feedback was not delivered.", ex);
					sent = false;
				}
				callback (sent);
			});
		}
	}
}
