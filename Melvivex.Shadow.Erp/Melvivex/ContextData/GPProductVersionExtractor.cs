/*
 * Returns the current company's GP version as a dotted string, querying the repository once and
 * caching the result. The query is skipped until a current Melvivex company exists and the GP
 * user, system database and company database names are all set.
 */
using Melvivex.Shadow;
using Melvivex.Shadow.Core.Shadow;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.ContextData
{
    /// <summary>
    ///     Extracts GP's product version from an active GP session
    /// </summary>
    public class GPProductVersionExtractor : IProductVersionExtractor
    {
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly IGPConnectionContextData _gpConnectionContext;
        /// <summary>
        /// Null means not fetched yet, so a null result from the repository is retried on the next
        /// Extract call.
        /// </summary>
        private string _gpVersion;

        public GPProductVersionExtractor(ISqlGPRepository sqlGpRepository,
            IGPConnectionContextData gpConnectionContext)
        {
            _sqlGpRepository = sqlGpRepository;
            _gpConnectionContext = gpConnectionContext;
            _gpVersion = null;
        }

        public string Extract()
        {
            if (_gpVersion == null && CanAccessGpDatabase())
            {
                _gpVersion = _sqlGpRepository.GetCompanyGpVersion()?.GetFullVersion();
            }

            return _gpVersion;
        }

        /// <summary>
        ///     GP cannot access all the databases without a valid company (even for melvivex user)
        ///     so bail
        /// </summary>
        private bool CanAccessGpDatabase()
        {
            var melvivexContext = MelvivexContext.Instance;


            // The == true comparison turns a null Instance into false.
            return melvivexContext?.CurrentCompanyId.HasValue == true &&
                   !string.IsNullOrEmpty(_gpConnectionContext.User) &&
                   !string.IsNullOrEmpty(_gpConnectionContext.SystemDbName) &&
                   !string.IsNullOrEmpty(_gpConnectionContext.CompanyDbName);
        }
    }
}
