/*
 * Collects the strings and image paths for the scan start page from FindFixStartResources into one
 * object for the JavaScript view. The constructor copies each plain string, then builds three
 * tooltips that share the FindFixStartTooltip shape (a two-part title plus two paragraphs) and one
 * FindFixStartDudesTooltip with its own five strings. Every property has a private setter, so
 * values are fixed when the object is built, and later assignments to the resource fields do not
 * reach an existing instance. The nested classes carry their own DataContract names, so the view
 * receives them as nested objects under the listed keys.
 */
using System.Runtime.Serialization;
using MacCleaner2.Resources;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	/// <summary>
	/// Custom data class to represent and serialize intial info for JavaScript view.
	/// </summary>
	[JsDataClass, DataContract(Name = "FindFixStartInitialInfo")]
	internal sealed class FindFixStartInitialInfo
	{
		public FindFixStartInitialInfo()
		{
			Click = FindFixStartResources.Click;
			StartScan = FindFixStartResources.StartScan;
			ExpertsWillHelp = FindFixStartResources.ExpertsWillHelp;
			SecureYourMac = FindFixStartResources.SecureYourMac;
			RemoveJunkFiles = FindFixStartResources.RemoveJunkFiles;
			KeepAppsUpToDate = FindFixStartResources.KeepAppsUpToDate;
			AllScansAnalyzedBy = FindFixStartResources.AllScansAnalyzedBy;
			// Image values are relative paths rather than text, and the resource class marks them
			// as non-localizable.
			MacImage = FindFixStartResources.MacImage;
			SecureImage = FindFixStartResources.SecureImage;
			RemoveImage = FindFixStartResources.RemoveImage;
			UpToDateImage = FindFixStartResources.UpToDateImage;
			PeopleImage = FindFixStartResources.PeopleImage;
			// Each tooltip title is split across two resource strings, for example "Secure" and
			// "your Mac" as TitlePath1 and TitlePath2. The arguments are positional, so swapping
			// two of them would swap what the view shows without any error.
			SecureTooltip = new FindFixStartTooltip(FindFixStartResources.Secure, FindFixStartResources.YourMac,
				FindFixStartResources.WillProtectOnlineOffline, FindFixStartResources.WillProtect);
			RemoveTooltip = new FindFixStartTooltip(FindFixStartResources.Remove, FindFixStartResources.JunkFiles,
				FindFixStartResources.JunkFilesAreUnneeded, FindFixStartResources.ProductEasilyRemoves);
			KeepAppsTooltip = new FindFixStartTooltip(FindFixStartResources.KeepApps, FindFixStartResources.UpToDate,
				FindFixStartResources.SoftwareDevelopersRelease, FindFixStartResources.WeRecommend);
			// Unlike the other tooltips, this one takes no arguments and reads its five strings
			// from the resources itself.
			DudesTooltip = new FindFixStartDudesTooltip();
		}

		#region Api

		[DataMember(Name = "click")]
		public string Click { get; private set; }

		[DataMember(Name = "startScan")]
		public string StartScan { get; private set; }

		[DataMember(Name = "expertsWillHelp")]
		public string ExpertsWillHelp { get; private set; }

		[DataMember(Name = "secureYourMac")]
		public string SecureYourMac { get; private set; }

		[DataMember(Name = "removeJunkFiles")]
		public string RemoveJunkFiles { get; private set; }

		[DataMember(Name = "keepAppsUpToDate")]
		public string KeepAppsUpToDate { get; private set; }

		[DataMember(Name = "allScansAnalyzedBy")]
		public string AllScansAnalyzedBy { get; private set; }

		[DataMember(Name = "macImage")]
		public string MacImage { get; private set; }

		[DataMember(Name = "secureImage")]
		public string SecureImage { get; private set; }

		[DataMember(Name = "removeImage")]
		public string RemoveImage { get; private set; }

		[DataMember(Name = "upToDateImage")]
		public string UpToDateImage { get; private set; }

		[DataMember(Name = "peopleImage")]
		public string PeopleImage { get; private set; }

		/// <summary>
		/// Three properties share one tooltip type; only dudesTooltip uses a different shape.
		/// </summary>
		[DataMember(Name = "secureTooltip")]
		public FindFixStartTooltip SecureTooltip { get; private set; }

		[DataMember(Name = "removeTooltip")]
		public FindFixStartTooltip RemoveTooltip { get; private set; }

		[DataMember(Name = "keepAppsTooltip")]
		public FindFixStartTooltip KeepAppsTooltip { get; private set; }

		[DataMember(Name = "dudesTooltip")]
		public FindFixStartDudesTooltip DudesTooltip { get; private set; }

		#endregion

		#region Internal classes

		/// <summary>
		/// Holds one tooltip: a title in two parts and two body paragraphs, each stored exactly as
		/// passed, with no checks on the arguments.
		/// </summary>
		[JsDataClass, DataContract(Name = "FindFixStartTooltip")]
		internal sealed class FindFixStartTooltip
		{
			public FindFixStartTooltip(string titlePath1, string titlePath2, string firstParagraph, string secondParagraph)
			{
				TitlePath1 = titlePath1;
				TitlePath2 = titlePath2;
				FirstParagraph = firstParagraph;
				SecondParagraph = secondParagraph;
			}

			[DataMember(Name = "titlePath1")]
			public string TitlePath1 { get; private set; }

			[DataMember(Name = "titlePath2")]
			public string TitlePath2 { get; private set; }

			[DataMember(Name = "firstParagraph")]
			public string FirstParagraph { get; private set; }

			[DataMember(Name = "secondParagraph")]
			public string SecondParagraph { get; private set; }
		}

		/// <summary>
		/// Holds the certification tooltip text; its constructor fills all five properties directly
		/// from FindFixStartResources.
		/// </summary>
		[JsDataClass, DataContract(Name = "FindFixStartDudesTooltip")]
		internal sealed class FindFixStartDudesTooltip
		{
			public FindFixStartDudesTooltip()
			{
				AppleCertified = FindFixStartResources.AppleCertified;
				SupportProfessional = FindFixStartResources.SupportProfessional;
				CustomerSupport = FindFixStartResources.CustomerSupport;
				AppleCertifiedProfessionals = FindFixStartResources.AppleCertifiedProfessionals;
				AppleCertifications = FindFixStartResources.AppleCertifications;
			}

			[DataMember(Name = "appleCertified")]
			public string AppleCertified { get; private set; }

			[DataMember(Name = "supportProfessional")]
			public string SupportProfessional { get; private set; }

			[DataMember(Name = "customerSupport")]
			public string CustomerSupport { get; private set; }

			[DataMember(Name = "appleCertifiedProfessionals")]
			public string AppleCertifiedProfessionals { get; private set; }

			[DataMember(Name = "appleCertifications")]
			public string AppleCertifications { get; private set; }
		}

		#endregion
	}
}
