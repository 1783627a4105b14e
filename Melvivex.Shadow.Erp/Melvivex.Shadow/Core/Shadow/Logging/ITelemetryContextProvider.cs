/*
 * Supplies what telemetry is tagged with: a context id, the accounting package's telemetry name
 * and version, the sync agent version and the session.
 */
using CommonServiceLocator;
using DORSANO.Sync.Contracts;
using RalveVio.Telemetry.Messages;
using System;

namespace Melvivex.Shadow.Core.Shadow.Logging
{
    public interface ITelemetryContextProvider
    {
        Guid ContextId { get; }
        string GetAccountingPackageTelemetryName();
        string GetAccountingPackageVersion();
        string GetSyncAgentVersion();
        TelemetrySession TelemetrySession { get; }
    }
}
