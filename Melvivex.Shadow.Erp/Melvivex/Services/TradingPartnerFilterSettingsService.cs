/*
 * Reads and writes trading partner filter settings and entity emails across the companies of the
 * connection context. Each setting carries a company name, and a write goes only to the company
 * whose CompanyName matches it.
 */
namespace Melvivex.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using ContextData;
    using Shadow.Adapter.Shared.Services;
    using RalveVio.Core.CodeContracts;
    using Shadow.Core.Shadow.BusEvents;
    using Shadow.Core.Shadow.DataContract;
    using Shadow.Core.Shadow.Repository;
    using Shadow.Core.Shadow.Services.ImportEmails;

    public class TradingPartnerFilterSettingsService : ITradingPartnerFilterSettingsService
    {
        private readonly IERPRepository _repository;
        private readonly IGPConnectionContextData _connectionContextData;

        public TradingPartnerFilterSettingsService(IGPConnectionContextData connectionContextData,
                                                   IERPRepository repository)
        {
            _repository = repository;
            _connectionContextData = connectionContextData;
        }

        public IEnumerable<TradingPartnerFilterSetting> GetFilterSettings(PartnerTypeEnum filterSettingType)
        {
            // ToList runs each company's query during that company's turn, before the results are
            // flattened.
            return _connectionContextData.GetResultsForAllCompanies(
                () => _repository.GetTradingPartnerFilterSettings(filterSettingType).ToList())
                .SelectMany(x => x);
        }

        public void UpsertTradingPartnerFilterSettings(IEnumerable<TradingPartnerFilterSetting> settings)
        {
            _connectionContextData.PerformActionOnAllCompanies(() =>
            {
                // Settings naming a company the context never visits are dropped. A company with
                // no matching settings is given an empty list.
                var validSettings =
                    settings.Where(x => x.Company == _connectionContextData.CompanyName).ToList();

                _repository.UpsertTradingPartnerFilterSettings(validSettings);
            });
        }

        public string UpdateEntityEmail(PartnerTypeEnum entityType, TradingPartnerFilterSetting entity, string emailAddress)
        {
            entity.RequireNotNull("entity");
            // Only the company named by the entity updates the email, and every other company
            // yields null. The first non-null result is returned, or null when no company matches.
            // The repository must also implement IEntityEmailService for the cast to succeed.
            var endpoint = _connectionContextData.GetResultsForAllCompanies(() =>
            {
                if (_connectionContextData.CompanyName == entity.Company)
                {
                    return ((IEntityEmailService)_repository).UpdateEntityEmail(entityType, entity.Id, emailAddress);
                }

                return null;
            })
                .FirstOrDefault(x => x != null);

            return endpoint;
        }
    }
}
