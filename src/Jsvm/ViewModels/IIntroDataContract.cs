/*
 * Exposes an intro screen's header and its overview, benefits and tutorial tab content, each tab
 * with a title.
 */
namespace MacCleaner2.Jsvm.ViewModels
{
	internal interface IIntroDataContract
	{
		Depiction Header { get; }
		OverviewTabInfo Overview { get; }
		BenefitsTabInfo Benefits { get; }
		TutorialTabInfo Tutorial { get; }
		string OverviewTitle { get; }
		string BenefitsTitle { get; }
		string TutorialTitle { get; }
	}
}
