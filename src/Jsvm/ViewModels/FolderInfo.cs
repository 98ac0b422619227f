/*
 * Immutable display name and path pair, serialized with lower-case keys for script code; the
 * pathable view model fills both with the same path string.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsDataClass]
	[DataContract(Name = "FolderInfo")]
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	sealed class FolderInfo
	{
		public FolderInfo(string displayName, string path)
		{
			this.DisplayName = displayName;
			this.Path = path;
		}

		[DataMember(Name = "displayName")]
		public string DisplayName { get; private set; }

		[DataMember(Name = "path")]
		public string Path { get; private set; }
	}
}
