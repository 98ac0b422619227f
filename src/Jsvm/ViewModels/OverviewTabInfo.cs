namespace MacCleaner2.Jsvm.ViewModels
{
	using Jsvm;
	using System.Runtime.Serialization;
	using Util.Scripting.JavaScript;

	/// <summary>
	/// Overview tab information.
	/// </summary>
	[JsDataClass]
	[DataContract(Name = "OverviewTabInfo")]
	internal sealed class OverviewTabInfo
	{
		/// <summary>
		/// Initializes a new instance of the MacCleaner2.Jsvm.ViewModels.OverviewTabInfo class.
		/// </summary>
		public OverviewTabInfo()
		{            
		}

		/// <summary>
		/// Image.
		/// </summary>
		[DataMember(Name = "image")]
		public string Image
		{
			// All members are set by the caller after construction; any left null are serialized
			// as null.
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
		/// Sub title.
		/// </summary>
		[DataMember(Name = "subtitle")]
		public string Subtitle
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
			// Serialized under the script name "list".
			get;
			set;
		}
	}
}
