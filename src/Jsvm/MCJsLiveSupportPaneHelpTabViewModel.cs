namespace MacCleaner2.Jsvm
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using MonoMac.Foundation;
    using Resources;
    using Util;
    using Util.IO;
    using Util.MonoMac.Foundation;
    using Util.MonoMac.WebKit;
    using Util.Scripting.JavaScript;

    /// <summary>
    /// This class represents a tab which allows to obtain a quick help information.
    /// </summary>
    [JsClass("JsLiveSupportPaneHelpTabViewModel")]
    internal sealed class MCJsLiveSupportPaneHelpTabViewModel : MCJsLiveSupportPaneTabViewModel
    {
        /// <summary>Specifies the instance of <see cref="MCJsQuickHelpViewModel"/> which describes the tab with help items.</summary>
        private readonly MCJsQuickHelpViewModel _quickHelpViewModel;

        /// <summary>Specifies a list of quick help topics which are shown in quick help tab.</summary>
        private readonly MCJsLiveSupportTopic[] _topics;

        /// <summary>Specifies the information which is used to initialize the representation of the control.</summary>
        private readonly HelpTabInitialInfo _initialInfo;

        /// <summary>Specifies the question which is selected by the user.</summary>
        private MCJsLiveSupportQuestion _selectedQuestion;

        /// <summary>Specifies the currently openned topic.</summary>
        private MCJsLiveSupportTopic _openedTopic;

        /// <summary>Initializes a new instance of the <see cref="MCJsLiveSupportPaneHelpTabViewModel"/> class.</summary>
        /// <param name="parent">An instance of the <see cref="MCJsLiveSupportPaneViewModel"/> which represents a parent object for the current object.</param>
        public MCJsLiveSupportPaneHelpTabViewModel(MCJsLiveSupportPaneViewModel parent)
            : base(parent, LiveSupportTabId.HelpTab, LiveSupportHelpResources.Title, LiveSupportHelpResources.ImagePath)
        {
            // Item1 supplies the topics and Item2 is handed on to the quick help view model, so
            // the two parts of the data are used separately.
            var data = QuickHelpDataProvider.GetData();
            // The topics are copied into an array once, so the set of topics and their
            // subscriptions stay fixed for the life of this tab.
            _topics = data.Item1.ToArray();

            // subscribe for topics events
            foreach (var topic in _topics)
                topic.TopicStateToogled += HandleTopicStateToogled;

            // The quick help view model is given both this tab and the pane, so it can reach
            // either one.
            _quickHelpViewModel = new MCJsQuickHelpViewModel(this, Parent, data.Item2);
            _initialInfo = new HelpTabInitialInfo();
        }

        /// <summary>Occurs when selected question is changed.</summary>
        public event EventHandler<EventArgs> SelectedQuestionChanged;

        /// <summary>Specifies the question which actually is selected by the user.</summary>
        public MCJsLiveSupportQuestion SelectedQuestion
        {
            // Null means that no question is selected; JS reads this through selectedQuestion.
            get { return _selectedQuestion; }

            // The setter is private, so a selection changes only through selectQuestion: from JS
            // or through the deselect path here.
            private set
            {
                // return if values are same
                if (ReferenceEquals(_selectedQuestion, value))
                    return;

                // cache current value before changing
                var oldValue = _selectedQuestion;

                // notify that properties are to change
                if (oldValue != null)
                    oldValue.IsSelected = false;

                // set new value
                _selectedQuestion = value;

                // notify that properties have changed
                if (_selectedQuestion != null)
                    _selectedQuestion.IsSelected = true;

                // JS is told with NSNull standing in for a missing side, because the changed-event
                // arguments carry NSObject values and cannot hold a C# null; for example, a first
                // selection reports (NSNull, question).
                RaiseSelectedQuestionChanged(oldValue, _selectedQuestion);

                // The C# event is raised after the JS event, and only once both IsSelected flags
                // already match the new selection.
                EventArgs.Empty.Raise(this, ref SelectedQuestionChanged);
            }
        }

        /// <summary>Specifies the information which is required to initialize the quick help tab.</summary>
        private HelpTabInitialInfo InitialInfo
        {
            get { return _initialInfo; }
        }

        /// <summary>Opens or closes the specified topic.</summary>
        /// <param name="topic">The topic to open or close.</param>
        private void ToggleTopic(MCJsLiveSupportTopic topic)
        {
            // Any toggle clears the current question first, so a selection never stays on after
            // its topic closes or another topic opens.
            DeselectCurrentQuestion();

            // if that topic is just the opened one - toggle its state
            if (ReferenceEquals(_openedTopic, topic))
            {
                // A second toggle of the same topic flips it, so it closes when open and reopens
                // when closed, while _openedTopic keeps pointing at it.
                _openedTopic.IsOpened = !_openedTopic.IsOpened;
            }
                // else - close the current topic and open new one
            else
            {
                // Only one topic is open at a time: the previous one is closed before the new one
                // is taken.
                if (_openedTopic != null)
                    _openedTopic.IsOpened = false;

                _openedTopic = topic;
                // The new topic is flipped here rather than set to true; a topic that was not the
                // tracked one is normally closed, so this opens it.
                _openedTopic.IsOpened = !_openedTopic.IsOpened;
            }
        }

        /// <summary>Deselects the current question which is selected by the user.</summary>
        private void DeselectCurrentQuestion()
        {
            // Going through the property clears the old question's IsSelected flag and raises both
            // change events.
            SelectedQuestion = null;
        }

        /// <summary>Closes the current topic.</summary>
        private void CloseCurrentTopic()
        {
            // With no topic open this does nothing, so Reset can be called more than once.
            if (_openedTopic != null)
            {
                _openedTopic.IsOpened = false;
                _openedTopic = null;
            }
        }

        /// <summary>
        /// Notifies all subscribers that selected question is changed.
        /// </summary>
        /// <param name="oldQuestion">The old selected question.</param>
        /// <param name="newQuestion">The new selected question.</param>
        private void RaiseSelectedQuestionChanged(MCJsLiveSupportQuestion oldQuestion, MCJsLiveSupportQuestion newQuestion)
        {
            // Both sides cannot be null together, because the setter returns early when the old
            // and new values are the same reference.
            if (oldQuestion == null)
                _onSelectedQuestionChanged.RaiseChanged(NSNull.Null, newQuestion);
            else if (newQuestion == null)
                _onSelectedQuestionChanged.RaiseChanged(oldQuestion, NSNull.Null);
            else
                _onSelectedQuestionChanged.RaiseChanged(oldQuestion, newQuestion);
        }

        /// <summary>Notifies JS that one of topics has changed its state.</summary>
        /// <param name="sender">The topic which state has changed.</param>
        /// <param name="e">The event arguments.</param>
        private void HandleTopicStateToogled(object sender, EventArgs e)
        {
            // Subscriptions are made only on topics of this tab, so the sender is normally a topic
            // here.
            var topic = sender as MCJsLiveSupportTopic;
            _onTopicStateToogled.Raise(topic);
        }

        /// <summary>Deselects the current question and closes the current topic.</summary>
        public void Reset()
        {
            // The question is cleared before the topic closes, so JS sees the selection change
            // before the topic state change.
            DeselectCurrentQuestion();
            CloseCurrentTopic();
        }

        #region JsInterface members

        /// <summary>Gets the quick help event which occurs when one of topics changes its state.</summary>
        [ConnectAttribute("onTopicStateToogled")]
        [JsEventAttribute("onTopicStateToogled")]
        private CNJsEvent<MCJsLiveSupportTopic> Js_OnTopicStateToogled
        {
            // The event is created the first time JS connects to it; until then the backing field
            // stays null.
            get { return GetOrCreateEvent(ref _onTopicStateToogled); }
        }

        /// <summary>Gets the quick help event which occurs when the selected question changes.</summary>
        [ConnectAttribute("onSelectedQuestionChanged")]
        [JsEventAttribute("onSelectedQuestionChanged", ArgType = typeof(CNJsChangedEventArgs<MCJsLiveSupportQuestion>))]
        private CNJsEvent<CNJsChangedEventArgs<NSObject>> Js_OnSelectedQuestionChanged
        {
            // The declared type uses NSObject so that NSNull can be passed; ArgType still tells JS
            // that the values are questions.
            get { return GetOrCreateEvent(ref _onSelectedQuestionChanged); }
        }

        /// <summary>This member specifies backing field for event <see cref="Js_OnSelectedQuestionChanged"/>.</summary>
        private CNJsEvent<CNJsChangedEventArgs<NSObject>> _onSelectedQuestionChanged;

        /// <summary>Gets the quick help event which occurs when one of topics changes its state.</summary>
        private CNJsEvent<MCJsLiveSupportTopic> _onTopicStateToogled;

        /// <summary>Gets the information which is needed to initialize the representation of the tab.</summary>
        [JsMethod("getInitialInfo")]
        private NSString Js_GetInitialInfo()
        {
            // Serialized on every call from the same fixed instance, so JS always gets the same
            // title and link text.
            return (NSString)JsonHelper.MakeJson(InitialInfo);
        }

        /// <summary>Gets the question which was selected by the user.</summary>
        [JsMethod("selectedQuestion", ReturnType = typeof(MCJsLiveSupportQuestion))]
        private NSObject Js_GetSelectedQuestion()
        {
            return SelectedQuestion;
        }

        /// <summary>Selects the specified question.</summary>
        /// <param name="questionObj">An instance of <see cref="MCJsLiveSupportQuestion"/> which represents a question to select.</param>
        [JsMethod("selectQuestion:")]
        private MCJsLiveSupportPaneHelpTabViewModel Js_SelectQuestion([JsParameter("question", typeof(MCJsLiveSupportQuestion))] NSObject questionObj)
        {
            var question = questionObj as MCJsLiveSupportQuestion;

            // Null is accepted as a request to deselect; only an object of the wrong type is
            // reported as an error, and the selection stays as it was.
            if (question == null && questionObj != null)
            {
                NotifyError("The specified object is not a live support question.");
                return this;
            }

            // Selecting the question that is already selected does nothing, because the setter
            // compares references.
            SelectedQuestion = question;

            return this;
        }

        /// <summary>Toggles the specified topics, i.e., <paramref name="topicObj"/>.IsOpened.</summary>
        /// <param name="topicObj">The topic to expand or to collapse.</param>
        [JsMethod("toggleTopic:")]
        private MCJsLiveSupportPaneHelpTabViewModel Js_ToggleTopic([JsParameter("topic", typeof(MCJsLiveSupportTopic))] NSObject topicObj)
        {
            var topic = topicObj as MCJsLiveSupportTopic;

            if (topic == null)
            {
                NotifyError("The specified object is not a live support topic.");
                return this;
            }

            ToggleTopic(topic);

            return this;
        }

        /// <summary>Gets the instance of the <see cref="MCJsQuickHelpViewModel"/> which specifies the information about items to be shown on help tab.</summary>
        [JsMethod("quickHelpViewModel")]
        private MCJsQuickHelpViewModel Js_QuickHelpViewModel()
        {
            return _quickHelpViewModel;
        }

        [JsMethod("topics", ReturnType = typeof(MCJsLiveSupportTopic[]))]
        private NSArray Js_Topics()
        {
            // A fresh NSArray is built on every call, but it holds the same topic objects, so
            // state read from them is shared.
            return NSArray.FromNSObjects(_topics.ToArray());
        }

        /// <summary>Switches the current tab to <see cref="LiveSupportTabId.ContactTab"/> tab.</summary>
        [JsMethod("switchToContactTab")]
        private MCJsLiveSupportPaneHelpTabViewModel Js_SwitchToContactTab()
        {
            // Returns this so that calls from JS can be chained, as the other JS methods here also
            // do.
            Parent.SelectContactTab();
            return this;
        }

        #endregion
    }

    /// <summary>Represents a object which specifies the information which is used to initialize the representation of the object on the <see cref="LiveSupportTabId.HelpTab"/> tab.</summary>
    [JsDataClass]
    [DataContract(Name = "HelpTabInitialInfo")]
    internal sealed class HelpTabInitialInfo
    {
        /// <summary>Initializes a new instance of the <see cref="HelpTabInitialInfo"/> class.</summary>
        public HelpTabInitialInfo()
        {
            // The values are read once when the object is built, so later changes to the resources
            // do not reach an existing tab.
            Title = LiveSupportHelpResources.HelpTabInitialInfoTitle;
            ContactUsText = LiveSupportHelpResources.HelpTabInitialInfoContactUsText;
        }

        /// <summary>Gets a title which is shown in topic popup box.</summary>
        [DataMember(Name = "title")]
        public string Title { get; private set; }

        /// <summary>Gets a text of link 'Contact us'.</summary>
        [DataMember(Name = "contactUsText")]
        public string ContactUsText { get; private set; }
    }

    /// <summary>Represents a topic which contains a list of questions.</summary>
    [JsClass("JsLiveSupportTopic")]
    public class MCJsLiveSupportTopic : CNJsObject
    {
        /// <summary>This member specifies the text of the topic.</summary>
        private readonly string _text;

        /// <summary>This member specifies whether this topic is opened or not.</summary>
        private bool _isOpened;

        /// <summary>This member specifies the questions of the topic.</summary>
        private readonly MCJsLiveSupportQuestion[] _items;

        /// <summary>Initializes a new instance of the <see cref="MCJsLiveSupportTopic" /> class.</summary>
        /// <param name="text">The text of the topic.</param>
        /// <param name="items">The questions of the topic.</param>
        public MCJsLiveSupportTopic(string text, IEnumerable<MCJsLiveSupportQuestion> items)
        {
            _text = text;
            // The questions are copied into an array, so later changes to the source sequence do
            // not affect the topic.
            _items = items.ToArray();
        }

        /// <summary>Occurs when the topic is opened or closed.</summary>
        public event EventHandler<EventArgs> TopicStateToogled;

        /// <summary>Gets a text of the topic.</summary>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>Gets or sets whether this topic is opened or not.</summary>
        public bool IsOpened
        {
            get { return _isOpened; }

            set
            {
                // Setting the same value again raises nothing, so listeners are told only about
                // real changes.
                if (_isOpened == value)
                    return;

                _isOpened = value;

                // The help tab passes this event on to JS, so every real open or close reaches the
                // page.
                EventArgs.Empty.Raise(this, ref TopicStateToogled);
            }
        }

        /// <summary>Gets the questions of the topic.</summary>
        public IReadOnlyList<MCJsLiveSupportQuestion> Items
        {
            get { return _items; }
        }

        #region JsInterface members

        /// <summary>Gets the text of the topic.</summary>
        [JsMethod("text")]
        private NSString Js_GetText()
        {
            return (NSString)_text;
        }

        /// <summary>Gets whether the topic is opened or not.</summary>
        [JsMethod("isOpened", ReturnType = typeof(bool))]
        private NSNumber Js_IsOpened()
        {
            return CNConsts.NumberFromBool(_isOpened);
        }

        /// <summary>Gets the questions of the topic.</summary>
        [JsMethod("items", ReturnType = typeof(MCJsLiveSupportQuestion[]))]
        private NSArray Js_GetItems()
        {
            // Each call gives a new NSArray that holds the same question objects.
            return NSArray.FromNSObjects(_items.ToArray());
        }

        #endregion
    }

    /// <summary>Represents a question.</summary>
    [JsClass("JsLiveSupportQuestion")]
    public class MCJsLiveSupportQuestion : CNJsObject
    {
        /// <summary>This member specifies the text of the menu item.</summary>
        private readonly string _text;

        /// <summary>This member specifies whether this menu item is active or not.</summary>
        private bool _isSelected;

        /// <summary>Initializes a new instance of the <see cref="MCJsLiveSupportQuestion" /> class.</summary>
        /// <param name="text">The text of the question.</param>
        public MCJsLiveSupportQuestion(string text)
        {
            _text = text;
        }

        /// <summary>Gets a text of the question.</summary>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>Gets whether this question is active or not.</summary>
        public bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                // Unlike a topic, a question raises no event here; the help tab reports selection
                // changes itself.
                if (_isSelected == value)
                    return;

                _isSelected = value;
            }
        }

        #region JsInterface members

        /// <summary>Gets the text of the question.</summary>
        [JsMethod("text")]
        private NSString Js_GetText()
        {
            return (NSString)_text;
        }

        /// <summary>Gets whether the question is active or not.</summary>
        [JsMethod("isSelected", ReturnType = typeof(bool))]
        private NSNumber Js_IsSelected()
        {
            // The bool is sent as an NSNumber, because JS methods here return NSObject values.
            return CNConsts.NumberFromBool(_isSelected);
        }

        #endregion
    }
}
