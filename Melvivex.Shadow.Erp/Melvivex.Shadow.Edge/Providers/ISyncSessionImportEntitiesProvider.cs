namespace Melvivex.Shadow.Edge.Providers
{    
    using Melvivex.Shadow.Edge.DataAccess;

    /// <summary>
    /// A class whose duty is to interrogate the database and return the SyncSessionImportEntities.
    /// </summary>
    public interface ISyncSessionImportEntitiesProvider
    {
        /// <summary>
        /// Gets the sync session import entities.
        /// </summary>
        /// <param name="syncCapabilities">The sync capabilities.</param>
        /// <returns></returns>
        SyncSessionImportEntities GetSyncSessionImportEntities(SyncCapabilities syncCapabilities);
    }
}
