/*
 * Presents an actionable exception as a view model. The original exception is wrapped in
 * ActionableViewException and logged once, when the model is constructed. The exception's
 * instructions are turned into numbered items, and the header and error code are exposed for
 * display. Completion is always allowed, and both completing and cancelling yield an
 * EmptyWorkflowResult.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Integration.Views;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync.Exceptions;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public class ActionableExceptionViewModel : AsyncViewModel<object>
    {
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public ActionableExceptionViewModel(Exception exception, IActionableException actionableException, IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            workflowManager.RequireNotNull("workflowManager");
            actionableException.RequireNotNull("actionableException");
            exception.RequireNotNull("exception");
            Exception = actionableException;

            new ActionableViewException(exception.Message, exception).LogException();

            var counter = 1;
            // The counter is captured by the lambda and ToList runs it at once, so items read
            // "1.", "2." and so on in order; a null instruction becomes empty text, and null
            // Instructions give an empty list.
            Instructions = (actionableException.Instructions)?.Select(x => new InstructionItemViewModel(string.Format("{0}.", counter++), x ?? string.Empty)).ToList() 
                ?? new List<InstructionItemViewModel>();
        }

        public List<InstructionItemViewModel> Instructions { get; }

        public string HeaderText
        {
            get
            {
                return Exception.ExceptionDisplayName;
            }
        }

        public string ErrorCode
        {
            get
            {
                // Falls back to the fixed code when the exception is not an IDisplayableException
                // or its ErrorCode is null.
                return (Exception as IDisplayableException)?.ErrorCode ?? "QD1000";
            }
        }
        public IActionableException Exception { get; }

        /// <summary>
        /// Nothing is validated before completing.
        /// </summary>
        protected override bool CanComplete()
        {
            return true;
        }

        protected override object OnComplete()
        {
            return new EmptyWorkflowResult();
        }

        /// <summary>
        /// Cancelling returns the same result type as completing.
        /// </summary>
        protected override object OnCancel()
        {
            return new EmptyWorkflowResult();
        }
    }
}
