/*
 * Serializable message holding one invoice's index and the total invoice count.
 */
#region

using System;

#endregion

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
  [Serializable]
  public class SendingInvoicesMessage
  {
    public int InvoiceIndex { get; set; }

    public int InvoicesCount { get; set; }
  }
}
