/*
 * Builds activity view models by passing one shared messenger, fixed at construction, to a creator
 * delegate that the caller supplies.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Integration.Activities;
using Melvivex.Shadow.Client.Integration.ViewModels;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Integration.Activities
{


    public class SyncActivityViewModelFactory
    {
        readonly IMessenger _messenger;
        public SyncActivityViewModelFactory(IMessenger messenger)
        {
            _messenger = messenger;
        }

        public T Make<T>(Func<IMessenger, T> creator) where T : ActivityViewModel
        {
            CodeContractExtensions.RequireNotNull(creator, "creator");
            // The creator is checked against null first. It is then called once with the stored
            // messenger, and its result is returned as is.
            return creator(_messenger);
        }
    }
}
