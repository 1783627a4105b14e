/*
 * Carries a GlAccount's name, account number and ListId, and builds a new dynamic telemetry object
 * from them on every read, tagged with ItemName "GlAccount" like the other telemeterizable types.
 */
using System.Dynamic;

namespace Melvivex.Shadow.Domain.Sync
{
    public class GlAccount : ITelemeterizable
    {
        public string Name { get; set; }
        public string AccountNumber { get; set; }
        public string ListId { get; set; }
        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic instance = new ExpandoObject();
                instance.Name = Name;
                instance.ItemName = "GlAccount";
                instance.AccountNumber = AccountNumber;
                instance.ListId = ListId;
                return instance;
            }
        }
    }
}
