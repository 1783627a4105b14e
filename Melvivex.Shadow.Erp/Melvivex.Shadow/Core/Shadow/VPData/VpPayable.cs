using DORSANO.Sync.Contracts;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataInterface;

namespace Melvivex.Shadow.Core.Shadow.VPData
{
    /// <summary>   A vp API payable. </summary>
    public class VpPayable : IVpPayable
    {
        /// <summary>
        /// Copies each invoice field once. Later edits to the invoice are not mirrored here.
        /// </summary>
        public VpPayable(InvoiceModel invoice)
        {
            // A null invoice fails the contract check before any field is read.
            invoice.RequireNotNull("invoice");

            Id = invoice.Id;
            InvoiceNumber = invoice.InvoiceNumber;
            InvoiceDate = invoice.InvoiceDate;
            DueDate = invoice.DueDate;
            // Amounts are copied as given. Nothing here checks Balance against TotalAmount.
            TotalAmount = invoice.TotalAmount;
            Balance = invoice.Balance;
            Status = invoice.Status;
        }

        /// <summary>   Gets or sets the identifier. </summary>
        /// <value> The identifier. </value>
        public string Id { get; set; }

        /// <summary>   Gets or sets the invoice number. </summary>
        /// <value> The invoice number. </value>
        public string InvoiceNumber { get; set; }

        /// <summary>   Gets or sets the invoice date. </summary>
        /// <value> The invoice date. </value>
        public string InvoiceDate { get; set; }

        /// <summary>   Gets or sets the due date. </summary>
        /// <value> The due date. </value>
        public string DueDate { get; set; }

        /// <summary>   Gets or sets the total amount. </summary>
        /// <value> The total amount. </value>
        public decimal TotalAmount { get; set; }

        /// <summary>   Gets or sets the balance. </summary>
        /// <value> The balance. </value>
        public decimal Balance { get; set; }

        /// <summary>   Gets or sets the status. </summary>
        /// <value> The status. </value>
        public string Status { get; set; }
    }
}
