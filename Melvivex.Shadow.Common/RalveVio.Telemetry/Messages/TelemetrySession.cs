using System;

namespace RalveVio.Telemetry.Messages
{
    /// <summary>
    /// The signed-in user and company a message was sent for.
    /// </summary>
    [Serializable]
    public class TelemetrySession
    {
        public Guid? Id { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
    }
}
