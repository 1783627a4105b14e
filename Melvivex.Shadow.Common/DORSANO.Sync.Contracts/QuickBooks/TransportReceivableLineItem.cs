/*
 * One line of a receivable: item, quantity, rate, amount, tax details, service date and two free
 * text slots. Quantity, Rate and Amount are separate nullable values, and Amount is not computed
 * from Quantity and Rate here. TaxCode and IsTaxable are also set independently of each other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportReceivableLineItem
    {
        public string Item { get; set; }

        public decimal? Quantity { get; set; }

        public string UnitOfMeasure { get; set; }

        public string Description { get; set; }

        public decimal? Rate { get; set; }

        public DateTime? Serviced { get; set; }

        public string Other1 { get; set; }

        public string Other2 { get; set; }

        public string Class { get; set; }

        public decimal? Amount { get; set; }

        public string TaxCode { get; set; }

        public bool IsTaxable { get; set; }

        /// <summary>
        /// Null until assigned, like the other CustomFields dictionaries.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "This is used when creating the object.")]
        public Dictionary<string, string> CustomFields { get; set; }

        [HashIgnore]
        public string UnitOfMeasureAccountingPackageKey { get; set; }
    }
}
