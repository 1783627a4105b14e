using System.Collections;

namespace Melvivex.Shadow.Dynamics.Processors
{
    /// <summary>
    /// What a processor made of one sync request's records: IsSuccess when every record was
    /// posted, IsProcessSuccess when no record failed for other reasons than its data.
    /// </summary>
    public class ProcessFromMelvivexResult
    {
        public int SyncRequestId { get; set; }

        public bool IsSuccess { get; set; }

        public bool IsProcessSuccess { get; set; }

        /// <summary>
        /// The per-record results, written one row each to the result CSV.
        /// </summary>
        public IEnumerable Results { get; set; }
    }
}
