/*
 * Builds the auto-sync results view model from a list of completed-sync result view models.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Client.Integration.ViewModels;

namespace Melvivex.Shadow.ViewModels
{
    public interface IAutoSyncResultsViewModelFactory
    {
        IAutoSyncResultsViewModel Make(List<AutoSyncResultViewModel> syncCompletedMessages);
    }
}
