/*
 * Enumerations for the system a loading view names as the one being contacted, and for the state
 * of an email check.
 */
namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public enum CommunicatingSystem
    {
        None, Melvivex, QuickBooks,
        // Other names the modules read the values under.
        Shadow = None, Application = None,
        VpServer = Melvivex, Vault = Melvivex, Payments = Melvivex, Destination = Melvivex,
        Quickbooks = QuickBooks, Qb = QuickBooks, QBCP = QuickBooks, Desktop = QuickBooks, BackOffice = QuickBooks
    };

    /// <summary>
    /// NotSet is the zero value, so a status that was never assigned reads as NotSet, not as Valid
    /// or Invalid.
    /// </summary>
    public enum EmailValidStatus { NotSet, Valid, Invalid}
}
