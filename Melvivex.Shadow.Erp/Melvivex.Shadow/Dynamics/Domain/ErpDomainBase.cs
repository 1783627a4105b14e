/*
 * Base class giving ERP domain types a virtual ModifiedDate that derived types may override.
 */
using System;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class ErpDomainBase
    {
        public virtual DateTime ModifiedDate { get; set; }
    }
}
