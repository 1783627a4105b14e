/*
 * Carries telemetry for one application run. It holds identity fields checked by data-annotation
 * validators, a context id, and a list of timestamped messages, each with a string-to-string
 * payload. The collections are created with the object and exposed only through getters, so
 * callers fill them in place and never see null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace DORSANO.Sync.Contracts.Telemetry
{
    public class TransportTelemetryContext
    {
        private readonly Collection<TransportTelemetryMessage> _messages = new Collection<TransportTelemetryMessage>();
        private readonly Dictionary<string, string> _additionalData = new Dictionary<string, string>();

        [Required]
        [StringLength(64)]
        public string ApplicationName { get; set; }

        /// <summary>
        /// AssemblyVersionAttribute accepts null or empty, so Required is what rejects a missing
        /// version here.
        /// </summary>
        [AssemblyVersion]
        [Required]
        public string ApplicationVersion { get; set; }

        [StringLength(64)]
        public string ApplicationInstanceId { get; set; }

        [StringLength(128)]
        public string HostName { get; set; }

        [Required]
        public Guid ContextId { get; set; }

        public Collection<TransportTelemetryMessage> Messages
        {
            get { return _messages; }
        }

        public Dictionary<string, string> AdditionalData { get { return _additionalData; } }
    }

    public class TransportTelemetryMessage
    {
        private Dictionary<string, string> _payload = new Dictionary<string, string>();

        public string EventName { get; set; }
        public string ErrorType { get; set; }

        public DateTime TimestampUtc { get; set; }

        public Dictionary<string, string> Payload
        {
            get { return _payload; }
        }

    }
}
