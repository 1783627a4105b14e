/*
 * Extends the ERP view-model factory with four GP screens: log-on setup, system database setup,
 * company picking and archive location.
 */
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public interface IGPViewModelFactory : IERPViewModelFactory
    {
        IViewModel GPLogOnSetup { get; }
        IViewModel GPSystemDbSetup { get; }
        IViewModel PickGpCompanies { get; }
        IViewModel PickArchiveLocation { get; }
    }
}
