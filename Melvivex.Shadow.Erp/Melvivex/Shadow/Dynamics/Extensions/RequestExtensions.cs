using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NHibernate.Util;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    public static class RequestExtensions
    {
        /// <summary>
        /// Keys are the element types of the array properties on requestImport; an import kind
        /// missing here is skipped even when it holds records.
        /// </summary>
        private static readonly Dictionary<Type, Type> ImportTypeToErpDomainType = new Dictionary<Type, Type>
        {
            {typeof(requestImportVendor), typeof(GPVendor)},
            {typeof(requestImportPayableInvoice), typeof(GPPayable)},
            {typeof(requestImportVendorPayment), typeof(GPVendorPayment)},
            {typeof(requestImportCustomer), typeof(GPCustomer)},
            {typeof(requestImportReceivableInvoice), typeof(GPReceivable)},
            {typeof(requestImportPaymentCommand), typeof(GPPaymentCommand)}
        };

        /// <summary>
        /// Maps the ErpDomain object types that are present in the request to handle an import to their corresponding
        /// ErpDomain objects that the Request stores the data for imports in
        /// </summary>
        /// <param name="requestChunks"></param>
        /// <returns></returns>
        public static List<Type> GetImportedDomainBaseTypes(this IEnumerable<request> requestChunks)
        {
            requestChunks.RequireNotNull(nameof(requestChunks));

            // A set, so each domain type is reported once however many chunks carried it.
            var importedDomainBaseTypes = new HashSet<Type>();
            // Chunks without an import part are dropped first, so an all-export batch yields an
            // empty list rather than a null dereference.
            var aggregateRequest = requestChunks.Where(x => x.import != null).Select(x => x.import).ToList()
                                                .AggregateRequests();

            // Walks every public property by reflection, so a new array property on requestImport
            // is picked up without changing this loop.
            foreach (PropertyInfo importType in typeof(requestImport).GetProperties())
            {
                // Null or empty collections are skipped; a non-enumerable property also lands here
                // because the cast yields null.
                if ((importType.GetValue(aggregateRequest) as IEnumerable)?.Any() != true)
                {
                    continue;
                }

                Type erpDomainType;
                // GetElementType returns null for non-array properties, and TryGetValue throws on
                // a null key, so only array-typed properties are expected here.
                if (ImportTypeToErpDomainType.TryGetValue(importType.PropertyType.GetElementType(), out erpDomainType))
                {
                    importedDomainBaseTypes.Add(erpDomainType);
                }
            }

            return importedDomainBaseTypes.ToList();
        }

        public static bool HasData(this IEnumerable<request> requestChunks)
        {
            // Explicitly not using IsEmpty since that will verify that it isn't null first and then see if it is empty/length 0
            return requestChunks != null &&
                   requestChunks.Any(x => x != null && (x.import.HasInput() || x.export.HasInput()));
        }
    }
}
