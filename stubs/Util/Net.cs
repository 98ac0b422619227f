// Replacement of the utility library's Util.Net chat and feedback client.
using System;
using System.Collections.Generic;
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

	/// <summary>The live chat client. Callbacks and events arrive on a background thread.</summary>
	public class ChatClient
	{
		readonly ChatClientBuilder _settings;

		internal ChatClient (ChatClientBuilder settings)
		{
			_settings = settings;
		}

		public event EventHandler<ClientChatMessagesReceivedEventArgs> MessagesReceived;

		public event EventHandler<ChatConnectionStateChangedEventArgs> ConnectionStateChanged;

		public bool IsHistoryEmpty { get { return true; } }

		public bool IsConnected { get { return false; } }

		public void LoadHistory (TimeSpan timeout, int count, long beforeMessageId, Action<IReadOnlyCollection<ChatMessageInfo>, Exception> callback, CancellationToken token)
		{
			Task.Run (() => callback (new ChatMessageInfo [0], new InvalidOperationException ("The chat server is not reachable.")));
		}

		public void SendMessage (string text, ChatMessageType type, Action<ChatMessageInfo, Exception> callback, CancellationToken token)
		{
			Task.Run (() => callback (null, new InvalidOperationException ("The chat server is not reachable.")));
		}

		public void SendMessage (string text, Action<ChatMessageInfo, Exception> callback, CancellationToken token)
		{
			SendMessage (text, ChatMessageType.User, callback, token);
		}
	}

	/// <summary>Sends the support form's messages.</summary>
	public class FeedbackManager
	{
		public FeedbackManager (string serviceUrl, string appName)
		{
			ServiceUrl = serviceUrl;
			AppName = appName;
		}

		public string ServiceUrl { get; private set; }

		public string AppName { get; private set; }

		public void ProcessUserFeedbackAsync (string name, string email, string comments, string extra, Action<bool> callback, IEnumerable<string> attachments)
		{
			Task.Run (() => callback (false));
		}
	}
}
