using System.Runtime.Serialization;
using MacCleaner2.Resources;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
	/// <summary>
	/// Представляет начальную информацию для отображения на вкладке Contact боковой панели LiveSupport.
	/// </summary>
	[JsDataClass]
	[DataContract(Name="ContactTabInitialInfo")]
	internal sealed class ContactTabInitialInfo
	{
		/// <summary>
		/// Each text is copied from the static resource fields when the object is built. Changing a
		/// resource afterwards does not affect instances that already exist, so build a new
		/// instance to pick up the change.
		/// </summary>
		public ContactTabInitialInfo()
		{
			// This title comes from FindFixChatInitialInfoResources, so it is shared with that
			// screen and not kept in LiveSupportContactResources.
			ViewHistory = FindFixChatInitialInfoResources.ViewHistoryTitle;
			ImageExpert = LiveSupportContactResources.ImageExpert;
			YourMacIsOffline = LiveSupportContactResources.YourMacIsOffline;
			// Every nested block is created here, so none of the serialized sections is ever null
			// when the page reads this object.
			LiveChat = new LiveChatInfo();
			Feedback = new FeedbackInfo();
			Message = new MessageInfo();
			Contact = new ContactInfo();
			UserCredentials = new UserCredentialsInfo();
		}

		/// <summary>
		/// Заголовок.
		/// </summary>
		[DataMember(Name = "viewHistory")]
		public string ViewHistory { get; private set; }

		/// <summary>
		/// Изображение для отображения возле заголовка "ViewHistory".
		/// </summary>
		[DataMember(Name = "imageExpert")]
		public string ImageExpert { get; private set; }

		/// <summary>
		/// Сообщение.
		/// </summary>
		[DataMember(Name = "yourMacIsOffline")]
		public string YourMacIsOffline { get; private set; }

		/// <summary>
		/// Информация для отображения под полем "Your Mac is offline...".
		/// </summary>
		[DataMember(Name = "liveChat")]
		public LiveChatInfo LiveChat { get; private set; }

		/// <summary>
		/// Информация для отображения под полем "LiveChat" после завершеня чата,
		/// ресурсы и информация для инициализации комментарийных полей.
		/// </summary>
		[DataMember(Name = "feedback")]
		public FeedbackInfo Feedback { get; private set; }

		/// <summary>
		/// Информация для отображения после нажатия кнопки отправки сообщения команде поддержки.
		/// </summary>
		[DataMember(Name = "message")]
		public MessageInfo Message { get; private set; }

		/// <summary>
		/// Информация для отображения после нажатия кнопки запроса информации о пользователя необходимой для звонка.
		/// </summary>
		[DataMember(Name = "userCredentials")]
		public UserCredentialsInfo UserCredentials { get; private set; }

		/// <summary>
		/// Контактная информация.
		/// </summary>
		[DataMember(Name = "contact")]
		public ContactInfo Contact { get; private set; }

		#region Вложенные классы

		/// <summary>
		/// Информация для отображения под полем "Your Mac is offline...".
		/// </summary>
		[JsDataClass]
		[DataContract(Name = "LiveChatInfo")]
		internal sealed class LiveChatInfo
		{
			public LiveChatInfo()
			{
				// The DataMember names in these classes are the keys the page script reads.
				// Renaming a key here without changing the script leaves that field undefined on
				// the page.
				Heading = LiveSupportContactResources.LiveChatInfoHeading;
				// The hint resource contains the "{ProductName}" token. Nothing in this class
				// substitutes it, so the text is passed on exactly as stored.
				ButtonHint = LiveSupportContactResources.StartLiveChatButtonHint;
				ButtonText = LiveSupportContactResources.StartLiveChatButton;
				BubbleImage = LiveSupportContactResources.BubbleImage;
				GreetingMessageHeader = LiveSupportContactResources.GreetingMessageHeader;
				GreetingMessageBody = LiveSupportContactResources.GreetingMessageBody;
				// The message area title is taken from FindFixChatInitialInfoResources, like
				// ViewHistory.
				MsgAreaTitle = FindFixChatInitialInfoResources.MsgAreaTitle;
				MessagePlaceholder = FormResources.MessagePlaceholder;
			}

			/// <summary>
			/// Заголовок.
			/// </summary>
			[DataMember(Name = "heading")]
			public string Heading { get; private set; }

			/// <summary>
			/// Подсказка на кнопке LiveChat.
			/// </summary>
			[DataMember(Name = "buttonHint")]
			public string ButtonHint { get; private set; }

			/// <summary>
			/// Текст на кнопке LiveChat.
			/// </summary>
			[DataMember(Name = "buttonText")]
			public string ButtonText { get; private set; }

			/// <summary>
			/// Иконка для изображения на кнопке LiveChat.
			/// </summary>
			[DataMember(Name = "bubbleImage")]
			public string BubbleImage { get; private set; }

			/// <summary>
			/// Заголовок для MsgAreaTitle.
			/// </summary>
			[DataMember(Name = "msgAreaTitle")]
			public string MsgAreaTitle { get; private set; }

			/// <summary>
			/// Заголовок приветствия для MsgAreaBody.
			/// </summary>
			[DataMember(Name = "greetingMessageHeader")]
			public string GreetingMessageHeader { get; private set; }

			/// <summary>
			/// Тело приветствия для MsgAreaBody.
			/// </summary>
			[DataMember(Name = "greetingMessageBody")]
			public string GreetingMessageBody { get; private set; }

			/// <summary>
			/// Подсказка для поля ввода сообщения.
			/// </summary>
			[DataMember(Name = "messagePlaceholder")]
			public string MessagePlaceholder { get; private set; }
		}

		/// <summary>
		/// Информация для отображения под полем "LiveChat" после завершеня чата,
		/// ресурсы и информация для инициализации комментарийных полей.
		/// </summary>
		[JsDataClass]
		[DataContract(Name = "FeedbackInfo")]
		public sealed class FeedbackInfo
		{
			public FeedbackInfo()
			{
				// The same StartLiveChatButton resource as LiveChatInfo.ButtonText, so both
				// buttons always show the same caption.
				StartLiveChatButton = LiveSupportContactResources.StartLiveChatButton;
				Heading = LiveSupportContactResources.FeedbackInfoHeading;
				Courtesy = LiveSupportContactResources.Courtesy;
				Timeliness = LiveSupportContactResources.Timeliness;
				Competence = LiveSupportContactResources.Competence;
				Quality = LiveSupportContactResources.Quality;
				// The form texts come from FormResources and are shared with MessageInfo and
				// UserCredentialsInfo. Editing one of them changes every form that uses it.
				CommentsPlaceholder = FormResources.CommentsPlaceholder;
				// The serialized key is spelled "canselButtonText" here but "cancelButtonText" in
				// MessageInfo and UserCredentialsInfo. The script reads whichever spelling each
				// block uses, so neither may be changed on its own.
				CanselButtonText = FormResources.CanselButton;
				SubmitButtonText = FormResources.SubmitButton;
			}

			/// <summary>
			/// Текст для кнопки после завершения чата с оператором поддержки.
			/// </summary>
			[DataMember(Name = "startLiveChatButton")]
			public string StartLiveChatButton { get; private set; }

			/// <summary>
			/// Заголовок для поля с комментариями.
			/// </summary>
			[DataMember(Name = "heading")]
			public string Heading { get; private set; }

			/// <summary>
			/// Заголовок для комментария к поставленной оценки за "Courtesy of agent:".
			/// </summary>
			[DataMember(Name = "courtesy")]
			public string Courtesy { get; private set; }

			/// <summary>
			/// Заголовок для комментария к поставленной оценки за "Timeliness of answers:".
			/// </summary>
			[DataMember(Name = "timeliness")]
			public string Timeliness { get; private set; }

			/// <summary>
			/// Заголовок для комментария к поставленной оценки за "Technical competence:".
			/// </summary>
			[DataMember(Name = "competence")]
			public string Competence { get; private set; }

			/// <summary>
			/// Заголовок для комментария к поставленной оценки за "Overall support quality:".
			/// </summary>
			[DataMember(Name = "quality")]
			public string Quality { get; private set; }

			/// <summary>
			/// Подсказка для поля ввода комментариев.
			/// </summary>
			[DataMember(Name = "commentsPlaceholder")]
			public string CommentsPlaceholder { get; private set; }

			/// <summary>
			/// Текст для кнопки отмены.
			/// </summary>
			[DataMember(Name = "canselButtonText")]
			public string CanselButtonText { get; private set; }

			/// <summary>
			/// Текст для кнопки отправки комментария.
			/// </summary>
			[DataMember(Name = "submitButtonText")]
			public string SubmitButtonText { get; private set; }
		}

		/// <summary>
		/// Информация для отображения после нажатия кнопки отправки сообщения команде поддержки.
		/// </summary>
		[JsDataClass]
		[DataContract(Name = "MessageInfo")]
		public sealed class MessageInfo
		{
			/// <summary>
			/// Holds both outcome texts, MessageSent and FailedSendMessage, so the page can show
			/// either result without asking again.
			/// </summary>
			public MessageInfo()
			{
				ButtonHint = LiveSupportContactResources.SendMessageButtonHint;
				SendMessageButton = LiveSupportContactResources.SendMessageButton;
				// Image values are relative paths such as "images/icon-white-mail.png", resolved
				// by the page against its own location, not file system paths.
				MailImage = LiveSupportContactResources.MailImage;
				FormNamePlaceholder = FormResources.NamePlaceholder;
				FormEmailPlaceholder = FormResources.EmailPlaceholder;
				CommentsPlaceholder = FormResources.CommentsPlaceholder;
				CancelButtonText = FormResources.CanselButton;
				SendButtonText = FormResources.SendButton;
				MessageSent = LiveSupportContactResources.MessageSent;
				FailedSendMessage = LiveSupportContactResources.FailedSendMessage;
			}

			/// <summary>
			/// Текст в описании ниже кнопки "SendMessageButton".
			/// </summary>
			[DataMember(Name = "buttonHint")]
			public string ButtonHint { get; private set; }

			/// <summary>
			/// Текст кнопки отправки сообщений.
			/// </summary>
			[DataMember(Name = "sendMessageButton")]
			public string SendMessageButton { get; private set; }

			/// <summary>
			/// Изображение над кнопкой отправки сообщений.
			/// </summary>
			[DataMember(Name = "mailImage")]
			public string MailImage { get; private set; }

			/// <summary>
			/// Подсказка для поля ввода имени.
			/// </summary>
			[DataMember(Name = "formNamePlaceholder")]
			public string FormNamePlaceholder { get; private set; }

			/// <summary>
			/// Подсказка для поля ввода email.
			/// </summary>
			[DataMember(Name = "formEmailPlaceholder")]
			public string FormEmailPlaceholder { get; private set; }

			/// <summary>
			/// Подсказка для поля ввода комментариев.
			/// </summary>
			[DataMember(Name = "commentsPlaceholder")]
			public string CommentsPlaceholder { get; private set; }

			/// <summary>
			/// Текст для отображения в кнопке отмены.
			/// </summary>
			[DataMember(Name = "cancelButtonText")]
			public string CancelButtonText { get; private set; }

			/// <summary>
			/// Текст для отображения в кнопке отправки сообщения.
			/// </summary>
			[DataMember(Name = "sendButtonText")]
			public string SendButtonText { get; private set; }

			/// <summary>
			/// Текст для отрисовки на странице при успешной отправке сообщения.
			/// </summary>
			[DataMember(Name = "messageSent")]
			public string MessageSent { get; private set; }

			/// <summary>
			/// Текст для отрисовки на странице при неудачной отправке сообщения.
			/// </summary>
			[DataMember(Name = "failedSendMessage")]
			public string FailedSendMessage { get; private set; }
		}

		/// <summary>
		///  Информация для отображения после нажатия кнопки запроса информации о пользователя необходимой для звонка.
		/// </summary>
		[JsDataClass]
		[DataContract(Name = "UserCredentialsInfo")]
		public sealed class UserCredentialsInfo
		{
			/// <summary>
			/// Carries only placeholders and button captions. No user data is stored in this
			/// object.
			/// </summary>
			public UserCredentialsInfo()
			{
				FormNamePlaceholder = FormResources.NamePlaceholder;
				FormPhonePlaceholder = FormResources.PhonePlaceholder;
				FormEmailPlaceholder = FormResources.EmailPlaceholder;
				CancelButtonText = FormResources.CanselButton;
				SendButtonText = FormResources.SendButton;
			}

			/// <summary>
			/// Подсказка для поля ввода имени.
			/// </summary>
			[DataMember(Name = "formNamePlaceholder")]
			public string FormNamePlaceholder { get; private set; }

			/// <summary>
			/// Подсказка для поля ввода ним телефон.
			/// </summary>
			[DataMember(Name = "formPhonePlaceholder")]
			public string FormPhonePlaceholder { get; private set; }

			/// <summary>
			/// Подсказка для поля ввода email.
			/// </summary>
			[DataMember(Name = "formEmailPlaceholder")]
			public string FormEmailPlaceholder { get; private set; }

			/// <summary>
			/// Текст для отображения в кнопке отмены.
			/// </summary>
			[DataMember(Name = "cancelButtonText")]
			public string CancelButtonText { get; private set; }

			/// <summary>
			/// Текст для отображения в кнопке отправки сообщения.
			/// </summary>
			[DataMember(Name = "sendButtonText")]
			public string SendButtonText { get; private set; }
		}

		/// <summary>
		/// Контактная информация.
		/// </summary>
		[JsDataClass]
		[DataContract(Name = "ContactInfo")]
		public sealed class ContactInfo
		{
			/// <summary>
			/// The US, UK and AU entries each form a triple of title, number and image. Adding a
			/// region means adding all three values and their keys together.
			/// </summary>
			public ContactInfo()
			{
				TitleUS = LiveSupportContactResources.TitleUS;
				// Phone values are plain display strings such as "1 (800) 555-0100". They are
				// never parsed or validated in this class.
				PhoneUS = LiveSupportContactResources.PhoneUS;
				ImageUS = LiveSupportContactResources.ImageUS;
				TitleUK = LiveSupportContactResources.TitleUK;
				PhoneUK = LiveSupportContactResources.PhoneUK;
				ImageUK = LiveSupportContactResources.ImageUK;
				TitleAU = LiveSupportContactResources.TitleAU;
				PhoneAU = LiveSupportContactResources.PhoneAU;
				ImageAU = LiveSupportContactResources.ImageAU;
				TitleSkype = LiveSupportContactResources.TitleSkype;
				// The Skype contact is read from a resource named PhoneSkype and serialized under
				// the "phoneSkype" key.
				PhoneSkype = LiveSupportContactResources.PhoneSkype;
				ImageSkype = LiveSupportContactResources.ImageSkype;
				// ImagePhoneSkype and ImagePhoneCall are the mouse-over images, separate from
				// ImageSkype, so each button needs both images present.
				ImagePhoneSkype = LiveSupportContactResources.ImagePhoneSkype;
				ImagePhoneCall = LiveSupportContactResources.ImagePhoneCall;
				Hint = LiveSupportContactResources.Hint;
			}

			/// <summary>
			/// Заголовок для номера телефона в США.
			/// </summary>
			[DataMember(Name = "titleUS")]
			public string TitleUS { get; private set; }

			/// <summary>
			/// Номер телефона в США.
			/// </summary>
			[DataMember(Name = "phoneUS")]
			public string PhoneUS { get; private set; }

			/// <summary>
			/// Изображение для телефона в США.
			/// </summary>
			[DataMember(Name = "imageUS")]
			public string ImageUS { get; private set; }

			/// <summary>
			/// Заголовок для номера телефона в Великобритании.
			/// </summary>
			[DataMember(Name = "titleUK")]
			public string TitleUK { get; private set; }

			/// <summary>
			/// Номер телефона в Великобритании.
			/// </summary>
			[DataMember(Name = "phoneUK")]
			public string PhoneUK { get; private set; }

			/// <summary>
			/// Изображение для телефона в Великобритании.
			/// </summary>
			[DataMember(Name = "imageUK")]
			public string ImageUK { get; private set; }

			/// <summary>
			/// Заголовок для номера телефона в Австралии.
			/// </summary>
			[DataMember(Name = "titleAU")]
			public string TitleAU { get; private set; }

			/// <summary>
			/// Номер телефона в Австралии.
			/// </summary>
			[DataMember(Name = "phoneAU")]
			public string PhoneAU { get; private set; }

			/// <summary>
			/// Изображение для телефона в Австралии.
			/// </summary>
			[DataMember(Name = "imageAU")]
			public string ImageAU { get; private set; }

			/// <summary>
			/// Заголовок для логина в Skype.
			/// </summary>
			[DataMember(Name = "titleSkype")]
			public string TitleSkype { get; private set; }

			/// <summary>
			/// Логин в Skype.
			/// </summary>
			[DataMember(Name = "phoneSkype")]
			public string PhoneSkype { get; private set; }

			/// <summary>
			/// Изображение для кнопки "Skype".
			/// </summary>
			[DataMember(Name = "imageSkype")]
			public string ImageSkype { get; private set; }

			/// <summary>
			/// Изображение для кнопки "Skype" при наведении указателя мыши.
			/// </summary>
			[DataMember(Name = "imagePhoneSkype")]
			public string ImagePhoneSkype { get; private set; }

			/// <summary>
			/// Изображение для кнопки "Phone Number" при наведении указателя мыши.
			/// </summary>
			[DataMember(Name = "imagePhoneCall")]
			public string ImagePhoneCall { get; private set; }

			/// <summary>
			/// Текст подсказки в сводном окне "Contact".
			/// </summary>
			[DataMember(Name = "hint")]
			public string Hint { get; private set; }
		}

		#endregion // Вложенные классы
	}
}
