/*
 * Defines view-model enums; the two service enums carry JsEnum names for the JavaScript side,
 * while MarkedListType has no such attribute.
 */
using System.Reflection;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	[JsEnum("ServiceState")]
	public enum JsServiceState
	{
		/// <summary>
		/// Undefined is zero, so an unset field of this type holds it.
		/// </summary>
		Undefined,
		Reset,
		Updating,
		Completed
	}

	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	[JsEnum("ServiceOperation")]
	public enum JsServiceOperation
	{
		None,
		Scan,
		Clean
	}

	/// <summary>
	/// Represents type of list for Marked List instance.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	internal enum MarkedListType
	{
		/// <summary>
		/// Undefined is zero, so it is the default for an unset list type.
		/// </summary>
		Undefined,
		Dash,
		Tick,
		Number,
		Dot
	}
}
