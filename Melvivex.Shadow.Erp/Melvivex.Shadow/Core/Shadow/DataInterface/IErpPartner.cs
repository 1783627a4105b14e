/*
 * Describes an ERP partner as twelve read-write strings, and an ERP payable with decimal amounts
 * and DateTime dates.
 */
using System;

namespace Melvivex.Shadow.Core.Shadow.DataInterface
{
    public interface IErpPartner
    {
        string Id { get; set; }
        string Name { get; set; }
        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string AddressLine3 { get; set; }
        string AddressLine4 { get; set; }
        string City { get; set; }
        string StateProvince { get; set; }
        string PostalCode { get; set; }
        string Country { get; set; }
        string PhoneNumber { get; set; }
        string EmailAddress { get; set; }
    }

    /// <summary>
    /// Dates here are DateTime, while IVpPayable holds its dates as strings, so moving values
    /// between the two needs conversion.
    /// </summary>
    public interface IErpPayable
    {
        string InvoiceNumber { get; set; }
        decimal OriginalDocumentAmount { get; set; }
        decimal DocumentBalance { get; set; }
        DateTime DocumentDate { get; set; }
        DateTime DueDate { get; set; }
    }
}
