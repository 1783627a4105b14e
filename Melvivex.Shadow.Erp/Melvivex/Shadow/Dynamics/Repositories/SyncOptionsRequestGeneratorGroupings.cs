/*
 * A static lookup from each sync option to the request generator types that serve it. The arrays
 * hold types, not instances, so the generators must be created from them before use. Only the
 * three options listed here have entries.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Dynamics.Handlers.RequestGenerators;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    /// <summary>
    /// The request generators each sync option runs, in the order they fill the request: vendors
    /// go before the payables, payments and commands that refer to them, customers before their
    /// receivables.
    /// </summary>
    internal static class SyncOptionsRequestGeneratorGroupings
    {
        /// <summary>
        /// Array order is the fill order, so a new generator belongs after every generator whose
        /// records it refers to. The payment command option repeats the vendor, then payable, then
        /// item order with its own generator types.
        /// </summary>
        internal static readonly Dictionary<SyncOptionsEnum, Type[]> SyncOptionRequestGeneratorGroupingDictionary
            = new Dictionary<SyncOptionsEnum, Type[]>
                {
                    {
                        SyncOptionsEnum.AccountsPayable, new[]
                        {
                            typeof(SyncVendorRequestGenerator),
                            typeof(SyncPayableRequestGenerator),
                            typeof(SyncVendorPaymentToVpRequestGenerator),
                            typeof(SyncVendorPaymentFromVpRequestGenerator),
                            typeof(SyncInvoicesFromVendorRequestGenerator)
                        }
                    },
                    {
                        SyncOptionsEnum.AccountsReceivable, new[]
                        {
                            typeof(SyncCustomerRequestGenerator),
                            typeof(SyncReceivableRequestGenerator),
                            typeof(SyncPaymentsFromCustomerRequestGenerator)
                        }
                    },
                    {
                        SyncOptionsEnum.PaymentCommands, new[]
                        {
                            typeof(SyncPaymentCommandVendorsRequestGenerator),
                            typeof(SyncPaymentCommandPayablesRequestGenerator),
                            typeof(SyncPaymentCommandRequestGenerator)
                        }
                    }
                };
    }
}
