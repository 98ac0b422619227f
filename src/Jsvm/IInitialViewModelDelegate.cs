/*
 * Declares one asynchronous action whose task completes with a bool result.
 */
using System.Threading.Tasks;

namespace MacCleaner2.Jsvm
{
	internal interface IInitialViewModelDelegate
	{
		Task<bool> DoAction();
	}
}
