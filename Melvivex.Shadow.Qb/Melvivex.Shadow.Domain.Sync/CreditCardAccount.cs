/*
 * Marks a GL account as a credit card account, adding no members of its own.
 */
namespace Melvivex.Shadow.Domain.Sync {
    public class CreditCardAccount : GlAccount {

        public CreditCardAccount() {
        }
    }
}
