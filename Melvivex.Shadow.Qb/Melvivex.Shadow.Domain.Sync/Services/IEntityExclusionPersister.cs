/*
 * Saves exclusions, either of whole trading partners or of single documents given as
 * IExcludableDocument.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IEntityExclusionPersister
    {
        void ExcludeTradingPartners(TradingPartner[] excludedTradingPartners);
        void SaveExcludedDocuments(IExcludableDocument[] documents);
	}
}
