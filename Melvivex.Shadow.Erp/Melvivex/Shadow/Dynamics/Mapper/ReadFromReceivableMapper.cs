/*
 * Maps flat receivable rows from GP into the import invoice contracts read by the shadow engine.
 * The method checks the input for null, then groups the rows on an anonymous key that holds every
 * header field. Anonymous types compare by value, property by property, so rows agree on one group
 * only when all those fields match. Each group is then built into one invoice from its key, and
 * each row in the group may add one line item. The class keeps no fields, so calls share no state
 * and need no set order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;

namespace Melvivex.Shadow.Dynamics.Mapper
{
    /// <summary>
    /// Turns flat receivable rows, one per invoice line, into one import invoice per distinct
    /// header with its line items nested under it.
    /// </summary>
    public class ReadFromReceivableMapper : IMapper<Domain.GPReceivable, Contracts.requestImportReceivableInvoice>
    {
        /// <summary>
        /// Maps receivable information from objects to the contracts ConvertItem structure.
        /// </summary>
        /// <param name="input">Enumerable of receivable records from GP</param>
        /// <returns>Contract to be consumed by the shadow engine.</returns>

        public IEnumerable<requestImportReceivableInvoice> MapFrom(IEnumerable<Domain.GPReceivable> input)
        {
            // A null input fails here rather than later during enumeration.
            input.RequireNotNull("input");


            // Every header, address and amount field is part of the key. Two rows with the same
            // RefId go to separate invoices if any of these fields differs, for example a
            // different Balance or ShipToAddressCity. A field added to the invoice header must
            // also be added here, or rows that differ only in that field will merge into one
            // invoice.
            var outputList = input.GroupBy(x => new
                                                    {
                                                        x.RefId,
                                                        x.CustomerRefId,
                                                        x.CustomerCompanyName,
                                                        x.InvoiceNumber,
                                                        x.InvoiceDate,
                                                        x.DueDate,
                                                        x.TotalAmount,
                                                        x.Balance,
                                                        x.CurrencyCode,
                                                        x.Description,
                                                        x.CustomerEmailAddress,
                                                        x.Terms,
                                                        x.TaxDate,
                                                        x.PurchaseOrderNumber,
                                                        x.SalesOrderNumber,
                                                        x.ShipToAddressLine1,
                                                        x.ShipToAddressLine2,
                                                        x.ShipToAddressLine3,
                                                        x.ShipToAddressLine4,
                                                        x.ShipToAddressCity,
                                                        x.ShipToAddressStateProvince,
                                                        x.ShipToAddressPostalCode,
                                                        x.ShipToAddressCountry,
                                                        x.ShipToAddressContactName,
                                                        x.ShipToContactPhoneNumber,
                                                        x.BillToAddressLine1,
                                                        x.BillToAddressLine2,
                                                        x.BillToAddressLine3,
                                                        x.BillToAddressLine4,
                                                        x.BillToAddressCity,
                                                        x.BillToAddressStateProvince,
                                                        x.BillToAddressPostalCode,
                                                        x.BillToAddressCountry,
                                                        x.BillToAddressContactName,
                                                        x.BillToContactPhoneNumber,
                                                        x.RemitToAddressLine1,
                                                        x.RemitToAddressLine2,
                                                        x.RemitToAddressLine3,
                                                        x.RemitToAddressLine4,
                                                        x.RemitToAddressCity,
                                                        x.RemitToAddressStateProvince,
                                                        x.RemitToAddressPostalCode,
                                                        x.RemitToAddressCountry,
                                                        x.RemitToAddressContactName,
                                                        x.RemitToContactPhoneNumber,
                                                        x.ShipDate,
                                                        x.ShippingMethod,
                                                        x.FreeOnboardPoint,
                                                        x.Salesperson,
                                                        x.AccountNumber,
                                                        x.TaxAmount,
                                                        x.ShippingAmount,
                                                        x.PrepaidAmount,
                                                        x.Charges,
                                                        x.Project,
                                                        x.AdditionalNotes,
                                                        x.Subtotal,
                                                        x.TradeDiscountAmount,
                                                        x.OrganizationUnit
                                                    })
                .Select(dynamicReceivable =>
                {
                    // The ship-to block is sent only when the header has a ship-to city. Any other
                    // ship-to fields are dropped when the city is null or empty. Bill-to and
                    // remit-to are always sent, even if all their fields are empty.
                    requestImportReceivableInvoiceShipTo shipTo = null;
                    // The city is read from the group key, and the key holds every ship-to field,
                    // so all rows in the group agree on it. Only null and "" count as missing. A
                    // city made only of spaces, such as "  ", still gets a ship-to block, and its
                    // value is sent untrimmed. For example, "Leeds" builds the block and "" leaves
                    // shipTo null.
                    if (!String.IsNullOrEmpty(dynamicReceivable.Key.ShipToAddressCity))
                    {
                        // Once the city is present, this builds the address and the contact
                        // objects together. The contact is made even when its name and phone are
                        // both null or empty. State, country and postal code are copied as they
                        // stand and are not checked. The header ship-to block takes only key
                        // fields. Each line item builds its own ship-to from the row's line-level
                        // fields further down.
                        shipTo = new requestImportReceivableInvoiceShipTo
                                          {
                                              address = new requestImportReceivableInvoiceShipToAddress
                                                            {
                                                                line1 = dynamicReceivable.Key.ShipToAddressLine1,
                                                                line2 = dynamicReceivable.Key.ShipToAddressLine2,
                                                                line3 = dynamicReceivable.Key.ShipToAddressLine3,
                                                                line4 = dynamicReceivable.Key.ShipToAddressLine4,
                                                                city = dynamicReceivable.Key.ShipToAddressCity,
                                                                stateProvince = dynamicReceivable.Key.ShipToAddressStateProvince,
                                                                country = dynamicReceivable.Key.ShipToAddressCountry,
                                                                postalCode = dynamicReceivable.Key.ShipToAddressPostalCode
                                                            },
                                              contact = new requestImportReceivableInvoiceShipToContact
                                                            {
                                                                name = dynamicReceivable.Key.ShipToAddressContactName,
                                                                phoneNumber = dynamicReceivable.Key.ShipToContactPhoneNumber
                                                            }
                                          };
                    }

                    // Empty strings are turned into null here for shipping method, sales order
                    // number, account number and project, so only null or a non-empty value goes
                    // out. Other string fields are copied as they stand, empty or not.
                    String shippingMethod = null;
                    // The test runs after grouping, so a row with ShippingMethod "" and a row with
                    // null still fall into different groups. Both then come out as null. For
                    // example, "UPS" is kept as "UPS", "" becomes null, and " " is kept as one
                    // space because it is not trimmed. The line item's shippingMethod is copied
                    // from LineShippingMethod without this step.
                    if (!String.IsNullOrEmpty(dynamicReceivable.Key.ShippingMethod)) shippingMethod = dynamicReceivable.Key.ShippingMethod;

                    // This is the same rule as for the shipping method. The null default stays
                    // unless the key holds a non-empty value.
                    String salesOrderNumber = null;
                    // The key compares "" and null as different values. Two sets of rows that
                    // match except that one has SalesOrderNumber "" and the other null therefore
                    // make two invoices. Both invoices carry a null salesOrderNumber. The line
                    // items' salesOrderNumber comes straight from LineSalesOrderNumber, so an
                    // empty string can still go out there.
                    if (!String.IsNullOrEmpty(dynamicReceivable.Key.SalesOrderNumber)) salesOrderNumber = dynamicReceivable.Key.SalesOrderNumber;

                    // The header account number follows the same empty-to-null rule. The invoice's
                    // accountNumber is filled only from this local and never from the key
                    // directly.
                    String accountNumber = null;
                    // A non-empty value such as "1200-00" is passed through unchanged, with no
                    // trimming and no format check. An empty value leaves accountNumber null.
                    if (!String.IsNullOrEmpty(dynamicReceivable.Key.AccountNumber)) accountNumber = dynamicReceivable.Key.AccountNumber;


                    // The project starts as null so that the header project is either missing or
                    // non-empty. As with the other three fields, grouping still treats "" and null
                    // as different.
                    String project = null;
                    // Only the header project is normalized here. Each line item's project comes
                    // straight from LineProject, so a line can carry "" while its header carries
                    // null. For example, a header Project of "" and a line Project of "" give
                    // project = null on the invoice and project = "" on that line item.
                    if (!String.IsNullOrEmpty(dynamicReceivable.Key.Project)) project = dynamicReceivable.Key.Project;

                    // Most amounts and dates carry a matching Specified flag, which the XML
                    // serializer uses to decide whether to write the value. Dates are flagged only
                    // when later than DateTime.MinValue. Decimals are flagged only when not zero,
                    // so a real zero amount such as 0.00 tax is left out rather than sent as zero.
                    // The header tax date is always MinValue and never flagged, whatever the row
                    // holds. customerRefId gets a "C_" prefix, so customer 1001 becomes "C_1001".
                    // Line items are built only from rows with a non-empty vendor item number, so
                    // a group with none of these gets an empty lineItems array rather than null.
                    // Each line item always gets a ship-to address object, filled from the line's
                    // own ship-to fields. Line descriptions are trimmed of surrounding whitespace.
                    return new requestImportReceivableInvoice
                               {
                                   refId = dynamicReceivable.Key.RefId,
                                   customerRefId = "C_" + dynamicReceivable.Key.CustomerRefId,
                                   customerCompanyName = dynamicReceivable.Key.CustomerCompanyName,
                                   invoiceNumber = dynamicReceivable.Key.InvoiceNumber,
                                   invoiceDate = dynamicReceivable.Key.InvoiceDate,
                                   dueDate = dynamicReceivable.Key.DueDate,
                                   totalAmount = dynamicReceivable.Key.TotalAmount,
                                   balance = dynamicReceivable.Key.Balance,
                                   currencyCode = dynamicReceivable.Key.CurrencyCode,
                                   customerEmailAddress = dynamicReceivable.Key.CustomerEmailAddress,
                                   description = dynamicReceivable.Key.Description,
                                   terms = dynamicReceivable.Key.Terms,
                                   purchaseOrderNumber = dynamicReceivable.Key.PurchaseOrderNumber,
                                   salesOrderNumber = salesOrderNumber,
                                   shipTo = shipTo,
                                   billTo = new requestImportReceivableInvoiceBillTo
                                                {
                                                    address = new requestImportReceivableInvoiceBillToAddress
                                                                  {
                                                                      line1 = dynamicReceivable.Key.BillToAddressLine1,
                                                                      line2 = dynamicReceivable.Key.BillToAddressLine2,
                                                                      line3 = dynamicReceivable.Key.BillToAddressLine3,
                                                                      line4 = dynamicReceivable.Key.BillToAddressLine4,
                                                                      city = dynamicReceivable.Key.BillToAddressCity,
                                                                      stateProvince = dynamicReceivable.Key.BillToAddressStateProvince,
                                                                      country = dynamicReceivable.Key.BillToAddressCountry,
                                                                      postalCode = dynamicReceivable.Key.BillToAddressPostalCode
                                                                  },
                                                    contact = new requestImportReceivableInvoiceBillToContact
                                                                  {
                                                                      name = dynamicReceivable.Key.BillToAddressContactName,
                                                                      phoneNumber = dynamicReceivable.Key.BillToContactPhoneNumber
                                                                  }
                                                },
                                   remitTo = new requestImportReceivableInvoiceRemitTo
                                                 {
                                                     address = new requestImportReceivableInvoiceRemitToAddress
                                                                   {
                                                                       line1 = dynamicReceivable.Key.RemitToAddressLine1,
                                                                       line2 = dynamicReceivable.Key.RemitToAddressLine2,
                                                                       line3 = dynamicReceivable.Key.RemitToAddressLine3,
                                                                       line4 = dynamicReceivable.Key.RemitToAddressLine4,
                                                                       city = dynamicReceivable.Key.RemitToAddressCity,
                                                                       stateProvince = dynamicReceivable.Key.RemitToAddressStateProvince,
                                                                       country = dynamicReceivable.Key.RemitToAddressCountry,
                                                                       postalCode = dynamicReceivable.Key.RemitToAddressPostalCode
                                                                   },
                                                     contact = new requestImportReceivableInvoiceRemitToContact
                                                                   {
                                                                       name = dynamicReceivable.Key.RemitToAddressContactName,
                                                                       phoneNumber = dynamicReceivable.Key.RemitToContactPhoneNumber
                                                                   }
                                                 },
                                   shippingMethod = shippingMethod,
                                   shipDate = dynamicReceivable.Key.ShipDate,
                                   shipDateSpecified = dynamicReceivable.Key.ShipDate > DateTime.MinValue,
                                   freeOnBoardPoint = dynamicReceivable.Key.FreeOnboardPoint,
                                   salesperson = dynamicReceivable.Key.Salesperson,
                                   accountNumber = accountNumber,
                                   project = project,
                                   additionalNotes = dynamicReceivable.Key.AdditionalNotes,
                                   subtotal = dynamicReceivable.Key.Subtotal,
                                   subtotalSpecified = dynamicReceivable.Key.Subtotal != 0.0m,
                                   taxDate = DateTime.MinValue,
                                   taxDateSpecified = false,
                                   taxAmount = dynamicReceivable.Key.TaxAmount,
                                   taxAmountSpecified = dynamicReceivable.Key.TaxAmount != 0.0m,
                                   shippingAmount = dynamicReceivable.Key.ShippingAmount,
                                   shippingAmountSpecified = dynamicReceivable.Key.ShippingAmount != 0.0m,
                                   charges = dynamicReceivable.Key.Charges,
                                   chargesSpecified = dynamicReceivable.Key.Charges != 0.0m,
                                   tradeDiscountAmount = dynamicReceivable.Key.TradeDiscountAmount,
                                   tradeDiscountAmountSpecified = dynamicReceivable.Key.TradeDiscountAmount != 0.0m,
                                   prepaidAmount = dynamicReceivable.Key.PrepaidAmount, 
                                   prepaidAmountSpecified = dynamicReceivable.Key.PrepaidAmount != 0.0m,
                                   lineItems = dynamicReceivable
                                                    .Where(z => !String.IsNullOrEmpty(z.LineVendorItemNumber))
                                                    .Select(d => new requestImportReceivableInvoiceLineItem
                                                                     {
                                                                         totalAmount = d.LineTotalAmount,
                                                                         description = d.LineDescription.Trim(),
                                                                         lineNumber = d.LineNumber,
                                                                         purchaseOrderNumber = d.LinePurchaseOrderNumber,
                                                                         purchaseOrderLineNumber = d.LinePurchaseOrderLineNumber,
                                                                         salesOrderNumber = d.LineSalesOrderNumber,
                                                                         salesOrderLineNumber = d.LineSalesOrderLineNumber,
                                                                         vendorItemNumber = d.LineVendorItemNumber,
                                                                         customerItemNumber = d.LineCustomerItemNumber,
                                                                         serialNumber = d.LineSerialNumber,
                                                                         lotNumber = d.LineLotNumber,
                                                                         brand = d.LineBrand,
                                                                         color = d.LineColor,
                                                                         size = d.LineSize,
                                                                         countryOfOrigin = d.LineCountryOfOrigin,
                                                                         shipDate = d.LineShipDate,
                                                                         shipDateSpecified = d.LineShipDate > DateTime.MinValue,
                                                                         shippingMethod = d.LineShippingMethod,
                                                                         freeOnBoardPoint = d.LineFreeOnboardPoint,
                                                                         shipTo = new requestImportReceivableInvoiceLineItemShipTo
                                                                                     {
                                                                                         address = new requestImportReceivableInvoiceLineItemShipToAddress
                                                                                                       {
                                                                                                           line1 = d.LineShipToAddressLine1,
                                                                                                           line2 = d.LineShipToAddressLine2,
                                                                                                           line3 = d.LineShipToAddressLine3,
                                                                                                           line4 = d.LineShipToAddressLine4,
                                                                                                           city = d.LineShipToAddressCity,
                                                                                                           stateProvince = d.LineShipToAddressStateProvince,
                                                                                                           postalCode = d.LineShipToAddressPostalCode,
                                                                                                           country = d.LineShipToAddressCountry
                                                                                                       }
                                                                                     },
                                                                         project = d.LineProject,
                                                                         quantity = d.LineQuantity,
                                                                         quantitySpecified = d.LineQuantity != 0.0m,
                                                                         unitOfMeasure = d.LineUnitOfMeasure,
                                                                         unitPrice = d.LineUnitPrice,
                                                                         unitPriceSpecified = d.LineUnitPrice != 0.0m,
                                                                         subtotal = d.LineSubtotal,
                                                                         subtotalSpecified = d.LineSubtotal != 0.0m,
                                                                         taxDate = d.LineTaxDate,
                                                                         taxDateSpecified = d.LineTaxDate > DateTime.MinValue,
                                                                         taxAmount = d.LineTaxAmount,
                                                                         taxAmountSpecified = d.LineTaxAmount != 0.0m,
                                                                         shippingAmount = d.LineShippingAmount,
                                                                         shippingAmountSpecified = d.LineShippingAmount != 0.0m,
                                                                         charges = d.LineCharges,
                                                                         chargesSpecified = d.LineCharges != 0.0m,
                                                                         tradeDiscountAmount = d.LineTradeDiscountAmount,
                                                                         tradeDiscountAmountSpecified = d.LineTradeDiscountAmount != 0.0m
                                                                     }).ToArray()
                               };
                });

            // ToArray runs the grouping and projection here, so the input is enumerated once and
            // the caller gets a fixed array.
            return outputList.ToArray();


        }

     
    }
}
