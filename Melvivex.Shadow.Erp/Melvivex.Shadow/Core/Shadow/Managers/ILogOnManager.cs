namespace Melvivex.Shadow.Core.Shadow.Managers
{
    /// <summary>
    /// Pass true when changing the Melvivex company, and false for an ordinary sign-on.
    /// </summary>
    public interface ILogOnManager
    {
        void Execute(bool switchingMelvivexCompany);
    }
}
