using System;
using System.Reflection;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
	/// <summary>
	/// Screens known to the view-model layer; the Intro and Main pairs belong to one feature.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	public enum ViewModelType
	{
		Unknown,
		None = Unknown,
		SystemStatus,
		SystemStatus2,
		SystemStatus2Intro,
		SystemScan,
		SystemScanIntro,
		FindFixIntro,
		FindFixStart,
		FindFixScan,
		FindFixChat,
		FindFixResult,
		UninstallerIntro,
		UninstallerMain,
		AntiTheftIntro,
		AntiTheftMain,
		GeekOnDemandIntro,
		GeekOnDemandMain,
		DuplicateFinderMain,
		DuplicateFinderIntro,
		LargeAndOldIntro,
		LargeAndOldMain,
		TrashIntro,
		TrashMain,
		SecurityIntro,
		SecurityMain,
		AntivirusMain,
		ExtensionManagerIntro,
		ExtensionManagerMain,
		EraserIntro,
		EraserMain,
		UpdaterIntro,
		UpdaterMain,
		ChatMain,
		FindFixClean
	}

	/// <summary>
	/// Identifiers of the navigation menu entries. Names ending in Group are containers rather than
	/// screens.
	/// </summary>
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	public enum MenuItemId
	{
		Undefined,
		Root,
		SystemStatusGroup,
		HumanAssistance,
		SecurityGroup,
		SystemStatus,
		SystemStatus2,
		SystemScan,
		FindFix,
		FindFixGroup,
		AdvancedUtilitiesGroup,
		ExperimentalGroup,
		InternetSecurity,
		AntiTheft,
		Trash,
		Security,
		Antivirus,
		LargeAndOld,
		DuplicateFinder,
		Uninstaller,
		ExtensionManager,
		Eraser,
		Updater,
		Chat,
		Start
	}

	/// <summary>
	/// Represents type of window to show.
	/// </summary>
	[System.Serializable]
	public enum ViewType
	{
		/// <summary>
		/// Undefined comes first, so it is the default value.
		/// </summary>
		Undefined,
		Intro,
		Main
	}

	/// <summary>
	/// Represents status of FindFix J pilot.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	[JsEnum("InstallationState")]
	public enum JsInstallationState
	{
		Unknown,
		NotInstalled,
		Installing,
		Finished
	}

	/// <summary>
	/// Represents license status provided by J.LicenseProvider.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	[JsEnum("LicenseStatus")]
	internal enum JsLicenseStatus
	{
		Unknown,
		Activated,
		Trial,
		Expired,
		Failed
	}

	/// <summary>
	/// Represents type of details to display.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	[JsEnum("DetailsType")]
	internal enum JsDetailsType
	{
		None,
		Common,
		FirstGrid,
		SecondGrid
	}

	/// <summary>
	/// Represents status enum for live chat messages. These should be synchronized with HS front-end code;
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	[JsEnum("ChatMessageStatus")]
	internal enum JsChatMessageStatus
	{
		Failed,
		Queued,
		Sent,
		Seen,
		Received
	}

	/// <summary>
	/// Represents UI style of Plugin agent.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	[JsEnum("PluginStyle")]
	public enum JsPluginStyle
	{
		Unknown,
		Smiles,
		Bars,
		BarsThin,
		BarsThinIssues
	}

	/// <summary>
	/// Represents owner of chat session.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	public enum ChatType
	{
		Undefined,
		PurchasingSupport,
		TechnicalSupport
	}

	/// <summary>
	/// Represents user-clicked tab identifier on Live Chat window.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	internal enum LiveSupportTabId
	{
		AboutTab,
		ContactTab,
		HelpTab
	}

	/// <summary>
	/// Represents main dialog type.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	[JsEnum("DialogType")]
	internal enum DialogType
	{
		Blocker,
		Notification,
		Default,
		ExitPopup
	}

	/// <summary>
	/// Represents a validation field id.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	internal enum FieldId
	{
		None,
		Email,
		Comments
	}

	/// <summary>
	/// Represents form type of Live Chat window.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	internal enum FormId
	{
		None,
		LiveChat,
		SendMessage
	}

	/// <summary>
	/// Represents various error types.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	internal enum ErrorType
	{
		None,
		Required,
		Validation
	}

	/// <summary>
	/// Represents how JavaScript environment should filter and show details item.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	public enum MenuItemLabelType
	{
		None,
		Image,
		Text
	}
}
