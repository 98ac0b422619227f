// Stand-in for the support server, on loopback: it keeps each customer's conversation, hands the customer's
// messages to the support side and the support side's replies to the customer (long polling), pages the
// history, and keeps the ratings and the feedback form's messages.
//
//   mono ChatServer.exe [port]                                   start it (8765 by default)
//   curl http://127.0.0.1:<port>/support                         the conversations and the feedback
//   curl http://127.0.0.1:<port>/support/<conversation>          a conversation (the customer's messages are then seen)
//   curl -d 'Hello' http://127.0.0.1:<port>/support/<conversation>/send   answer as support
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace SupportServer
{
	public sealed class ChatServer : IDisposable
	{
		sealed class Message
		{
			public long Id;
			public bool FromSupport;
			public string Type;
			public string Text;
			public bool Seen;
			public bool SeenDelivered;
		}

		readonly HttpListener _listener = new HttpListener ();
		readonly Dictionary<string, List<Message>> _conversations = new Dictionary<string, List<Message>> ();
		readonly Dictionary<string, string> _customers = new Dictionary<string, string> ();
		readonly List<Dictionary<string, object>> _feedback = new List<Dictionary<string, object>> ();
		readonly JavaScriptSerializer _json = new JavaScriptSerializer ();
		long _lastId;

		public ChatServer (int port)
		{
			BaseUrl = "http://127.0.0.1:" + port + "/";
			_listener.Prefixes.Add (BaseUrl);
		}

		public string BaseUrl { get; private set; }

		public void Start ()
		{
			_listener.Start ();
			new Thread (Listen) { IsBackground = true, Name = "chat server" }.Start ();
		}

		public void Dispose ()
		{
			_listener.Close ();
		}

		void Listen ()
		{
			while (_listener.IsListening) {
				HttpListenerContext context;
				try {
					context = _listener.GetContext ();
				} catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException) {
					return;
				}
				ThreadPool.QueueUserWorkItem (_ => Serve (context));
			}
		}

		void Serve (HttpListenerContext context)
		{
			var response = context.Response;
			try {
				var body = new StreamReader (context.Request.InputStream, Encoding.UTF8).ReadToEnd ();
				var parts = context.Request.Url.AbsolutePath.Trim ('/').Split ('/');
				var query = context.Request.QueryString;
				object answer = Route (parts, query, body);
				var bytes = Encoding.UTF8.GetBytes (answer as string ?? _json.Serialize (answer));
				response.ContentType = answer is string ? "text/plain; charset=utf-8" : "application/json";
				response.OutputStream.Write (bytes, 0, bytes.Length);
			} catch (KeyNotFoundException) {
				response.StatusCode = 404;
			} catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is InvalidOperationException) {
				response.StatusCode = 400;
			} catch (Exception ex) when (ex is IOException || ex is HttpListenerException) {
				// The client has gone (it hung up during a long poll): not an error of the server.
			}
			try {
				response.Close ();
			} catch (HttpListenerException) {
			}
		}

		object Route (string [] parts, System.Collections.Specialized.NameValueCollection query, string body)
		{
			var verb = parts.Length > 1 ? parts [parts.Length - 1] : "";
			if (parts [0] == "chat" && parts.Length == 2 && verb == "connect")
				return Connect ((query ["email"] ?? "") + "|" + (query ["uid"] ?? ""));
			if (parts [0] == "chat" && parts.Length == 3 && verb == "send") {
				var message = _json.Deserialize<Dictionary<string, object>> (body);
				return new { id = Add (parts [1], false, (string)message ["type"], (string)message ["text"]) };
			}
			if (parts [0] == "chat" && parts.Length == 3 && verb == "poll")
				return Poll (parts [1], long.Parse (query ["after"] ?? "0"), int.Parse (query ["timeout"] ?? "3000"));
			if (parts [0] == "chat" && parts.Length == 3 && verb == "history")
				return History (parts [1], long.Parse (query ["before"] ?? "0"), int.Parse (query ["count"] ?? "20"));
			if (parts [0] == "feedback" && parts.Length == 1) {
				lock (_conversations)
					_feedback.Add (_json.Deserialize<Dictionary<string, object>> (body));
				return "sent";
			}
			if (parts [0] == "support" && parts.Length == 1)
				return Overview ();
			if (parts [0] == "support" && parts.Length == 2)
				return Read (parts [1]);
			if (parts [0] == "support" && parts.Length == 3 && verb == "send")
				return new { id = Add (parts [1], true, "User", body.Trim ()) };
			throw new KeyNotFoundException ();
		}

		/// <summary>The customer's conversation (by e-mail and user id), made on the first connect.</summary>
		object Connect (string customer)
		{
			lock (_conversations) {
				string id;
				if (!_customers.TryGetValue (customer, out id)) {
					_customers [customer] = id = "c" + (_conversations.Count + 1);
					_conversations [id] = new List<Message> ();
				}
				return new { conversation = id, empty = _conversations [id].Count == 0 };
			}
		}

		List<Message> Conversation (string id)
		{
			return _conversations [id];
		}

		long Add (string conversation, bool fromSupport, string type, string text)
		{
			lock (_conversations) {
				var message = new Message { Id = ++_lastId, FromSupport = fromSupport, Type = type, Text = text };
				Conversation (conversation).Add (message);
				Monitor.PulseAll (_conversations);
				return message.Id;
			}
		}

		static object Describe (Message m, bool asReceipt)
		{
			return new {
				id = m.Id,
				sender = m.FromSupport ? "Support" : "User",
				type = m.Type,
				text = asReceipt ? "" : m.Text,
				userName = m.FromSupport ? "Support" : "",
			};
		}

		/// <summary>Waits for the support side's replies after a message id, and the receipts of messages it read.</summary>
		object Poll (string conversation, long after, int timeout)
		{
			var limit = DateTime.UtcNow.AddMilliseconds (timeout);
			lock (_conversations) {
				while (true) {
					var messages = Conversation (conversation);
					var replies = messages.Where (m => m.FromSupport && m.Id > after).Select (m => Describe (m, false));
					var receipts = messages.Where (m => !m.FromSupport && m.Seen && !m.SeenDelivered).ToList ();
					var answer = replies.Concat (receipts.Select (m => Describe (m, true))).ToList ();
					receipts.ForEach (m => m.SeenDelivered = true);
					var left = limit - DateTime.UtcNow;
					if (answer.Count > 0 || left <= TimeSpan.Zero)
						return answer;
					Monitor.Wait (_conversations, left);
				}
			}
		}

		/// <summary>A page of the conversation before a message id (0: the newest), newest first.</summary>
		object History (string conversation, long before, int count)
		{
			lock (_conversations)
				return Conversation (conversation).Where (m => before <= 0 || m.Id < before)
					.Where (m => m.Type == "User").OrderByDescending (m => m.Id).Take (count)
					.Select (m => Describe (m, false)).ToList ();
		}

		string Overview ()
		{
			lock (_conversations) {
				var text = new StringBuilder ();
				foreach (var c in _customers)
					text.AppendLine (c.Value + " " + c.Key + "  " + _conversations [c.Value].Count + " messages");
				foreach (var f in _feedback)
					text.AppendLine ("feedback: " + string.Join ("; ", f.Select (kv => kv.Key + "=" + kv.Value)));
				return text.ToString ();
			}
		}

		/// <summary>The conversation as the support side reads it; the customer's messages are then seen.</summary>
		string Read (string conversation)
		{
			lock (_conversations) {
				var text = new StringBuilder ();
				foreach (var m in Conversation (conversation)) {
					text.AppendLine (string.Format ("{0} {1} {2}: {3}", m.Id, m.FromSupport ? "support" : "customer", m.Type == "FeedBack" ? "(rating)" : "", m.Text));
					m.Seen |= !m.FromSupport;
				}
				Monitor.PulseAll (_conversations);
				return text.ToString ();
			}
		}

		public static void Main (string [] args)
		{
			var port = args.Length > 0 ? int.Parse (args [0]) : 8765;
			using (var server = new ChatServer (port)) {
				server.Start ();
				Console.WriteLine ("Support server on {0} (set the app's ChatServerUrl to it). Enter ends it.", server.BaseUrl);
				if (Console.In.ReadLine () == null)
					Thread.Sleep (Timeout.Infinite);
			}
		}
	}
}
