/*
 * Payable with decimal TotalAmount and Balance; its dates and Status are plain strings, so the
 * type enforces no format.
 */
namespace Melvivex.Shadow.Core.Shadow.DataInterface
{
    public interface IVpPayable
    {
        string Id { get; set; }

        string InvoiceNumber { get; set; }

        string InvoiceDate { get; set; }

        string DueDate { get; set; }

        decimal TotalAmount { get; set; }

        decimal Balance { get; set; }

        string Status { get; set; }
    }
}
