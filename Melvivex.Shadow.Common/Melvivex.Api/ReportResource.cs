/*
 * A named report with an optional category; null stays distinct from Payable, the zero member.
 */
namespace Melvivex.Api
{
    public enum ReportCategory
    {
        Payable,
        Receivable,
        Network
    }

    public class ReportResource : Resource
    {
        public string Name { get; set; }

        public ReportCategory? Category { get; set; }
    }
}
