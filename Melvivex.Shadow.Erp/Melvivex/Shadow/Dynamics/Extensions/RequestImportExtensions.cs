/*
 * Helpers over the requestImport contract. AggregateRequests merges many import requests into one
 * by joining six entity arrays in input order and treating each null array as empty. HasInput
 * reports whether one request carries anything in any of its eight arrays; it also checks
 * bankAccounts and companyNodes, which the merged result leaves unset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Melvivex.Extensions;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    public static class RequestImportExtensions
    {
        /// <summary>
        /// Aggregates requestImport objects into a single requestImport object
        /// </summary>
        /// <param name="importRequests"></param>
        /// <returns></returns>
        public static requestImport AggregateRequests(this IEnumerable<requestImport> importRequests)
        {
            // Only the sequence itself is checked. A null element inside it makes the SelectMany
            // lambdas below throw.
            importRequests.RequireNotNull(nameof(importRequests));

            // Example: three requests with vendors [A], [B, C] and null give vendors [A, B, C].
            // Each of the six copied arrays is non-null, even when it is empty.
            return new requestImport
            {
                customers = importRequests.SelectMany(x => x.customers ?? new requestImportCustomer[0]).ToArray(),
                vendors = importRequests.SelectMany(x => x.vendors ?? new requestImportVendor[0]).ToArray(),
                payableInvoices =
                    importRequests.SelectMany(x => x.payableInvoices ?? new requestImportPayableInvoice[0]).ToArray(),
                vendorPayments =
                    importRequests.SelectMany(x => x.vendorPayments ?? new requestImportVendorPayment[0]).ToArray(),
                receivableInvoices =
                    importRequests.SelectMany(x => x.receivableInvoices ?? new requestImportReceivableInvoice[0])
                                  .ToArray(),
                paymentCommands = importRequests.SelectMany(x => x.paymentCommands ?? new requestImportPaymentCommand[0])
                                                .ToArray()
            };
        }

        public static bool HasInput(this requestImport request)
        {
            // A null request, or one whose eight arrays are each null or empty, gives false. A
            // single element in any array gives true.
            return request != null && (!request.bankAccounts.IsNullOrEmpty() || !request.companyNodes.IsNullOrEmpty() ||
                                       !request.customers.IsNullOrEmpty() || !request.payableInvoices.IsNullOrEmpty() ||
                                       !request.paymentCommands.IsNullOrEmpty() ||
                                       !request.receivableInvoices.IsNullOrEmpty() ||
                                       !request.vendorPayments.IsNullOrEmpty() || !request.vendors.IsNullOrEmpty());
        }
    }
}
