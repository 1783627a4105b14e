/*
 * Describes the discount applied to a payable: amounts, rate, yield and an optional discount
 * function's parameters.
 */
using System;

namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public class RateInfo
    {
        public decimal DiscountedAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal DiscountRate { get; set; }
        public decimal? FloorDiscountAmount { get; set; }
        public decimal Apy { get; set; }
        public Guid? DiscountFunctionId { get; set; }

        public class DiscountFunctionModel
        {
            public Guid? Id { get; set; }
            public decimal RateAtDaysEarly { get; set; }
            public short DaysEarly { get; set; }
            public decimal FloorDiscountAmount { get; set; }
            public short EndDaysEarly { get; set; }
            /// <summary>
            /// The initializer sets 1.0 at construction, so the value stays 1.0 when the JSON omits
            /// it.
            /// </summary>
            public decimal CeilingRate { get; set; } = 1.0m;
        }

        public DiscountFunctionModel DiscountFunction { get; set; }
    }
}
