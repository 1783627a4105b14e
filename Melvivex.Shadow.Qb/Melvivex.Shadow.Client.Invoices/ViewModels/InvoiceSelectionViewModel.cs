/*
 * Builds the invoice selection step. Each Invoice is wrapped in an InvoiceViewModel, and the
 * wrappers are passed with the remaining settings unchanged to the date-picker selection base
 * under the label "invoice".
 */
namespace Melvivex.Shadow.Client.Invoices.ViewModels
{
    using System;
    using System.Linq;

    using GalaSoft.MvvmLight;

    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using RalveVio.Core.Log;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;

    public class InvoiceSelectionViewModel : DatePickerSelectionViewModel<InvoiceViewModel>
    {
        /// <summary>
        /// Wrappers are ordered by customer job name, then invoice number, and materialized once. A
        /// null job gives a null key, which the default string comparer sorts first.
        /// </summary>
        public InvoiceSelectionViewModel(
            Invoice[] invoices,
            string headerText,
            string buttonText,
            IWorkflowManager workflowManager,
            ILogManager logManager,
            int maxDocumentAgeDays,
            DateTime? lastSyncDate,
            Func<int, IUserSettings> setValue,
            IDocumentExclusionService documentExclusionService,
            IUserSettings userSettings)
            : base(
                invoices.Select(x => new InvoiceViewModel(x)).OrderBy(x => x.CustomerJob?.Name).ThenBy(x => x.InvoiceNumber).ToArray(),
                headerText,
                buttonText,
                workflowManager,
                logManager,
                maxDocumentAgeDays,
                lastSyncDate,
                setValue,
                documentExclusionService,
                userSettings,
                "invoice")
        {
        }
    }
}
