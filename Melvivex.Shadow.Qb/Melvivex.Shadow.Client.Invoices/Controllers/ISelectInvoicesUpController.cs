using System;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    /// <summary>
    /// Responsible for presenting the user with a list of invoices ready to
    /// be sent via the VP API and asking the user to select one or more of
    /// these invoices.
    /// </summary>
    public interface ISelectInvoicesUpController
    {
        /// <summary>
        /// Performs all of the work required to send the selected invoices to
        /// the VP API.
        /// </summary>
        /// <returns>
        /// A <see cref="Task"/> that represents the send tasks.
        /// </returns>
        /// <exception cref="Exception">
        /// Thrown if things don't go well.
        /// </exception>
        Task<WorkflowResult<Invoice[]>> GetSelectedInvoicesAsync();
    }
}
