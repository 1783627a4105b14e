using DORSANO.Sync.Contracts;

namespace Melvivex.Shadow
{
    /// <summary>
    /// Syncs one accounting package; registered under the package's name.
    /// </summary>
    public interface ISyncAdapter
    {
        AccountingPackageType AccountingPackage { get; }
        bool CanSync { get; }
        void Sync(SyncOption selectedOption);
    }
}
