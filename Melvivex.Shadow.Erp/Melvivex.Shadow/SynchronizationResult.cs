namespace Melvivex.Shadow
{
    /// <summary>
    /// Synchronization results.
    /// </summary>
    public class SynchronizationResult : ISynchronizationResult
    {
        /// <summary>
        /// Gets or set whether the sync is in a stop requested state.
        /// </summary>
        public bool IsSyncCanceled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sync pending completion.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is sync pending completion; otherwise, <c>false</c>.
        /// </value>
        public bool IsSyncPendingCompletion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has errors.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasErrors { get; set; }
    }
}
