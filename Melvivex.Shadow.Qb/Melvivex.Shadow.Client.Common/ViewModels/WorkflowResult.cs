namespace Melvivex.Shadow.Client.Common.ViewModels
{
    /// <summary>
    /// The status a workflow step ended with and what it produced.
    /// </summary>
    public class WorkflowResult<T>
    {
        public WorkflowResult()
        {
        }

        public WorkflowResult(WorkflowStatus status, T result)
        {
            Status = status;
            Result = result;
        }

        public WorkflowStatus Status { get; set; }

        public T Result { get; set; }
    }
}
