/*
 * Rolls back one sync request only in the company whose database name matches the given one. The
 * check runs inside the per-company action and reads the context's current CompanyDbName, so other
 * companies are left untouched. A name that matches no company rolls back nothing.
 */
namespace Melvivex.Services
{
    #region usings

    using ContextData;
    using Shadow.Dynamics.Repositories;

    #endregion

    public class GpSyncService : IGpSyncService
    {
        private readonly ISqlGPRepository _repository;
        private readonly IGPConnectionContextData _connectionContextData;

        public GpSyncService(ISqlGPRepository repository, IGPConnectionContextData connectionContextData)
        {
            _repository = repository;
            _connectionContextData = connectionContextData;
        }

        public void RollbackSyncRequest(int syncRequestId, string companyDbName)
        {
            _connectionContextData.PerformActionOnAllCompanies(() =>
            {
                if (companyDbName == _connectionContextData.CompanyDbName)
                {
                    _repository.RollbackSyncRequest(syncRequestId);
                }
            });
        }
    }
}
