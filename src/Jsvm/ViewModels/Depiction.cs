/*
 * Immutable image, name and description record serialized under lower-case names; the two-argument
 * constructor chains to the full one with an empty description.
 */
namespace MacCleaner2.Jsvm.ViewModels
{
	using System.Runtime.Serialization;
	using Util;
	using Util.Scripting.JavaScript;

	[DataContract(Name = "Depiction")]
	[JsDataClass]
	internal sealed class Depiction
	{
		public Depiction(string image, string name)
			: this(image, name, string.Empty)
		{
		}

		public Depiction(string image, string name, string description)
		{
			// Image and name must hold non-whitespace text, while description may be empty but not
			// null.
			Check.ArgumentNotWhiteSpace(image, "image");
			Check.ArgumentNotWhiteSpace(name, "name");
			Check.ArgumentNotNull(description, "description");

			Image = image;
			Name = name;
			Description = description;
		}

		[DataMember(Name = "image")]
		public string Image
		{
			get;
			private set;
		}

		[DataMember(Name = "name")]
		public string Name
		{
			get;
			private set;
		}

		[DataMember(Name = "description")]
		public string Description
		{
			get;
			private set;
		}
	}
}
