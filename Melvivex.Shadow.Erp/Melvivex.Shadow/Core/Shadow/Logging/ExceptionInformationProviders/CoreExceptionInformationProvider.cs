using System.Collections.Generic;
using Melvivex.Shadow.Core.Properties;

namespace Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders
{
    /// <summary>
    /// Registers the core sync agent exceptions with their error codes and resource messages in the
    /// shared exception information store.
    /// </summary>
    public class CoreExceptionInformationProvider : ExceptionInformationProvider
    {
        /// <summary>
        /// Stores core exceptions in the expected format.
        /// Because of the way info is stored in the dictionary,
        /// this will prevent duplicated exception infos (since this is slightly more scalable
        /// than a top-level if-else clause.
        /// </summary>
        private readonly Dictionary<string, IncompleteExceptionInformation> _coreExceptionInformation =
            new Dictionary<string, IncompleteExceptionInformation>
            {
                {
                    "CheckSyncAgentVersionException",
                    new IncompleteExceptionInformation("GP3009", ExceptionInformationResources.CheckSyncAgentVersionExceptionMessage)
                },
                {
                    "DownloadSyncAgentException",
                    new IncompleteExceptionInformation("GP3010", ExceptionInformationResources.DownloadSyncAgentExceptionMessage)
                },
                {
                    "UnhandledException",
                    new IncompleteExceptionInformation("GP3500", ExceptionInformationResources.UnhandledExceptionMessage)
                },
            };

        public CoreExceptionInformationProvider()
        {
            // Runs at construction, so these entries are available as soon as the provider exists.
            this.AppendToExceptionInformationStore(this._coreExceptionInformation);
        }
    }
}
