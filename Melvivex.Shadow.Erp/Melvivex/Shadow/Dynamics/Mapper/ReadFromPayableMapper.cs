/*
 * Fills a payable invoice import request from a GP payable, linking it to its vendor through the
 * payee with a V_ prefix.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;

namespace Melvivex.Shadow.Dynamics.Mapper
{
    public class ReadFromPayableMapper : Mapper<GPPayable, requestImportPayableInvoice>
    {
        protected override void ExecuteMapping(GPPayable input, requestImportPayableInvoice output)
        {
            input.RequireNotNull("input");
            output.RequireNotNull("output");

            output.invoiceNumber = input.VendInvoiceNumber;
            output.vendorRefId = "V_" + input.Payee;
            output.vendorCompanyName = input.VendorCompanyName;
            output.amount = input.Amount;
            output.balance = input.Balance;
            output.currencyCode = input.CurrencyCode;
            output.invoiceDate = input.InvoiceDate;
            output.dueDate = input.DueDate;

            // Status is written only for voided payables; otherwise it keeps the value the new
            // output already held.
            if (input.IsVoided)
                output.status = "Void";

            // Any positive IsBlocked means blocked, and the Specified flag marks the value as
            // present even when it is false.
            output.isBlocked = input.IsBlocked > 0;
            output.isBlockedSpecified = true;
            output.refId = input.VoucherRefId;
        }
    }
}
