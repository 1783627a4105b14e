/*
 * Backs the error page shown when the Melvivex connection is closed. It keeps the exception for
 * the view, wraps it in a MelvivexConnectionClosedViewException with the same message and the
 * original as inner exception to log it, and offers a fixed header text from resources. Completion
 * is always allowed, and completing or cancelling both return an EmptyWorkflowResult typed as
 * object.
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

    /// <summary>
    /// Error page for a lost Melvivex connection; the error is logged once, when the page is built.
    /// </summary>
    public class MelvivexConnectionClosedExceptionViewModel : AsyncViewModel<object>
    {
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public MelvivexConnectionClosedExceptionViewModel(System.Exception exception, IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            CodeContractExtensions.RequireNotNull(workflowManager, nameof(workflowManager));
            // This check must come before the log call reads exception.Message, which would
            // otherwise throw NullReferenceException.
            CodeContractExtensions.RequireNotNull(exception, nameof(exception));

            Exception = exception;

            new MelvivexConnectionClosedViewException(exception.Message, exception).LogException();
        }

        public static string HeaderText
        {
            get { return Resources.MelvivexConnectionExceptionPageHeaderText; }
        }

        /// <summary>
        /// Typed as object, so the view binds to whatever exception was passed in, not to the
        /// logged wrapper.
        /// </summary>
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
