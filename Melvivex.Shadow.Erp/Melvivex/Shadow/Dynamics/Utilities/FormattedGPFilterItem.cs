namespace Melvivex.Shadow.Dynamics.Utilities
{
    /// <summary>
    /// Used to format a filter item in a readable format.
    /// </summary>
    public sealed class FormattedGPFilterItem 
    {

        /// <summary>
        /// Display text comes from the enum value's DescriptionAttribute, or its name if it has
        /// none.
        /// </summary>
        public string Description
        {
            get { return Value.GetDescription(); }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public FilterEnum Value { get; private set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="FormattedGPFilterItem"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public FormattedGPFilterItem(FilterEnum value)
        {
            Value = value;
        }
    }
}
