/*
 * Make returns payables workflow activity view models as a sequence, matching the receivables
 * factory.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain;

namespace Melvivex.Shadow.Factories
{
    public interface IPayablesWorkflowActivityViewModelFactory
    {
        IEnumerable<WorkflowActivityViewModel> Make();
    }
}
