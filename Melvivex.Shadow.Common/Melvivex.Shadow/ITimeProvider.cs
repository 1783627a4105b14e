/*
 * Exposes the current local and UTC time behind an interface.
 */
using System;

namespace Melvivex.Shadow {
    public interface ITimeProvider {
        DateTime Now { get; }

        DateTime UtcNow { get; }
    }
}
