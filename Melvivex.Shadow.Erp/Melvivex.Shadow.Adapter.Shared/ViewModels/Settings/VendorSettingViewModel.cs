/*
 * Points the shared entity settings screen at vendors and payables. Permissions come from the
 * context's payables flags, and the names, partner type and sync option below select the vendor
 * side.
 */
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Resources;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels.Settings
{
    /// <summary>
    /// The payables tab of the settings: which vendors, and which of their payables, sync.
    /// </summary>
    public class VendorSettingViewModel : EntitySettingViewModel
    {
        public VendorSettingViewModel(IMelvivexContext melvivexContext, IERPStringResources erpStringResources, IEditEmailResultMessageConverter editEmailResultMessageConverter,
            ITradingPartnerFilterSettingsService tradingPartnerFilterSettingsService, SharedTelemetryPublisher telemetryPublisher)
            : base(melvivexContext, erpStringResources, editEmailResultMessageConverter, tradingPartnerFilterSettingsService, telemetryPublisher)
        {
        }

        public override bool HasPermissions => MelvivexContext.HasSyncPayablesPermissions;
        /// <summary>
        /// Built by the base helper from only the payables permissions the user lacks.
        /// </summary>
        public override string MissingPermissionsMessage => GetMissingPermissionsMessage(MelvivexContext.MissingSyncPayablesPermissions);
        /// <summary>
        /// Capitalized and plural for display, while DocumentName is the lower-case singular.
        /// </summary>
        public override string CapitalDocumentName => "Payables";
        protected override string EntityName => "Vendor";
        protected override string DocumentName => "payable";
        protected override PartnerTypeEnum EntityType => PartnerTypeEnum.Vendor;
        protected override SyncOptionsEnum SyncOption => SyncOptionsEnum.AccountsPayable;
    }
}
