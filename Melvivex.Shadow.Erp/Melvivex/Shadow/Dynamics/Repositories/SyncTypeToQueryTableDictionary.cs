/*
 * Shared map from seven GP domain types to the names of their OutQueue types, for example
 * GPReceivable to OutQueueOpenReceivableDetail. The values come from typeof(...).Name, so renaming
 * an OutQueue class changes the stored string. Types such as GPPayableCheck have no entry, so the
 * indexer throws KeyNotFoundException for them.
 */
namespace Melvivex.Shadow.Dynamics.Repositories
{
    using System;
    using System.Collections.Generic;
    using Domain;

    internal class SyncTypeToQueryTableDictionary : Dictionary<Type, string>
    {
        private static readonly SyncTypeToQueryTableDictionary _instance
            = new SyncTypeToQueryTableDictionary();

        private SyncTypeToQueryTableDictionary()
        {
            Add(typeof(GPCustomer), typeof(OutQueueCustomer).Name);
            Add(typeof(GPVendor), typeof(OutQueueVendor).Name);
            Add(typeof(GPReceivable), typeof(OutQueueOpenReceivableDetail).Name);
            Add(typeof(GPPayable), typeof(OutQueueOpenPayable).Name);
            Add(typeof(GPCheckbook), typeof(OutQueueCheckbook).Name);
            Add(typeof(GPPaymentCommand), typeof(OutQueuePaymentCommand).Name);
            Add(typeof(GPVendorPayment), typeof(OutQueueVendorPayment).Name);            
        }

        public static SyncTypeToQueryTableDictionary Instance
        {
            get { return _instance; }
        }
    }
}
