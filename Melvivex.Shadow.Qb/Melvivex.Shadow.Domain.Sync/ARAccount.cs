/*
 * ARAccount is a GlAccount subtype with no members of its own.
 */
namespace Melvivex.Shadow.Domain.Sync
{
    public class ARAccount : GlAccount
    {
        public ARAccount()
        {
        }
    }
}
