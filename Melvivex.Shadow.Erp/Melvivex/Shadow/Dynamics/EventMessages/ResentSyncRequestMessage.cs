namespace Melvivex.Shadow.Dynamics.EventMessages
{
    /// <summary>
    /// Carries what is needed to identify and resend an earlier sync request.
    /// </summary>
    public class ResentSyncRequestMessage
    {
        /// <summary>
        ///     Get the Id of the request.  This is the non-key Id.
        /// </summary>
        public int SyncRequestId { get; set; }

        /// <summary>
        /// Names the company database the request belongs to.
        /// </summary>
        public string CompanyDbName { get; set; }

        /// <summary>
        /// Which SyncOption the sync request is from
        /// </summary>
        public SyncOptionsEnum SyncOption { get; set; }
    }
}
