using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;

namespace Melvivex.Shadow.Client.Invoices.Authorizers
{
    /// <summary>
    /// Responsible for running any pre-invoice-send authorization checks.
    /// </summary>
    public interface IInvoicesUpAuthorizer
    {
        /// <summary>
        /// Performs all pre-send authorizations and returns the results as a
        /// <see cref="WorkflowStatus"/> instance.
        /// </summary>
        /// <returns>
        /// A <see cref="WorkflowStatus"/> instance that will indicate a
        /// success if the authorization passed.
        /// </returns>
        Task<WorkflowStatus> AuthorizeAsync();
    }
}
