namespace Melvivex.Shadow.Client.Common.ViewModels
{
    /// <summary>
    /// How a workflow step ended. The modules name one outcome in several ways; those names share
    /// one value, so a status set under one name is read under the others:
    /// a finished step (view models complete with Completed, controllers test Success, Ok, Passed,
    /// Continue, ...), a cancelled step (Cancelled, Canceled, Cancel, Abort), and a step to show
    /// again with fresh data (selection view models refresh with Refresh; the controllers loop on
    /// Restart, Retry, Back, Backup, Stepback, Incomplete, End or Failed).
    /// </summary>
    public enum WorkflowStatus
    {
        Success,
        Succeeded = Success,
        Completed = Success,
        Complete = Success,
        Finish = Success,
        Finished = Success,
        Passed = Success,
        Ok = Success,
        Continue = Success,
        Committed = Success,
        AuthorizationSucceeded = Success,
        SelectionSucceeded = Success,
        RunSucceeded = Success,

        Cancelled,
        Canceled = Cancelled,
        Cancel = Cancelled,
        Abort = Cancelled,

        Refresh,
        Restart = Refresh,
        Retry = Refresh,
        Back = Refresh,
        Backup = Refresh,
        Stepback = Refresh,
        Incomplete = Refresh,
        End = Refresh,
        Failed = Refresh,

        /// <summary>The sync activity runs its controller again.</summary>
        Running,

        PaymentReceiptsDontHaveLinkedInvoices
    }
}
