namespace MacCleaner2.Jsvm.ViewModels
{
	using System.Runtime.Serialization;
	using Util.Scripting.JavaScript;

	/// <summary>
	/// Extra feature info.
	/// </summary>
	[DataContract(Name = "ExtraFeatureInfo")]
	[JsDataClass]
	internal sealed class ExtraFeatureInfo
	{
		/// <summary>
		/// Initializes a new instance of the MacCleaner2.Jsvm.ViewModels.ExtraFeatureInfo class.
		/// </summary>
		public ExtraFeatureInfo()
		{
		}

		/// <summary>
		/// Decoration image.
		/// </summary>
		[DataMember(Name = "decorationImage")]
		public string DecorationImage
		{
			// No member is checked here; a null ContentList is passed to the script as null.
			get;
			set;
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
		/// Title.
		/// </summary>
		[DataMember(Name = "title")]
		public string Title
		{
			get;
			set;
		}

		/// <summary>
		/// Description.
		/// </summary>
		[DataMember(Name = "description")]
		public string Description
		{
			get;
			set;
		}

		/// <summary>
		/// Content list.
		/// </summary>
		[DataMember(Name = "list")]
		public MarkedList ContentList
		{
			get;
			set;
		}
	}
}
