using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace DORSANO.Sync.Contracts.Telemetry
{
    /// <summary>
    /// Represents a telemetry context.
    /// </summary>
    public class TransportTelemetryContext
    {
        /// <summary>
        /// Read-only properties expose the same collections, so callers fill them in place.
        /// </summary>
        private readonly Collection<TransportTelemetryMessage> _messages =
            new Collection<TransportTelemetryMessage>();

        private readonly Dictionary<string, string> _additionalData =
            new Dictionary<string, string>();

        #region Public Properties
        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        [Required]
        [StringLength(64)]
        public string ApplicationName { get; set; }

        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        /// <value>The application version.</value>
        [Required]
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Gets or sets the application instance id.
        /// </summary>
        /// <value>The application instance id.</value>
        [StringLength(64)]
        public string ApplicationInstanceId { get; set; }

        /// <summary>
        /// Gets or sets the name of the host.
        /// </summary>
        /// <value>The name of the host.</value>
        [StringLength(128)]
        public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the context id.
        /// </summary>
        /// <value>The context id.</value>
        [Required]
        public System.Guid ContextId { get; set; }

        /// <summary>
        /// Gets the telemetry messages.
        /// </summary>
        /// <value>The telemetry messages.</value>
        public Collection<TransportTelemetryMessage> Messages
        {
            get { return _messages; }
        }

        /// <summary>
        /// Gets a dictionary of additional data.
        /// </summary>
        /// <value>A dictionary of additional data.</value>
        public Dictionary<string, string> AdditionalData
        {
            get { return _additionalData; }
        }
        #endregion
    }
}
