/*
 * Passes the system clock's local and UTC time through the ITimeProvider interface, read fresh on
 * each access.
 */
using System;

namespace Melvivex.Shadow {
    public class TimeProvider : ITimeProvider {
        public DateTime Now => DateTime.Now;


        public DateTime UtcNow => DateTime.UtcNow;
    }
}
