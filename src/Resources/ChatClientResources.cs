/*
 * Holds the sender label used for the user's own history messages.
 */
using System;
using Util.Resources;

namespace MacCleaner2.Resources
{
    [ResourceGroup("ChatResources")]
    internal static class ChatClientResources
    {
        [Resource("you")]
        public static String You = "You";
    }
}
