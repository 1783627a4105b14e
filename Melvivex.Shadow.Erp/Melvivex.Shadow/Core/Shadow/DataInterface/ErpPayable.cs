/*
 * Holds one payable document for IErpPayable: invoice number, original amount, current balance,
 * document date and due date.
 */
using System;

namespace Melvivex.Shadow.Core.Shadow.DataInterface
{
    public class ErpPayable : IErpPayable
    {
        public string InvoiceNumber { get; set; }
        public decimal OriginalDocumentAmount { get; set; }
        public decimal DocumentBalance { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime DueDate { get; set; }
    }
}
