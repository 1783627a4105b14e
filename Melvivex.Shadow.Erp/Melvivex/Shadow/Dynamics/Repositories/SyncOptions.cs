/*
 * Static lookup tables for the sync adapter: which record types are synced or polled, which types
 * each sync option polls, and which type a node name maps to. The three option groups do not
 * overlap, and together they hold exactly the nine synced types, so each synced type belongs to
 * one option; GPCheckbook is in none. Node names map incoming FromVp names and outgoing ToVp names
 * to these types, and one type can have several names, as GPReceivable does.
 */
namespace Melvivex.Shadow.Dynamics.Repositories
{
    using System;
    using System.Collections.Generic;
    using Api.Interfaces;
    using Core.Shadow.DataInterface;
    using Domain;

    /// <summary>
    /// Static fields initialize in the order written, so the grouping dictionary must stay below
    /// the three poll sets it reads, or it would hold null sets. A duplicate key in either
    /// dictionary initializer, including node names that differ only in case, throws while the
    /// class initializes, and the error surfaces as a TypeInitializationException on first use.
    /// </summary>
    public static class SyncOptions
    {
        /// <summary>
        /// Record types that take part in syncing. GPCheckbook maps to a node name but is not
        /// listed here.
        /// </summary>
        internal static readonly HashSet<Type> SupportedSyncTypes = new HashSet<Type>
                                                                {
                                                                    typeof(GPVendor),
                                                                    typeof(GPPayable),
                                                                    typeof(GPCustomer),
                                                                    typeof(GPPaymentCommand),
                                                                    typeof(GPPayableCheck),
                                                                    typeof(GPReceivable),
                                                                    typeof(GPVendorPayment),
                                                                    typeof(GPPaymentFromCustomer),
                                                                    typeof(ErpInvoiceFromVendor)
                                                                };

        /// <summary>
        /// Types that can be polled. GPPayableCheck, GPPaymentFromCustomer and ErpInvoiceFromVendor
        /// are absent here but still appear in the AP or AR groups.
        /// </summary>
        internal static readonly HashSet<Type> SupportedPollTypes = new HashSet<Type>
                                                                {
                                                                    typeof(GPVendor),
                                                                    typeof(GPPayable),
                                                                    typeof(GPVendorPayment),
                                                                    typeof(GPCustomer),
                                                                    typeof(GPReceivable),
                                                                    typeof(GPPaymentCommand)
                                                                };

        /// <summary>
        /// The payables group mixes outgoing and incoming types. For example, the node
        /// FromVp_vendorPayments maps to GPPayableCheck and FromVp_invoicesFromVendors maps to
        /// ErpInvoiceFromVendor, and both fall under AccountsPayable next to the ToVp vendor,
        /// payable and vendor payment types.
        /// </summary>
        internal static readonly HashSet<Type> PollAPHashSet = new HashSet<Type>
                                                                {
                                                                    typeof(GPVendor),
                                                                    typeof(GPPayable),
                                                                    typeof(GPVendorPayment),
                                                                    typeof(ErpInvoiceFromVendor),
                                                                    typeof(GPPayableCheck)
                                                                };

        /// <summary>
        /// ToVp_invoicesFromVendors maps to GPReceivable and so lands under AccountsReceivable,
        /// while FromVp_invoicesFromVendors maps to ErpInvoiceFromVendor and lands in the payables
        /// group.
        /// </summary>
        internal static readonly HashSet<Type> PollARHashSet = new HashSet<Type>
                                                                {
                                                                    typeof(GPCustomer),
                                                                    typeof(GPReceivable),
                                                                    typeof(GPPaymentFromCustomer)
                                                                };

        /// <summary>
        /// A one-element set, so looking up PaymentCommands yields only GPPaymentCommand, which is
        /// both a supported sync type and a supported poll type.
        /// </summary>
        internal static readonly HashSet<Type> PollPaymentCommandHashSet = new HashSet<Type>
                                                                {
                                                                    typeof(GPPaymentCommand)
                                                                };

        /// <summary>
        /// Groups poll types by sync option. Options without an entry throw KeyNotFoundException
        /// when indexed.
        /// </summary>
        internal static readonly Dictionary<SyncOptionsEnum, HashSet<Type>> PollOptionGroupingDictionary
            = new Dictionary<SyncOptionsEnum, HashSet<Type>>
                {
                    {SyncOptionsEnum.AccountsPayable, PollAPHashSet},
                    {SyncOptionsEnum.AccountsReceivable, PollARHashSet},
                    {SyncOptionsEnum.PaymentCommands, PollPaymentCommandHashSet}
                };

        /// <summary>
        /// Node names are matched case-insensitively under the current culture. FromVp names are
        /// incoming and ToVp names are outgoing.
        /// </summary>
        internal static readonly Dictionary<string, Type> NodeNameToTypeDictionary
            = new Dictionary<string, Type>(StringComparer.CurrentCultureIgnoreCase)
                {
                    { "FromVp_vendorPayments", typeof(GPPayableCheck)},
                    { "FromVp_paymentsFromCustomers", typeof(GPPaymentFromCustomer)},
                    { "FromVp_invoicesFromVendors", typeof(ErpInvoiceFromVendor)},
                    { "ToVp_bankAccount", typeof (GPCheckbook) },
                    { "ToVp_customer", typeof(GPCustomer) },
                    { "ToVp_vendor", typeof(GPVendor) },
                    { "ToVp_payableInvoice", typeof(GPPayable) },
                    { "ToVp_receivableInvoice", typeof(GPReceivable) },
                    { "ToVp_paymentCommand", typeof(GPPaymentCommand) },
                    { "ToVp_vendorPayment", typeof(GPVendorPayment) },
                    {"ToVp_invoicesFromVendors", typeof(GPReceivable)}
                };
    }
}
