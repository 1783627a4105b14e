/*
 * Probes which sync tables the connected database can serve by querying one entity type per
 * capability inside a single stateless session, and turns each outcome into a flag on a
 * SyncCapabilities result. GetSyncCapabilities resets three per-call collections and runs every
 * probe through TryAndLoad. TryAndLoad fills those collections with valid table names, invalid
 * table names and the exception for each failed capability. Before the flags are returned, the
 * collections are published as one telemetry message. All probes share the same session and run
 * while a logging scope for the NHibernate hierarchy is open.
 */
using System;
using System.Collections.Generic;
using log4net.Core;
using NHibernate;
using NHibernate.Exceptions;
using Melvivex.Shadow.Edge.DataAccess;
using Melvivex.Shadow.Edge.Extensions;
using Melvivex.Shadow.Edge.Logging;

namespace Melvivex.Shadow.Edge.Providers
{
    public class SyncCapabilitiesProvider : ISyncCapabilitiesProvider
    {
        private readonly EdgeTelemetryPublisher _telemetryPublisher;
        private readonly Func<IStatelessSession> _sessionProvider;
        private readonly IEntityBaseRepository _repository;
        /// <summary>
        /// Reset at the start of each GetSyncCapabilities call, so the telemetry reports only that
        /// run; keyed by capability property name, not by table name.
        /// </summary>
        private Dictionary<string, Exception> _exceptionsByCapability;
        private List<string> _validTablesNames;
        private List<string> _invalidTableNames;

        public SyncCapabilitiesProvider(EdgeTelemetryPublisher telemetryPublisher, Func<IStatelessSession> sessionProvider, IEntityBaseRepository repository)
        {
            _telemetryPublisher = telemetryPublisher;
            _sessionProvider = sessionProvider;
            _repository = repository;
        }

        public SyncCapabilities GetSyncCapabilities()
        {
            var syncCapabilities = new SyncCapabilities();
            _exceptionsByCapability = new Dictionary<string, Exception>();
            _validTablesNames = new List<string>();
            _invalidTableNames = new List<string>();

            // The NHibernate hierarchy is set to Off only while this scope is open, and the scope
            // is disposed after the session, so it covers every probe; failures are still reported
            // through SyncLogger in TryAndLoad.
            using (new HierarchyLoggerLevelScope("NHibernate", Level.Off))
            {
                using (var session = _sessionProvider())
                {
                    // Each probe is independent: a failing table clears only its own flag, and the
                    // remaining probes still run.
                    syncCapabilities.CanSyncPaymentCommand = TryAndLoad<PaymentCommand>(session, nameof(syncCapabilities.CanSyncPaymentCommand));
                    syncCapabilities.CanSyncPaymentHistory = TryAndLoad<PaymentStatus>(session, nameof(syncCapabilities.CanSyncPaymentHistory));
                    syncCapabilities.CanSyncVoidCommand = TryAndLoad<VoidCommand>(session, nameof(syncCapabilities.CanSyncVoidCommand));
                    syncCapabilities.CanSyncVendor = TryAndLoad<Vendor>(session, nameof(syncCapabilities.CanSyncVendor));
                    syncCapabilities.CanSyncOpenPayables = TryAndLoad<OpenPayable>(session, nameof(syncCapabilities.CanSyncOpenPayables));
                    syncCapabilities.CanSyncVendorPayments = TryAndLoad<VendorPayment>(session, nameof(syncCapabilities.CanSyncVendorPayments));
                    syncCapabilities.CanSyncVpxRequest = TryAndLoad<VpxRequest>(session, nameof(syncCapabilities.CanSyncVpxRequest));
                    syncCapabilities.CanSyncCustomer = TryAndLoad<Customer>(session, nameof(syncCapabilities.CanSyncCustomer));
                    syncCapabilities.CanSyncOpenReceivableDetail = TryAndLoad<OpenReceivableDetail>(session, nameof(syncCapabilities.CanSyncOpenReceivableDetail));
                    syncCapabilities.CanSyncCustomerPayment = TryAndLoad<CustomerPayment>(session, nameof(syncCapabilities.CanSyncCustomerPayment));
                    syncCapabilities.CanSyncPayableInvoice = TryAndLoad<NewPayableInvoice>(session, nameof(syncCapabilities.CanSyncPayableInvoice));
                    syncCapabilities.CanSyncInboundPayableUpdates = TryAndLoad<ExportPayableInvoiceUpdate>(session, nameof(syncCapabilities.CanSyncInboundPayableUpdates));
                    syncCapabilities.CanSyncPayableUpdates = TryAndLoad<PayableInvoiceUpdate>(session, nameof(syncCapabilities.CanSyncPayableUpdates));
                    syncCapabilities.CanSyncCompanyNodes = TryAndLoad<CompanyNode>(session, nameof(syncCapabilities.CanSyncCompanyNodes));
                    
                    // Both error tables are probed before the results are combined, so each is
                    // recorded as valid or invalid even if the other fails; both use the same key,
                    // so if both fail the SyncErrorDetail exception overwrites the SyncError one.
                    var errorTablesCheck1 = TryAndLoad<SyncError>(session, nameof(syncCapabilities.AreErrorTablesPresent));
                    var errorTablesCheck2 = TryAndLoad<SyncErrorDetail>(session, nameof(syncCapabilities.AreErrorTablesPresent));
                    syncCapabilities.AreErrorTablesPresent = errorTablesCheck2 && errorTablesCheck1;
                }
            }

            var telemetryMessageBody = new SyncCapabilitiesMessageBody
            {
                ValidTableNames = _validTablesNames,
                InvalidTableNames = _invalidTableNames,
                ExceptionByTable = _exceptionsByCapability
            };

            _telemetryPublisher.PublishSingleValueTelemetryMessage(nameof(GetSyncCapabilities) + "Results", telemetryMessageBody, true);

            return syncCapabilities;
        }

        /// <summary>
        /// Returns true when the query call for T completes and false when it throws
        /// GenericADOException, recording the entity type name in the matching list; any other
        /// exception type propagates out of GetSyncCapabilities.
        /// </summary>
        private bool TryAndLoad<T>(IStatelessSession session, string exceptionKey) where T : class
        {
            try
            {
                _repository.QueryOver<T>(session);
                _validTablesNames.Add(typeof(T).Name);
                return true;
            }
            catch (GenericADOException ex)
            {
                _invalidTableNames.Add(typeof(T).Name);
                // Keeps the underlying ADO error when NHibernate wrapped one, otherwise the
                // wrapper itself; indexer assignment means a repeated key replaces the earlier
                // entry.
                _exceptionsByCapability[exceptionKey] = ex.InnerException ?? ex;
                SyncLogger.Warn(SchemaWarningByType.GetWarning(typeof(T)) + ex.FormatException());
            }

            return false;
        }
    }
}
