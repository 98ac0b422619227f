/*
 * Holds every label, prompt and image path the Registration page needs, copied from
 * RegistrationWindowResources. Each value is serialized under the camelCase key given in its
 * DataMember attribute. MCJsRegistrationWindow builds one instance per window and returns it as
 * its InitialInfo. Strings containing the {ProductName} token are copied exactly as they are,
 * because this constructor does no substitution.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using MacCleaner2.Resources;
using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.Windows
{
	/// <summary>
	/// Initial Information which will be passed to Registration page
	/// </summary>
	[JsDataClass]
	[DataContract(Name = "RegistrationWindowInitialInfo")]
	internal sealed class RegistrationWindowInitialInfo
	{
		/// <summary>
		/// Every value is read once, here, so changes to RegistrationWindowResources after
		/// construction do not reach this instance.
		/// </summary>
		public RegistrationWindowInitialInfo()
		{
			CreateYou = RegistrationWindowResources.CreateYou;
			FreeProductNameAccount = RegistrationWindowResources.FreeProductNameAccount;
			ToContinueFix = RegistrationWindowResources.ToContinueFix;
			SignUpForFree = RegistrationWindowResources.SignUpForFree;
			ToAccessAllFeatures = RegistrationWindowResources.ToAccessAllFeatures;
			ToActivateAntiTheft = RegistrationWindowResources.ToActivateAntiTheft;
			ToUseGeekOnDemand = RegistrationWindowResources.ToUseGeekOnDemand;
			EnterYouEmail = RegistrationWindowResources.EnterYouEmail;
			ReceiveTutorials = RegistrationWindowResources.ReceiveTutorials;
			ContinueFixingItems = RegistrationWindowResources.ContinueFixingItems;
			FreeSignUp = RegistrationWindowResources.FreeSignUp;
			LogInWithFacebook = RegistrationWindowResources.LogInWithFacebook;
			AlreadyHaveAccount = RegistrationWindowResources.AlreadyHaveAccount;
			CertificatesImage = RegistrationWindowResources.CertificatesImage;
			ByClickingYouAccept = RegistrationWindowResources.ByClickingYouAccept;
			TermsOfUse = RegistrationWindowResources.TermsOfUse;
			And = RegistrationWindowResources.And;
			PrivacyPolicy = RegistrationWindowResources.PrivacyPolicy;
			LogIn = RegistrationWindowResources.LogIn;
			EnterYourPassword = RegistrationWindowResources.EnterYourPassword;
			ForgotPassword = RegistrationWindowResources.ForgotPassword;
			DoNotHaveAnAccount = RegistrationWindowResources.DoNotHaveAnAccount;
			ForgotYourPassword = RegistrationWindowResources.ForgotYourPassword;
			Back = RegistrationWindowResources.Back;
			Send = RegistrationWindowResources.Send;
		}

		/// <summary>
		/// The DataMember Name, not the property name, is the key in the serialized object, so
		/// renaming a property keeps the key but editing a Name changes it.
		/// </summary>
		[DataMember(Name = "createYou")]
		public string CreateYou { get; private set; }

		/// <summary>
		/// Carries the literal {ProductName} token from the resource.
		/// </summary>
		[DataMember(Name = "freeProductNameAccount")]
		public string FreeProductNameAccount { get; private set; }

		[DataMember(Name = "toContinueFix")]
		public string ToContinueFix { get; private set; }

		[DataMember(Name = "signUpForFree")]
		public string SignUpForFree { get; private set; }

		/// <summary>
		/// Also carries the {ProductName} token.
		/// </summary>
		[DataMember(Name = "toAccessAllFeatures")]
		public string ToAccessAllFeatures { get; private set; }

		[DataMember(Name = "toActivateAntiTheft")]
		public string ToActivateAntiTheft { get; private set; }

		[DataMember(Name = "toUseGeekOnDemand")]
		public string ToUseGeekOnDemand { get; private set; }

		/// <summary>
		/// The key keeps the "enterYouEmail" spelling, which matches the resource key.
		/// </summary>
		[DataMember(Name = "enterYouEmail")]
		public string EnterYouEmail { get; private set; }

		[DataMember(Name = "receiveTutorials")]
		public string ReceiveTutorials { get; private set; }

		[DataMember(Name = "continueFixingItems")]
		public string ContinueFixingItems { get; private set; }

		[DataMember(Name = "freeSignUp")]
		public string FreeSignUp { get; private set; }

		[DataMember(Name = "logInWithFacebook")]
		public string LogInWithFacebook { get; private set; }

		/// <summary>
		/// Carries the {ProductName} token as well.
		/// </summary>
		[DataMember(Name = "alreadyHaveAccount")]
		public string AlreadyHaveAccount { get; private set; }

		/// <summary>
		/// A relative image path, not display text; the resource marks it non-localizable.
		/// </summary>
		[DataMember(Name = "certificatesImage")]
		public string CertificatesImage { get; private set; }

		[DataMember(Name = "byClickingYouAccept")]
		public string ByClickingYouAccept { get; private set; }

		[DataMember(Name = "termsOfUse")]
		public string TermsOfUse { get; private set; }

		/// <summary>
		/// A bare connector word placed between the Terms of Use and Privacy Policy texts.
		/// </summary>
		[DataMember(Name = "and")]
		public string And { get; private set; }

		[DataMember(Name = "privacyPolicy")]
		public string PrivacyPolicy { get; private set; }

		[DataMember(Name = "logIn")]
		public string LogIn { get; private set; }

		[DataMember(Name = "enterYourPassword")]
		public string EnterYourPassword { get; private set; }

		[DataMember(Name = "forgotPassword")]
		public string ForgotPassword { get; private set; }

		[DataMember(Name = "doNotHaveAnAccount")]
		public string DoNotHaveAnAccount { get; private set; }

		[DataMember(Name = "forgotYourPassword")]
		public string ForgotYourPassword { get; private set; }

		[DataMember(Name = "back")]
		public string Back { get; private set; }

		/// <summary>
		/// Label for the action that leads to the page's send: call in MCJsRegistrationWindow.
		/// </summary>
		[DataMember(Name = "send")]
		public string Send { get; private set; }
	}

}
