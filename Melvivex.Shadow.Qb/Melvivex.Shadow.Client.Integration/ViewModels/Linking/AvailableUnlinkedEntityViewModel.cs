/*
 * An immutable pairing of a display name with an entity of any type, for showing an entity in a
 * list.
 */
namespace Melvivex.Shadow.Client.Integration.ViewModels.Linking
{
    public class AvailableUnlinkedEntityViewModel<TAssigned>
    {
        public AvailableUnlinkedEntityViewModel(string displayName, TAssigned entity)
        {
            DisplayName = displayName;
            Entity = entity;
        }

        public string DisplayName { get; private set; }
        public TAssigned Entity { get; private set; }
    }
}
