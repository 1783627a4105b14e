/*
 * Runs the repository's VerifySysAdminCredentials through the connection context's
 * GetResultsForAllCompanies, logs each answer, and reduces the collected answers to a single
 * AdminCredentialsValidationResult with GetMostConsequential.
 */
using log4net;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Dynamics.Extensions;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.ContextData;

namespace Melvivex.Services
{
    public class DboAccessValidator : IDboAccessValidator
    {
        private readonly ILog _log;
        private readonly ISqlGPRepository _repository;
        private readonly IGPConnectionContextData _gpConnectionContextData;

        public DboAccessValidator(ISqlGPRepository repository, IGPConnectionContextData gpConnectionContextData)
        {
            repository.RequireNotNull("repository");
            
            this._gpConnectionContextData = gpConnectionContextData;
            this._repository = repository;
            this._log = LogManager.GetLogger(this.GetType());
        }

        public AdminCredentialsValidationResult HasDboAccess
        {
            get
            {
                // Nothing is cached, so every read of this property queries the repository again
                // and writes a log line for each result.
                var results =
                    this._gpConnectionContextData.GetResultsForAllCompanies(() =>
                        {
                            var result = this._repository.VerifySysAdminCredentials();
                            this._log.InfoFormat("Has DBO: {0}", result);
                            return result;
                        });

                return results.GetMostConsequential();
            }
        }
    }
}
