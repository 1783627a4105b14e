/*
 * Base for the result counts shown after a run. TotalCount adds the four counts on every read, so
 * it follows any later change to them.
 */
namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public abstract class ResultsSummary
    {
        public int CountVoided { get; set; }

        public int CountFailed { get; set; }

        public int CountSent { get; set; }

        public int CountPending { get; set; }

        public int TotalCount { get { return CountFailed + CountSent + CountPending + CountVoided; } }
    }
}
