/*
 * Extracts the distinct, non-empty applied-to voucher numbers and vendor IDs from a set of payment
 * commands, skipping null commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Domain;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    public static class GPPaymentCommandExtensions
    {
        public static IEnumerable<string> GetDistinctAppliedToVoucherNumbers(this IEnumerable<GPPaymentCommand> paymentCommands)
        {
            paymentCommands.RequireNotNull("paymentCommands");
            
            // ToList enumerates the input once before filtering. Distinct uses default ordinal
            // string equality, so "V1" and "v1" are both kept.
            return paymentCommands.ToList().Where(x => !String.IsNullOrEmpty(x?.AppliedToVoucherNumber)).Select(x => x.AppliedToVoucherNumber).Distinct();
        }

        public static IEnumerable<string> GetDistinctVendorIds(this IEnumerable<GPPaymentCommand> paymentCommands)
        {
            paymentCommands.RequireNotNull("paymentCommands");

            return paymentCommands.ToList().Where(x => !string.IsNullOrEmpty(x?.ERPVendorId)).Select(x => x.ERPVendorId).Distinct();
        }
    }
}
