namespace MacCleaner2.Jsvm.ViewModels
{
	using System.Runtime.Serialization;
	using Util.Scripting.JavaScript;

	[DataContract(Name = "BenefitsTabInfo")]
	[JsDataClass]
	internal sealed class BenefitsTabInfo
	{
		/// <summary>
		/// Initializes a new instance of the MacCleaner2.Jsvm.ViewModels.BenefitsTabInfo class.
		/// </summary>
		public BenefitsTabInfo()
		{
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
		/// Array of items.
		/// </summary>
		[DataMember(Name = "items")]
		public Depiction[] Items
		{
			// Items may be null or empty; nothing here checks them.
			get;
			set;
		}

		/// <summary>
		/// Extra feature information.
		/// </summary>
		[DataMember(Name = "extra")]
		public ExtraFeatureInfo Extra
		{
			get;
			set;
		}
	}
}
