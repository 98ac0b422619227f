using Util.Resources;

namespace MacCleaner2.Resources
{
	/// <summary>
	/// Представляет ресурсы для элементов форм.
	/// </summary>
	[ResourceGroup("FormResources")]
	internal static class FormResources
	{
		/// <summary>
		/// Подсказка для поля ввода имени.
		/// </summary>
		[Resource("namePlaceholder")]
		public static string NamePlaceholder = "Name";

		/// <summary>
		/// Подсказка для поля ввода Email.
		/// </summary>
		[Resource("emailPlaceholder")]
		public static string EmailPlaceholder = "Email";

		/// <summary>
		/// Подсказка для поля ввода Телефона.
		/// </summary>
		[Resource("phonePlaceholder")]
		public static string PhonePlaceholder = "Phone";

		/// <summary>
		/// Подсказка для поля ввода комментариев.
		/// </summary>
		[Resource("commentsPlaceholder")]
		public static string CommentsPlaceholder = "Leave your comments";

		/// <summary>
		/// Подсказка для поля ввода сообщений.
		/// </summary>
		[Resource("messagePlaceholder")]
		public static string MessagePlaceholder = "Enter your message here";

		/// <summary>
		/// Кнопка для отмены действия пользователя.
		/// </summary>
		[Resource("cancelButton")]
		public static string CanselButton = "Cancel";

		/// <summary>
		/// Кнопка для для отправки комментария.
		/// </summary>
		[Resource("submitButton")]
		public static string SubmitButton = "Submit";

		/// <summary>
		/// Кнопка для отправки сообщения.
		/// </summary>
		[Resource("sendButton")]
		public static string SendButton = "Send";

		/// <summary>
		/// Сообщение в случае незаполнения обязательного поля.
		/// </summary>
		[Resource("fieldRequired")]
		public static string FieldRequired = "This field is required.";

		/// <summary>
		/// Сообщение в случае некорректного ввода в поле email.
		/// </summary>
		[Resource("incorrectEmail")]
		public static string IncorrectEmail = "Invalid email address.";
	}
}
