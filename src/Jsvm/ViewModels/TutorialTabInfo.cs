namespace MacCleaner2.Jsvm.ViewModels
{
	using System.Runtime.Serialization;
	using Util.Scripting.JavaScript;

	/// <summary>
	/// Tutorial tab info.
	/// </summary>
	[DataContract(Name = "TutorialTabInfo")]
	[JsDataClass]
	internal sealed class TutorialTabInfo
	{
		/// <summary>
		/// Every member starts as null until the caller fills it in.
		/// </summary>
		public TutorialTabInfo()
		{                        
		}

		/// <summary>
		/// Image.
		/// </summary>
		[DataMember(Name = "image")]
		public string Image
		{
			get;
			set;
		}

		/// <summary>
		/// Text.
		/// </summary>
		[DataMember(Name = "text")]
		public string Text
		{
			get;
			set;
		}

		/// <summary>
		/// Text link.
		/// </summary>
		[DataMember(Name = "textLink")]
		public string TextLink
		{
			get;
			set;
		}

		/// <summary>
		/// Error.
		/// </summary>
		[DataMember(Name = "error")]
		public string Error
		{
			get;
			set;
		}
	}
}
