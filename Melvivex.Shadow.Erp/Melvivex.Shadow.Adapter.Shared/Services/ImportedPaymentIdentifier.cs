/*
 * Immutable record of one imported payment: its id, import date, check date and check number, all
 * fixed at construction.
 */
using System;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class ImportedPaymentIdentifier
    {
        public ImportedPaymentIdentifier(Guid id, DateTime importDate, DateTime checkDate, string checkNumber)
        {
            Id = id;
            ImportDate = importDate;
            CheckDate = checkDate;
            CheckNumber = checkNumber;
        }

        public Guid Id { get; }
        public DateTime ImportDate { get; }
        public DateTime CheckDate { get; }
        public string CheckNumber { get; }
    }
}
