/*
 * Holds one trading partner's filter choices: id, email, name and company, whether syncing and
 * documents are enabled, and the partner type.
 */
using Melvivex.Shadow.Core.Shadow.BusEvents;
using System;

namespace Melvivex.Shadow.Core.Shadow.DataContract
{
    public class TradingPartnerFilterSetting
    {
        public String Id { get; set; }

        public String Email { get; set; }

        public String Name { get; set; }

        public String Company { get; set; }

        public Boolean SyncEnabled { get; set; }

        public Boolean DocumentsEnabled { get; set; }

        public PartnerTypeEnum PartnerType { get; set; }
    }
}
