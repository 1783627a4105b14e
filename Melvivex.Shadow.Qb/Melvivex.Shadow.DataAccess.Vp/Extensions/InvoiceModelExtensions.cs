using System.Linq;
using Melvivex.Shadow.Domain.Vp.DataModel;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Extensions
{
    public static class InvoiceModelExtensions
    {
        /// <summary>
        /// Appends the details' shipping amount as a line item, so it reaches QuickBooks with the
        /// other lines; nothing is added without a shipping amount.
        /// </summary>
        public static void AddShippingLine(this InvoiceModel invoiceModel)
        {
            invoiceModel.RequireNotNull("invoiceModel");

            var shipping = invoiceModel.Details?.ShippingAmount ?? 0;
            if (shipping == 0)
            {
                return;
            }

            var name = Domain.Sync.Properties.Resources.ShippingAmount;
            invoiceModel.Details.LineItems = (invoiceModel.Details.LineItems ?? Enumerable.Empty<InvoiceLineItemModel>())
                .Concat(new[] { new InvoiceLineItemModel { CustomerItemNumber = name, Description = name, Quantity = 1, UnitPrice = shipping, TotalAmount = shipping } })
                .ToList();
        }
    }
}
