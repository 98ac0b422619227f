/*
 * Snapshots a string sequence into an array and stores the list type as a string from EnumHelper,
 * so both serialize as plain values and stay fixed after construction.
 */
namespace MacCleaner2.Jsvm.ViewModels
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;
	using Util;
	using Util.Scripting.JavaScript;

	[DataContract(Name = "MarkedList")]
	[JsDataClass]
	internal sealed class MarkedList
	{
		public MarkedList(IEnumerable<string> items, MarkedListType markedListType)
		{
			Check.ArgumentNotNull(items, "items");
			// An Undefined list type is rejected here.
			Check.Argument(markedListType, "markedListType", m => m != MarkedListType.Undefined);

			Items = items.ToArray();
			ListType = EnumHelper.GetJsRepresentationOf(markedListType);
		}

		[DataMember(Name = "type")]
		public string ListType
		{
			get;
			private set;
		}

		[DataMember(Name = "items")]
		public string[] Items
		{
			get;
			private set;
		}
	}
}
