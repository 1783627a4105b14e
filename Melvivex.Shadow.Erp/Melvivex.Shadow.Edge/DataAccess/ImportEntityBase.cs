using System;
using System.Dynamic;
using Melvivex.Shadow.Edge.Core;
using RalveVio.BridgeFramework.InboundSync;

namespace Melvivex.Shadow.Edge.DataAccess
{
    /// <summary>
    /// Import entity base.
    /// </summary>
    public class ImportEntityBase : EntityBase
    {
        /// <summary>
        /// Gets or sets the OrganizationId for the inbound sync entity
        /// </summary>
        /// <value>The organization</value>
        public virtual long OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the FIF reference Id
        /// </summary>
        /// <value>The identifier.</value>
        public virtual string RefId { get; set; }

        /// <summary>
        /// Gets or sets the SyncLogId
        /// </summary>
        /// <value>The Id of the synchronization log the entity was imported for</value>
        public virtual int SyncLogId { get; set; }

        /// <summary>
        /// Gets or sets the SyncProcessStatus for the inbound sync entity
        /// </summary>
        /// <value>Indicates where/when the entity was imported</value>
        public virtual InboundSyncStatus SyncProcessStatus { get; set; }

        /// <summary>
        /// Gets or sets the SyncProcessStatusChangeDate for the inbound sync entity
        /// </summary>
        /// <value>To determine when the SyncProcessStatus was last changed</value>
        public virtual DateTime SyncProcessStatusChangeDate { get; set; }

        /// <summary>
        /// Retrieves collected telemetry information for the entity.
        /// </summary>
        /// <value>A dynamic object containing key-value pairs.</value>
        public override ExpandoObject TelemetryInformation
        {
            // SyncProcessStatusChangeDate is never added to the output, so monitoring shows the
            // current status but not when it changed.
            get
            {
                // Starts from the base class's telemetry so shared fields are kept, and falls back
                // to a fresh object when the base returns null so the assignments below never hit
                // a null reference.
                dynamic output = base.TelemetryInformation ?? new ExpandoObject();
                output.OrganizationId = OrganizationId;
                output.RefId = RefId;
                output.SyncLogId = SyncLogId;
                // The enum is sent as its name rather than its number so monitoring output can be
                // read without the enum definition.
                output.SyncProcessStatus = SyncProcessStatus.ToString();

                return output;
            }
        }
    }
}
