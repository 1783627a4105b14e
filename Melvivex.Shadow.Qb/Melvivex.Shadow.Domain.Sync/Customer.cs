/*
 * A trading partner with a malformed flag and a job list that stays null until assigned.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync
{
    public class Customer : TradingPartner
    {
        public bool Malformed { get; set; }
        public List<CustomerJob> Jobs { get; set; }
    }
}
