namespace Melvivex.Shadow
{
    /// <summary>
    /// This class represents a sync command.
    /// </summary>
    public class SyncCommand : SyncCommandBase
    {
        private readonly ISyncAdapter _adapter;
        private readonly SyncOption _option;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncCommand"/> class.
        /// </summary>
        /// <param name="adapter">The adapter to use.</param>
        /// <param name="option">The option to use.</param>
        public SyncCommand(ISyncAdapter adapter, SyncOption option)
        {
            _adapter = adapter;
            _option = option;
        }

        /// <summary>
        /// Executes the sync command.
        /// </summary>
        public override void Execute()
        {
            // The innermost command; decorators wrap it to add progress tracking and web error
            // handling.
            _adapter.Sync(_option);
        }
    }
}
