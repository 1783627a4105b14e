namespace Melvivex.Shadow.Client.Integration.Bus
{
    public class LinkBankAccountsTelemetryMessage : Telemetry.TelemetryMessage
    {
        // number of bank accounts in QuickBooks that aren't linked to anything
        public int UnlinkedQuickBooksBankAccounts { get; set; }

        // number of bank acocnts in MelviVex that aren't linked to anything (could be more than QB's
        // at this point in time because QBs might be inactive)
        public int UnlinkedMelvivexBankAccounts { get; set; }
    }
}
