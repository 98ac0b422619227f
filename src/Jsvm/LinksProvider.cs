/*
 * Serves link and file-path strings through read-only static properties, each of which returns a
 * private static field. Callers get no setters, so any change has to go through the fields
 * themselves.
 */
using Util;
using Util.Diagnostics;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

using MonoMac.Foundation;
using MonoMac.WebKit;

namespace MacCleaner2.Jsvm
{
    public static class LinksProvider
    {

        /// <summary>
        /// This is a compile-time constant with no option key, so unlike the fields below it cannot
        /// change at run time.
        /// </summary>
        const string _quickHelpQuestionsSchemaPath = "LiveSupportQuestions.xsd";

        /// <summary>
        /// Each field below is non-readonly and tagged with an option key. Its initializer is only
        /// the starting value, and the getter returns whatever the field holds when it is read.
        /// </summary>
        [ExternalAppOption("termsOfUseLink")]
        private static string _termsOfUseLink = "http://crm.vendor.example/terms";

        [ExternalAppOption("privacyPolicyLink")]
        private static string _privacyPolicyLink = "http://crm.vendor.example/privacy";

        [ExternalAppOption("accountLink")]
        private static string _accountLink = "http://crm.vendor.example/account";

        [ExternalAppOption("recoverLink")]
        private static string _recoverLink= "http://crm.vendor.example/recover";

        [ExternalAppOption("teamLink")]
        private static string _teamLink = "http://www.TODO.com";

        [ExternalAppOption("helpLink")]
        private static string _helpLink = "http://www.TODO.com";

        [ExternalAppOption("quickHelpQuestionsPath")]
        private static string _quickHelpQuestionsPath = "LiveSupportQuestions_en.xml";


        public static string TermsOfUseLink
        {
            get { return _termsOfUseLink; }
        }

        public static string PrivacyPolicyLink
        {
            get { return _privacyPolicyLink; }
        }

        public static string AccountLink
        {
            get { return _accountLink; }
        }

        public static string RecoverLink
        {
            get { return _recoverLink; }
        }

        public static string TeamLink
        {
            get { return _teamLink; }
        }

        public static string HelpLink
        {
            get { return _helpLink; }
        }

        public static string QuickHelpQuestionsPath
        {
            get { return _quickHelpQuestionsPath; }
        }

        public static string QuickHelpQuestionsSchemaPath
        {
            get { return _quickHelpQuestionsSchemaPath; }
        }
    }
}
