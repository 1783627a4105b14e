/*
 * Declares a parameterless validity check; neither type parameter appears in any member.
 */
namespace Melvivex.Shadow.Domain.Sync.Strategies
{
    public interface ILinkAssignmentValidator<TUnlinked, TAssigned>
    {
        bool IsValid();
    }
}
