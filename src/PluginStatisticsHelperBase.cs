/*
 * Implements IPluginStatisticsHelper with empty bodies, so every plugin operation, state, rule,
 * favourite and blacklist callback is accepted and ignored.
 */
namespace MacCleaner2
{
    using MacShiny;
    using MacShiny.Model;

    public class PluginStatisticsHelperBase : IPluginStatisticsHelper
    {
        public PluginStatisticsHelperBase()
        {
        }

        /// <summary>
        /// These methods are not virtual; a derived class has to re-implement the interface to
        /// change them.
        /// </summary>
        public void OnOperationStarted(MCPlugin plugin)
        {
        }

        public void OnOperationStopped(MCPlugin plugin)
        {
        }

        public void OnPluginStateChanged(MCPlugin plugin, ModelPluginStateChangedEventArgs args)
        {
        }

        public void OnNodeChangeRule(MCPlugin plugin, string nodeName, bool isAllowed)
        {
        }

        public void OnFavouriteSetting(MCPlugin plugin, string name, bool isFavourite)
        {
        }

        public void OnAddingToBlackList(MCPlugin plugin, string name)
        {
        }

        public void OnRemovingFromBlackList(MCPlugin plugin, string name)
        {
        }
    }
}
