/*
 * Getter-only list, yet callers can still add or remove workflow activities.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain
{
    public interface IAccountingResponsibility
    {
        List<WorkflowActivityViewModel> WorkflowActivities { get; }
    }
}
