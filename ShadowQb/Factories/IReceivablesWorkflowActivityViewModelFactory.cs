/*
 * Make returns receivables workflow activity view models as a sequence, matching the payables
 * factory.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain;

namespace Melvivex.Shadow.Factories
{
    public interface IReceivablesWorkflowActivityViewModelFactory
    {
        IEnumerable<WorkflowActivityViewModel> Make();
    }
}
