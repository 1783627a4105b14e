namespace Melvivex.Shadow.Core.Shadow.Logging.MessageBodies
{
    #region Using Directives

    using System.Dynamic;

    using RalveVio.Telemetry;

    #endregion

    /// <summary>
    /// Wraps an elapsed time and optional caller information so both are sent as one telemetry
    /// body.
    /// </summary>
    public class ElapsedTimeMessageBody : ITelemeterizable
    {
        #region Public Properties

        /// <summary>
        ///     Gets or sets the elapsed milliseconds.
        /// </summary>
        public long ElapsedMilliseconds { get; set; }

        /// <summary>
        ///     Gets or sets the information.
        /// </summary>
        public object Information { get; set; }

        /// <summary>
        ///     Gets a strongly typed <see cref="ExpandoObject" />.
        /// </summary>
        public ExpandoObject TelemetryInformation
        {
            get
            {
                // Nested ITelemeterizable information is flattened to its own telemetry data;
                // anything else is sent as is.
                var telemeterizableInformation = this.Information as ITelemeterizable;
                dynamic expando = new ExpandoObject();
                expando.ElapsedMilliseconds = this.ElapsedMilliseconds;
                expando.Information = telemeterizableInformation?.TelemetryInformation ?? this.Information;
                return expando;
            }
        }
        #endregion
    }
}
