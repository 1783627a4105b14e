/*
 * Describes an invoice with a string id, number, dates and status, and decimal total and balance
 * amounts.
 */
namespace DORSANO.Sync.Contracts
{
    public class InvoiceModel
    {
        public string Id { get; set; }
        public string InvoiceNumber { get; set; }
        public string InvoiceDate { get; set; }
        public string DueDate { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal Balance { get; set; }
        public string Status { get; set; }
    }
}
