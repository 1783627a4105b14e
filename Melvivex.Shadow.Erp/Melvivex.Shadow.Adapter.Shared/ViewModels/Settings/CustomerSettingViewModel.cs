/*
 * Points the shared entity settings screen at customers and receivables. Permissions come from the
 * context's receivables flags, and the names, partner type and sync option below select the
 * customer side.
 */
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Resources;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels.Settings
{
    /// <summary>
    /// The receivables tab of the settings: which customers, and which of their receivables, sync.
    /// </summary>
    public class CustomerSettingViewModel : EntitySettingViewModel
    {
        public CustomerSettingViewModel(IMelvivexContext melvivexContext, IERPStringResources erpStringResources, IEditEmailResultMessageConverter editEmailResultMessageConverter,
            ITradingPartnerFilterSettingsService tradingPartnerFilterSettingsService, SharedTelemetryPublisher telemetryPublisher)
            : base(melvivexContext, erpStringResources, editEmailResultMessageConverter, tradingPartnerFilterSettingsService, telemetryPublisher)
        {
        }

        public override bool HasPermissions => MelvivexContext.HasSyncReceivablesPermissions;
        /// <summary>
        /// Built by the base helper from only the receivables permissions the user lacks.
        /// </summary>
        public override string MissingPermissionsMessage => GetMissingPermissionsMessage(MelvivexContext.MissingSyncReceivablesPermissions);
        /// <summary>
        /// Capitalized and plural for display, while DocumentName is the lower-case singular.
        /// </summary>
        public override string CapitalDocumentName => "Receivables";
        protected override string EntityName => "Customer";
        protected override string DocumentName => "receivable";
        protected override PartnerTypeEnum EntityType => PartnerTypeEnum.Customer;
        protected override SyncOptionsEnum SyncOption => SyncOptionsEnum.AccountsReceivable;
    }
}
