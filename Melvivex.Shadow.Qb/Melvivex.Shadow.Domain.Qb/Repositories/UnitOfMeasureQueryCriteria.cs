/*
 * Filter values passed to IUnitOfMeasureRepository.Select, each null until a caller sets it.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class UnitOfMeasureQueryCriteria
    {
        public Boolean? IsActive { get; set; }
        public DateTime? FromModifiedDate { get; set; }

        public IEnumerable<String> ListIds { get; set; }
    }
}
