/*
 * Reads and writes the sync tables, settings and queues that link GP company and system databases
 * to the MELVIVEX schema, through NHibernate sessions. Most methods build a session from the
 * factory for one database name, run a named query, a QueryOver or a raw ADO command on it, and
 * dispose it before returning, so no session or transaction outlives a call. The only shared state
 * is the injected connection context, which supplies user, admin user, company name and database
 * names each time they are read, plus the telemetry publisher that times stored procedure calls
 * and records connection errors. Setting and filter writes follow one pattern: look up an existing
 * row, change it or create it, then save it inside a transaction that is committed only when a
 * change is meant to persist. The verification methods turn SQL and configuration errors into
 * false or a validation result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Melvivex.Shadow.Adapter.Shared.Services;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Services.ImportEmails;
using Melvivex.Shadow.Core.Shadow.Repository;
using Melvivex.Shadow.Dynamics.DataContract;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Enums;
using Melvivex.Shadow.Dynamics.Utilities;
using Melvivex.Shadow.Dynamics.Logging.MessageBodies;
using Melvivex.Logging;
using NHibernate;
using NHibernate.Util;
using log4net;
using Melvivex.ContextData;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    /// <summary>
    /// All four implemented interfaces share the same injected dependencies, and the private
    /// properties below read the connection context on every access, so database names and users
    /// reflect whatever that context reports at call time rather than values captured at
    /// construction.
    /// </summary>
    public class SqlGPRepository : ISqlGPRepository, IERPRepository, IEntityEmailService, IAccountingPackagePollingService
    {
        /// <summary>
        /// Source of almost every session in the class. The three verification methods that take
        /// explicit credentials open sessions through NHibernateHelper instead, and
        /// VerifySysAdminCredentials uses the factory's admin session.
        /// </summary>
        private readonly IGPSessionFactory _sessionFactory;
        /// <summary>
        /// Supplies the GP user, the admin user, the system and company database names and the
        /// company name used throughout the class.
        /// </summary>
        private readonly IGPConnectionContextData _connectionContext;
        /// <summary>
        /// Used only by InsertMissingSyncFilterSettings, to build the query of filter settings that
        /// already exist for the current user.
        /// </summary>
        private readonly IErpDomainBaseRepository _domainBaseRepository;
        /// <summary>
        /// Times stored procedure calls inside using blocks and publishes error telemetry from the
        /// verification methods before they return their failure value.
        /// </summary>
        private readonly GpTelemetryPublisher _telemetryPublisher;

        public SqlGPRepository(IGPSessionFactory sessionFactory, IGPConnectionContextData connectionContext, IErpDomainBaseRepository domainBaseRepository, GpTelemetryPublisher telemetryPublisher)
        {
            _sessionFactory = sessionFactory;
            _connectionContext = connectionContext;
            _domainBaseRepository = domainBaseRepository;
            _telemetryPublisher = telemetryPublisher;
        }

        /// <summary>
        /// GP user name from the connection context. Filter settings are stamped with it and
        /// filtered by it, and new version history rows record it as UpdatedBy.
        /// </summary>
        private string UserId
        {
            get { return _connectionContext.User; }
        }

        /// <summary>
        /// Login checked by VerifySysAdminCredentials; nothing else in the class reads it.
        /// </summary>
        private string AdminUser
        {
            get { return _connectionContext.AdminUser; }
        }

        /// <summary>
        /// Used as the session database for user settings, schema history, the company list and the
        /// version lookup, and also passed as the SysDbName parameter to many procedures that run
        /// in the company database.
        /// </summary>
        private string SystemDbName
        {
            get { return _connectionContext.SystemDbName; }
        }

        /// <summary>
        /// Resolves to the company database name, so every method that opens a session with
        /// SyncDbName works in the company database where the sync tables live.
        /// </summary>
        private string SyncDbName
        {
            get { return _connectionContext.CompanyDbName; }
        }

        #region ISqlGPRepository Members

        /// <summary>
        /// Delegates to ProcessSyncSession with the given session id as SyncSessionToUnlock and
        /// isReset false, using the same upsert procedure OpenSyncSession calls with id 0.
        /// </summary>
        public void CloseSyncSession(string vpUserId, int syncSessionId)
        {
            ProcessSyncSession(syncSessionId, vpUserId, false);
        }

        /// <summary>
        /// AliasToBeanResultTransformer maps each result column to the SyncRequestInfo property of
        /// the same alias, so the procedure's column names must match settable properties. List
        /// loads every row before the session is disposed, so the returned list stays usable
        /// afterwards.
        /// </summary>
        public IEnumerable<SyncRequestInfo> FindSyncRequests(RestApiCode code)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.GetNamedQuery("GetSyncRequests")
                    .SetParameter("RestAPICode", code)
                    .SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(SyncRequestInfo)))
                    .List<SyncRequestInfo>();
            }
        }

        /// <summary>
        /// Any entity type other than Vendor is looked up as "Customers". Each returned row is
        /// reshaped into an EntityEmails holding the ERP reference id and the individual addresses.
        /// </summary>
        public IEnumerable<EntityEmails> QueryExistingEmails(PartnerTypeEnum entityType)
        {
            string entityTypeSelector = entityType == PartnerTypeEnum.Vendor ? "Vendors" : "Customers";
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.GetNamedQuery("GetEntityEmail")
                    .SetParameter("EntityType", entityTypeSelector)
                    .SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(EntityEmailsFromGp)))
                    .List<EntityEmailsFromGp>()
                    .Select(contact =>
                                {
                                    return new EntityEmails(contact.ErpRefId, Regex.Split(contact.EmailToAddress, "[;]+"));
                                })
                    .ToList();
            }
        }

        /// <summary>
        /// The vendor ids arrive as one string with a caller-chosen delimiter, for example "V1|V2"
        /// with "|", rather than as separate parameters, and SyncAll is fixed at 0 for this
        /// filtered lookup.
        /// </summary>
        public IEnumerable<GPVendor> QueryGpVendorsByVendorIds(string delimitedVendorIds, string delimiter, int syncRequestId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                var query = session.GetNamedQuery("GetVendorsWithVendorFilter")
                    .SetParameter("SyncRequestID", syncRequestId)
                    .SetParameter("SyncAll", 0)
                    .SetParameter("Delimiter", delimiter)
                    .SetParameter("DelimitedVendorIds", delimitedVendorIds);

                // The tracker is disposed when the using block ends, after List has returned, so
                // the recorded elapsed time covers both execution of the procedure and
                // materialisation of every GPVendor.
                using (
                    _telemetryPublisher.TrackElapsedTime("StoredProcedureElapsedTime",
                                                         new QuerySummaryMessageBody() { StoredProcedureName = "GetVendorsWithVendorFilter", Query = query })
                    )
                {
                    return query.SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(GPVendor)))
                    .List<GPVendor>();
                }
            }
        }

        /// <summary>
        /// Same shape as QueryGpVendorsByVoucherNumbers' vendor counterpart: one delimited string
        /// of voucher numbers, SyncAll fixed at 0, plus the system database name, with the call
        /// timed under the procedure's name.
        /// </summary>
        public IEnumerable<GPPayable> QueryGpPayablesByVoucherNumbers(string delimitedVoucherNumbers, string delimiter, int syncRequestId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                var query = session.GetNamedQuery("GetOpenPayablesWithVoucherFilter")
                    .SetParameter("SyncRequestID", syncRequestId)
                    .SetParameter("SyncAll", 0)
                    .SetParameter("Delimiter", delimiter)
                    .SetParameter("DelimitedAppliedToVoucherNumbers", delimitedVoucherNumbers)
                    .SetParameter("SysDbName", SystemDbName);

                using (
                    _telemetryPublisher.TrackElapsedTime("StoredProcedureElapsedTime",
                                                         new QuerySummaryMessageBody() { StoredProcedureName = "GetOpenPayablesWithVoucherFilter", Query = query })
                    )
                {
                    return query.SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(GPPayable)))
                        .List<GPPayable>();
                }
            }
        }

        /// <summary>
        /// Runs the upsert directly on the session's ADO connection without beginning or enlisting
        /// in a transaction, and returns the text the procedure writes into the 1000-character
        /// output parameter.
        /// </summary>
        public string UpdateEntityEmail(PartnerTypeEnum entityType, string entityKey, string emailAddress)
        {
            var result = string.Empty;
            string entityTypeSelector = entityType == PartnerTypeEnum.Vendor ? "Vendors" : "Customers";
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (var command = session.Connection.CreateCommand())
                {
                    command.CommandText = "[MELVIVEX].[UpsertEntityEmail]";
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@SysDbName", SystemDbName));
                    command.Parameters.Add(new SqlParameter("@EntityType", entityTypeSelector));
                    command.Parameters.Add(new SqlParameter("@EntityKey", entityKey));
                    command.Parameters.Add(new SqlParameter("@EmailAddress", emailAddress));
                    // The output parameter must be declared with a size; its Value is read only
                    // after ExecuteNonQuery has completed.
                    var upsertResult = new SqlParameter("@UpsertResult", SqlDbType.VarChar, 1000) { Direction = ParameterDirection.Output };
                    command.Parameters.Add(upsertResult);
                    command.ExecuteNonQuery();
                    result = (string)upsertResult.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Only syncTypeCode narrows the lookup. With no checkpoint row, SingleOrDefault yields 0
        /// for the long, and two rows with the same sync type code make it throw
        /// InvalidOperationException. UpdateSyncCheckpointToken writes the value this reads.
        /// </summary>
        public long GetCheckpointToken(string companyDatabase, string userId, string vpUserId, string syncTypeCode)
        {
            long checkpointToken = -1;

            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                checkpointToken = session.QueryOver<SyncCheckpoint>()
                                        .Where(x => x.SyncTypeCode == syncTypeCode)
                                        .Select(x => x.CheckpointToken)
                                        .List<long>().SingleOrDefault();
            }

            return checkpointToken;
        }

        /// <summary>
        /// Reads SchemaHistory from the system database. List loads all rows ordered by UpdatedDate
        /// descending, and the newest row's Version is converted in memory.
        /// </summary>
        public int GetLatestSchemaVersion()
        {
            int currentVersion;
            using (ISession session = _sessionFactory.MakeSession(SystemDbName))
            {
                var verStr = session.QueryOver<SchemaHistory>().OrderBy(x => x.UpdatedDate).Desc.List()
                                    .Select(x => x.Version).FirstOrDefault();

                // A null or empty version string means version 0, while "12" becomes 12; a
                // non-numeric string makes Convert.ToInt32 throw FormatException.
                currentVersion = !String.IsNullOrEmpty(verStr)
                                     ? Convert.ToInt32(verStr)
                                     : 0;
            }

            return currentVersion;
        }

        /// <summary>
        /// Returns the first company setting with this name, or an empty string when none exists; a
        /// row whose Value is null returns null.
        /// </summary>
        public string GetCompanySyncSetting(string settingName)
        {
            string value = String.Empty;
            SyncSettingForCompany dto = null;
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                IList<SyncSettingForCompany> settings =
                    session.QueryOver<SyncSettingForCompany>()
                        .Where(x => x.Name == settingName)
                        .List<SyncSettingForCompany>();

                dto = settings.FirstOrDefault();
                if (dto != null)
                {
                    value = dto.Value;
                }
            }

            return value;
        }

        /// <summary>
        /// Only context.SystemDbName comes from the argument; the company name is taken from the
        /// connection context. With no result row the bool defaults to false, and more than one row
        /// throws.
        /// </summary>
        public bool GetGPPostingStatus(GPSettingsContext context)
        {
            context.RequireNotNull("context");

            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                var postedStatus = session.GetNamedQuery("GetGPPostingStatus")
                   .SetParameter("SysDBName", context.SystemDbName)
                   .SetParameter("CompanyName", _connectionContext.CompanyName)
                   .List<bool>().SingleOrDefault();

                return postedStatus;
            }
        }

        /// <summary>
        /// One GPSyncResult per row that the summary procedure returns for the request; an empty
        /// list when it returns none.
        /// </summary>
        public IEnumerable<GPSyncResult> GetSyncResultSummary(int syncRequestId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.GetNamedQuery("GetSyncSummaryStatistics")
                              .SetParameter("SyncRequestId", syncRequestId)
                              .SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(GPSyncResult)))
                              .List<GPSyncResult>();

            }
        }

        /// <summary>
        /// Returns null when the procedure yields no row and throws when it yields more than one.
        /// </summary>
        public SyncResultMetadata GetSyncResultMetadata(int syncRequestId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.GetNamedQuery("GetSyncSummaryMetadata")
                          .SetParameter("SyncRequestId", syncRequestId)
                          .SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(SyncResultMetadata)))
                          .List<SyncResultMetadata>().SingleOrDefault();
            }
        }

        /// <summary>
        /// Reads from the system database, keyed by the GP user, the Melvivex user and the setting
        /// name together; empty string when no row matches.
        /// </summary>
        public string GetUserSyncSetting(string vpUserId, string gpUserId, string settingName)
        {
            string value = String.Empty;
            SyncSettingForUser dto = null;
            using (ISession session = _sessionFactory.MakeSession(SystemDbName))
            {
                IList<SyncSettingForUser> settings =
                    session.QueryOver<SyncSettingForUser>()
                        .Where(x => x.UserId == gpUserId && x.VpUserId == vpUserId && x.Name == settingName)
                        .List<SyncSettingForUser>();

                dto = settings.FirstOrDefault();
                if (dto != null)
                {
                    value = dto.Value;
                }
            }

            return value;
        }

        /// <summary>
        /// The named query declares both vendorName and vendorId, so both are always set: the
        /// chosen one gets queryValue and the other an empty string. For isQueryByName true,
        /// vendorName is queryValue and vendorId is "".
        /// </summary>
        public string GetMelvivexFeeVendor(string queryValue, bool isQueryByName)
        {
            string vendorValue;

            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                string queryByPropertyName = isQueryByName ? "vendorName" : "vendorId";
                string noQueryPropertyName = !isQueryByName ? "vendorName" : "vendorId";

                vendorValue = session.GetNamedQuery("GetVPFeeVendor")
                    .SetParameter(queryByPropertyName, queryValue)
                    .SetParameter(noQueryPropertyName, string.Empty)
                    .List<string>()
                    .FirstOrDefault();
            }

            // Stored values may carry padding, so a found value is trimmed; null or empty results
            // come back as an empty string.
            if (!string.IsNullOrEmpty(vendorValue))
            {
                return vendorValue.Trim();
            }

            return string.Empty;
        }

        public FilteredEntityLastModifiedInGP GetFilteredEntityLastModifiedInGP(string syncTypeCode)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                var latestModified =
                    session.GetNamedQuery("GetLatestFilterEntityModified")
                                                    .SetParameter("SyncType", syncTypeCode)
                                                    .SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(FilteredEntityLastModifiedInGP)))
                                                    .List<FilteredEntityLastModifiedInGP>()
                    .DefaultIfEmpty(new FilteredEntityLastModifiedInGP { ModifiedDate = DateTime.UtcNow })
                    .First();

                return latestModified;
            }
        }

        /// <summary>
        /// Rows are mapped by column alias onto SyncResultWithDexterityRowIdInfo for the given sync
        /// request.
        /// </summary>
        public IEnumerable<SyncResultWithDexterityRowIdInfo> GetDexterityRowIdsForFinishedVendorPaymentSync(int syncRequestId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.GetNamedQuery("GetDexterityRowIdsForVendorPayments")
                              .SetParameter("syncRequestId", syncRequestId)
                              .SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(SyncResultWithDexterityRowIdInfo)))
                              .List<SyncResultWithDexterityRowIdInfo>();

            }
        }

        /// <summary>
        /// All items are saved in one transaction, so a failure on any item leaves the transaction
        /// uncommitted when it is disposed. An empty sequence commits an empty transaction; a null
        /// sequence is rejected by RequireNotNull.
        /// </summary>
        public void InsertImportedQueueEntry<T>(IEnumerable<T> gpInQueueItems)
        {
            gpInQueueItems.RequireNotNull("gpInQueueItems");

            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    foreach (var gpInQueueItem in gpInQueueItems)
                    {
                        session.Save(gpInQueueItem);
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Runs the post-processing procedure with no parameters; its effect is decided entirely
        /// inside the procedure.
        /// </summary>
        public void PostProcessPolledQueueEntry()
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                session.GetNamedQuery("PostProcPolledQueueEntries").ExecuteUpdate();
            }
        }

        /// <summary>
        /// Executes the upsert procedure for one request and entity type in its own session, with
        /// no transaction of its own.
        /// </summary>
        public void InsertSyncHash(int syncRequestId, string entityType)
        {

            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                session.GetNamedQuery("UpsertSyncHash")
                       .SetParameter("SyncRequestId", syncRequestId)
                       .SetParameter("EntityType", entityType)
                       .ExecuteUpdate();
            }
        }

        /// <summary>
        /// Only SyncUser and the option's CurrentOption are set here. The same instance passed to
        /// Save is returned to the caller, and it is saved without an explicit transaction or
        /// flush.
        /// </summary>
        public SyncRequest InsertSyncRequestEntry(string gpSyncUser, SyncOption syncOption)
        {
            syncOption.RequireNotNull("syncOption");

            var syncRequest = new SyncRequest
                                  {
                                      SyncUser = gpSyncUser,
                                      SyncOption = syncOption.CurrentOption,
                                  };

            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                session.Save(syncRequest);

            }
            return syncRequest;
        }

        /// <summary>
        /// Looks for the vendor's filter row by entity type "Vendors" and key; SingleOrDefault
        /// throws if more than one such row exists.
        /// </summary>
        public void EnableVendor(string entityId)
        {
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (var transaction = session.BeginTransaction())
                {
                    FilterSettingDetail vendorFilter = session.QueryOver<FilterSettingDetail>().Where(x => x.EntityType == "Vendors" && x.EntityKey == entityId).SingleOrDefault();

                    // Writes only when the row exists and at least one of the two flags is off. In
                    // every other case the transaction is disposed without a commit and nothing
                    // changes, including when the vendor has no filter row.
                    if (vendorFilter != null && (!vendorFilter.SyncDocumentsEnabled || !vendorFilter.SyncEnabled))
                    {
                        vendorFilter.SyncDocumentsEnabled = true;
                        vendorFilter.SyncEnabled = true;
                        vendorFilter.ModifiedDate = DateTime.UtcNow;
                        vendorFilter.UserId = UserId;
                        vendorFilter.MelvivexUserId = MelvivexContext.Instance.SignedInUser;
                        session.SaveOrUpdate(vendorFilter);

                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Adds only the settings whose SettingType has no row yet for the current GP user,
        /// skipping null entries. A null argument becomes an empty list, so the method still
        /// commits an empty transaction instead of failing.
        /// </summary>
        public void InsertMissingSyncFilterSettings(IEnumerable<FilterSetting> filterSettings)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    var existingFilterSettings = _domainBaseRepository.QueryOver<FilterSetting>(session).Where(x => x.UserId == UserId);
                    var newSettings = filterSettings != null ?
                           filterSettings.Where(x => x != null && existingFilterSettings.Count(y => y.SettingType == x.SettingType) == 0).ToList()
                        : null;

                    if (newSettings == null)
                    {
                        newSettings = new List<FilterSetting>();
                    }

                    // Each new setting is stamped with the GP user and the signed-in Melvivex user
                    // before saving, overwriting whatever the caller put in those fields.
                    foreach (var setting in newSettings)
                    {
                        setting.UserId = UserId;
                        setting.VpUserId = MelvivexContext.Instance.SignedInUser;
                        session.Save(setting);
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Unlike InsertMissingSyncFilterSettings, every setting is saved or updated whatever
        /// already exists. The returned count equals the number of settings processed, for example
        /// 3 for three settings, and counts even those that did not change.
        /// </summary>
        public int InsertUpdateSyncFilterSettings(IEnumerable<FilterSetting> filterSettings)
        {
            filterSettings.RequireNotNull("filterSettings");

            var count = 0;

            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    foreach (var setting in filterSettings)
                    {
                        setting.UserId = UserId;
                        setting.VpUserId = MelvivexContext.Instance.SignedInUser;
                        session.SaveOrUpdate(setting);
                        count++;
                    }

                    transaction.Commit();
                }
            }

            return count;
        }

        /// <summary>
        /// Upserts a company setting by name. This is the only setting write that uses no
        /// transaction, so the explicit Flush is what sends the insert or update to the database.
        /// </summary>
        public void InsertUpdateSyncSettingForCompany(string name, string value, string description, string melvivexUserId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                var settings = session.QueryOver<SyncSettingForCompany>()
                      .Where(x => x.Name == name)
                      .List<SyncSettingForCompany>();

                var dto = settings.FirstOrDefault();
                // An existing row keeps its ModifiedByVpUserId; only a new row records
                // melvivexUserId.
                if (dto != null)
                {
                    dto.Value = value;
                    dto.Description = description;
                }
                else
                {
                    dto = new SyncSettingForCompany
                        {
                            Name = name,
                            Value = value,
                            Description = description,
                            ModifiedByVpUserId = melvivexUserId
                        };
                }

                session.Save(dto);
                session.Flush();
            }
        }

        /// <summary>
        /// The lookup matches on EntityKey alone, whatever the entity type, and the row is then
        /// forced to "Vendors" with both flags on.
        /// </summary>
        public void InsertUpdateMelvivexFeeVendorFilterSetting(string key, string melvivexUserId)
        {
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (var transaction = session.BeginTransaction())
                {
                    FilterSettingDetail vpVendorFilter = session.QueryOver<FilterSettingDetail>()
                        .Where(x => x.EntityKey == key)
                        .List<FilterSettingDetail>()
                        .FirstOrDefault();

                    if (vpVendorFilter == null)
                    {
                        vpVendorFilter = new FilterSettingDetail
                        {
                            EntityKey = key
                        };
                    }
                    else
                    {
                        // Returning here disposes the transaction without a commit, which is
                        // harmless because nothing was changed.
                        if (vpVendorFilter.SyncEnabled && vpVendorFilter.SyncDocumentsEnabled)
                        {
                            return; // Nothing to do
                        }
                    }

                    vpVendorFilter.EntityType = "Vendors";
                    vpVendorFilter.SyncEnabled = true;
                    vpVendorFilter.SyncDocumentsEnabled = true;
                    vpVendorFilter.ModifiedDate = DateTime.UtcNow;
                    vpVendorFilter.UserId = UserId;
                    vpVendorFilter.MelvivexUserId = melvivexUserId;

                    session.SaveOrUpdate(vpVendorFilter);

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Same read-then-update-or-create pattern as the company version, but in the system
        /// database, keyed by GP user, Melvivex user and name, and committed inside a transaction.
        /// </summary>
        public void InsertUpdateSyncSettingForUser(string name, string value, string description, string gpUserId, string melvivexUserId)
        {
            using (var session = _sessionFactory.MakeSession(SystemDbName))
            {
                using (var transaction = session.BeginTransaction())
                {
                    var settings = session.QueryOver<SyncSettingForUser>()
                        .Where(x => x.UserId == gpUserId && x.VpUserId == melvivexUserId && x.Name == name)
                        .List<SyncSettingForUser>();

                    var dto = settings.FirstOrDefault();
                    if (dto != null)
                    {
                        dto.Value = value;
                        dto.Description = description;
                    }
                    else
                    {
                        dto = new SyncSettingForUser
                                  {
                                      Description = description,
                                      Name = name,
                                      UserId = gpUserId,
                                      Value = value,
                                      VpUserId = melvivexUserId,
                                  };
                    }

                    session.SaveOrUpdate(dto);

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Calls the same upsert procedure as ProcessSyncSession, with SyncSessionToUnlock 0 and
        /// ResetIsLocked 0, and maps its single returned row to SyncSession. No row gives null;
        /// more than one throws.
        /// </summary>
        public SyncSession OpenSyncSession(string vpUserId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.GetNamedQuery("UpsertSyncSession")
                    .SetParameter("SyncSessionToUnlock", 0)
                    .SetParameter("VPUserID", vpUserId)
                    .SetParameter("ResetIsLocked", 0)
                    .SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(SyncSession)))
                    .List<SyncSession>()
                    .SingleOrDefault();
            }
        }

        /// <summary>
        /// Lists, from the system database, the companies linked to the given GP user, keyed by
        /// trimmed company name with the trimmed company database name as value, in name order.
        /// </summary>
        public IDictionary<string, string> QueryGpCompaniesForInitialization(string userId)
        {
            var results = new Dictionary<string, string>();

            using (ISession session = _sessionFactory.MakeSession(SystemDbName))
            {
                using (var command = session.Connection.CreateCommand())
                {
                    // Enlisting ties the raw command to whatever transaction the session currently
                    // holds, so it does not run outside it.
                    session.Transaction.Enlist(command);

                    command.CommandText =
                        "SELECT ISNULL(RTRIM(CMPNYNAM),'') AS [GpCompanyName], " +
                        "RTRIM(INTERID) AS [GpCompanyDbName] " +
                        "FROM SY01500 WITH (NOLOCK) " +
                        "WHERE CMPANYID IN (     SELECT CMPANYID     FROM SY60100 WITH (NOLOCK)     WHERE RTRIM(USERID) = @UserId ) " +
                        "ORDER BY RTRIM(CMPNYNAM)";

                    command.CommandType = CommandType.Text;

                    command.Parameters.Add(new SqlParameter("@UserId", userId));

                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A null company name is turned into '' by ISNULL in the SQL. Two
                            // companies whose trimmed names are equal make Dictionary.Add throw
                            // ArgumentException.
                            results.Add(reader.GetString(0), reader.GetString(1));
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// The procedure is chosen by T's class name, so a type missing from GettersByType throws
        /// KeyNotFoundException before any session is opened.
        /// </summary>
        public IEnumerable<T> QueryOutQueueByFilters<T>(int syncRequestId, string userId, string vpUserId) where T : ErpDomainBase, new()
        {
            var storedProcName = StoredProcedureNames.GettersByType[typeof(T).Name];

            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                var query = session.GetNamedQuery(storedProcName)
                                        .SetParameter("SyncRequestID", syncRequestId);

                // SysDbName and SyncAll are set only when the named query declares them, because
                // NHibernate rejects values for parameters a query does not have. This lets one
                // method serve procedures with different signatures.
                if (query.NamedParameters.Contains("SysDbName"))
                {
                    query = query.SetParameter("SysDbName", SystemDbName);
                }
                
                if (query.NamedParameters.Contains("SyncAll"))
                {
                    query = query.SetParameter("SyncAll",0);
                }

                using (_telemetryPublisher.TrackElapsedTime("StoredProcedureElapsedTime",
                                                 new QuerySummaryMessageBody() { StoredProcedureName = storedProcName, Query = query }))
                {
                    return query.SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(T)))
                        .List<T>();
                }
            }
        }

        /// <summary>
        /// Deletes every row of the payment command out-queue in one statement, enlisted in the
        /// session's current transaction.
        /// </summary>
        public void EmptyOutQueuePaymentCommand()
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (var command = session.Connection.CreateCommand())
                {
                    session.Transaction.Enlist(command);

                    command.CommandText = @"DELETE FROM [MELVIVEX].[OutQueuePaymentCommand];";

                    command.CommandType = CommandType.Text;

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the payment commands for one request, narrowed by batch and bank account, with
        /// the call timed under the procedure name.
        /// </summary>
        public IEnumerable<GPPaymentCommand> QueryPaymentOutQueueByFilters(int syncRequestId, string batchName, string bankAccountId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                var query = session.GetNamedQuery("GetPaymentCommands")
                                        .SetParameter("SyncRequestID", syncRequestId)
                                        .SetParameter("SysDbName", SystemDbName)
                                        .SetParameter("BatchId", batchName)
                                        .SetParameter("BankAccountId", bankAccountId);

                using (_telemetryPublisher.TrackElapsedTime("StoredProcedureElapsedTime",
                                                 new QuerySummaryMessageBody() { StoredProcedureName = "GetPaymentCommands", Query = query }))
                {
                    return query.SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(GPPaymentCommand)))
                        .List<GPPaymentCommand>();
                }
            }
        }

        /// <summary>
        /// The number of past days allowed is fixed at 10 here, and the caller decides whether
        /// batches are filtered by Melvivex batch id.
        /// </summary>
        public IEnumerable<ErpPaymentBatch> GetPaymentBatches(bool filterByMelvivexBatchId)
        {
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                var query = session.GetNamedQuery("GetPaymentPaymentBatches")
                   .SetParameter("SysDbName", SystemDbName)
                   .SetParameter("APINumberOfDaysInPastAllowed", 10)
                   .SetParameter("FilterByMelvivexBatchId",filterByMelvivexBatchId);

                return query.SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(ErpPaymentBatch)))
                    .List<ErpPaymentBatch>();
            }
        }

        /// <summary>
        /// Returns every row of the mapped type T without any filter.
        /// </summary>
        public IEnumerable<T> QueryInQueueDomainItem<T>() where T : ErpDomainBase, new()
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.QueryOver<T>().List<T>();
            }
        }

        /// <summary>
        /// Passes the payable id, the integration action and the ERP batch id to the archive
        /// procedure and runs it outside any explicit transaction.
        /// </summary>
        public void ArchiveInQueueOpenPayable(int id, string action, string batch)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                session
                    .GetNamedQuery("ArchiveInOpenPayable")
                    .SetParameter("OpenPayableId", id)
                    .SetParameter("IntegrationAction", action)
                    .SetParameter("ERPBatchId", batch)
                    .ExecuteUpdate();
            }
        }

        /// <summary>
        /// Writes one InsertSyncResult row per inbound invoice of the request. Valid invoices get
        /// an empty error message, invalid ones their ReasonInvalid. Each procedure call runs on
        /// its own without a shared transaction, so a failure partway through keeps the rows
        /// already written.
        /// </summary>
        public void UpdateInboundPayablesSyncResults(int syncRequestId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                foreach (var invoice in session.QueryOver<ErpInvoiceFromVendor>().Where(x => x.SyncRequestId == syncRequestId).List<ErpInvoiceFromVendor>())
                {
                    var errorMessage = string.Empty;
                    if (!invoice.IsValid)
                    {
                        errorMessage = invoice.ReasonInvalid;
                    }

                    session.GetNamedQuery("InsertSyncResult")
                        .SetParameter("SyncTypeCode", "InvoicesFromVendors")
                        .SetParameter("SyncRequestID", syncRequestId)
                        .SetParameter("QueueID", invoice.Id)
                        .SetParameter("Result", invoice.IsValid)
                        .SetParameter("ErrorMessage", errorMessage)
                        .ExecuteUpdate();
                }
            }
        }

        public void UpdateInQueueOpenPayableValidity(int id, bool isValid, string reasonInvalid)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    // First throws InvalidOperationException when no queued payable has this id,
                    // so the caller must pass an existing id.
                    var queueOpenPayable = session.QueryOver<ErpInvoiceFromVendor>().Where(x => x.Id == id).List<ErpInvoiceFromVendor>().First();

                    queueOpenPayable.IsValid = isValid;
                    queueOpenPayable.ReasonInvalid = reasonInvalid;

                    session.SaveOrUpdate(queueOpenPayable);

                    transaction.Commit();
                }
            }
        }

        #endregion

        /// <summary>
        /// UniqueResult returns null when the procedure yields no row and throws when it yields
        /// more than one.
        /// </summary>
        public string GetEConnectErrorDescription(int errorCode)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.GetNamedQuery("GetEConnectError")
                    .SetParameter("eConnectErrorCode", errorCode)
                    .SetParameter("SysDbName", SystemDbName)
                    .SetParameter("eConnectErrorMsg", string.Empty)
                    .UniqueResult<string>();
            }
        }

        /// <summary>
        /// Returns "0.0" when no version history row exists yet.
        /// </summary>
        public string GetCurrentSyncAgentVersion()
        {
            var latest = QueryLatestSyncAgentVersion();
            if (latest != null)
            {
                return latest.Version;
            }

            return "0.0";
        }

        /// <summary>
        /// List loads every history row ordered by Id descending; the first one in memory, the
        /// highest Id, is treated as the latest.
        /// </summary>
        public SyncAgentVersionHistory QueryLatestSyncAgentVersion()
        {
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.QueryOver<SyncAgentVersionHistory>().OrderBy(x => x.Id).Desc.List().FirstOrDefault();
            }
        }

        /// <summary>
        /// The partner type picks the procedure; a type missing from FilterSettingQueryByType
        /// throws KeyNotFoundException.
        /// </summary>
        public IEnumerable<TradingPartnerFilterSetting> GetTradingPartnerFilterSettings(PartnerTypeEnum filterSettingType)
        {
            var storedProcName = StoredProcedureNames.FilterSettingQueryByType[filterSettingType];

            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                var query = session.GetNamedQuery(storedProcName);

                if (query.NamedParameters.Contains("SysDbName"))
                {
                    query = query.SetParameter("SysDbName", SystemDbName);
                }

                // Select is deferred, but List has already loaded all rows, so the projection runs
                // safely when the caller enumerates after the session is closed. The company name
                // is read from the context at that moment.
                return query.SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(FilteredEntity)))
                    .List<FilteredEntity>()
                    .Select(x => new TradingPartnerFilterSetting
                                    {
                                        Email = x.EmailAddress,
                                        PartnerType = filterSettingType,
                                        DocumentsEnabled = x.SyncDocumentsEnabled,
                                        SyncEnabled = x.SyncEnabled,
                                        Id = x.RefId,
                                        Name = x.Name,
                                        Company = _connectionContext.CompanyName
                                    });
            }
        }

        /// <summary>
        /// All settings are saved in one transaction, so one failing setting means none are
        /// committed.
        /// </summary>
        public void UpsertTradingPartnerFilterSettings(IEnumerable<TradingPartnerFilterSetting> settings)
        {
            settings.RequireNotNull(() => settings);

            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (var transaction = session.BeginTransaction())
                {
                    foreach (var setting in settings)
                    {
                        // The partner type is translated into the stored entity type string; an
                        // unmapped type throws KeyNotFoundException.
                        var entityType = StoredProcedureNames.FilterSettingEntityType[setting.PartnerType];

                        var filterSetting = session.QueryOver<FilterSettingDetail>()
                            .Where(x => x.EntityType == entityType && x.EntityKey == setting.Id)
                            .SingleOrDefault();

                        // Only a newly created row gets CreatedDate; existing rows keep theirs
                        // while ModifiedDate and both user stamps are updated on every setting.
                        if (filterSetting == null)
                        {
                            filterSetting = new FilterSettingDetail
                            {
                                EntityKey = setting.Id,
                                EntityType = entityType,
                                CreatedDate = DateTime.UtcNow
                            };
                        }

                        filterSetting.SyncDocumentsEnabled = setting.DocumentsEnabled;
                        filterSetting.SyncEnabled = setting.SyncEnabled;
                        filterSetting.ModifiedDate = DateTime.UtcNow;
                        filterSetting.UserId = UserId;
                        filterSetting.MelvivexUserId = MelvivexContext.Instance.SignedInUser;

                        session.SaveOrUpdate(filterSetting);
                    }

                    transaction.Commit();
                }
            }
        }


        /// <summary>
        /// Returns only the filter settings that belong to the current GP user.
        /// </summary>
        public IEnumerable<FilterSetting> QuerySyncFilterSetting()
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                var filterSettings = session.QueryOver<FilterSetting>().Where(x => x.UserId == UserId).List<FilterSetting>();
                return filterSettings;
            }
        }

        /// <summary>
        /// Reads the queued payment history rows tagged with the request id.
        /// </summary>
        public IEnumerable<GPPayableCheck> QueryVerifiedPaymentHistoryQueue(int syncRequestId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.QueryOver<GPPayableCheck>().Where(x => x.SyncRequestId == syncRequestId).List<GPPayableCheck>();
            }
        }

        /// <summary>
        /// Reads the queued customer payment rows tagged with the request id.
        /// </summary>
        public IEnumerable<GPPaymentFromCustomer> QueryVerifiedPaymentFromCustomerQueue(int syncRequestId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.QueryOver<GPPaymentFromCustomer>().Where(x => x.SyncRequestId == syncRequestId).List<GPPaymentFromCustomer>();
            }
        }

        /// <summary>
        /// Payload variant: records the CSV path and sets HasData and HasPayloadError, while
        /// leaving ProcessResult and HasProcessError as they are. For example, hasData false and
        /// hasPayloadError true stores exactly those two flags.
        /// </summary>
        public void SaveSyncRequestArtifacts(int syncRequestId, string userId, string machineName, string syncType, SyncDirection syncDirection, string csvFilePath, bool hasData, bool hasPayloadError)
        {
            SaveSyncRequestArtifacts(syncRequestId, userId, machineName, syncType, syncDirection, csvFilePath, string.Empty, true, hasData, true, hasPayloadError, false, false);
        }

        public void SaveSyncRequestArtifacts(int syncRequestId, string userId, string machineName, string syncType, string processPath, bool hasProcessError)
        {
            // The process variant always records direction ToMelvivex and sets only
            // HasProcessError. Data and payload flags already stored are left untouched.
            SaveSyncRequestArtifacts(syncRequestId, userId, machineName, syncType, SyncDirection.ToMelvivex, string.Empty, processPath, false, false, false, false, true, hasProcessError);
        }

        /// <summary>
        /// Returns true as soon as a session can be opened with the given credentials. Only
        /// FluentConfigurationException is turned into false; other exception types reach the
        /// caller.
        /// </summary>
        public bool VerifyUserCanConnectToSqlInstance(string systemDsnName, string databaseName, string userId, string password, bool isGpUserAccount)
        {
            try
            {
                using (var session = NHibernateHelper.OpenSession(systemDsnName, databaseName, userId, password, isGpUserAccount))
                {
                    return true;
                }
            }
            catch (FluentNHibernate.Cfg.FluentConfigurationException fluentConfigEx)
            {
                _telemetryPublisher.PublishErrorTelemetry("VerifyUserCanConnectToSqlInstanceFluentConfigurationException", fluentConfigEx, "");
                return false;
            }
        }

        /// <summary>
        /// Connects to master as the given login and asks whether that login may access the named
        /// database, so a database that exists but is inaccessible also yields false.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        public bool VerifyDatabaseExists(string systemDsnName, string databaseName, string userId, string password)
        {
            try
            {
                using (var session = NHibernateHelper.OpenSession(systemDsnName, "master", userId, password, true))
                using (var command = new SqlCommand())
                {
                    command.Connection = (SqlConnection)session.Connection;

                    command.CommandText = "SELECT ISNULL(HAS_DBACCESS(@DatabaseName),0)";
                    command.Parameters.Add(new SqlParameter("@DatabaseName", databaseName));

                    // HAS_DBACCESS returns 1, 0 or NULL, and ISNULL maps NULL to 0, so the scalar
                    // is always an int and only 1 produces true.
                    return (int)command.ExecuteScalar() > 0;
                }
            }
            catch (SqlException sqlEx)
            {
                _telemetryPublisher.PublishErrorTelemetry("VerifyDatabaseExistsSqlException", sqlEx, "");
                return false;
            }
            catch (FluentNHibernate.Cfg.FluentConfigurationException fluentConfigEx)
            {
                _telemetryPublisher.PublishErrorTelemetry("VerifyDatabaseExistsFluentConfigurationException", fluentConfigEx, "");
                return false;
            }
        }

        /// <summary>
        /// Opens a session on the given database with the GP credentials and runs a count against
        /// the MELVIVEX schema history table to prove the login can read it.
        /// </summary>
        public bool VerifyGpUserHasAccessToMelvivexSchema(string systemDsnName, string databaseName, string gpUserName, string gpPassword)
        {
            try
            {
                using (var session = NHibernateHelper.OpenSession(systemDsnName, databaseName, gpUserName, gpPassword, true))
                using (var command = new SqlCommand())
                {
                    command.Connection = (SqlConnection)session.Connection;

                    command.CommandText = "SELECT COUNT(*) FROM MELVIVEX.SchemaHistory";

                    // COUNT(*) is never negative, so this is true whenever the SELECT runs at all.
                    // A login without rights on the MELVIVEX schema fails inside ExecuteScalar
                    // instead, and the SqlException handler below turns that into false.
                    return (int)command.ExecuteScalar() >= 0;
                }
            }
            catch (SqlException sqlEx)
            {
                _telemetryPublisher.PublishErrorTelemetry("VerifyGpUserHasAccessToVpSchemaSqlException", sqlEx, "");
                return false;
            }
            catch (FluentNHibernate.Cfg.FluentConfigurationException fluentConfigEx)
            {
                _telemetryPublisher.PublishErrorTelemetry("VerifyGpUserHasAccessToVpSchemaFluentConfigurationException", fluentConfigEx, "");
                return false;
            }
        }

        /// <summary>
        /// Uses the normal company database session, not caller credentials.
        /// </summary>
        public bool VerifySyncObjectsExist()
        {
            try
            {
                using (var session = _sessionFactory.MakeSession(SyncDbName))
                using (var command = new SqlCommand())
                {
                    command.Connection = (SqlConnection)session.Connection;

                    command.CommandText = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = 'MELVIVEX' AND TABLE_NAME = 'SchemaHistory'";

                    // Only the presence of the MELVIVEX.SchemaHistory table is tested. Its row
                    // count is not checked.
                    return (int)command.ExecuteScalar() > 0;
                }
            }
            catch (SqlException sqlEx)
            {
                _telemetryPublisher.PublishErrorTelemetry("VerifySyncObjectsExistSqlException", sqlEx, "");
                return false;
            }
            catch (FluentNHibernate.Cfg.FluentConfigurationException fluentConfigEx)
            {
                _telemetryPublisher.PublishErrorTelemetry("VerifySyncObjectsExistFluentConfigurationException", fluentConfigEx, "");
                return false;
            }
        }

        /// <summary>
        /// Classifies the configured admin login: HasAccess when the query result is positive,
        /// NotDbOwner when it is zero or NULL, and InvalidUserOrPassword when the connection or
        /// query throws.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        public AdminCredentialsValidationResult VerifySysAdminCredentials()
        {
            try
            {
                using (var session = _sessionFactory.MakeAdminSession())
                using (var command = new SqlCommand())
                {
                    command.Connection = (SqlConnection)session.Connection;

                    // The CASE short-circuits in order. The logins 'sa' and 'dynsa' always pass,
                    // then an active sysadmin login passes, then membership in the MELVIVEX
                    // database role. Otherwise the result is the number of db_owner memberships.
                    // Both role checks look at the database the admin session is connected to.
                    command.CommandText = @"
SELECT CASE 
	WHEN lower(@SysAdmin) = 'sa' THEN 1
	WHEN lower(@SysAdmin) = 'dynsa' THEN 1
    WHEN (SELECT COUNT(*) FROM master..SYSLOGINS WHERE sysadmin = 1 AND hasaccess = 1 AND NAME = @SysAdmin) > 0 THEN 1
	WHEN (SELECT ISNULL(COUNT(*),0)
			from
				sys.database_role_members m
				,sys.database_principals u1
				,sys.database_principals u2
				,sys.server_principals l
			where
				u1.sid = l.sid
				and m.member_principal_id = u1.principal_id
				and m.role_principal_id = u2.principal_id
				and u2.name = 'MELVIVEX'
				and l.name = @SysAdmin) > 0 THEN 1
	ELSE (SELECT ISNULL(COUNT(*),0)
			from
				sys.database_role_members m
				,sys.database_principals u1
				,sys.database_principals u2
				,sys.server_principals l
			where
				u1.sid = l.sid
				and m.member_principal_id = u1.principal_id
				and m.role_principal_id = u2.principal_id
				and u2.name = 'db_owner'
				and l.name = @SysAdmin)
	END";
                    command.Parameters.Add(new SqlParameter("@SysAdmin", AdminUser));
                    var result = command.ExecuteScalar();

                    // The ELSE branch returns a count, so a login with two db_owner memberships
                    // yields 2, which still counts as access.
                    if (result != DBNull.Value)
                    {
                        return (int)result > 0 ? AdminCredentialsValidationResult.HasAccess : AdminCredentialsValidationResult.NotDbOwner;
                    }
                    return AdminCredentialsValidationResult.NotDbOwner;
                }
            }
            catch (SqlException sqlEx)
            {
                _telemetryPublisher.PublishErrorTelemetry("VerifySysAdminCredentialsSqlException", sqlEx, "");
                return AdminCredentialsValidationResult.InvalidUserOrPassword;
            }
            catch (FluentNHibernate.Cfg.FluentConfigurationException fluentConfigEx)
            {
                _telemetryPublisher.PublishErrorTelemetry("VerifySysAdminCredentialsFluentConfigurationException", fluentConfigEx, "");
                return AdminCredentialsValidationResult.InvalidUserOrPassword;
            }
        }

        /// <summary>
        /// Runs the whole script text as a single command against the named database. It is sent as
        /// one batch, so client-side batch separators such as GO cannot appear in it.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        public void ExecuteDatabaseUpdateScript(string databaseName, string script)
        {
            using (var session = _sessionFactory.MakeSession(databaseName))
            using (var command = session.Connection.CreateCommand())
            {
                session.Transaction.Enlist(command);
                command.CommandText = script;
                command.CommandType = CommandType.Text;

                command.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Records a new version row stamped with the GP user; the latest row by Id is what
        /// GetCurrentSyncAgentVersion later returns.
        /// </summary>
        public void UpdateSyncAgentVersionHistory(string currentVersion)
        {
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                var version = new SyncAgentVersionHistory { Version = currentVersion, UpdatedBy = UserId };
                session.Save(version);
            }
        }

        /// <summary>
        /// Logs the request id before running the rollback procedure, so the log line appears even
        /// if the procedure fails.
        /// </summary>
        public void RollbackSyncRequest(int syncRequestId)
        {
            var logger = LogManager.GetLogger(GetType());
            logger.InfoFormat("Rolling back sync request. Id: {0}", syncRequestId);
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                session.GetNamedQuery("SyncRequestRollback")
                    .SetParameter("SyncRequestId", syncRequestId).ExecuteUpdate();
            }
        }

        /// <summary>
        /// Gets an object that tell us whether the GP Discount Accounts are valid
        /// </summary>
        /// <returns>The first GpDiscountSetting, or null if there is none</returns>
        public GpDiscountSetting GetGpDiscountSetting()
        {
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                return session.GetNamedQuery("ValidateDiscountGLAccounts")
                    .SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(GpDiscountSetting)))
                    .List<GpDiscountSetting>()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns an empty SyncPreviewInfo, not null, when no count procedure is registered for
        /// the type. When a procedure exists but returns no row, the result is null.
        /// </summary>
        public SyncPreviewInfo GetPreviewInfo(Type syncType, bool filterPaymentsByMelvivexBatchId)
        {
            string storedProcedureName;

            if (!StoredProcedureNames.GetCountPollProceduresByType.TryGetValue(syncType, out storedProcedureName))
            {
                return new SyncPreviewInfo();
            }

            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                var query = session.GetNamedQuery(storedProcedureName)
                   .SetParameter("SysDbName", SystemDbName);
                   
                // FilterByMelvivexBatchId is passed only to procedures that declare it, so
                // non-payment previews can share this method.
                if (query.NamedParameters.Contains("FilterByMelvivexBatchId")) 
                {
                    query.SetParameter("FilterByMelvivexBatchId",filterPaymentsByMelvivexBatchId);
                }

                return query.SetResultTransformer(new SyncPreviewInfoResultTransformer()).List<SyncPreviewInfo>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Upserts the single checkpoint for a sync type code, replacing both the token and the
        /// request id that produced it. GetCheckpointToken reads it back.
        /// </summary>
        public void UpdateSyncCheckpointToken(string syncTypeCode, int syncRequestId, long checkpointToken)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    var cp = session.QueryOver<SyncCheckpoint>()
                                    .Where(x => x.SyncTypeCode == syncTypeCode)
                                    .List<SyncCheckpoint>().FirstOrDefault();

                    if (cp != null)
                    {
                        cp.CheckpointToken = checkpointToken;
                        cp.SyncRequestId = syncRequestId;
                    }
                    else
                    {
                        cp = new SyncCheckpoint
                        {
                            SyncTypeCode = syncTypeCode,
                            CheckpointToken = checkpointToken,
                            SyncRequestId = syncRequestId
                        };
                    }

                    session.SaveOrUpdate(cp);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Adds one detail row per call. On RestApiCode.Complete the parent request is also marked
        /// completed with the archive path in the same transaction, so both changes commit together
        /// or not at all.
        /// </summary>
        public void UpdateSyncRequestStatus(int syncRequestId, int chunkId, int syncSessionId, RestApiCode apiCode, Uri nextUrl, string comment, string archivePath)
        {
            syncRequestId.RequireNotNull("syncRequestDetail");

            var syncRequestDetail = new SyncRequestDetail
            {
                RestApiCode = apiCode,
                Status = GPStringHelper.TruncateWithEllipsis(comment, 50),
                SyncSessionId = syncSessionId,
                ChunkId = chunkId,
                SyncRequestId = syncRequestId,
                Url = nextUrl
            };

            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    session.Save(syncRequestDetail);
                    if (apiCode == RestApiCode.Complete)
                    {
                        // Get returns null for an unknown request id, so the following assignment
                        // would throw and nothing would be committed.
                        var syncRequest = session.Get<SyncRequest>(syncRequestId);
                        syncRequest.IsCompleted = true;
                        syncRequest.SyncFilePath = archivePath;
                        session.SaveOrUpdate(syncRequest);
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Marks a request completed without sending it and adds a Complete detail whose status is
        /// "Empty", both in one transaction. An unknown id makes the property assignment throw.
        /// </summary>
        public void CloseUnsentSyncRequest(int syncRequestId)
        {
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (var transaction = session.BeginTransaction())
                {
                    var syncRequest = session.Get<SyncRequest>(syncRequestId);
                    syncRequest.IsCompleted = true;
                    session.SaveOrUpdate(syncRequest);

                    var syncRequestDetail = new SyncRequestDetail
                        {
                            CreatedDate = DateTime.UtcNow,
                            RestApiCode = RestApiCode.Complete,
                            SyncRequestId = syncRequestId,
                            Status = "Empty"
                        };
                    session.Save(syncRequestDetail);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// The validator procedure is chosen by T's class name and always run with IsTest false.
        /// </summary>
        public void ValidateFromMelvivexRecord<T>()
        {
            var storedProcName = StoredProcedureNames.ValidatorsByType[typeof(T).Name];
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                session.GetNamedQuery(storedProcName)
                    .SetParameter("SysDbName", SystemDbName)
                    .SetParameter("IsTest", false)
                    .ExecuteUpdate();
            }
        }
 
        /// <summary>
        /// Runs the inbound payable preprocessing procedure for one request.
        /// </summary>
        public void PreprocInboundPayables(int syncRequestId)
        {
            using (ISession session = _sessionFactory.MakeSession(SyncDbName))
            {
                session
                    .GetNamedQuery("InsertPayableInvoicePreProc")
                    .SetParameter("SysDbName", SystemDbName)
                    .SetParameter("SyncRequestID", syncRequestId)
                    .ExecuteUpdate();
            }
        }

        /// <summary>
        /// SyncVendors maps to "Vendors" and every other option to "Customers"; the first result
        /// row is returned, or null if there is none.
        /// </summary>
        public SyncFilterStats GetSyncFilterTelemetryData(SyncOptionsEnum currentOption)
        {
            var entityType = currentOption == SyncOptionsEnum.SyncVendors ? "Vendors" : "Customers";
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                var query = session.GetNamedQuery("GetSyncFilterTelemetry")
                    .SetParameter("EntityType", entityType)
                    .SetParameter("SysDbName", SystemDbName);

                return query.SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(SyncFilterStats)))
                    .List<SyncFilterStats>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Looks up the version rows for the company database named in the context. Ordering by
        /// major, minor and build descending makes the first row the highest version, for example
        /// 18.4.1 ahead of 18.3.9; null when none exist.
        /// </summary>
        public GpProductVersion GetCompanyGpVersion()
        {
            using (var session = _sessionFactory.MakeSession(SystemDbName))
            {
                var query = session.CreateSQLQuery(@"SELECT CompanyVersions.versionMajor as MajorVersion,
                            CompanyVersions.versionMinor as MinorVersion,
                            CompanyVersions.versionBuild as VersionBuild
                            FROM [dbo].[SY01500] CompanyMaster
                            INNER JOIN [dbo].[DU000020] CompanyVersions
                            ON CompanyMaster.CMPANYID = CompanyVersions.companyID
                            WHERE CompanyMaster.INTERID = :companyDbName
                            ORDER BY CompanyVersions.versionMajor desc,
                                CompanyVersions.versionMinor desc,
                                CompanyVersions.versionBuild desc;")
                    .SetParameter("companyDbName", _connectionContext.CompanyDbName);
                return query.SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(
                    typeof(GpProductVersion))).List<GpProductVersion>().FirstOrDefault();
            }
        }

        #region Private-Protected

        /// <summary>
        /// Shared by CloseSyncSession; isReset is passed through as ResetIsLocked.
        /// </summary>
        private void ProcessSyncSession(int syncSessionId, string vpUserId, bool isReset)
        {
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                session.GetNamedQuery("UpsertSyncSession")
                    .SetParameter("SyncSessionToUnlock", syncSessionId)
                    .SetParameter("VPUserID", vpUserId)
                    .SetParameter("ResetIsLocked", isReset)
                    .ExecuteUpdate();
            }
        }

        /// <summary>
        /// Each value has a set-flag next to it, so a caller can update some flags and leave the
        /// stored values of the others untouched. Path strings work the same way: an empty path
        /// leaves the stored path unchanged.
        /// </summary>
        private void SaveSyncRequestArtifacts(int syncRequestId,
                                            string userId,
                                            string machineName,
                                            string syncType,
                                            SyncDirection syncDirection,
                                            string csvFilePath,
                                            string processFilePath,
                                            bool setHasData,
                                            bool hasData,
                                            bool setHasPayloadError,
                                            bool hasPayloadError,
                                              bool setHasProcessError,
                                              bool hasProcessError)
        {
            using (var session = _sessionFactory.MakeSession(SyncDbName))
            {
                using (var transaction = session.BeginTransaction())
                {
                    // The artifact row is keyed by request id and sync type, so the payload and
                    // process variants for the same pair update one shared row.
                    var request = session
                        .QueryOver<SyncRequestArtifact>()
                        .Where(x => x.SyncRequestId == syncRequestId && x.SyncType == syncType)
                        .List<SyncRequestArtifact>()
                        .FirstOrDefault();

                    if (request == null)
                    {
                        // User, machine and direction are set only when the row is created; later
                        // calls for the same pair keep the original values.
                        request = new SyncRequestArtifact { SyncRequestId = syncRequestId, SyncUser = userId, MachineName = machineName, SyncType = syncType, Direction = syncDirection };
                    }

                    if (!string.IsNullOrEmpty(csvFilePath))
                    {
                        request.Payload = csvFilePath;
                    }

                    if (!string.IsNullOrEmpty(processFilePath))
                    {
                        request.ProcessResult = processFilePath;
                    }

                    // With setHasData false, the hasData argument is ignored and the stored
                    // HasData stays as it was.
                    if (setHasData)
                    {
                        request.HasData = hasData;
                    }

                    if (setHasPayloadError)
                    {
                        request.HasPayloadError = hasPayloadError;
                    }

                    if (setHasProcessError)
                    {
                        request.HasProcessError = hasProcessError;
                    }

                    session.SaveOrUpdate(request);

                    transaction.Commit();
                }
            }
        }

        #endregion

    }
}
