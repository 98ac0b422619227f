/*
 * Builds the fixed tree of text and image paths for the anti-theft introduction page: a header,
 * three tabs and their titles, all read from AntiTheftIntroResources and IntroResources. The
 * constructor fills every property, and the private setters keep them unchanged afterwards, so
 * each instance is a read-only snapshot of the resource values at the time it is built. The
 * DataContract and DataMember names give the camel-case keys under which the JavaScript view sees
 * each part.
 */
using System.Runtime.Serialization;
using MacCleaner2.Resources;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsDataClass, DataContract(Name = "AntiTheftIntroInitialInfo")]
	sealed class AntiTheftIntroInitialInfo : IIntroDataContract
	{
		public AntiTheftIntroInitialInfo()
		{
			// Arguments go image path, then header text, then subheader text; the two benefit
			// items below follow the same order.
			Header = new Depiction(AntiTheftIntroResources.AntiTheftImage, AntiTheftIntroResources.AntiTheftHeader, AntiTheftIntroResources.AntiTheftSubheader);
			Overview = new OverviewTabInfo()
			{
				Image = AntiTheftIntroResources.AntiTheftIntroImage,
				ContentList = new MarkedList(new[] { AntiTheftIntroResources.Stolen, AntiTheftIntroResources.Snapshot, AntiTheftIntroResources.Police }, MarkedListType.Number)
			};
			Benefits = new BenefitsTabInfo()
			{
				Title = AntiTheftIntroResources.Report,
				Items = new[] { 
					new Depiction(AntiTheftIntroResources.LocationReportImage, AntiTheftIntroResources.Location, AntiTheftIntroResources.Position), 
					new Depiction(AntiTheftIntroResources.ThiefSnapshotImage, AntiTheftIntroResources.ThiefSnapshot, AntiTheftIntroResources.Photo)
				},
				Extra = new ExtraFeatureInfo()
				{
					Image = AntiTheftIntroResources.SupportImage,
					DecorationImage = IntroResources.ExtraRibbon,
					Title = AntiTheftIntroResources.Call,
					Description = AntiTheftIntroResources.Description
				}
			};
			Tutorial = new TutorialTabInfo()
			{
				Image = AntiTheftIntroResources.TutorialImage,
				Text = AntiTheftIntroResources.Text,
				TextLink = AntiTheftIntroResources.TextLink,
				Error = AntiTheftIntroResources.Error
			};

			OverviewTitle = IntroResources.Overview;
			BenefitsTitle = IntroResources.Benefits;
			TutorialTitle = IntroResources.Tutorial;
		}

		#region Api

		[DataMember(Name = "header")]
		public Depiction Header { get; private set; }

		[DataMember(Name = "overview")]
		public OverviewTabInfo Overview { get; private set; }

		[DataMember(Name = "benefits")]
		public BenefitsTabInfo Benefits { get; private set; }

		[DataMember(Name = "tutorial")]
		public TutorialTabInfo Tutorial { get; private set; }

		[DataMember(Name = "overviewTitle")]
		public string OverviewTitle { get; private set; }

		[DataMember(Name = "benefitsTitle")]
		public string BenefitsTitle { get; private set; }

		[DataMember(Name = "tutorialTitle")]
		public string TutorialTitle { get; private set; }
		#endregion
	}
}
