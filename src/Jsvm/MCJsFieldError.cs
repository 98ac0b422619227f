using MonoMac.Foundation;
using Util;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
	#pragma warning disable 169
	#pragma warning disable 67

	/// <summary>
	/// Представляет фейковую реализацию объекта JsFieldError
	/// </summary>
	[JsClass("JsFieldError")]
	internal sealed class MCJsFieldError : CNJsObject
	{
		#region Fields

		readonly NSString _fieldName;
		readonly NSString _errorType;
		readonly NSString _message;

		#endregion // Fields

		#region Init/Dnit

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="fieldName">Имя поля непосредственно связанное с данной ошибкой</param>
		/// <param name="errorType">Тип ошибки</param>
		/// <param name="message">Текст/Описание ошибки</param>
		public MCJsFieldError(FieldId fieldName, ErrorType errorType, string message)
		{
			// Null and None values are rejected here, so the three script-visible properties
			// always carry a real field, error kind and text.
			Check.Argument(fieldName, "fieldName", field => field != FieldId.None);
			Check.Argument(errorType, "errorType", error => error != ErrorType.None);
			Check.ArgumentNotEmpty(message, "message");

			// Both enum values are converted to their script spelling once, here, so the getters
			// return the same NSString on every read.
			_fieldName = (NSString)EnumHelper.GetJsRepresentationOf(fieldName);
			_errorType = (NSString)EnumHelper.GetJsRepresentationOf(errorType);
			_message = (NSString)message;
		}

		#endregion

		#pragma warning restore 67

		#region javascript API

		/// <summary>
		/// Имя поля непосредственно связанное с данной ошибкой
		/// </summary>
		[Connect("fieldName")]
		[JsProperty("fieldName")]
		private NSString Js_FieldName
		{
			get { return _fieldName; }
		}

		/// <summary>
		/// Тип ошибки
		/// </summary>
		[Connect("errorType")]
		[JsProperty("errorType")]
		private NSString Js_ErrorType
		{
			get { return _errorType; }
		}

		/// <summary>
		/// Описание ошибки
		/// </summary>
		[Connect("message")]
		[JsProperty("message")]
		private NSString Js_Message
		{
			get { return _message; }
		}

		#endregion // javascript API

		#pragma warning restore 169
	}
}
