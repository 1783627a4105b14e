/*
 * Pairs a telemeterizable entity with the error messages from its failed import, and reports both
 * as nested telemetry. Two instances are equal when their message arrays have the same length,
 * every message of the other appears in this one, and the entities are equal.
 */
using System;
using System.Dynamic;
using System.Linq;

namespace Melvivex.Shadow.Edge.DataAccess
{
    public class ImportFailedEntity :
        RalveVio.Telemetry.ITelemeterizable
    {
        public RalveVio.Telemetry.ITelemeterizable Entity { get; set; }
        public String[] ErrorMessages { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic expando = new ExpandoObject();
                expando.ErrorMessages = ErrorMessages;
                // A missing entity yields a null entry instead of throwing.
                expando.Entity = Entity?.TelemetryInformation;

                return expando;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is ImportFailedEntity val)
            {
                // Order is ignored, so ["b","a"] passes against ["a","b"], and a null array on the
                // other side passes only if this one is also null.
                if (val.ErrorMessages?.All(x => ErrorMessages?.Contains(x) ?? false) ?? ErrorMessages == null)
                {
                    if (val.ErrorMessages?.Length == ErrorMessages?.Length)
                    {
                        // A null entity matches only a null entity.
                        return val.Entity?.Equals(Entity) ?? Entity == null;
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
