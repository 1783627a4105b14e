/*
 * An entity with a link status, a name, a reference and a read-only display name.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public interface IUnlinkedEntity
	{
        string DisplayName { get; }
		string Name { get;  set; }
		string ClientReferenceId { get;  set; }
		LinkStatus LinkStatus { get;  set; }
	}
}
