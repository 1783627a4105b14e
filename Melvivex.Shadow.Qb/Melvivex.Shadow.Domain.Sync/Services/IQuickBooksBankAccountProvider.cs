/*
 * IEntitiesProvider specialized to BankAccount, adding no members of its own.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksBankAccountProvider : IEntitiesProvider<BankAccount>
    {
    }
}
