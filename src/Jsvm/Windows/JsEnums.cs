using System.Reflection;

namespace MacCleaner2.Jsvm.Windows
{
	/// <summary>
	/// Represents window type to be shown by J.WindowManager.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	public enum WindowType
	{
		Registration,
		Activation,
		NoInternet,
		Error
	}

	/// <summary>
	/// Specifies window state in registration window.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	public enum RegistrationWindowState
	{
		SignUp,
		LogIn,
		Restore
	}

	/// <summary>
	/// Specifies caller for registration window to provide features.
	/// </summary>
	[System.Serializable]
	[Obfuscation(Feature = Obfuscator.ObfuscatorSettings.Symbols, Exclude = false, ApplyToMembers = true)]
	public enum RegistrationWindowType
	{
		ContinueFix,
		AccessAllFeatures,
		UseGeekOnDemand,
		ActivateAntiTheft
	}
}
