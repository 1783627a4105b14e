/*
 * Builds a summary line such as "1 payment imported" or "4 payments imported, 1 failed"; the
 * failure part appears only when CountFailed is above zero.
 */
namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class ImportedResultsSummary : ResultsSummary
    {
        public override string ToString()
        {
            return string.Format("{0} payment{1} imported", CountSent, CountSent == 1 ? string.Empty : "s") +
                   (CountFailed > 0 ? string.Format(", {0} failed", CountFailed) : string.Empty);
        }
    }
}
