using System;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    /// <summary>
    /// Asks for an administrator login before work that needs database owner access, and blocks
    /// the calling thread until the request screen has confirmed that access.
    /// </summary>
    public class DboAccessManager : IDboAccessManager
    {
        private readonly IMessenger _messenger;
        private readonly IERPViewModelFactory _erpViewModelFactory;

        public DboAccessManager(IMessenger messenger, IERPViewModelFactory erpViewModelFactory)
        {
            messenger.RequireNotNull("messenger");
            erpViewModelFactory.RequireNotNull("erpViewModelFactory");

            _messenger = messenger;
            _erpViewModelFactory = erpViewModelFactory;
        }

        /// <summary>
        /// Throws when the user goes back from the request instead of confirming access, so the
        /// elevated action does not run.
        /// </summary>
        public void Execute()
        {
            var request = _erpViewModelFactory.DboAccessRequest;
            _messenger.Send(new InvokeViewModelMessage(request));

            if (!request.CompletionSource.Task.Result)
            {
                throw new OperationCanceledException("Database owner access was not given.");
            }
        }
    }
}
