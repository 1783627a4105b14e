/*
 * Backs the general error page. Each constructor keeps an exception for the view and logs it once,
 * wrapped in an UnhandledViewException, and the header text comes from resources. Completion is
 * always allowed, and completing or cancelling both return an EmptyWorkflowResult.
 */
namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Properties;
    using Melvivex.Shadow.Client.Integration.Telemetry;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    public class UnhandledExceptionViewModel : AsyncViewModel<object>
    {
        /// <summary>
        /// Overload resolution picks this constructor when the argument's static type is not
        /// AggregateException, even if the runtime object is one. In that case the aggregate itself
        /// is kept and logged.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public UnhandledExceptionViewModel(System.Exception exception, IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            CodeContractExtensions.RequireNotNull(workflowManager, nameof(workflowManager));
            CodeContractExtensions.RequireNotNull(exception, nameof(exception));

            Exception = exception;
            new UnhandledViewException(exception.Message, exception).LogException();
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public UnhandledExceptionViewModel(AggregateException exception, IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            CodeContractExtensions.RequireNotNull(workflowManager, nameof(workflowManager));
            CodeContractExtensions.RequireNotNull(exception, nameof(exception));

            // Only the first inner exception is kept. An AggregateException with no inner
            // exception leaves Exception null, and the null-conditional below then logs a null
            // message with a null inner exception.
            Exception = exception.InnerException;

            new UnhandledViewException(exception.InnerException?.Message, exception.InnerException).LogException();
        }

        public static string HeaderText
        {
            get { return Resources.ErrorPageHeaderText; }
        }

        public object Exception { get; }

        protected override bool CanComplete()
        {
            return true;
        }

        protected override object OnComplete()
        {
            return new EmptyWorkflowResult();
        }

        protected override object OnCancel()
        {
            return new EmptyWorkflowResult();
        }
    }
}
