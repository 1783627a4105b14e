namespace Melvivex.Shadow
{
    /// <summary>
    /// Base class for a sync command.
    /// </summary>
    public abstract class SyncCommandBase
    {
        /// <summary>
        /// Executes the sync command.
        /// </summary>
        public abstract void Execute();
    }
}
