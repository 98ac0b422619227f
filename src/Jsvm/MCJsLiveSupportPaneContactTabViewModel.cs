namespace MacCleaner2.Jsvm
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using MonoMac.Foundation;
    using Resources;
    using Util;
    using Util.IO;
    using Util.MonoMac.Foundation;
    using Util.MonoMac.WebKit;
    using Util.Net;
    using Util.Scripting.JavaScript;
    using Util.Threading;

    /// <summary>
    /// This class represents a tab which allows to send message to technical support.
    /// </summary>
    [JsClass("JsLiveSupportPaneContactTabViewModel")]
    internal sealed class MCJsLiveSupportPaneContactTabViewModel : MCJsLiveSupportPaneTabViewModel
    {
        /// <summary>Specifies the save context for working with UI thread.</summary>
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        /// <summary>Specifies an instance of <see cref="FeedbackManager"/> which is used to manage user feedback.</summary>
        private readonly Lazy<FeedbackManager> _feedbackManager;

        /// <summary>Specifies an instance of <see cref="MCJsChatSettings"/> which specifies the main options for chat.</summary>
        private readonly MCJsChatSettings _chatSettings;

        /// <summary>Specifies the information which is used to initialize the representation of the control.</summary>
        private readonly ContactTabInitialInfo _initialInfo;

        /// <summary>Specifies the flag which indicates whether the admin user is authenticated or not.</summary>
        private bool _isUserAuthenticated;

        /// <summary>Specifies the flag which indicates whether the live chat should be visible or not.</summary>
        private bool _isLiveChatVisible;

        /// <summary>Specifies an instance of the chat client which sends chat messages.</summary>
        private MCJsChatClient _chatClient;

        /// <summary>This member specifies backing field for event <see cref="Js_OnUserAuthenticated"/>.</summary>
        private CNJsEvent<MCJsUserAuthenticatedEventArgs> _onUserAuthenticated;

        /// <summary>This member specifies backing field for event <see cref="Js_OnUserAuthenticationFailed"/>.</summary>
        private CNJsEvent<CNJsEventArgs> _onUserAuthenticationFailed;

        /// <summary>This member specifies backing field for event <see cref="Js_OnFormValidationFailed"/>.</summary>
        private CNJsEvent<MCJsFormValidationFailedEventArgs> _onFormValidationFailed;

        /// <summary>This member specifies backing field for event <see cref="Js_OnLiveSupportMessageSent"/>.</summary>
        private CNJsEvent<MCJsLiveSupportMessageSentEventArgs> _onLiveSupportMessageSent;

        /// <summary>Initializes a new instance of the <see cref="MCJsLiveSupportPaneContactTabViewModel"/> class.</summary>
        /// <param name="parent">An instance of the <see cref="MCJsLiveSupportPaneViewModel"/> which represents a parent object for the current object.</param>
        public MCJsLiveSupportPaneContactTabViewModel(MCJsLiveSupportPaneViewModel parent)
            : base(parent, LiveSupportTabId.ContactTab, LiveSupportContactResources.Title, LiveSupportContactResources.ImagePath)
        {
            // The settings are made once for technical support chat and are reused for every
            // authenticated event.
            _chatSettings = MCJsChatSettings.Create(ChatType.TechnicalSupport);
            _initialInfo = new ContactTabInitialInfo();
            // The feedback manager is built lazily, on the first message sent, so the tab can be
            // created without it.
            _feedbackManager = new Lazy<FeedbackManager>(() =>
                                                         {
                                                             // The app name is passed for both constructor
                                                             // arguments of FeedbackManager.
                                                             var serviceUrl = parent.App.Name;
                                                             return new FeedbackManager(serviceUrl, serviceUrl);
                                                         });
        }

        /// <summary>Gets the feedback manager which is used to arrange feedback messages.</summary>
        public FeedbackManager FeedbackManager
        {
            // The first read builds the manager; Lazy makes later reads return that same instance.
            get { return _feedbackManager.Value; }
        }

        /// <summary>Gets whether the live chat is visible or not.</summary>
        public bool IsLiveChatVisible
        {
            get { return _isLiveChatVisible; }
        }

        /// <summary>Specifies the information which is required to initialize the contact tab.</summary>
        private ContactTabInitialInfo InitialInfo
        {
            get { return _initialInfo; }
        }

        /// <summary>Checks the specified email and appends the errors in specified collection if there is any.</summary>
        /// <param name="email">The email to check.</param>
        /// <param name="errors">The collection with errors to append.</param>
        private static void CheckEmail(string email, ICollection<MCJsFieldError> errors)
        {
            // check E-Mail
            if (String.IsNullOrWhiteSpace(email))
                errors.Add(new MCJsFieldError(FieldId.Email, ErrorType.Required, FormResources.FieldRequired));
            else if (!email.IsEmailCorrect())
                errors.Add(new MCJsFieldError(FieldId.Email, ErrorType.Validation, FormResources.IncorrectEmail));
        }

        /// <summary>Handles the specified exception.</summary>
        /// <param name="e">The exception to handle.</param>
        private static void HandleException(Exception e)
        {
            // Failures are only logged; JS gets no message-sent event for an exception raised
            // while posting.
            Log.Warn("Error occured while sending message. ", e);
        }

        /// <summary>Notifies JS that chat user is authenticated.</summary>
        private void RaiseUserAuthenticated()
        {
            // The chat is marked visible before JS is told, so IsLiveChatVisible already reads
            // true in any handler.
            _isLiveChatVisible = true;

            // The arguments need a chat client that is not null, so this is called only after
            // TryCreate succeeds or after an earlier successful authentication.
            var eventArgs = new MCJsUserAuthenticatedEventArgs(_chatClient, _chatSettings);
            _onUserAuthenticated.Raise(eventArgs);
        }

        /// <summary>Notifies JS that chat user is not authenticated.</summary>
        private void RaiseUserAuthenticationFailed()
        {
            // An event that no JS code has connected to has a null backing field.
            _onUserAuthenticationFailed.Raise();
        }

        /// <summary>Notifies JS that form validation has failed.</summary>
        /// <param name="formId">The form which validation has failed.</param>
        /// <param name="errors">The errors which occurred during the validation.</param>
        private void RaiseFormValidationFailed(FormId formId, IEnumerable<MCJsFieldError> errors)
        {
            // The arguments require a form other than None and an errors collection that is not
            // null.
            var eventArgs = new MCJsFormValidationFailedEventArgs(formId, errors);
            _onFormValidationFailed.Raise(eventArgs);
        }

        /// <summary>Notifies JS that Live Support message is sent.</summary>
        /// <param name="text">The text of message which is shown to user.</param>
        /// <param name="isSuccess">Indicates whether the message is sent successfully or not.</param>
        private void RaiseLiveSupportMessageSent(string text, bool isSuccess)
        {
            var eventArg = new MCJsLiveSupportMessageSentEventArgs(text, isSuccess);
            _onLiveSupportMessageSent.Raise(eventArg);
        }

        #region JsInterface members

        /// <summary>Gets the event which occurs when the user is authenticated.</summary>
        [ConnectAttribute("onUserAuthenticated")]
        [JsEventAttribute("onUserAuthenticated")]
        private CNJsEvent<MCJsUserAuthenticatedEventArgs> Js_OnUserAuthenticated
        {
            get { return GetOrCreateEvent(ref _onUserAuthenticated); }
        }

        /// <summary>Gets the event which occurs when the user is not authenticated.</summary>
        [ConnectAttribute("onUserAuthenticationFailed")]
        [JsEventAttribute("onUserAuthenticationFailed")]
        private CNJsEvent<CNJsEventArgs> Js_OnUserAuthenticationFailed
        {
            get { return GetOrCreateEvent(ref _onUserAuthenticationFailed); }
        }

        /// <summary>Gets the event which occurs when the form validation failed.</summary>
        [ConnectAttribute("onFormValidationFailed")]
        [JsEventAttribute("onFormValidationFailed")]
        private CNJsEvent<MCJsFormValidationFailedEventArgs> Js_OnFormValidationFailed
        {
            get { return GetOrCreateEvent(ref _onFormValidationFailed); }
        }

        /// <summary>Gets the event which occurs when the live support message is sent or not.</summary>
        [ConnectAttribute("onLiveSupportMessageSent")]
        [JsEventAttribute("onLiveSupportMessageSent")]
        private CNJsEvent<MCJsLiveSupportMessageSentEventArgs> Js_OnLiveSupportMessageSent
        {
            get { return GetOrCreateEvent(ref _onLiveSupportMessageSent); }
        }

        /// <summary>
        /// This method is called from JS when the user fills the information about him.
        /// This method authenticates the user as a chat user and creates the chat client.
        /// </summary>
        /// <param name="fieldName">The name of user.</param>
        /// <param name="fieldPhone">The phone number of user.</param>
        /// <param name="fieldEmail">The E-Mail of user.</param>
        [JsMethod("sendUserCredentials:a1:a2:")]
        private MCJsLiveSupportPaneContactTabViewModel Js_SendUserCredentials([JsParameter("name", typeof(NSString))] NSObject fieldName,
                                                                              [JsParameter("phone", typeof(NSString))] NSObject fieldPhone,
                                                                              [JsParameter("email", typeof(NSString))] NSObject fieldEmail)
        {
            // All three fields must be defined before any of them is read.
            if (!VerifyDefined(fieldName, "name") || !VerifyDefined(fieldEmail, "email") || !VerifyDefined(fieldPhone, "phone"))
                return this;

            var userName = (string)Cast<NSString>(fieldName);
            var userPhone = (string)Cast<NSString>(fieldPhone);
            var userEmail = (string)Cast<NSString>(fieldEmail);

            // A field that cannot be read as a string stops the call with no event raised to JS.
            if (userName == null || userPhone == null || userEmail == null)
                return this;

            var errors = new List<MCJsFieldError>();
            CheckEmail(userEmail, errors);

            if (errors.Count > 0)
            {
                RaiseFormValidationFailed(FormId.LiveChat, errors);
                return this;
            }

            // A failed attempt returns with no event and keeps the client and the authenticated
            // flag it had.
            MCJsChatClient chatClient;
            if (!MCJsChatClient.TryCreate(String.Format("{0}.LiveSupport", Parent.App.Name), userName, userPhone, userEmail, out chatClient))
                return this;

            _chatClient = chatClient;

            // Once set, this flag is never cleared here, so later startLiveChat calls reuse the
            // client that already exists.
            _isUserAuthenticated = true;

            RaiseUserAuthenticated();

            return this;
        }

        /// <summary>Sends email message to the technical support team.</summary>
        /// <param name="fieldName">Specifies the user name that initiates email message.</param>
        /// <param name="fieldEmail">Specifies the user email.</param>
        /// <param name="fieldComments">The message text.</param>
        [JsMethod("sendMessage:a1:a2:")]
        private MCJsLiveSupportPaneContactTabViewModel Js_SendMessage([JsParameter("name", typeof(NSString))] NSObject fieldName,
                                                                      [JsParameter("email", typeof(NSString))] NSObject fieldEmail,
                                                                      [JsParameter("message", typeof(NSString))] NSObject fieldComments)
        {
            // All three fields must be defined before any of them is read.
            if (!VerifyDefined(fieldName, "name") || !VerifyDefined(fieldEmail, "email") || !VerifyDefined(fieldComments, "message"))
                return this;

            var userName = (string)Cast<NSString>(fieldName);
            var userEmail = (string)Cast<NSString>(fieldEmail);
            var userComments = (string)Cast<NSString>(fieldComments);

            // As with the credentials, a value that is not a string ends the call without telling
            // JS.
            if (userName == null || userEmail == null || userComments == null)
                return this;

            // Every error is gathered before anything is reported, so JS can show both the
            // comments error and the email error at once.
            var errors = new List<MCJsFieldError>();

            // check comments
            if (String.IsNullOrWhiteSpace(userComments))
                errors.Add(new MCJsFieldError(FieldId.Comments, ErrorType.Required, FormResources.FieldRequired));

            // Comments are checked before the email, so their errors come first in the list.
            CheckEmail(userEmail, errors);

            if (errors.Count > 0)
            {
                // Validation errors stop the call before the network, so nothing is sent for bad
                // input.
                RaiseFormValidationFailed(FormId.SendMessage, errors);
                return this;
            }

            // send user feedback
            FeedbackManager.ProcessUserFeedbackAsync(userName, userEmail,
                                                     userComments, String.Empty,
                                                     result => _context
                                                                 .Post(() => RaiseLiveSupportMessageSent(!result
                                                                                                             ? LiveSupportContactResources.FailedSendMessage
                                                                                                             : LiveSupportContactResources.MessageSent,
                                                                                                         result),
                                                                       e =>
                                                                       {
                                                                           // Returning true after logging the exception marks
                                                                           // it as handled.
                                                                           HandleException(e);
                                                                           // The callback is posted to the context captured
                                                                           // when the tab was built, so JS events are raised on
                                                                           // the UI thread.
                                                                           return true;
                                                                       }),
                                                     null);

            return this;
        }

        /// <summary>Starts the live chat with a bot.</summary>
        [JsMethod("startLiveChat")]
        private MCJsLiveSupportPaneContactTabViewModel Js_StartLiveChat()
        {
            // The call is logged before the check, so every request is recorded, even one that
            // fails.
            GUILogger.JsCall("startLiveChat");

            // Without an earlier successful sendUserCredentials this only reports failure; with
            // one, the same client is handed back again.
            if (_isUserAuthenticated)
                RaiseUserAuthenticated();
            else
                RaiseUserAuthenticationFailed();

            return this;
        }

        /// <summary>Closes the live chat and switches to a form.</summary>
        [JsMethod("closeLiveChat")]
        private MCJsLiveSupportPaneContactTabViewModel Js_CloseLiveChat()
        {
            GUILogger.JsCall("closeLiveChat");

            // Only visibility changes here; the client and the authenticated flag stay, so the
            // chat can be started again.
            _isLiveChatVisible = false;

            return this;
        }

        /// <summary>Gets whether the admin user is authenticated or not.</summary>
        [JsMethod("isUserAuthenticated", ReturnType = typeof(bool))]
        private NSNumber Js_IsUserAuthenticated()
        {
            return CNConsts.NumberFromBool(_isUserAuthenticated);
        }

        /// <summary>Gets the information which is needed to initialize the representation of the tab.</summary>
        [JsMethod("getInitialInfo")]
        private NSString Js_GetInitialInfo()
        {
            return (NSString)JsonHelper.MakeJson(InitialInfo);
        }

        #endregion
    }

    /// <summary>Represents a event args which occurs when live support message is completely sent.</summary>
    [JsClass("JsLiveSupportMessageSentEventArgs")]
    internal sealed class MCJsLiveSupportMessageSentEventArgs : CNJsEventArgs
    {
        /// <summary>Specifies the message text.</summary>
        private readonly NSString _text;

        /// <summary>Specifies the message sent info.</summary>
        private readonly NSNumber _isSuccess;

        /// <summary>Initializes a new instance of the <see cref="MCJsLiveSupportMessageSentEventArgs"/> class.</summary>
        /// <param name="text">The text of the message which was sent.</param>
        /// <param name="isSuccess">Indicates whether the message is sent successfully or not.</param>
        internal MCJsLiveSupportMessageSentEventArgs(string text, bool isSuccess)
        {
            // Text that is empty or only whitespace is rejected, so the success and failure
            // resources here must not be blank.
            Check.ArgumentNotWhiteSpace(text, "text");

            // Both values are converted to Foundation types once, so the JS property getters
            // return stored objects.
            _isSuccess = (NSNumber)isSuccess;
            _text = (NSString)text;
        }

        /// <summary>Gets a text of the message which was sent.</summary>
        [ConnectAttribute("text")]
        [JsProperty("text")]
        private NSString Js_Text
        {
            get { return _text; }
        }

        /// <summary>Gets whether the current message is sent successfully or not.</summary>
        [ConnectAttribute("isMessageSent")]
        [JsProperty("isMessageSent", ReturnType = typeof(bool))]
        private NSNumber Js_IsMessageSent
        {
            get { return _isSuccess; }
        }
    }

    /// <summary>Represents a event args which occurs when user is authenticated.</summary>
    [JsClass("JsUserAuthenticatedEventArgs")]
    internal sealed class MCJsUserAuthenticatedEventArgs : CNJsEventArgs
    {
        /// <summary>Specifies an instance of the chat client which allows to send chat messages.</summary>
        private readonly MCJsChatClient _chatClient;

        /// <summary>Specifies an instance of <see cref="MCJsChatSettings"/> which specifies the main options for chat.</summary>
        private readonly MCJsChatSettings _chatSettings;

        /// <summary>Initializes a new instance of the <see cref="MCJsUserAuthenticatedEventArgs"/> class.</summary>
        /// <param name="chatClient">An instance of the <see cref="MCJsChatClient"/> which is used to send chat messages.</param>
        /// <param name="chatSettings">An instance of the <see cref="MCJsChatSettings"/> which specifies the chat options.</param>
        internal MCJsUserAuthenticatedEventArgs(MCJsChatClient chatClient, MCJsChatSettings chatSettings)
        {
            // Both values are required, because JS gets them as properties of the event.
            Check.ArgumentNotNull(chatClient, "chatClient");
            Check.ArgumentNotNull(chatSettings, "chatSettings");

            _chatClient = chatClient;
            _chatSettings = chatSettings;
        }

        /// <summary>Gets an instance of the <see cref="MCJsChatClient"/> which is used to send chat messages.</summary>
        [ConnectAttribute("chatClient")]
        [JsProperty("chatClient")]
        private MCJsChatClient Js_ChatClient
        {
            get { return _chatClient; }
        }

        /// <summary>Gets an instance of the <see cref="MCJsChatSettings"/> which specifies the chat options.</summary>
        [ConnectAttribute("chatSettings")]
        [JsProperty("chatSettings")]
        private MCJsChatSettings Js_ChatSettings
        {
            get { return _chatSettings; }
        }
    }

    /// <summary>Represents a event args which occurs when form validation fails.</summary>
    [JsClass("JsFormValidationFailedEventArgs")]
    internal sealed class MCJsFormValidationFailedEventArgs : CNJsEventArgs
    {
        /// <summary>Specifies the form name.</summary>
        private readonly NSString _formName;

        /// <summary>Specifies the form errors which were occurred during the form validation.</summary>
        private readonly NSArray _formErrors;

        /// <summary>Initializes a new instance of the <see cref="MCJsFormValidationFailedEventArgs"/> class.</summary>
        /// <param name="formName">The name of form which validation is failed.</param>
        /// <param name="formErrors">The errors which occurred during the form validation.</param>
        internal MCJsFormValidationFailedEventArgs(FormId formName, IEnumerable<MCJsFieldError> formErrors)
        {
            /* CHECK ARGUMENTS */

            Check.Argument(formName, "formName", form => form != FormId.None);
            // An empty collection passes this check; callers raise this event only when there are
            // errors.
            Check.ArgumentNotNull(formErrors, "formErrors");

            /* INITIALIZE */

            _formName = (NSString)formName.GetJsRepresentationOf();
            // The errors are copied once, so later changes to the source list do not reach JS.
            _formErrors = NSArray.FromNSObjects(formErrors.ToArray());
        }

        /// <summary>Gets the name of the form which validation is failed.</summary>
        [ConnectAttribute("formName")]
        [JsProperty("formName")]
        private NSString Js_FormName
        {
            get { return _formName; }
        }

        /// <summary>Gets the errors which occurred during the validation of the form.</summary>
        [ConnectAttribute("formErrors")]
        [JsProperty("formErrors", ReturnType = typeof(MCJsFieldError[]))]
        private NSArray Js_FormErrors
        {
            get { return _formErrors; }
        }
    }
}
