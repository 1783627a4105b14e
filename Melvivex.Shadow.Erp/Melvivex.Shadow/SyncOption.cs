namespace Melvivex.Shadow
{
    /// <summary>
    /// Denotes a sync option.
    /// </summary>
    public class SyncOption
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyncOption"/> class.
        /// </summary>
        /// <param name="optionsEnum">The options enum.</param>
        public SyncOption(SyncOptionsEnum optionsEnum)
        {
            // The option is fixed at construction.
            this.CurrentOption = optionsEnum;
        }

        /// <summary>
        /// Gets the current option.
        /// </summary>
        /// <value>
        /// The current option.
        /// </value>
        public SyncOptionsEnum CurrentOption { get; private set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Prints the enum name, which appears in logs and telemetry.
            return CurrentOption.ToString();
        }
    }
}
