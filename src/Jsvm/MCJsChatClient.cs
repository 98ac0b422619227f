/*
 * Connects a chat client to JavaScript: it builds the client, keeps live messages in a
 * newest-first list and loaded history as packs, and raises a JS event for each outcome. Chat
 * client callbacks are posted to the synchronization context captured at construction, and lists
 * are changed and events raised there. JS methods send messages or feedback, page history backward
 * by message id and query state. History paging depends on MaxHistoryMessageId, which each
 * non-empty pack moves to its last message id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using MonoMac.Foundation;
using MonoMac.WebKit;
using MacCleaner2.Model;
using Util.Diagnostics;
using Util.Scripting.JavaScript;
using Util.MonoMac.WebKit;
using MacCleaner2.Resources;
using System.Threading;
using Util;
using Util.IO;
using Util.Net;
using Util.Threading;
using Util.MonoMac.Foundation;

namespace MacCleaner2.Jsvm
{
    [JsClass("JsChatClient")]
    public sealed class MCJsChatClient: CNJsObject
    {
        #region External

        /// <summary>
        /// Number of messages requested per history load. A pack shorter than this marks history as
        /// fully loaded. The default is 10.
        /// </summary>
        [ExternalField("MaxHistoryPackageSize")]
        private static Int32 _maxHistoryPackageSize = 10;

        #endregion

        #region Private

        private readonly static Int32       _feedbackJsonVersion = 1;
        private readonly static String      _jsonTemplate = "[{0},\"{1}\"]";
        private readonly static String      _feedbackTemplate = "<feedback:{0}>:{1}";
        private readonly static Int32       _maxRate = 5;
        /// <summary>
        /// Live messages, newest first: queued messages go in at index 0 and received batches at
        /// the front. Read receipts are looked up only here.
        /// </summary>
        private readonly List<MCJsChatMessage> _messages;
        /// <summary>
        /// One array per non-empty history pack, in the order the packs were loaded.
        /// </summary>
        private readonly List<MCJsChatMessage[]> _history;
        private readonly ChatClient _client;
        /// <summary>
        /// Every client callback is posted here, so both lists and all events are touched only from
        /// this context.
        /// </summary>
        private readonly SynchronizationContext _context;
        private Boolean _isHistoryLoaded;
        /// <summary>
        /// A value of 0 means no id has been stored yet; the MaxHistoryMessageId getter then falls
        /// back to _messages.
        /// </summary>
        private Int64 _maxHistoryMessageId;
        #endregion

        #region Construction

        private MCJsChatClient(ChatClient client)
        {
            _client  = client;
            _messages = new List<MCJsChatMessage>();
            _history = new List<MCJsChatMessage[]>();
            // The context is taken from the constructing thread, so create the object on the
            // thread that should receive the callbacks.
            _context = SynchronizationContext.Current;

            _client.MessagesReceived += this.HandleMessagesReceived;
        }

        /// <summary>
        /// Создает новый объект типа MCJsChatClient
        /// </summary>
        public static Boolean TryCreate(String source, String name, String phone, String email, out MCJsChatClient chatClient)
        {
            // The out parameter has to be assigned before the try, because the catch path returns
            // without calling Create.
            chatClient = null;

            try
            {
                chatClient = Create(source, name, phone, email);
                return true;
            }
            catch (ArgumentException exception)
            {
                // Only ArgumentException and its derived types are caught here. Any other
                // exception from Create reaches the caller.
                Log.Warn("Failed to create chat client. Message: {0}.", exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Создает новый объект типа MCJsChatClient
        /// </summary>
        public static MCJsChatClient Create(String source)
        {
            // The contact fields become empty strings, which are escaped into the connect URL as
            // empty query values.
            return Create(source, String.Empty, String.Empty, String.Empty);
        }

        /// <summary>
        /// Создает новый объект типа MCJsChatClient
        /// </summary>
        public static MCJsChatClient Create(String source, String name, String phone, String email)
        {
            Check.ArgumentNotNull(source, "source");
            Check.ArgumentNotNull(name, "name");
            Check.ArgumentNotNull(phone, "phone");
            Check.ArgumentNotNull(email, "email");

            var builder = new ChatClientBuilder();
            builder.CommunicatorType = ChatServerCommunicatorType.LongPolling;
            builder.PollingTimeout = 3000;
            builder.SenderType = ChatMessageSenderType.User;
            // Uri.EscapeDataString is applied to each user-supplied field, so a name such as "A&B"
            // is sent as "A%26B" and cannot split the query string. The serial number and user id
            // are inserted without escaping.
            builder.ResponseProcessor = ChatMessageProcessor.Create(ChatMessageProcessorType.Metadata,
                String.Format("https://crm-api.vendor.example/chat/connect?email={0}&phone={1}&name={2}&product={3}&source={4}&cid={5}&uid={6}",
                              Uri.EscapeDataString(email), Uri.EscapeDataString(phone), Uri.EscapeDataString(name), "MacCleaner2",
                              Uri.EscapeDataString(source), IOKit.SerialNumber, Native.CurrentUserInfo.UserId));

            var client = builder.Build();
            var chatClient = new MCJsChatClient(client);

            // The connection-state handler is attached after construction here, while
            // MessagesReceived is attached inside the constructor.
            client.ConnectionStateChanged += chatClient.HandleConnectionStateChanged;

            return chatClient;
        }

        #endregion

        #region MessagesReceived

        /// <summary>
        /// Возникает, когда с сервера получены новые сообщения
        /// Я отказался от использования EventHandler-компоненты JsEvent, т.к. она вызывает
        /// метод JsObject.NotityJsOnEventHandler, который затем вызывает параметризованный с
        /// EventArgs метод JsObject.NotifyJs<TJsEvent, TNSObject>(this TEvent @this, TJsEvent e, Func`2 map) путем подстановки в качестве параметров 
        /// EventArgs.Empty и value => value, лямбда-выражения, подразумевающего, что тип TNSObject является производным от EventArgs.
        /// В случае ошибки во время исполнения, при попытке преобразовать EventArgs.Empty в NSObject тип проблема не решается, т.к. exceptionType не ловится блоком catch.     
        /// </summary>
        public event EventHandler<EventArgs> MessagesReceived;

        #endregion

        #region MaxHistoryMessageId

        /// <summary>
        /// Последний id из полученной истории
        /// </summary>
        private Int64 MaxHistoryMessageId
        {
            get
            {
                // Nothing is stored yet, so take the last message in _messages whose id is above
                // 0. Because the list is newest first, this is the oldest message that has a
                // server id. For example, with ids [15, 0, 11], 11 is cached.
                if (_maxHistoryMessageId == 0)
                {
                    var msg = _messages.LastOrDefault(m => m.Id > 0);

                    if (msg != null)
                    {
                        _maxHistoryMessageId = msg.Id;
                    }
                    else
                    {
                        // Int64.MaxValue is returned without caching it, so the first history load
                        // starts from the newest messages. A later call can still find messages
                        // that arrive in the meantime.
                        return Int64.MaxValue;
                    }
                }

                return _maxHistoryMessageId;
            }

            set
            {
                // Values of 0 or below are ignored, so the stored bound does not move backward.
                if (value > 0)
                {
                    _maxHistoryMessageId = value;
                }
            }
        }

        #endregion

        #region IsHistoryLoaded

        /// <summary>
        /// Получение всей истории сообщений с сервера выполнено
        /// </summary>
        public Boolean IsHistoryLoaded
        {
            get { return _isHistoryLoaded; }
            private set
            {
                // Setting the same value does nothing, so HistoryLoaded is raised only when the
                // value changes to true.
                if (_isHistoryLoaded == value)
                {
                    return;
                }

                _isHistoryLoaded = value;

                if (_isHistoryLoaded)
                {
                    RaiseHistoryLoaded();
                }
            }
        }

        #endregion

        #region Handlers

        private void HandleConnectionStateChanged(Object sender, ChatConnectionStateChangedEventArgs args)
        {
            // The state is raised on the captured context. Any exception from the posted action
            // goes to HandleException.
            _context.Post(() =>
            {
                RaiseConnectionStateChanged(args.State);
            },
            exception =>
            {
                HandleException(exception);
                return true;
            });
        }

        private void HandleMessagesReceived(Object sender, ClientChatMessagesReceivedEventArgs args)
        {
            _context.Post(() =>
                {
                    // Группируем сообщения по типам, и выполняем обработку таким образом, чтобы
                    // сообщения вне очереди могли быть обработаны немедленно, без ожидания обработки
                    // всей группы.
                    var groupedMessages = args.Messages.GroupBy(infoMsg => infoMsg.MessageType).ToArray();

                    foreach (var msgGroup in groupedMessages)
                    {
                        HandleMessagesReceivedImpl(msgGroup.Key, msgGroup.ToList());
                    }
                },
                exception =>
                {
                    HandleException(exception);
                    return true;
                });
        }

        private void HandleMessagesReceivedImpl(ChatMessageType infoMessageType, IEnumerable<ChatMessageInfo> infoMessages)
        {
            switch (infoMessageType)
            {
                // Only User-type messages are processed. Every other type reaches the default
                // branch and is dropped.
                case ChatMessageType.User:
                    var messages = new List<MCJsChatMessage>();

                    foreach (var infoMessage in infoMessages)
                    {
                        switch (infoMessage.SenderType)
                        {
                            // A User-typed entry sent by this user is treated as a read receipt
                            // for a message already in _messages. A receipt for a message that is
                            // not among them, such as one from history, is passed over.
                            case ChatMessageSenderType.User:
                                var message = _messages.Find(msg => msg.Id == infoMessage.Id);

                                if (message == null)
                                    break;

                                message.MakeSeen();

                                RaiseMessageSeen(message);
                                break;

                            default:
                                // Any sender other than this user is wrapped as a Received
                                // message, with the name given by the server.
                                messages.Add(new MCJsChatMessage(infoMessage.Body, infoMessage.Id, JsChatMessageStatus.Received, infoMessage.SenderType, infoMessage.UserName));
                                break;
                        }
                    }

                    // The events are raised only when the batch contains at least one new message,
                    // so a batch of receipts only raises no MessagesReceived.
                    if (messages.Count > 0)
                    {
                        // InsertRange at 0 puts the batch ahead of the existing messages in its
                        // own order. For example, batch [a, b] added to [c] gives [a, b, c].
                        _messages.InsertRange(0, messages);
                        RaiseMessagesReceived(messages);
                    }
                    break;

                default: // Остальные типы сообщений не обрабатываем
                    return;
            }
        }

        private void LoadHistory()
        {
            // Requests up to _maxHistoryPackageSize messages bounded by MaxHistoryMessageId, with
            // an infinite timeout and no cancellation. The result is handled on the captured
            // context.
            _client.LoadHistory(Timeout.InfiniteTimeSpan, _maxHistoryPackageSize, MaxHistoryMessageId,
                (infoMessages, exception) =>
                {
                    _context.Post(() =>
                        {
                            if (exception != null)
                            {
                                // A failure raises only the failure event. Neither the paging
                                // bound nor IsHistoryLoaded changes, so a later call retries the
                                // same page.
                                RaiseHistoryReceivingFailed();
                                return; // мы в основном потоке, делаем return
                            }

                            // An empty result keeps this empty array. It is still reported through
                            // HistoryReceived but is not added to _history.
                            var msgs = new MCJsChatMessage[0];

                            if (infoMessages.Count != 0)
                            {
                                // Приводим сообщения к нужному типу
                                msgs = infoMessages.Select(info =>
                                    {
                                        // Messages from this user are marked Seen and given the
                                        // localized "You" name. Other senders keep their server
                                        // name and the Received status.
                                        var message = info.SenderType != ChatMessageSenderType.User ?
                                            new MCJsChatMessage(info.Body, info.Id, JsChatMessageStatus.Received, info.SenderType, info.UserName) :
                                            new MCJsChatMessage(info.Body, info.Id, JsChatMessageStatus.Seen, info.SenderType, ChatClientResources.You);

                                        return message;

                                    }).ToArray();

                                // Смещаем maxHistoryMessageId, чтобы при следующей подгрузке не прихватить лишние сообщения.
                                MaxHistoryMessageId = msgs[msgs.Length - 1].Id;

                                // Packs are appended, so _history runs from the first loaded pack
                                // to the oldest loaded pack.
                                _history.Add(msgs);
                            }

                            // Отмечаем факт загрузки всей истории, если количество полученных сообщений меньше чем ожидалось
                            IsHistoryLoaded = msgs.Length != _maxHistoryPackageSize;

                            // оповещаем о получении новых сообщений
                            RaiseHistoryReceived(msgs);
                        },
                        postException =>
                        {
                            HandleException(postException);
                            return true;
                        });
                },
                CancellationToken.None);
        }

        /// <summary>
        /// Трансформирует rates и comments в JSON-массив
        /// [1,2,3,4,"your comments appear here"]
        /// </summary>
        private static Boolean TryGetFeedbackJson(String rates, String comments, Int32 ratesNum, out String feedbackJson)
        {
            // The caller receives null for every rejected input.
            feedbackJson = null;

            // A non-positive expected count is rejected before any parsing.
            if (ratesNum <= 0)
            {
                return false;
            }

            if (String.IsNullOrWhiteSpace(comments))
            {
                return false;
            }

            if (String.IsNullOrWhiteSpace(rates))
            {
                return false;
            }

            // The string is split only on commas, so "1, 2" gives "1" and " 2". Int32.TryParse
            // with default styles accepts the surrounding whitespace, while an empty entry such as
            // the middle one in "1,,3" fails.
            var ratesArray = rates.Split(new Char[] { ',' });

            // Проверка, что в rates ровно ratesNum чисел
            if (ratesArray.Length != ratesNum)
            {
                return false;
            }

            // Проверка, что каждая оценка - число не меньше 0 и не больше максимально допустимого
            // (в main.js - max="5" и min="0")
            var successfulParsingCount = ratesArray.Count(rate =>
            {
                Int32 result;
                if (!Int32.TryParse(rate, out result)) return false;
                // Each rate must be an integer from 0 to 5 inclusive. For example, "6" or "-1"
                // does not count.
                return result >= 0 && result <= _maxRate;
            });

            // The count of valid entries must equal ratesNum, so a single bad entry rejects the
            // whole input.
            if (successfulParsingCount != ratesNum)
            {
                return false;
            }

            // The rates text is inserted exactly as given, and the comment is escaped by
            // JavaScriptStringEncode. For example, rates "1,2,3,4" with the comment Good produce
            // [1,2,3,4,"Good"].
            feedbackJson = String.Format(_jsonTemplate, rates, HttpUtility.JavaScriptStringEncode(comments));

            return true;
        }

        private void SendFeedback(String rates, String comments)
        {
            string feedbackJson;

            // Exactly four rates are required. Invalid input reports an error to JS and sends
            // nothing.
            if (!TryGetFeedbackJson(rates, comments, 4, out feedbackJson))
            {
                NotifyError("Failed to parse user feedback");
                return;
            }

            // The payload is prefixed with the format version. For example, version 1 gives
            // "<feedback:1>:[1,2,3,4,\"Good\"]".
            var message = String.Format(_feedbackTemplate, _feedbackJsonVersion, feedbackJson);

            // The message is sent as the FeedBack type. Its result raises only a success or
            // failure event and does not touch _messages.
            _client.SendMessage(
                message,
                ChatMessageType.FeedBack,
                (infoMsg, exception) =>
                {
                    _context.Post(() =>
                    {
                        if (exception != null)
                        {
                            RaiseFeedbackSendingFailed();
                            return;
                        }

                        RaiseFeedbackSent();
                    },
                    postException =>
                    {
                        HandleException(postException);
                        return true;
                    });
                },
                CancellationToken.None);
        }

        private void SendMessage(String text)
        {
            // Blank text is ignored silently, and no event is raised.
            if (String.IsNullOrWhiteSpace(text))
            {
                return;
            }

            var message = new MCJsChatMessage(text);

            // The message is added to the front and announced before sending, so JS can show it at
            // once and later match it by its current id.
            _messages.Insert(0, message);

            RaiseMessageQueued(message);

            _client.SendMessage(
                message.Text,
                (infoMsg, exception) =>
                {
                    _context.Post(() =>
                        {
                            if (exception != null)
                            {
                                // A failed message stays in _messages with the failed status, so
                                // it remains visible to getMessages.
                                message.MakeFailed();
                                RaiseMessageSendingFailed(message);
                                return;
                            }

                            // The id from queue time is kept so JS can replace it with the server
                            // id that MakeSent assigns.
                            var oldId = message.Id;

                            message.MakeSent(infoMsg.Id, null);

                            RaiseMessageSent(message, oldId);
                        },
                    postException =>
                    {
                        HandleException(postException);
                        return true;
                    });
                },
                CancellationToken.None);
        }

        private MCJsChatMessage GetMessageById(Int64 id)
        {
            // The live list is searched first, then each history pack in load order. The result is
            // null when no message has that id.
            var message = _messages.FirstOrDefault(m => m.Id == id);

            if (message != null)
            {
                return message;
            }

            foreach (var pack in _history)
            {
                message = Array.Find(pack, m => m.Id == id);

                if (message != null)
                {
                    return message;
                }
            }

            return null;
        }

        /// <summary>
        /// Shared error callback for every posted action. It logs the exception.
        /// </summary>
        private static void HandleException(Exception e)
        {
            GUILogger.Error("Error occured while executing post action. ", e);
        }

        #endregion

        #region Raisers

        private void RaiseMessageQueued(MCJsChatMessage message)
        {
            _onMessageQueued.Raise(message);
        }

        private void RaiseMessageSent(MCJsChatMessage message, Int64 oldId)
        {
            var eArgs = new MCJsMessageSentEventArgs(message, oldId);

            _onMessageSent.Raise(eArgs);
        }

        private void RaiseMessageSeen(MCJsChatMessage message)
        {
            _onMessageSeen.Raise(message);
        }

        private void RaiseMessagesReceived(IEnumerable<MCJsChatMessage> messages)
        {
            // Генерируется при получении сообщений от сервера
            EventArgs.Empty.Raise(this, ref MessagesReceived);

            // The messages are copied into an NSArray so they can cross to JavaScript as an array.
            _onMessagesReceived.Raise(NSArray.FromNSObjects(messages.ToArray()));
        }

        private void RaiseHistoryReceived(IEnumerable<MCJsChatMessage> messages)
        {
            // An empty array is passed when the loaded pack was empty.
            _onHistoryReceived.Raise(NSArray.FromNSObjects(messages.ToArray()));
        }

        private void RaiseMessageSendingFailed(MCJsChatMessage message)
        {
            _onMessageSendingFailed.Raise(message);
        }

        private void RaiseHistoryReceivingFailed()
        {
            _onHistoryReceivingFailed.Raise();
        }

        private void RaiseHistoryLoaded()
        {
            _onHistoryLoaded.Raise();
        }

        private void RaiseFeedbackSent()
        {
            _onFeedbackSent.Raise();
        }

        private void RaiseFeedbackSendingFailed()
        {
            _onFeedbackSendingFailed.Raise();
        }

        private void RaiseConnectionStateChanged(ChatConnectionState state)
        {
            // Невозможно преобразовать NSString в enum, но в js явно видно, что state - строка
            var jsState = (NSString)EnumHelper.GetJsRepresentation(state);
            // JS receives the state as its string form, not as a number.
            _onConnectionStateChanged.Raise(jsState);
        }

        #endregion

        #region Events

        [JsEvent("onMessageQueued")]
        [Connect("onMessageQueued")]
        private CNJsEvent<MCJsChatMessage> Js_OnMessageQueued
        {
            // The backing field is passed by reference, so the event instance returned here is the
            // same one the Raise helpers use.
            get { return GetOrCreateEvent(ref _onMessageQueued); }
        }

        [JsEvent("onMessageSent")]
        [Connect("onMessageSent")]
        private CNJsEvent<MCJsMessageSentEventArgs> Js_OnMessageSent
        {
            get { return GetOrCreateEvent(ref _onMessageSent); }
        }

        [JsEvent("onMessageSeen")]
        [Connect("onMessageSeen")]
        private CNJsEvent<MCJsChatMessage> Js_OnMessageSeen
        {
            get { return GetOrCreateEvent(ref _onMessageSeen); }
        }

        [JsEvent("onMessagesReceived", ArgType = typeof(MCJsChatMessage[]))]
        [Connect("onMessagesReceived")]
        private CNJsEvent<NSArray> Js_OnMessagesReceived
        {
            get { return GetOrCreateEvent(ref _onMessagesReceived); }
        }

        [JsEvent("onHistoryReceived", ArgType = typeof(MCJsChatMessage[]))]
        [Connect("onHistoryReceived")]
        private CNJsEvent<NSArray> Js_OnHistoryReceived
        {
            get { return GetOrCreateEvent(ref _onHistoryReceived); }
        }

        [JsEvent("onMessageSendingFailed")]
        [Connect("onMessageSendingFailed")]
        private CNJsEvent<MCJsChatMessage> Js_OnMessageSendingFailed
        {
            get { return GetOrCreateEvent(ref _onMessageSendingFailed); }
        }

        [JsEvent("onHistoryReceivingFailed")]
        [Connect("onHistoryReceivingFailed")]
        private CNJsEvent<CNJsEventArgs> Js_OnHistoryReceivingFailed
        {
            get { return GetOrCreateEvent(ref _onHistoryReceivingFailed); }
        }

        [JsEvent("onHistoryLoaded")]
        [Connect("onHistoryLoaded")]
        private CNJsEvent<CNJsEventArgs> Js_OnHistoryLoaded
        {
            get { return GetOrCreateEvent(ref _onHistoryLoaded); }
        }

        [JsEvent("onFeedbackSent")]
        [Connect("onFeedbackSent")]
        private CNJsEvent<CNJsEventArgs> Js_OnFeedbackSent
        {
            get { return GetOrCreateEvent(ref _onFeedbackSent); }
        }

        [JsEvent("onFeedbackSendingFailed")]
        [Connect("onFeedbackSendingFailed")]
        private CNJsEvent<CNJsEventArgs> Js_OnFeedbackSendingFailed
        {
            get { return GetOrCreateEvent(ref _onFeedbackSendingFailed); }
        }

        [JsEvent("onConnectionStateChanged")]
        [Connect("onConnectionStateChanged")]
        private CNJsEvent<NSString> Js_OnConnectionStateChanged
        {
            get { return GetOrCreateEvent(ref _onConnectionStateChanged); }
        }

        private CNJsEvent<MCJsChatMessage> _onMessageQueued;
        private CNJsEvent<MCJsMessageSentEventArgs> _onMessageSent;
        private CNJsEvent<MCJsChatMessage> _onMessageSeen;
        private CNJsEvent<NSArray> _onMessagesReceived;
        private CNJsEvent<NSArray> _onHistoryReceived;
        private CNJsEvent<MCJsChatMessage> _onMessageSendingFailed;
        private CNJsEvent<CNJsEventArgs> _onHistoryReceivingFailed;
        private CNJsEvent<CNJsEventArgs> _onHistoryLoaded;
        private CNJsEvent<CNJsEventArgs> _onFeedbackSent;
        private CNJsEvent<CNJsEventArgs> _onFeedbackSendingFailed;
        private CNJsEvent<NSString> _onConnectionStateChanged;

        #endregion

        #region Js methods

        [JsMethod("getMessage:")]
        private MCJsChatMessage Js_GetMessage([JsParameter("id", typeof(NSString))] NSObject id)
        {
            GUILogger.JsCall("getMessage:");
            // Call passes the JS argument to GetMessageById as an Int64.
            return Call<Int64, MCJsChatMessage>(GetMessageById, id);
        }

        [JsMethod("getMessages", ReturnType = typeof(MCJsChatMessage[]))]
        private NSArray Js_GetMessages()
        {
            GUILogger.JsCall("getMessage:");

            // Live messages come first, then history packs in load order, which gives one flat
            // array.
            var allMessages = _messages.Concat(_history.SelectMany(pack => pack));

            return NSArray.FromNSObjects(allMessages.ToArray());
        }

        /// <summary>
        /// Отправляет отзыв пользователя
        /// </summary>
        /// <param name="rates">Rates - представляет из себя строку "1,2,3,4" или "1, 2, 3, 4"</param>
        /// <param name="comments">Строка комментариев</param>
        [JsMethod("sendFeedback:a1:")]
        private void Js_SendFeedback(
            [JsParameter("rates", typeof(NSString))] NSObject rates,
            [JsParameter("comments", typeof(NSString))] NSObject comments)
        {
            GUILogger.JsCall("sendFeedback:a1:");
            // Call passes both JS arguments to SendFeedback as strings.
            Call<String, String>(SendFeedback, rates, comments);
        }

        [JsMethod("sendMessage:")]
        private void Js_SendMessage([JsParameter("message", typeof(NSString))] NSObject text)
        {
            // Blank text is dropped inside SendMessage, and no event is raised.
            Call<String>(SendMessage, text);
        }

        [JsMethod("loadHistory")]
        private void Js_LoadHistory()
        {
            GUILogger.JsCall("loadHistory");
            LoadHistory();
        }

        [JsMethod("isReadyToSend", ReturnType = typeof(Boolean))]
        private NSNumber Js_IsReadyToSend()
        {
            // Always reports true, whatever the connection state is.
            return CNConsts.True;
        }

        [JsMethod("isHistoryLoadedOrEmpty", ReturnType = typeof(Boolean))]
        private NSNumber Js_IsHistoryLoadedOrEmpty()
        {
            // True once a short pack has marked history as loaded, or when the client reports no
            // history at all.
            var result = _isHistoryLoaded || _client.IsHistoryEmpty;
            return CNConsts.NumberFromBool(result);
        }

        [JsMethod("isConnected", ReturnType = typeof(Boolean))]
        private NSNumber Js_IsConnected()
        {
            return CNConsts.NumberFromBool(_client.IsConnected);
        }

        [JsMethod("isFirstHistoryPackageLoaded", ReturnType = typeof(Boolean))]
        private NSNumber Js_IsFirstHistoryPackageLoaded()
        {
            // Only non-empty packs are stored, so an empty first load leaves this false.
            var result = _history.Count != 0;
            return CNConsts.NumberFromBool(result);
        }

        #endregion
    }
}
