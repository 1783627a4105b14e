/*
 * Builds payment batch view models for every company in the connection context. The
 * display-only-Melvivex filter setting is looked up once. Each company's batches are then fetched
 * with that filter, sorted, and wrapped together with that company's name and database name, and
 * the per-company lists are flattened into one sequence.
 */
namespace Melvivex.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using ContextData;
    using GalaSoft.MvvmLight.Messaging;
    using Shadow.Adapter.Shared.ViewModels;
    using Shadow.Core.Shadow.DataContract;
    using Shadow.Core.Shadow.DataInterface;
    using Shadow.Core.Shadow.Services;
    using Shadow.Dynamics.Extensions;
    using Shadow.Dynamics.Repositories;

    public class PaymentBatchViewModelProvider : IPaymentBatchViewModelProvider
    {
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly IMessenger _messenger;
        private readonly ISyncFilterSettingsService _settingsService;
        private readonly IGPConnectionContextData _gpConnectionContextData;

        public PaymentBatchViewModelProvider(
            IMessenger messenger,
            ISqlGPRepository sqlGpRepository, ISyncFilterSettingsService settingsService, IGPConnectionContextData gpConnectionContextData)
        {
            _messenger = messenger;
            _sqlGpRepository = sqlGpRepository;
            _settingsService = settingsService;
            _gpConnectionContextData = gpConnectionContextData;
        }

        public IEnumerable<PaymentBatchViewModel> GetPaymentBatches()
        {
            // Read once, outside the per-company loop, and applied to every company.
            var displayOnlyMelvivexBatches = GetDisplayOnlyMelvivexPaymentsSetting();
            return _gpConnectionContextData.GetResultsForAllCompanies(() =>
            {
                var userPaymentBatches = GetSortedPaymentBatches(displayOnlyMelvivexBatches);
                // ToList runs the projection during this company's turn. A deferred Select would
                // read CompanyName and CompanyDbName only when the outer sequence is enumerated,
                // outside that turn.
                return userPaymentBatches.Select(batch =>
                {
                    var isMelvivexPaymentBatch = batch.IsMelvivexBatch();
                    return new PaymentBatchViewModel(_messenger, isMelvivexPaymentBatch, batch, _gpConnectionContextData.CompanyName,
                        _gpConnectionContextData.CompanyDbName);
                }).ToList();
            })
                .SelectMany(x => x);
        }

        private bool GetDisplayOnlyMelvivexPaymentsSetting()
        {
            var filterSetting = _settingsService.GetFilterSettingByType(FilterSettingType.DisplayOnlyMelvivexPaymentBatches);
            // Falls back to the type's default value when no setting of that type is found.
            return filterSetting?.SettingValue ?? FilterSetting.GetDefaultValueByType(FilterSettingType.DisplayOnlyMelvivexPaymentBatches);
        }

        private IEnumerable<ErpPaymentBatch> GetSortedPaymentBatches(bool filterByMelvivexBatchId)
        {
            // OrderByDescending on a boolean puts Melvivex batches first, and within each group
            // the batches are sorted by name.
            return _sqlGpRepository.GetPaymentBatches(filterByMelvivexBatchId)
                .OrderByDescending(x => x.IsMelvivexBatch()).ThenBy(x => x.BatchName);
        }
    }
}
