/*
 * Flags a payment batch whose lowercased name starts with "melvivex" or "vp"; a null batch or a
 * null name yields false.
 */
using Melvivex.Shadow.Core.Shadow.DataInterface;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    public static class ErpPaymentBatchExtensions
    {
        public static bool IsMelvivexBatch(this ErpPaymentBatch batch)
        {
            var batchName = batch?.BatchName?.ToLower();
            return batchName != null && (batchName.StartsWith("melvivex") || batchName.StartsWith("vp"));
        }
    }
}
