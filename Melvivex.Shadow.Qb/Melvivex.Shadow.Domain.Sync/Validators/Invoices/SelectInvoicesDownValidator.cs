/*
 * Validates an invoice being selected for download. Before the inherited rules run, it applies a
 * separate validator to each line item and to any bill-to or ship-to address. The inherited rules
 * then read IsValid and AlertMessage on those same objects, so these passes must come first.
 */
using FluentValidation;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync.Validators.Invoices;
using Melvivex.Shadow.Domain.Sync.Validators.Bills;
using Melvivex.Shadow.Domain.Sync;
using FluentValidation.Results;

namespace Melvivex.Shadow.Domain.Sync.Validators.Invoices
{
    public class SelectInvoicesDownValidator : InvoiceDownValidator
    {
        public SelectInvoicesDownValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
        }

        public override ValidationResult Validate(ValidationContext<Invoice> context)
        {
            var instance = context.InstanceToValidate;
            // A null invoice skips the pre-passes and goes straight to base.Validate.
            if (instance != null)
            {
                // Line items are passed without a null check, unlike the addresses below.
                instance.LineItems.ValidateEntityWithAlerts(new InvoiceDownLineItemValidator());

                // Each address is validated only when present, matching the When guards in the
                // base class.
                if (instance.BillToAddress != null)
                    instance.BillToAddress.ValidateEntityWithAlerts(new AddressDownValidator());

                if (instance.ShipToAddress != null)
                    instance.ShipToAddress.ValidateEntityWithAlerts(new AddressDownValidator());
            }

            return base.Validate(context);
        }
    }

}
