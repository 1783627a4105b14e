/*
 * Splits one responsibility's workflow activities by sync direction into two lists, wrapping each
 * activity in an in-progress view model. Both lists are rebuilt with new wrappers on every read,
 * and activities with any other direction appear in neither list.
 */
using System.Linq;
using Melvivex.Shadow.Domain;

namespace Melvivex.Shadow.ViewModels
{
    public class ResponsibilityInProgressViewModel
    {
        private readonly ResponsibilityBase _responsibility;

        public ResponsibilityInProgressViewModel(ResponsibilityBase responsibility)
        {
            _responsibility = responsibility;
        }

        /// <summary>
        /// Reads the responsibility's list on each access, so later changes to that list show up in
        /// the next read.
        /// </summary>
        private System.Collections.Generic.List<WorkflowActivityViewModel> Responsibilities => _responsibility.WorkflowActivities;

        public System.Collections.Generic.List<WorkflowInProgressViewModel> ToPackageActivities =>
            Responsibilities
                .Where(x => x.SyncDirection == Domain.SyncDirection.ToPackage)
                .Select(x => new WorkflowInProgressViewModel(x))
                .ToList();

        public System.Collections.Generic.List<WorkflowInProgressViewModel> ToMelvivexActivities =>
            Responsibilities
                .Where(x => x.SyncDirection == Domain.SyncDirection.ToMelvivex)
                .Select(x => new WorkflowInProgressViewModel(x))
                .ToList();
    }
}
