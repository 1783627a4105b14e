/*
 * Filters a sequence of invoice view models to the ones whose Selected flag is set, lazily,
 * through a LINQ Where.
 */
namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;

    using Melvivex.Shadow.Client.Invoices.ViewModels;

    public static class Extensions
    {
        public static IEnumerable<InvoiceViewModel> Selected(this IEnumerable<InvoiceViewModel> viewModels)
        {
            return viewModels.Where(p => p.Selected);
        }
    }
}
