/*
 * Data-contract classes that carry Quick Help content to the JavaScript page. QuickHelpInitialInfo
 * copies its fixed texts and image path from QuickHelpResources when it is constructed.
 * QuickHelpUpdateInfo pairs a question with an item array typed as object, and registers Leaf and
 * HtmlList as known types so the serializer accepts either kind in that array. HtmlList groups
 * Leaf entries under a list-type string. Every property has a private setter, so each instance
 * keeps the values it was constructed with.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Util;
using Util.Scripting.JavaScript;
using MacCleaner2.Jsvm.ViewModels;
using MacCleaner2.Resources;

namespace MacCleaner2.Jsvm
{
	/// <summary>
	/// Initial Information which will be passed to Quick Help page
	/// </summary>
	[JsDataClass]
	[DataContract(Name = "QuickHelpInitialInfo")]
	internal sealed class QuickHelpInitialInfo
	{
		/// <summary>
		/// Each resource string is read once, here, so assigning a QuickHelpResources field later
		/// leaves existing instances unchanged.
		/// </summary>
		public QuickHelpInitialInfo()
		{
			TitleImage = QuickHelpResources.QuickHelpTitleImage;
			Title = QuickHelpResources.QuickHelpTitle;
			Subtitle = QuickHelpResources.QuickHelpSubtitle;
			SolutionText = QuickHelpResources.QuickHelpSolutionText;
			DoesNotHelpText = QuickHelpResources.QuickHelpDoesNotHelpText;
			GotItText = QuickHelpResources.QuickHelpGotItText;
		}

		[DataMember(Name = "titleImage")]
		public string TitleImage { get; private set; }

		[DataMember(Name = "title")]
		public string Title { get; private set; }
		
		[DataMember(Name = "subtitle")]
		public string Subtitle { get; private set; }

		[DataMember(Name = "solutionText")]
		public string SolutionText { get; private set; }

		[DataMember(Name = "doesNotHelpText")]
		public string DoesNotHelpText { get; private set; }

		[DataMember(Name = "gotItText")]
		public string GotItText { get; private set; }
	}

	/// <summary>
	/// Update Information which will be passed to Quick Help page
	/// </summary>
	[JsDataClass]
	[DataContract(Name = "QuickHelpUpdateInfo")]
	[KnownType(typeof(Leaf))]
	[KnownType(typeof(HtmlList))]
	internal sealed class QuickHelpUpdateInfo
	{
		/// <summary>
		/// Both arguments must be non-null, but the items are not type-checked here; an empty
		/// sequence gives an empty Items array.
		/// </summary>
		public QuickHelpUpdateInfo(string question, IEnumerable<object> items)
		{
			Check.ArgumentNotNull(question, "question");
			Check.ArgumentNotNull(items, "items");
			
			// ToArray takes a snapshot, so later changes to the source sequence do not reach the
			// serialized data.
			Items = items.ToArray();
			Question = question;
		}

		[DataMember(Name = "question")]
		public string Question { get; private set; }

		[DataMember(Name = "items")]
		public object[] Items { get; private set; }
	}

	/// <summary>
	/// Represents a list item data
	/// </summary>
	[JsDataClass]
	[DataContract(Name = "Leaf")]
	internal sealed class Leaf
	{
		/// <summary>
		/// Neither argument is checked, so a null text or link is serialized as given.
		/// </summary>
		public Leaf(string text, string link)
		{
			Link = link;
			Text = text;
		}

		[DataMember(Name = "text")]
		public string Text { get; private set; }
		[DataMember(Name = "link")]
		public string Link { get; private set; }
	}

	/// <summary>
	/// Represents an html-formatted list
	/// </summary>
	[JsDataClass]
	[DataContract(Name = "HtmlList")]
	internal sealed class HtmlList
	{
		public HtmlList(MarkedListType markedListType, IEnumerable<Leaf> children)
		{
			Check.ArgumentNotNull(children, "children");
			// MarkedListType.Undefined is rejected because it has no list type to send to the
			// page.
			Check.Argument(markedListType, "markedListType", m => m != MarkedListType.Undefined);
				
			// The enum is stored as its JavaScript string form, which the page receives under
			// "type".
			HtmlListType = EnumHelper.GetJsRepresentationOf(markedListType);
			Children = children.ToArray();
		}

		[DataMember(Name = "type")]
		public string HtmlListType { get; private set; }

		[DataMember(Name = "children")]
		public Leaf[] Children { get; private set; }
	}
}
