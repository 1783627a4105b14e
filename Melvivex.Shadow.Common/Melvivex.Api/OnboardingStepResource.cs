/*
 * Describes one onboarding step: its action as a string, completion and activation timestamps, and
 * its sort order.
 */
namespace Melvivex.Api
{
    using System;

    public class OnboardingStepResource : Resource
    {
        /// <summary>
        /// Byte-backed and numbered from Signup as zero; Action is a string, so nothing in the type
        /// ties its value to these members.
        /// </summary>
        public enum OnboardingAction : byte
        {
            Signup,
            AcceptConnection,
            Sync,
            RegisterBankAccount,
            VerifyMicroDeposits,
            ViewPayablesInbox,
            CreateInvoice,
            ActivateDiscounts,
            AddUsers,
            MakePayment,
            Connect,
            ViewReceivablesInbox,
            ViewPaymentReceipts,
            UpdateProfile
        };

        public string Action { get; set; }
        public DateTime? CompletedTimestamp { get; set; }
        public DateTime? ActivatedTimestamp { get; set; }
        public int Order { get; set; }
    }
}
