namespace Melvivex.Shadow.Client.Payments.Domain
{
    using Melvivex.Shadow.Domain.Sync;
    using RalveVio.Core.CodeContracts;

    /// <summary>
    /// The rules.
    /// </summary>
    public static class Rules
    {
        /// <summary>
        /// The can use for payments.
        /// </summary>
        /// <param name="account">
        /// The account.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool CanUseForPayments(this BankAccount account)
        {
            // Passing a null account is treated as a caller error rather than returning false.
            account.RequireNotNull("account");

            // All three conditions must hold: a locked account is refused even when active and
            // verified.
            return account.IsLocked == false && account.IsActive && account.IsVerified;
        }
    }
}
