using System;
using System.Collections.Generic;

namespace DORSANO.Sync.Contracts.Telemetry
{
    /// <summary>
    /// Represents a telemetry message.
    /// </summary>
    public class TransportTelemetryMessage
    {
        /// <summary>
        /// Created once per message so callers can add entries without a null check.
        /// </summary>
        private Dictionary<string, string> _payload = new Dictionary<string, string>();
        
        #region Public Properties
        /// <summary>
        /// Gets or sets the name of the event.
        /// </summary>
        /// <value>The name of the event.</value>
        public string EventName { get; set; }

        /// <summary>
        /// Gets or sets Type of the error.
        /// </summary>
        /// <value>Type of the error.</value>
        public string ErrorType { get; set; }

        /// <summary>
        /// Gets or sets the timestamp UTC.
        /// </summary>
        /// <value>The timestamp UTC.</value>
        public DateTime TimestampUtc { get; set; }

        /// <summary>
        /// Gets the payload.
        /// </summary>
        /// <value>
        /// The payload.
        /// </value>
        public Dictionary<string, string> Payload
        {
            get { return _payload; }
        }
        #endregion
    }
}
