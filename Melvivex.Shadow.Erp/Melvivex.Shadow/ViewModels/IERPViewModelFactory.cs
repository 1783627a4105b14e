/*
 * Extends IViewModelFactory with parameterized ReadyToSync and SyncFilter builders and three view
 * model properties; SyncFilter takes a plain int tab index.
 */
namespace Melvivex.Shadow.ViewModels
{
    public interface IERPViewModelFactory : IViewModelFactory
    {
        IViewModel ReadyToSync(SyncOptionsEnum syncOption);

        IViewModel SyncFilter(int tabIndex);

        IViewModel Checklist { get; }

        IDboAccessRequestViewModel DboAccessRequest { get; }

        IViewModel ErpLogOn { get; }
    }
}
