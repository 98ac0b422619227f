using Util.Resources;

namespace MacCleaner2.Resources
{
	/// <summary>
	/// Представляет ресурсы для LiveSupportContact.
	/// </summary>
	[ResourceGroup("LiveSupportContactResources")]
	internal static class LiveSupportContactResources
	{
		/// <summary>
		/// Заголовок сводного окна вкладки "Contact".
		/// </summary>
		[Resource("title")]
		public static string Title = "Contact";

		/// <summary>
		/// Путь к изображению.
		/// </summary>
		[Resource("imagePath", IsLocalizable = false)]
		public static string ImagePath = "images/011.png";

		/// <summary>
		/// Изображение для отображения возле заголовка "ViewHistory".
		/// </summary>
		[Resource("imageExpert", IsLocalizable = false)]
		public static string ImageExpert = "images/expert-photo.png";

		/// <summary>
		/// Текст, который отображается на вкладке "Contact" в сводном окне поверх всех остальных полей.
		/// </summary>
		[Resource("yourMacIsOffline")]
		public static string YourMacIsOffline = "YOUR MAC IS OFFLINE";

		/// <summary>
		/// Текст, который отображается под кнопкой отправки сообщения.
		/// </summary>
		[Resource("sendMessageButtonHint")]
		public static string SendMessageButtonHint = "Get answer in 24 hours";

		/// <summary>
		/// Текст на кнопке отправки сообщений.
		/// </summary>
		[Resource("sendMessageButton")]
		public static string SendMessageButton = "Send Message";

		/// <summary>
		/// Изображение на кнопке отправки сообщений.
		/// </summary>
		[Resource("mailImage", IsLocalizable = false)]
		public static string MailImage = "images/icon-white-mail.png";

		/// <summary>
		/// Текст на кнопке начала чата.
		/// </summary>
		[Resource("startLiveChatButton")]
		public static string StartLiveChatButton = "Start Live Chat";

		/// <summary>
		/// Текст под кнопкой начала чата.
		/// </summary>
		[Resource("startLiveChatButtonHint")]
		public static string StartLiveChatButtonHint = "24/7 {ProductName} Expert";

		/// <summary>
		/// Изображение на кнопке LiveChat.
		/// </summary>
		[Resource("bubbleImage", IsLocalizable = false)]
		public static string BubbleImage = "images/icon-white-msg.png";

		/// <summary>
		/// Сообщение при успешной отправке сообщения в чат поддержке.
		/// </summary>
		[Resource("messageSent")]
		public static string MessageSent = "Your message has been sent.";

		/// <summary>
		/// Сообщение при неудачной отправке сообщения в чат поддержке.
		/// </summary>
		[Resource("failedSendMessage")]
		public static string FailedSendMessage = "Failed to send message.";

		/// <summary>
		/// Заголовок под кнопкой StartLiveChat.
		/// </summary>
		[Resource("liveChatInfoHeading")]
		public static string LiveChatInfoHeading = "Live Chat";

		/// <summary>
		/// Заголовок приветствия.
		/// </summary>
		[Resource("greetingMessageHeader")]
		public static string GreetingMessageHeader = "Thank you for waiting.";

		/// <summary>
		/// Тело приветствия.
		/// </summary>
		[Resource("greetingMessageBody")]
		public static string GreetingMessageBody = "An expert has joined the chat.";

		/// <summary>
		/// Заголовок формы отзыва.
		/// </summary>
		[Resource("feedbackInfoHeading")]
		public static string FeedbackInfoHeading = "Please rate your customer support experience. It will take you only a minute.";

		/// <summary>
		/// Текст для графы (вежливость агента).
		/// </summary>
		[Resource("courtesy")]
		public static string Courtesy = "Courtesy of agent:";

		/// <summary>
		/// Текст для графы (пунктуальность).
		/// </summary>
		[Resource("timeliness")]
		public static string Timeliness = "Timeliness of answers:";

		/// <summary>
		/// Текст для графы (техническая компетенция).
		/// </summary>
		[Resource("competence")]
		public static string Competence = "Technical competence:";

		/// <summary>
		/// Текст для графы (качество поддержки).
		/// </summary>
		[Resource("quality")]
		public static string Quality = "Overall support quality:";

		/// <summary>
		/// Заголовок под кнопкой телефона в США.
		/// </summary>
		[Resource("titleUS")]
		public static string TitleUS = "USA";

		/// <summary>
		/// Номер телефона для США.
		/// </summary>
		[Resource("phoneUS")]
		public static string PhoneUS = "1 (800) 555-0100";

		/// <summary>
		/// Изображение для телефона в США.
		/// </summary>
		[Resource("imageUS", IsLocalizable = false)]
		public static string ImageUS = "images/icon-us-flag.png";

		/// <summary>
		/// Заголовок под кнопкой телефона в Великобритании.
		/// </summary>
		[Resource("titleUK")]
		public static string TitleUK = "UK";

		/// <summary>
		/// Номер телефона для Великобритании.
		/// </summary>
		[Resource("phoneUK")]
		public static string PhoneUK = "1 (800) 555-0101";

		/// <summary>
		/// Изображение для телефона в Великобритании.
		/// </summary>
		[Resource("imageUK", IsLocalizable = false)]
		public static string ImageUK = "images/icon-uk-flag.png";

		/// <summary>
		/// Заголовок под кнопкой телефона в Австралии.
		/// </summary>
		[Resource("titleAU")]
		public static string TitleAU = "Australia";

		/// <summary>
		/// Номер телефона для Австралии.
		/// </summary>
		[Resource("phoneAU")]
		public static string PhoneAU = "1 (800) 555-0102";

		/// <summary>
		/// Изображение для телефона в Австралии.
		/// </summary>
		[Resource("imageAU", IsLocalizable = false)]
		public static string ImageAU = "images/icon-au-flag.png";

		/// <summary>
		/// Заголовок кнопки "Skype".
		/// </summary>
		[Resource("titleSkype")]
		public static string TitleSkype = "Skype";

		/// <summary>
		/// Логин в Skype.
		/// </summary>
		[Resource("phoneSkype")]
		public static string PhoneSkype = "1 (800) 555-0103";

		/// <summary>
		/// Изображение для кнопки "Skype".
		/// </summary>
		[Resource("imageSkype", IsLocalizable = false)]
		public static string ImageSkype = "images/icon-skype.png";

		/// <summary>
		/// Изображение для кнопки "Skype" при наведении указателя мыши.
		/// </summary>
		[Resource("imagePhoneSkype", IsLocalizable = false)]
		public static string ImagePhoneSkype = "images/icon-skype-2.png";

		/// <summary>
		/// Изображение для кнопки "Phone Number" при наведении указателя мыши.
		/// </summary>
		[Resource("imagePhoneCall", IsLocalizable = false)]
		public static string ImagePhoneCall = "images/icon-call.png";

		/// <summary>
		/// Текст для сводного окна (круглосуточно без выходных!!!).
		/// </summary>
		[Resource("hint")]
		public static string Hint = "Call us 24/7 with any questions. Toll free.";
	}
}
