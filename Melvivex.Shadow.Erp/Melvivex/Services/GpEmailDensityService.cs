using Melvivex.Shadow;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Dynamics.Extensions;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.ContextData;

namespace Melvivex.Services
{
    /// <summary>
    /// Service to generate telemetry about email density in GP
    /// </summary>
    public class GpEmailDensityService : IErpEmailDensityService
    {
        /// <summary>
        /// Both density methods sum per-company telemetry into one total across all configured
        /// companies.
        /// </summary>
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly IGPConnectionContextData _gpConnectionContextData;

        public GpEmailDensityService(ISqlGPRepository sqlGpRepository, IGPConnectionContextData connectionContextData)
        {
            sqlGpRepository.RequireNotNull("sqlGpRepository");
            this._sqlGpRepository = sqlGpRepository;
            this._gpConnectionContextData = connectionContextData;
        }

        /// <summary>
        /// Gets the vendor email density.
        /// </summary>
        /// <param name="totalEmails">The total vendors with emails.</param>
        /// <param name="totalEligible">The total sync eligible vendors.</param>
        public void GetVendorEmailDensity(out int totalEmails, out int totalEligible)
        {
            // Companies are queried one by one, then CondenseStats merges them before the totals
            // are taken.
            var result = this._gpConnectionContextData.GetResultsForAllCompanies(
                () => this._sqlGpRepository.GetSyncFilterTelemetryData(SyncOptionsEnum.Vendors)).CondenseStats();
            // Records with one e-mail and with several are both counted as having e-mail, e.g. 3
            // single plus 2 multiple gives 5.
            totalEmails = result.TotalSelectedWithMultipleEmails + result.TotalSelectedWithSingleEmail;
            totalEligible = result.TotalSelected;
        }

        /// <summary>
        /// Gets the customer email density.
        /// </summary>
        /// <param name="totalEmails">The total customers with emails.</param>
        /// <param name="totalEligible">The total sync eligible customers.</param>
        public void GetCustomerEmailDensity(out int totalEmails, out int totalEligible)
        {
            var result = this._gpConnectionContextData.GetResultsForAllCompanies(
                () => this._sqlGpRepository.GetSyncFilterTelemetryData(SyncOptionsEnum.Customers)).CondenseStats();
            // Same combination as for vendors: single plus multiple e-mail counts form
            // totalEmails.
            totalEmails = result.TotalSelectedWithMultipleEmails + result.TotalSelectedWithSingleEmail;
            totalEligible = result.TotalSelected;
        }
    }
}
