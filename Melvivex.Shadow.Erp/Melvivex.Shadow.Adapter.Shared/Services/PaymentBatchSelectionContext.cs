/*
 * Holds the current payment batch selection behind a lock. Reads hand out a new list copied from
 * the stored one, and writes replace the stored contents, so callers never share the internal
 * list.
 */
using System.Collections.Generic;
using log4net;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class PaymentBatchSelectionContext : IPaymentBatchSelectionContext
    {
        readonly object _syncObject = new object();
        private readonly List<PaymentBatchSelection> _batchNames = new List<PaymentBatchSelection>();
        private readonly ILog _log;

        public PaymentBatchSelectionContext()
        {
            _log = LogManager.GetLogger(GetType());
        }

        public List<PaymentBatchSelection> SelectedBatchNames
        {
            get
            {
                lock (_syncObject)
                {
                    _log.Debug("Getting PaymentBatchSelectionContext");
                    // Because the copy is taken under the lock, a caller may change the returned
                    // list without affecting the stored selection or racing a concurrent set.
                    var result = new List<PaymentBatchSelection>();
                    result.AddRange(_batchNames);
                    return result;
                }
            }
            set
            {
                lock (_syncObject)
                {
                    _log.Debug("Setting PaymentBatchSelectionContext");
                    // Clear followed by AddRange keeps the same list instance and copies the given
                    // items instead of holding on to the caller's list.
                    _batchNames.Clear();
                    _batchNames.AddRange(value);
                }
            }
        }
    }
}
