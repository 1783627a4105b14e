namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IGlAccountProvider
    {
        /// <summary>
        /// Returns the package's GL accounts; callers choose among them rather than creating new
        /// accounts.
        /// </summary>
        GlAccount[] GetPackageGlAccounts();
        GlAccount GetDefaultDebitAccount();

        /// <summary>
        /// Retrieves an array of all active credit card accounts in the package. 
        /// </summary>
        CreditCardAccount[] GetActivePackageCreditCardAccounts();
    }
}
