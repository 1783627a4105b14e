namespace Melvivex.Shadow
{
    /// <summary>
    /// Base class for a SyncCommand decorator.
    /// </summary>
    public abstract class SyncCommandDecoratorBase : SyncCommandBase
    {
        private readonly SyncCommandBase _innerCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncCommandDecoratorBase"/> class.
        /// </summary>
        /// <param name="innerCommand">The inner command.</param>
        protected SyncCommandDecoratorBase(SyncCommandBase innerCommand)
        {
	        // The inner command is not null-checked, so a null one only fails when Execute is
	        // called.
	        _innerCommand = innerCommand;
        }

        /// <summary>
        /// Gets the inner command.
        /// </summary>
        /// <value>The inner command.</value>
        protected SyncCommandBase InnerCommand
        {
            get { return _innerCommand; }
        }
    }
}
