/*
 * Extends IReturnType's timestamps with a read-only transaction identifier and currency reference.
 */
namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    public interface ITransactionReturnType : IReturnType {
        string TransactionId { get; }
        CurrencyRef CurrencyRef { get; }
    }
}
