/*
 * Reads excluded entities as strings and excluded documents as records.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
	public interface IEntityExclusionProvider
	{
		string[] GetExcludedEntities();
        ExcludedDocument[] GetExcludedDocuments();
    }
}
