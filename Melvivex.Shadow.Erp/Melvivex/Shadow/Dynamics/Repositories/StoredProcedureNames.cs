/*
 * Holds the fixed names of queue tables, stored procedures and entity labels, looked up by sync
 * type name, partner type or entity Type. The string-keyed tables share keys such as GPCustomer,
 * which spell the same names as the types in the count table. One sync type name therefore selects
 * its queue table, getter, archiver and, for two types, a validator. Each property returns the
 * dictionary instance itself, so a change made through it is seen by every caller.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Core.Shadow.DataInterface;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    public static class StoredProcedureNames
    {
        /// <summary>
        /// Seven sync types; GPPayableCheck and GPPaymentFromCustomer have no queue table here, so
        /// an indexer lookup with either throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, string> _queueTablesBySyncType =
            new Dictionary<string, string>
            {
                {"GPCustomer", "OutQueueCustomer" },
                {"GPVendor", "OutQueueVendor" },
                {"GPReceivable", "OutQueueOpenReceivableDetail" },
                {"GPPayable", "OutQueueOpenPayable" },
                {"GPPaymentCommand", "OutQueuePaymentCommand" },
                {"GPCheckbook", "OutQueueCheckbook" },
                {"GPVendorPayment", "OutQueueVendorPayment" }
            };

        private static readonly Dictionary<string, string> _gettersByType = new Dictionary<string, string>
        {
            {"GPCustomer", "GetCustomers" },
            {"GPVendor", "GetVendors" },
            {"GPReceivable", "GetOpenReceivablesDetail" },
            {"GPPayable", "GetOpenPayables" },
            {"GPPaymentCommand", "GetPaymentCommands" },
            {"GPCheckbook", "GetCheckbooks" },
            {"GPVendorPayment", "GetVendorPayments" }
        };

        /// <summary>
        /// Covers all seven queued types plus GPPayableCheck and GPPaymentFromCustomer, nine in
        /// all; the names must match the database procedures exactly as written.
        /// </summary>
        private static readonly Dictionary<string, string> _updatersByType = new Dictionary<string, string>
        {
            {"GPCustomer", "ArchiveCustomersFromQueue" },
            {"GPVendor", "ArchiveVendorsFromQueue" },
            {"GPReceivable", "ArchiveOpenReceivalbesDetailFromQueue" },
            {"GPPayable", "ArchiveOpenPayablesFromQueue" },
            {"GPPaymentCommand", "ArchivePaymentCommandsFromQueue" },
            {"GPCheckbook", "ArchiveCheckbooksFromQueue" },
            {"GPPayableCheck", "ArchiveInPayableCheckDetail" },
            {"GPVendorPayment", "ArchiveVendorPaymentsFromQueue" },
            {"GPPaymentFromCustomer", "ArchiveInPaymentsFromCustomer" }
        };

        /// <summary>
        /// Only the two types that lack queue tables have a validating procedure, so a lookup for
        /// any other type finds nothing.
        /// </summary>
        private static readonly Dictionary<string, string> _validatorsByType =
            new Dictionary<string, string>
            {
                {"GPPayableCheck", "InsertPaymentApplicationPreProc"},
                {"GPPaymentFromCustomer", "InsertPaymentFromCustPreProc"}
            };

        /// <summary>
        /// Keyed by PartnerTypeEnum; only Vendor and Customer have entries, so any other enum value
        /// is missing from all three partner tables.
        /// </summary>
        private static readonly Dictionary<PartnerTypeEnum, string> _getAllPartnerByType =
            new Dictionary<PartnerTypeEnum, string>
            {
                {PartnerTypeEnum.Vendor, "GetAllVendors"},
                {PartnerTypeEnum.Customer, "GetAllCustomers"}
            };
        private static readonly Dictionary<PartnerTypeEnum, string> _filterSettingQueryByType =
            new Dictionary<PartnerTypeEnum, string>
            {
                {PartnerTypeEnum.Vendor, "GetVendorsForFilter"},
                {PartnerTypeEnum.Customer, "GetCustomersForFilter"}
            };

        private static readonly Dictionary<PartnerTypeEnum, string> _filterSettingEntityType =
            new Dictionary<PartnerTypeEnum, string>
            {
                {PartnerTypeEnum.Vendor, "Vendors"},
                {PartnerTypeEnum.Customer, "Customers"}
            };

        public static Dictionary<string, string> QueueTablesBySyncType
        {
            get { return _queueTablesBySyncType; }
        }

        public static Dictionary<string, string> GettersByType
        {
            get { return _gettersByType; }
        }

        public static Dictionary<string, string> UpdatersByType
        {
            get { return _updatersByType; }
        }

        public static Dictionary<string, string> ValidatorsByType
        {
            get { return _validatorsByType; }
        }

        public static Dictionary<PartnerTypeEnum, string> GetAllPartnerByType
        {
            get { return _getAllPartnerByType; }
        }

        public static Dictionary<PartnerTypeEnum, string> FilterSettingQueryByType
        {
            get { return _filterSettingQueryByType; }
        }

        public static Dictionary<PartnerTypeEnum, string> FilterSettingEntityType
        {
            get { return _filterSettingEntityType;}
        }

        /// <summary>
        /// Keyed by the CLR type rather than a name string, and adds ErpInvoiceFromVendor, which
        /// none of the name-keyed procedure tables above contains.
        /// </summary>
        private static readonly Dictionary<Type, string> _getCountPollProceduresByType =
            new Dictionary<Type, string>()
                {
                    {typeof(GPCustomer), "GetCountCustomersQueue"},
                    {typeof(GPVendor), "GetCountVendorQueue"},
                    {typeof(GPReceivable), "GetCountReceivablesQueue"},
                    {typeof(GPPayable), "GetCountPayablesQueue"},
                    {typeof(GPPaymentCommand), "GetCountPaymentCommandsQueue"},
                    {typeof(GPCheckbook), "GetCountCheckbooksQueue"},
                    {typeof(GPVendorPayment), "GetCountVendorPaymentsQueue"},
                    {typeof(ErpInvoiceFromVendor), "GetCountInOpenPayableQueue"}
                };
        public static Dictionary<Type, string> GetCountPollProceduresByType
        {
            get { return _getCountPollProceduresByType; }
        }
    }
}
