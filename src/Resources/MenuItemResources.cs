/*
 * Declares a named resource group of menu labels and icon names as static string fields, each
 * tagged with a resource key whose initializer is the default value. Labels are localizable by
 * default, while the image entries are marked non-localizable. A key is usually the field name in
 * lower camel case, but some differ. For example, EraserMenuImage uses eraserImage and
 * ExtensionsManagerImage uses extensionsManagerMenuImage, so look entries up by key, not by field
 * name.
 */
using Util;
using Util.Resources;


namespace MacCleaner2.Resources
{
    [ResourceGroup("MenuItemResources")]
    static class MenuItemResources
    {
        /// <summary>
        /// This label and UndefinedMenuImage form the pair used for an item without a specific name
        /// or icon.
        /// </summary>
        [Resource("undefinedLabel")]
        public static string UndefinedLabel = "!!!===NONAMED===!!!";

        [Resource("rootLabel")]
        public static string RootLabel = ".";

        [Resource("systemStatusGroupLabel")]
        public static string SystemStatusGroupLabel = "System Status Group";

        [Resource("systemStatusLabel")]
        public static string SystemStatusLabel = "System Status";

        [Resource("systemScanLabel")]
        public static string SystemScanLabel = "System Scan";

        [Resource("humanAssistanceLabel")]
        public static string HumanAssistanceLabel = "Human Assistance";

        [Resource("findFixLabel")]
        public static string FindFixLabel = "Find & Fix";


        [Resource("geekOnDemandLabel")]
        public static string GeekOnDemandLabel = "Geek on Demand";


        [Resource("securityLabel")]
        public static string SecurityLabel = "Security";

        [Resource("antivirusLabel")]
        public static string AntivirusLabel = "Antivirus";        

        [Resource("internetSecurityLabel")]
        public static string InternetSecurityLabel = "Internet Security";

        [Resource("antiTheftLabel")]
        public static string AntiTheftLabel = "Anti Theft";        
        

        /// <summary>
        /// These three group keys start with a capital letter, unlike the other keys in this group,
        /// so anything referring to them must use that exact spelling.
        /// </summary>
        [Resource("FindFixGroupLabel")]
        public static string FindFixGroupLabel = "FIND AND FIX";

        [Resource("AdvancedUtilitiesGroupLabel")]
        public static string AdvancedUtilitiesGroupLabel = "ADVANCED UTILITIES";

        [Resource("ExperimentalGroupLabel")]
        public static string ExperimentalGroupLabel = "EXPERIMENTAL";



        /// <summary>
        /// Unlike the bare icon names further down, these three values are relative image file
        /// paths with an extension.
        /// </summary>
        [Resource("findFixImage", IsLocalizable = false)]
        public static string FindFixImage = "images/find-fix-navigation-icon.png";

        [Resource("geekOnDemandImage", IsLocalizable = false)]
        public static string GeekOnDemandImage = "images/geek-on-demand-navigation-icon.png";        

        [Resource("antiTheftImage", IsLocalizable = false)]
        public static string AntiTheftImage = "images/anti-theft-navigation-icon.png";


        [Resource("duplicateFinderMenuLabel")]
        public static string DuplicateFinderMenuLabel = "Duplicates Finder";

        [Resource("eraserMenuLabel")]
        public static string EraserMenuLabel = "Eraser";

        [Resource("extensionsManagerMenuLabel")]
        public static string ExtensionsManagerMenuLabel = "Extensions Manager";

        [Resource("largeFilesMenuLabel")]
        public static string LargeFilesMenuLabel = "Large & Old Files";

        /// <summary>
        /// Security has two label entries, SecurityLabel and SecurityMenuLabel, under different
        /// keys, so each can be localized on its own.
        /// </summary>
        [Resource("securityMenuLabel")]
        public static string SecurityMenuLabel = "Security";

        [Resource("trashCleanupMenuLabel")]
        public static string TrashCleanupMenuLabel = "Trash Cleanup";

        [Resource("uninstallerMenuLabel")]
        public static string UninstallerMenuLabel = "Uninstaller";

        [Resource("applicationUpdaterMenuLabel")]
        public static string ApplicationUpdaterMenuLabel = "Updater";


        /// <summary>
        /// From here on, the icon values are bare names without a folder or file extension.
        /// </summary>
        [Resource("undefinedMenuImage", IsLocalizable = false)]
        public static string UndefinedMenuImage = "_dummy";

        [Resource("systemStatusMenuImage", IsLocalizable = false)]
        public static string SystemStatusMenuImage = "system-status";

        [Resource("systemScanMenuImage", IsLocalizable = false)]
        public static string SystemScanMenuImage = "system-scan";


        [Resource("duplicateFinderMenuImage", IsLocalizable = false)]
        public static string DuplicateFinderMenuImage = "duplicates-finder";

        [Resource("eraserImage", IsLocalizable = false)]
        public static string EraserMenuImage = "eraser";

        [Resource("extensionsManagerMenuImage", IsLocalizable = false)]
        public static string ExtensionsManagerImage = "extensions";

        [Resource("largeFilesMenuImage", IsLocalizable = false)]
        public static string LargeFilesMenuImage = "large-and-old";

        [Resource("securityMenuImage", IsLocalizable = false)]
        public static string SecurityMenuImage = "security";

        [Resource("antivirusMenuImage", IsLocalizable = false)]
        public static string AntivirusMenuImage = "antivirus";

        [Resource("trashCleanupMenuImage", IsLocalizable = false)]
        public static string TrashCleanupMenuImage = "trash";

        [Resource("uninstallerMenuImage", IsLocalizable = false)]
        public static string UninstallerMenuImage = "uninstaller";

        [Resource("applicationUpdaterMenuImage", IsLocalizable = false)]
        public static string ApplicationUpdaterMenuImage = "updater";
    }
}
