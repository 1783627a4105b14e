/*
 * Pages of the error-report flow, from opting in to closing.
 */
namespace Melvivex.Shadow.ViewModels
{
    public enum SendErrorReportPage
    {
        OptIn,
        SendReportAndCloseOrRestart,
        CloseOrRestart
    }
}
