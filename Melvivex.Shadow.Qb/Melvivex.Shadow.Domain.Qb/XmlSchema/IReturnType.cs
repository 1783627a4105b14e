/*
 * Exposes read-only creation and last-modified timestamps for returned records.
 */
using System;

namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    public interface IReturnType {
        DateTime TimeCreated { get; }
        DateTime TimeModified { get; }
    }
}
