/*
 * Contract for building sync preview info for a sync type, with an option to filter payments by
 * batch id.
 */
using System;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public interface IAccountingPackagePollingService
    {
        SyncPreviewInfo GetPreviewInfo(Type syncType, bool filterPaymentsByMelvivexBatchId);
    }
}
