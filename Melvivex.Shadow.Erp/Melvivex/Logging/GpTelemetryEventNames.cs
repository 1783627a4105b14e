/*
 * Telemetry event names for sync choices; nameof keeps each value equal to its constant's name, so
 * renaming changes the emitted name.
 */
namespace Melvivex.Logging
{
    public static class GpTelemetryEventNames
    {
        public const string MelvivexDownToGpCompanyChosen = nameof(MelvivexDownToGpCompanyChosen);
        public const string ArchiveLocationChosen = nameof(ArchiveLocationChosen);
        public const string GpUpToMelvivexCompaniesChosen = nameof(GpUpToMelvivexCompaniesChosen);
        public const string InterceptorCaughtUnfinishedSync = nameof(InterceptorCaughtUnfinishedSync);
    }
}
