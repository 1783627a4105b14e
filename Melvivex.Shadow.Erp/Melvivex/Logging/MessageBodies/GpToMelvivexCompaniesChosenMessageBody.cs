using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Melvivex.Shadow.Adapter.GP.ViewModels;
using RalveVio.Telemetry;

namespace Melvivex.Logging.MessageBodies
{
    /// <summary>
    /// Telemetry body sent when the user picks which companies to sync.
    /// </summary>
    public class GpToMelvivexCompaniesChosenMessageBody : ITelemeterizable
    {
        public int TotalAvailableCompanies { get; set; }

        public IEnumerable<GpCompanyInfo> ChosenGpCompanies { get; set; }

        /// <summary>
        ///     Dynamically builds an ExpandoObject for use by the telemetry serializer.
        ///     Add any new properties you want to include in telemetry here as dynamic assignments on expandoObject.
        /// </summary>
        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic expandoObject = new ExpandoObject();
                expandoObject.TotalAvailableCompaniesCount = TotalAvailableCompanies;
                // A null list reports zero instead of failing, so the count is always present even
                // when nothing was chosen.
                expandoObject.ChosenCompaniesCount = ChosenGpCompanies?.Count() ?? 0;
                // The chosen companies are serialized as they are; the count above is kept
                // separately so it stays easy to read.
                expandoObject.ChosenCompanies = ChosenGpCompanies;
                return expandoObject;
            }
        }
    }
}
