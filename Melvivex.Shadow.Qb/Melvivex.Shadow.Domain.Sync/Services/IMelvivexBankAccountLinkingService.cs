/*
 * IEntityLinkPersister specialized to BankAccount, adding no members of its own.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexBankAccountLinkingService : IEntityLinkPersister<BankAccount>
    {
    }
}
