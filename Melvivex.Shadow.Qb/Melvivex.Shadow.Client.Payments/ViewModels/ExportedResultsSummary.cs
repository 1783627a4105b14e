/*
 * Builds a summary line such as "3 payments exported, 2 failed"; the failure part appears only
 * when CountFailed is above zero.
 */
namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class ExportedResultsSummary : ResultsSummary
    {
        public override string ToString()
        {
            return string.Format("{0} payment{1} exported", CountSent, CountSent == 1 ? string.Empty : "s") +
                   (CountFailed > 0 ? string.Format(", {0} failed", CountFailed) : string.Empty);
        }
    }
}
