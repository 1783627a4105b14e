/*
 * Registers the shared adapter's error keys with the core exception information store, so each key
 * resolves to an error code and a resource message. Construction alone does the registration.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Adapter.Shared.Properties;
using Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders;

namespace Melvivex.Shadow.Adapter.Shared.Logging
{
    public class SharedExceptionInformationProvider : CoreExceptionInformationProvider
    {
        /// <summary>
        /// Keys are the exception names given when publishing error telemetry, and VpLogOnManager
        /// uses "DetermineMissingPermissionsException". Each value pairs a code with a message from
        /// SharedExceptionInformationResources.
        /// </summary>
        private readonly Dictionary<string, ExceptionInformationProvider.IncompleteExceptionInformation>
            _sharedExceptionInformation = new Dictionary<string, ExceptionInformationProvider.IncompleteExceptionInformation>
            {
                {"DetermineMissingPermissionsException", new ExceptionInformationProvider.IncompleteExceptionInformation("GP3001", SharedExceptionInformationResources.DetermineMissingPermissionsExceptionMessage)},
                {"ParseCsvEmailsArgumentException", new ExceptionInformationProvider.IncompleteExceptionInformation("GP3014", SharedExceptionInformationResources.ParseCsvEmailsArgumentExceptionMessage)},
                {"ParseCsvEmailsIndexOutOfRangeException", new ExceptionInformationProvider.IncompleteExceptionInformation("GP3015", SharedExceptionInformationResources.ParseCsvEmailsIndexOutOfRangeExceptionMessage)},
            };

        public SharedExceptionInformationProvider()
        {
            // Because this runs in the constructor, every instance already holds these entries,
            // including the one handed to SharedTelemetryPublisher.
            this.AppendToExceptionInformationStore(_sharedExceptionInformation);
        }
    }
}
