/*
 * Holds the feature intro screen texts: one description per feature plus the image name for each
 * intro picture. Each field's attribute gives the key it has under the IntroViewResources group,
 * and the assigned string is its default value. Image names are marked non-localizable, while
 * descriptions stay localizable. The trash and eraser entries supply the depictions that the dummy
 * switchers show.
 */
using Util.Resources;

namespace MacCleaner2.Resources
{
    [ResourceGroup("IntroViewResources")]
    internal static class IntroViewResources
    {
        /// <summary>
        /// Description fields keep the localizable default, so these texts can be translated per
        /// language.
        /// </summary>
        [Resource("applicationUpdaterDescription")]
        public static string ApplicationUpdaterDescription = "'Update' control to check if all your applications are freshly updated and ensure that none are slowing your Mac down";

        [Resource("duplicateFinderDescription")]
        public static string DuplicateFinderDescription = "Discover and remove unnedded file copies";

        /// <summary>
        /// Used as the description in the Eraser dummy switcher's depiction.
        /// </summary>
        [Resource("eraserDescription")]
        public static string EraserDescription = "Securely delete all files that didn't went into Trash folders somehow but must be wiped out from your system without any chance recovery";

        [Resource("extensionsManagerDescription")]
        public static string ExtensionsManagerDescription = "Safely get rid of extensions you don't use anymore";

        [Resource("largeFilesDescription")]
        public static string LargeFilesDescription = "Look up and remove large folders, files that you don't use for a long time";

        [Resource("securityDescription")]
        public static string SecurityDescription = "Update Apps and Enable Firewall";

        /// <summary>
        /// Used as the description in the Trash dummy switcher's depiction.
        /// </summary>
        [Resource("trashCleanupDescription")]
        public static string TrashCleanupDescription = "With Trash Cleanup you are able to delete all trash folders at once, because TaldaNo scans yours Mac thoroughly and finds all those folders";

        [Resource("uninstallerDescription")]
        public static string UninstallerDescription = "Remove unneeded or unused apps from your system";

        /// <summary>
        /// Image entries are asset names rather than display text, so they are excluded from
        /// localization.
        /// </summary>
        [Resource("applicationUpdaterImage", IsLocalizable = false)]
        public static string ApplicationUpdaterImage = "out-of-date";
        
        [Resource("duplicateFinderImage", IsLocalizable = false)]
        public static string DuplicateFinderImage = "duplicate";
        
        /// <summary>
        /// Image name for the Eraser dummy depiction.
        /// </summary>
        [Resource("eraserImage", IsLocalizable = false)]
        public static string EraserImage = "erase";
        
        [Resource("extensionsManagerImage", IsLocalizable = false)]
        public static string ExtensionsManagerImage = "extensions";
        
        [Resource("largeFilesImage", IsLocalizable = false)]
        public static string LargeFilesImage = "large-and-old";
        
        [Resource("securityImage", IsLocalizable = false)]
        public static string SecurityImage = "security";
        
        /// <summary>
        /// Image name for the Trash dummy depiction.
        /// </summary>
        [Resource("trashCleanupImage", IsLocalizable = false)]
        public static string TrashCleanupImage = "trash";
        
        [Resource("uninstallerImage", IsLocalizable = false)]
        public static string UninstallerImage = "uninstaller";
    }
}
