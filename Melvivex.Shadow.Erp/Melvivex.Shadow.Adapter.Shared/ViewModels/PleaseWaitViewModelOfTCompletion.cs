/*
 * Runs a caller-supplied action off the UI thread while showing a description, then sends a
 * completion message of any type on the messenger. SharedViewModelFactory fills in the
 * description, action, message and token after resolving the instance. OnInvoke then starts the
 * work and returns false at once.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class PleaseWaitViewModel<TCompletion> : PleaseWaitViewModel
    {
        private string _operationDescription;

        public PleaseWaitViewModel(IMessenger messenger)
            : base(messenger)
        {
        }

        public string OperationDescription
        {
            get { return this._operationDescription; }

            set
            {
                // An equal value returns early, so setting the same text raises no
                // PropertyChanged.
                if (this._operationDescription == value)
                {
                    return;
                }

                this._operationDescription = value;
                this.RaisePropertyChanged(() => OperationDescription);
            }
        }
        public Action Operation { get; set; }
        public TCompletion CompletionMessage { get; set; }
        public object Token { get; set; }

        public override bool OnInvoke()
        {
            Task.Factory.StartNew(PerformOperation);
            return false;
        }

        private void PerformOperation()
        {
            // Operation must be set before invoke; the completion message is sent even if it
            // throws.
            try
            {
                this.Operation();
            }
            finally
            {
                // The completion is held back 777 ms after the action ends, even when the action
                // throws or finishes at once.
                Thread.Sleep(777);

                // Sent on the UI thread with Token, so only recipients registered for that token
                // receive CompletionMessage.
                this.InvokeOnUI(() => this.MessengerInstance.Send(this.CompletionMessage, this.Token));
            }
        }
    }
}
